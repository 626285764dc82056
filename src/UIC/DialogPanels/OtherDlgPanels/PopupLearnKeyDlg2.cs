/*
 * A learn-key popup that has no OK button. Its Cancel button is captioned OK and closes the popup
 * without clearing the binding. After a key is bound, it also runs PopupOKEvent from the init
 * params.
 */
using UIC.UIElementModels;
using NoPCL;
using CPC.Loc;
using UIC.Actions;
using ExchangeHub;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class PopupLearnKeyDlg2 : LearnKeyDlgPanel
    {
        SimpleEventHandler OKEvent;

        public PopupLearnKeyDlg2(ContextParams cp, DlgPanelInitParams pip) : base(cp, pip)
        {
            OKEvent = pip.PopupOKEvent;
        }

        public override string GetCancelCaption()
        {
            return g.GetString("Button_OK");
        }
        public override string GetOKButtonCaptionOrNull()
        {
            return null;
        }
        public override string GetCaption()
        {
            return g.GetString("Wait for an Event");
        }

        protected override void UIAfterApplyKey()
        {
            // Runs on the UI thread after the base panel has closed the owner and passed the key
            // to the model.
            if (OKEvent != null)
                OKEvent();
        }

        /// <summary>
        /// Unlike the base panel, cancelling never calls OnClear, so the existing binding is kept.
        /// </summary>
        public override bool OnCancel()
        {
            return true;            
        }
    }
}
