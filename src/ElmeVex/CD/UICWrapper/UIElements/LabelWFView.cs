/*
 * Shows one line of dialog text as a label, or as a caption label when asked, padded by the label
 * indent on both sides. Its height is measured from the text. A wrapping label measures at its own
 * width minus the padding, so long text takes several lines, while a non-wrapping one measures as
 * a single unbounded line. Changing the text or the margin, and for wrapping labels any resize,
 * triggers a new measurement.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Text line of a dialog (caption style or plain); a wrapping label grows to the height of its text.
    /// </summary>
    class LabelWFView : ILabelView, IWfUiElementSize
    {
        Label _Label;
        bool _WrapContent;
        bool _Visible = true;
        Color _Color;

        public LabelWFView(Control parentFrame, string caption, bool isCaption, bool isWrapContent, bool isStatusLine, bool isFocusable)
        {
            _Label = isCaption ? new CaptionLabel() : new Label();
            // The starting colour is kept so that SetErrorColor(false) can go back to it.
            _Color = _Label.ForeColor;
            _WrapContent = isWrapContent;
            int left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            _Label.Padding = new Padding(left, 2, left, 2);
            _Label.TabStop = isFocusable;
            _Label.Text = caption;
            HelperFunctions.SetTopOfControl(parentFrame, _Label);
            _Label.Tag = this;
            if (isWrapContent)
                _Label.SizeChanged += delegate { IWfUiElementSize_UpdateSize(-1); };
            IWfUiElementSize_UpdateSize(-1);
        }

        public void SetText(string s)
        {
            _Label.Text = s;
            IWfUiElementSize_UpdateSize(-1);
        }

        public void SetVisible(bool v)
        {
            // The flag keeps the requested state, because Control.Visible reads false while a
            // parent is hidden but IsVisible does not.
            _Visible = v;
            _Label.Visible = v;
        }

        public bool IsVisible()
        {
            return _Visible;
        }

        public object GetView()
        {
            return _Label;
        }

        public void SetErrorColor(bool er)
        {
            _Label.ForeColor = er ? Color.Red : _Color;
        }

        public void AddOnClick(Action ev)
        {
            _Label.Cursor = Cursors.Hand;
            // Every call adds another handler. The hand cursor marks the label as clickable.
            _Label.Click += delegate { ev(); };
        }

        public void SetMargin(double left, double top, double right, double bottom)
        {
            _Label.Padding = new Padding(CPC.UI.DisplayState.DipToPixels(left), CPC.UI.DisplayState.DipToPixels(top),
                CPC.UI.DisplayState.DipToPixels(right), CPC.UI.DisplayState.DipToPixels(bottom));
            IWfUiElementSize_UpdateSize(-1);
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            // For example, a 300-pixel label with 12 pixels of padding on each side wraps at 276.
            // The height is the measured text height plus the top and bottom padding, which are 2
            // and 2 until SetMargin changes them.
            int w = _WrapContent ? Math.Max(1, _Label.Width - _Label.Padding.Horizontal) : int.MaxValue;
            Size s = TextRenderer.MeasureText(_Label.Text, _Label.Font, new Size(w, int.MaxValue), TextFormatFlags.WordBreak);
            _Label.Height = s.Height + _Label.Padding.Vertical;
            if (top >= 0)
                _Label.Top = top;
            return _Label.Height;
        }
    }
}
