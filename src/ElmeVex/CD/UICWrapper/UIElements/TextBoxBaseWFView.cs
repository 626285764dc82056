/*
 * Base view for a text-entry option that keeps its model and builds its controls through a layout
 * helper. It forwards the caption, tooltip, enabled state, visibility and width to the helper's
 * controls, and reports text changes back to the model. Subclasses supply the real editor by
 * overriding CreateTextView, which the helper receives as a delegate. Subclasses also override
 * SetValue, GetValue and OnMainViewClick, which here do nothing or return an empty string.
 */
using System;
using System.Windows.Forms;
using CPC.Windows.WinAPI;
using UIC.UIElemetModels;
using CPC.CpcApi;
using CPC.UI.UIElements;
using UIC.TVSources;
using CPC.Actions;
using CPC.UI.MenuPanels;
using ProgDVB;
using UIC.UIElemetModels.Scanner;
using UIC.UIElemetModels.Folder;
using CPC.UI;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    #region ITextBoxView implementation

    class TextBoxBaseWFView : ITextBoxBaseView, ElmeVex.CD.UICWrapper.UIElements.MyViews.ISkinUpdate
    {
        protected TextBoxLayoutWFHelper _Helper;
        protected TextBoxBaseModel _Model;

        public TextBoxBaseWFView(Control parentFrame, TextBoxBaseModel model)
        {
            _Model = model;
            // The caption-on-top flag is read from the model once here; SetMinWidthID later checks
            // the helper's copy of it.
            _Helper = new TextBoxLayoutWFHelper(new TextBoxLayoutWFHelper.CreateTestViewProc(CreateTextView), new Action(OnMainViewClick), this, parentFrame, model.IsCaptionOnTop());
        }


        [Obsolete("Do not add SkinUpdate to MyViews")]
        public virtual void ISkinUpdate_Update()
        {
            SetEnabled(_Helper._MainLayout.Enabled);
        }

        /// <summary>
        /// Returns no editor here; an override builds it inside place and can enlarge
        /// rightSpaceForButton by reference to reserve room on the right.
        /// </summary>
        protected virtual Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            return null;
        }

        public void ITextBox_EnableChangedEvent()
        {
            // Each call adds another subscription, so calling it twice makes every text change
            // notify the model twice.
            _Helper._Text.TextChanged += new System.EventHandler(P_TextChanged);
        }

        void P_TextChanged(object sender, System.EventArgs e)
        {
            _Model.OnTextChanged();
        }

        public void SetCaption(string s)
        {
            _Helper._Caption.Text = s;
        }
        public virtual void SetValue(string s)
        {
        }
        public virtual string GetValue()
        {
            return "";
        }
        public void SetTooltip(string tt)
        {
            _Helper._Description.SetTextAndHideIfEmpty(tt);
        }

        public void SetEnabled(bool en)
        {
            _Helper._Text.Enabled = en;
            _Helper._Description.Enabled = en;
            _Helper._Caption.Enabled = en;
        }

        public void SetVisible(bool v)
        {
            _Helper._MainLayout.Visible = v;
        }

        public virtual void SetMinWidthID(ESetMinWidthIDParam param)
        {
            if (_Helper._bCaptionOnTop)
                return;
            double dim = UIElemetModelsViewCreator.MinWidthIDParam2Dimen(param);

            // The space reserved for the right-side button is subtracted: a 200 DIP minimum at 1:1
            // scale with 30 pixels reserved gives a 170 pixel editor. That width is stored in the
            // helper before text and caption are repositioned.
            _Helper._Text.Width = _Helper._EditFieldWidth = CPC.UI.DisplayState.DipToPixels(dim) - _Helper._RightSpaceForButton;
            _Helper.UpdateTextAndCaptionPositions();
        }

        protected virtual void OnMainViewClick()
        {
        }



        #region ITextBoxView

        public void ITextBox_RequestFocusOnEditor()
        {
            _Helper._Text.Focus();
        }

        CPC.CpcApi.SimpleHandler _DoneAndNextEvent = null;
        public void ITextBox_SetDoneAndNextEventFromKeybaord(CPC.CpcApi.SimpleHandler ev)
        {
            _DoneAndNextEvent = ev;
        }

        #endregion
    }
    #endregion
}
