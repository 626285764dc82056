/*
 * Row view for a TV source: a panel holding a check box with the source caption and an optional
 * description below it, both sending clicks to the model. The panel height is recomputed from the
 * check box, plus the description only when it has text. That height is returned so rows can be
 * stacked.
 */
using System;
using System.Windows.Forms;
using ElmeVex.OSD2;
using UIC.DialogPanels.TVSourcesDlgPanel;
using CPC.UI;
using UIC;
using ITvSourcesMenuPanelItemView = UIC.DialogPanels.TVSourcesDlgPanel.ITvSourcesMenuPanelItemView;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class TvSourcesItemWFView : ITvSourcesMenuPanelItemView, IWfUiElementSize
    {
        TvSourcesPanelItem _Model;
        Panel _MainLayout = new Panel();
        CheckBox _CheckBox = new CheckBox();
        DescriptionLabel _Description = new DescriptionLabel();

        public TvSourcesItemWFView(Control parentFrame, TvSourcesPanelItem model)
        {
            _Model = model;
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            _MainLayout.Tag = this;

            _CheckBox.Width = _MainLayout.ClientSize.Width;
            _CheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _CheckBox.Click += new System.EventHandler(_CheckBox_Click1);
            // AutoCheck is off so the click handler alone sets the state, and a click never
            // unchecks the box.
            _CheckBox.AutoCheck = false;
            _CheckBox.Height = HelperFunctions.Scale(_CheckBox.Height);
            _MainLayout.Controls.Add(_CheckBox);

            _Description.Top = _CheckBox.Bottom;
            _Description.Width = _MainLayout.ClientSize.Width;
            // Clicking the description acts exactly like clicking the check box.
            _Description.Click += new System.EventHandler(_CheckBox_Click1);
            _Description.Visible = false;
            _Description.Height = HelperFunctions.Scale(_Description.Height);
            _MainLayout.Controls.Add(_Description);
            _Description.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            IWfUiElementSize_UpdateSize(-1);
        }

        void _CheckBox_Click1(object sender, EventArgs e)
        {
            // Clicking a row that is already checked raises the global flag only for the duration
            // of the model call. The flag is cleared afterwards whether or not it was raised.
            if (_CheckBox.Checked)
                CPC.Customization.GlobalUI.bNeedDisableOfSourceButton = true;
            _CheckBox.Checked = true;
            _Model.caption_Click();
            CPC.Customization.GlobalUI.bNeedDisableOfSourceButton = false;
        }

        #region ITvSourcesItemView

        public void ITvSourcesMenuPanelItemView_SetCaption(string s)
        {
            _CheckBox.Text = s;
        }

        public void ITvSourcesMenuPanelItemView_SetDesription(string s)
        {
            _Description.SetTextAndHideIfEmpty(s);
        }

        public void ITvSourcesMenuPanelItemView_SetChecked(bool v)
        {
            _CheckBox.Checked = v;
        }

        public void ITvSourcesMenuPanelItemView_SetTextColor(bool isError)
        {
            _CheckBox.ForeColor = isError ? MyColors.ErrorColor : MyColors.MainColor;
        }
        #endregion

        #region WfUiElementSize
        /// <param name="top"> new top for _MainLayout 
        /// -1 not change</param>
        /// <returns>element height </returns>
        public int IWfUiElementSize_UpdateSize(int top)
        {
            if (top >= 0)
                _MainLayout.Top = top;

            // A 20 pixel check box with a 15 pixel description gives 35; with empty description
            // text it gives 20, and the label's own visibility is not consulted.
            int height = _CheckBox.Height + (string.IsNullOrEmpty(_Description.Text) ? 0 : _Description.Height);
            _MainLayout.Height = height;
            return height;
        }

        #endregion
    }
}
