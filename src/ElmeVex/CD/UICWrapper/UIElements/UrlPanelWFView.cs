/*
 * Options panel for entering a URL: a caption, a combo box prefilled with the model's history, a
 * square menu button, an optional EPG alias text box and a description, stacked vertically in one
 * panel. Every text change is forwarded to the model. The button opens a menu built from the
 * model's actions and sends the chosen item's text back. Caption visibility and combo box height
 * changes both reposition through UpdateTops, and IWfUiElementSize_UpdateSize reports the total
 * height for stacking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using static CPC.CpcApi;
using DaldeRix.Skins;
using CPC.UI;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class UrlPanelWFView : IOptionsUrlPanelView, IWfUiElementSize 
    {
        TextBox _AliasEditText;
        UrlPanelModel _Model;
        ComboBox _EditText = new ComboBox();
        Panel _MainLayout = new Panel();
        Panel _EditPanel = new Panel();
        ImageButtonView _Options = new ImageButtonView(false);
        CaptionLabel _Caption = new CaptionLabel();
        DescriptionLabel _Description = new DescriptionLabel();
        /// <summary>
        /// _Visible mirrors the last SetVisible call and _CaptionVisible records whether the
        /// caption had text; both drive the layout math instead of the controls' own Visible
        /// properties.
        /// </summary>
        bool _Visible = true;
        bool _CaptionVisible = true;

        public UrlPanelWFView(Control place, UrlPanelModel panel)
        {
            _Model = panel;
            HelperFunctions.SetTopOfControl(place, _MainLayout);
            _MainLayout.Tag = this;
            _MainLayout.Controls.Add(_Caption);
            _Caption.Width = _MainLayout.ClientSize.Width;
            _Caption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _Caption.Height = HelperFunctions.Scale(_Caption.Height);

            int labelLeft = DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);

            // The alias box exists only when the model carries an EPG alias; otherwise its width
            // and gaps are zero and _AliasEditText stays null.
            bool useEpgAlias = (_Model._EpgAlias != null);
            int aliasWidth = useEpgAlias ? DisplayState.DipToPixels(UIC.Dimentions.TextBox2NumberWidth) : 0;
            int aliasSpace = useEpgAlias ? labelLeft * 2 : 0;

            _EditPanel.Top = _Caption.Height;
            _EditPanel.Width = _MainLayout.ClientSize.Width;
            _EditPanel.Height = _EditText.Height;
            _EditText.TextChanged += new EventHandler(_EditText_TextChanged);

            // The combo box height is reused as the button's side, so the button is square and
            // lines up with the editor.
            int isExactHeightButton = _EditText.Height;
            // Take a 300 pixel panel, labelLeft 10, height 21 and a 50 pixel alias box. The editor
            // is then 300-10-21-50-20 = 199 wide, the button starts at 209 and the alias box at
            // 250, leaving gaps of 10 and 20. Without an alias the editor is 269 wide and the
            // button starts at 279.
            _EditText.Width = _EditPanel.ClientSize.Width - labelLeft - isExactHeightButton - aliasWidth - aliasSpace;
            _EditText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _EditPanel.Controls.Add(_EditText);

            _Options = new ImageButtonView(false);
            _Options.Height = isExactHeightButton;
            _Options.Width = isExactHeightButton;
            _Options.Left = _EditPanel.Width - _Options.Width - aliasSpace - aliasWidth;
            _Options.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _Options.SetImageFromResource("toolbar_menu");
            _Options.Click += new EventHandler(Options_Click);
            _EditPanel.Controls.Add(_Options);


            if (useEpgAlias)
            {
                _AliasEditText = new TextBox();
                _AliasEditText.Width = aliasWidth;
                _AliasEditText.Left = _EditPanel.Width - aliasWidth;
                _AliasEditText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _AliasEditText.Text = _Model._EpgAlias.Alias;
                _EditPanel.Controls.Add(_AliasEditText);
            }

            _MainLayout.Controls.Add(_EditPanel);

            _Description.Top = _EditPanel.Bottom;
            _Description.Width = _MainLayout.ClientSize.Width;
            _Description.Height = HelperFunctions.Scale(_Description.Height);
            _MainLayout.Controls.Add(_Description);

            UpdateTops();
            _EditPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _Description.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            IWfUiElementSize_UpdateSize(-1);

            // A null history leaves the list empty; the size-change handler is attached only after
            // the items are added.
            List<string> history = _Model.GetHistory();
            if (history != null)
                _EditText.Items.AddRange(history.ToArray());
            _EditText.SizeChanged += new EventHandler(_EditText_SizeChanged);
        }

        void _EditText_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the panel and button in step with the combo box height and moves the
            // description below the new bottom.
            _EditPanel.Height = _EditText.Height;
            _Options.Height = _EditText.Height;
            UpdateTops();
        }

        void Options_Click(object sender, EventArgs e)
        {
            // A new menu is built on every click from the model's current action list.
            ContextMenuStrip ddm = new ContextMenuStrip();
            List<string> actions = _Model.GetActionMenu(false);
            foreach (string s in actions)
            {
                SkinToolStripMenuItem tmp = new SkinToolStripMenuItem();
                tmp.Text = s;
                tmp.Click += new EventHandler(Menu_item_Click);
                ddm.Items.Add(tmp);
            }

            // The menu opens in screen coordinates at the button's lower-left corner.
            Point p = _Options.Parent.PointToScreen(_Options.Location);
            p.Y += _Options.Height;
            ddm.Show(p);
        }

        void Menu_item_Click(object sender, EventArgs e)
        {
            _Model.DoMenuAction(((SkinToolStripMenuItem)sender).Text);
        }

        void _EditText_TextChanged(object sender, EventArgs e)
        {
            _Model.OnTextChange(_EditText.Text);
        }

        #region IOptionsUrlPanelView

        public void IOptionsUrlPanelView_SetDescription(string description)
        {
            _Description.SetTextAndHideIfEmpty(description);
        }

        public void IOptionsUrlPanelView_SetValue(string s)
        {
            _EditText.Text = s;
        }

        public string IOptionsUrlPanelView_GetValue()
        {
            return _EditText.Text;
        }

        public string IOptionsUrlPanelView_GetEpgAliasValueOrNull()
        {
            // Null means the panel was built without an alias box.
            if (_AliasEditText != null) return _AliasEditText.Text;
            return null;
        }


        public void IOptionsUrlPanelView_SetCaption(string caption)
        {
            // A null or empty caption hides the label and pulls the edit panel up to the top.
            _Caption.Visible = _CaptionVisible = !string.IsNullOrEmpty(caption);
            _Caption.Text = caption;
            UpdateTops();
        }

        void UpdateTops()
        {
            // With the caption visible the edit panel sits just under it; the description always
            // follows the edit panel's bottom.
            _EditPanel.Top = _CaptionVisible ? _Caption.Height : 0;
            _Description.Top = _EditPanel.Bottom;
        }

        public void IOptionsUrlPanelView_SetEnabled(bool en)
        {
            _EditText.Enabled = en;
            _Options.Enabled = en;
            if (_AliasEditText != null)
                _AliasEditText.Enabled = en;
        }

        public void IOptionsUrlPanelView_DoEnterText()
        {
            _EditText.Focus();
        }

        public object IOptionsUrlPanelView_GetEditorObjectForVirtKeyboard()
        {
            return _EditText;
        }

        public void SetVisible(bool en)
        {
            _Visible = en;
            _MainLayout.Visible = en;
        }

        public void OnSkinChanged()
        {
        }

        public void IOptionsUrlPanelView_SetMinWidthID(ESetMinWidthIDParam param)
        {
            int width = DisplayState.DipToPixels(UIElementModelsViewCreator.MinWidthIDParam2Dimen(UIC.AppWindows.AppWindowsManager.CurrentWindow, param));
            _EditText.MinimumSize = new Size(width, _EditText.MinimumSize.Height);
        }
        #endregion

        #region MyViews.IUiElemetView
        /// <param name="top"> new top for _MainLayout 
        /// -1 not change</param>
        /// <returns>element height </returns>
        public int IWfUiElementSize_UpdateSize(int top)
        {
            // A hidden panel reports zero height and is neither moved nor resized.
            if (!_Visible)
                return 0;

            if (top >= 0)
                _MainLayout.Top = top;

            // For example, a 20 pixel caption, a 21 pixel edit panel and a 15 pixel description
            // give 56; an empty caption or description drops its share.
            int height = (_CaptionVisible ? _Caption.Height : 0) + _EditPanel.Height + (string.IsNullOrEmpty(_Description.Text) ? 0 : _Description.Height);
            _MainLayout.Height = height;
            UpdateTops();
            return height;
        }
        #endregion
    }
}
