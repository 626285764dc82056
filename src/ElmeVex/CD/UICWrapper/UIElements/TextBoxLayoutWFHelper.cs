/*
 * Lays out one option row in a panel at the top of the parent frame: a caption, an editor built by
 * the caller's callback, and a description that stays hidden until it has text. The owning view
 * calls UpdateTextAndCaptionPositions after a caption, description or width change. That method
 * places the editor and the description, then recomputes the row height through
 * IWfUiElementSize_UpdateSize. MyGroupWFLayout also calls IWfUiElementSize_UpdateSize, finding the
 * helper through the panel's Tag.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Row of a text-like view: caption at the left (or on top), the editor the view creates, the description below.
    /// </summary>
    class TextBoxLayoutWFHelper : IWfUiElementSize
    {
        /// <summary>
        /// The callback builds the editor and may reserve room at its right for a button through
        /// rightSpaceForButton; an editor it leaves without a parent is added to the row.
        /// </summary>
        public delegate Control CreateTestViewProc(Control place, ref int rightSpaceForButton);

        public Panel _MainLayout = new Panel();
        public CaptionLabel _Caption = new CaptionLabel();
        public DescriptionLabel _Description = new DescriptionLabel();
        public Control _Text;
        public bool _bCaptionOnTop;
        public int _EditFieldWidth;
        public int _RightSpaceForButton;
        object _Owner;

        public TextBoxLayoutWFHelper(CreateTestViewProc create, Action onMainViewClick, object owner, Control parentFrame, bool captionOnTop)
        {
            _Owner = owner;
            _bCaptionOnTop = captionOnTop;
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            _MainLayout.Tag = this;
            // The row starts at the parent's current width, so the editor can be placed from the
            // right edge.
            _MainLayout.Width = parentFrame.ClientSize.Width;
            _Caption.AutoSize = true;
            _MainLayout.Controls.Add(_Caption);
            _Text = create(_MainLayout, ref _RightSpaceForButton);
            if (_Text.Parent == null)
                _MainLayout.Controls.Add(_Text);
            _Description.AutoSize = true;
            _Description.Visible = false;
            _MainLayout.Controls.Add(_Description);
            if (onMainViewClick != null)
                _MainLayout.Click += delegate { onMainViewClick(); };
            _EditFieldWidth = _Text.Width;
            UpdateTextAndCaptionPositions();
        }

        public void SetMinWidthID(ESetMinWidthIDParam param)
        {
            // With the caption on top, the editor spans the row, so a minimum width does not
            // apply.
            if (_bCaptionOnTop)
                return;
            int w = CPC.UI.DisplayState.DipToPixels(UIElementModelsViewCreator.MinWidthIDParam2Dimen(UIC.AppWindows.AppWindowsManager.ProgDVBWindow, param)) - _RightSpaceForButton;
            ISkinAndSizeUpdate s = _Owner as ISkinAndSizeUpdate;
            // An owner that handles sizing picks the width and returns it; otherwise the editor
            // gets w directly, so a 200-pixel width with a 24-pixel button space gives 176.
            _EditFieldWidth = s != null ? s.SetTextFieldWidth2(w) : (_Text.Width = w);
            UpdateTextAndCaptionPositions();
        }

        /// <summary>
        /// Caption on top: the editor takes the row width below it; else the editor sits at the right edge.
        /// </summary>
        public void UpdateTextAndCaptionPositions()
        {
            int left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            _Caption.Left = left;
            if (_bCaptionOnTop)
            {
                _Text.SetBounds(left, _Caption.Bottom, _MainLayout.ClientSize.Width - left * 2 - _RightSpaceForButton, _Text.Height);
                _Text.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                // The editor is right-aligned: with a row of 400, a field of 150, no button space
                // and an indent of 10, it starts at x 240, and the caption is centred on its
                // height.
                _Text.SetBounds(_MainLayout.ClientSize.Width - _EditFieldWidth - _RightSpaceForButton - left, 0, _EditFieldWidth, _Text.Height);
                _Text.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _Caption.Top = (_Text.Height - _Caption.Height) / 2;
            }
            _Description.SetBounds(left, _Text.Bottom, _MainLayout.ClientSize.Width - left * 2, _Description.Height);
            IWfUiElementSize_UpdateSize(-1);
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            // The height is the editor's bottom, plus the description only when it has text, plus
            // 2, so an editor bottom of 23 with no description gives 25.
            int h = _Text.Bottom + (string.IsNullOrEmpty(_Description.Text) ? 0 : _Description.Height) + 2;
            _MainLayout.Height = h;
            if (top >= 0)
                _MainLayout.Top = top;
            return h;
        }
    }
}
