/*
 * Provides WinForms views for three toolbar pieces, each added directly to the given parent: a
 * flat, auto-sized button that shows its model's tool-tip text and passes clicks to the model, a
 * text label, and a fixed-width gap. The image, key and size hooks of the toolbar interfaces are
 * left empty, because the button shows only text.
 */
using System.Windows.Forms;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Toolbar button of a UIC toolbar: a flat button with the button's tool tip as its text (the
    /// toolbar images are not in the skins), running the button's click.
    /// </summary>
    class TopButtonWFView : ITopButtonView
    {
        readonly Button _Button = new Button();
        readonly TopButtonBase _Model;
        bool _Visible = true;

        public TopButtonWFView(Control parent, TopButtonBase model)
        {
            _Model = model;
            _Button.FlatStyle = FlatStyle.Flat;
            _Button.AutoSize = true;
            _Button.Text = model.GetToolTipText();
            _Button.Click += delegate { _Model.OnClick(); };
            parent.Controls.Add(_Button);
        }

        public void ITopButtonView_SetKeyPressEvent() { }
        public void ITopButtonView_UpdateImage(bool needAnimation) { }
        /// <summary>
        /// The text is read again from the model, since the button shows its tool-tip text in place
        /// of an image.
        /// </summary>
        public void ITopButtonView_ToolTipTextAsync() { _Button.Text = _Model.GetToolTipText(); }

        public void ITopButtonView_SetVisible(bool v)
        {
            // A repeated call with the same state is ignored, so the model hears
            // OnViewVisibleChange only on a real change.
            if (_Visible == v) return;
            _Button.Visible = _Visible = v;
            _Model.OnViewVisibleChange(v);
        }

        public void ITopButtonView_SetFocusable(bool v) { _Button.TabStop = v; }
        public void ITopButtonView_RequestFocus() { _Button.Focus(); }
        public void ITopButtonView_SetSizeAndMargin() { }
        public double ITopButtonView_GetWidth() { return _Button.Width; }
        public object ITopButtonView_GetView() { return _Button; }
    }

    /// <summary>
    /// Text of a UIC toolbar (the clock).
    /// </summary>
    class TopLabelWFView : IToolBarLabelView
    {
        readonly Label _Label = new Label();

        public TopLabelWFView(Control parent)
        {
            _Label.AutoSize = true;
            _Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            parent.Controls.Add(_Label);
        }

        public void SetText(string s) { _Label.Text = s; }

        public bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            // The label takes its current width out of the width left for the toolbar: 300 left
            // and a 60-pixel clock leave 240.
            parentWidth -= _Label.Width;
            return true;
        }

        public bool ApplyWidth(double parentWidth) { return true; }
        public void UpdateAfterScale() { }
    }

    /// <summary>
    /// Gap between items of a UIC toolbar.
    /// </summary>
    class HorizontalDivWFView : IHorizontalDivView
    {
        readonly Panel _Div = new Panel();

        public HorizontalDivWFView(Control parent, double width)
        {
            // A width of zero or less falls back to the standard gap; either width is converted
            // from dips to pixels.
            _Div.Width = CPC.UI.DisplayState.DipToPixels(width > 0 ? width : UIC.Dimentions.ToolBarButtonDiv);
            _Div.Height = 1;
            parent.Controls.Add(_Div);
        }

        public void IHorizontalDivView_SetVisible(bool visible) { _Div.Visible = visible; }
    }
}
