/*
 * Prompts for a new name in a single text box, prefilled from the init params. On OK or the
 * keyboard's done key, it hands the text and the caller's tag to the rename handler.
 */
using System.Text;
using UIC.UIElementModels;
using NoPCL;
using CPC.Loc;
using UIC.PlatformDepended;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    class RenameDlgPanel: BaseDlgPanel
    {
        IPlatformDialogs.RenameEventHandler _EventAfterText;

        TextBoxModel _Text;

  

        string _Value;

        object _Tag;

        DlgPanelInitParams _Paraams;

        public RenameDlgPanel(ContextParams p, DlgPanelInitParams ipm)
            : base(p)
        {
            _Paraams = ipm;

            _Value = ipm.Caption;
            _EventAfterText = ipm.RenameEvent;
            _Tag = ipm.ObjectParam;
            _Text = new TextBoxModel(this, Creator.RootGroup, g.GetString("Rename"), _Value, "Text", null);

            // The keyboard's done key runs the same path as OK.
            _Text.SetDoneAndNextEventFromKeyboard(DoneAndNextEvent);
       }

        public override string  GetCaption()
        {
 	         return "";
        }


        public override bool  IsTextBoxPresent()
        {
            return true;
        }

        void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        /// <summary>
        /// Reads the text first, then runs the owner-close callback, then calls the rename handler
        /// with the text and the tag.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            var text = _Text.GetValueFromUI();

            if (_Paraams.PopupDoCloseOnwer2 != null)
            {
                _Paraams.PopupDoCloseOnwer2(); 
            }

            if (_EventAfterText != null)
            {
                _EventAfterText(text, _Tag);
            }

           // Returns NoClose, so closing is left to the callback and the handler.
           return EResult.NoClose;
        }


        public override string  GetOKButtonCaptionOrNull()
        {
               return g.GetString("Button_OK");
        }


    }
}
