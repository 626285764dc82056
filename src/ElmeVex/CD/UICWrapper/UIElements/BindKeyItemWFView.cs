/*
 * Lays out one key binding row: a caption and three value labels in a panel. A click anywhere on
 * the row goes to the model's OnClick, and the row height follows the caption label.
 */
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Row of the key binding page: the action and its keyboard, system and remote keys; a click
    /// asks the model to learn a new key.
    /// </summary>
    class BindKeyItemWFView : IBindKeyItemView, IWfUiElementSize
    {
        Panel _MainLayout = new Panel();
        Label _Caption = new Label();
        Label[] _Values = new Label[3];

        public BindKeyItemWFView(Control parentFrame, BindKeyItemModel model)
        {
            int left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
            int w = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBoxShortWidth);
            _Caption.AutoSize = true;
            _Caption.Left = left;
            _MainLayout.Controls.Add(_Caption);
            for (int i = 0; i < _Values.Length; i++)
            {
                Label l = new Label();
                l.AutoSize = true;
                // Value columns begin two short text box widths in from the label edge, so with w
                // as that width, columns 0, 1 and 2 sit at left + 2w, 3w and 4w, and the caption
                // gets the first two widths.
                l.Left = left + w * (i + 2);
                _Values[i] = l;
                _MainLayout.Controls.Add(l);
            }
            // Each child label and the panel itself get the handler, because a click on a child
            // label is not raised on the panel.
            foreach (Control c in _MainLayout.Controls)
                c.Click += delegate { model.OnClick(); };
            _MainLayout.Click += delegate { model.OnClick(); };
            _MainLayout.Cursor = Cursors.Hand;
            _MainLayout.Tag = this;
            HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
            // Passing -1 sizes the row without moving it, since SetTopOfControl has already placed
            // it.
            IWfUiElementSize_UpdateSize(-1);
        }

        public void SetCaption(string s)
        {
            _Caption.Text = s;
        }

        /// <summary>
        /// index 0: keyboard key, 1: system key, 2: remote control key.
        /// </summary>
        public void SetValue(int index, string s)
        {
            _Values[index].Text = s;
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            // Only the caption sets the height. A negative top leaves the row where it is.
            int h = _Caption.Height + 4;
            _MainLayout.Height = h;
            if (top >= 0)
                _MainLayout.Top = top;
            return h;
        }
    }
}
