using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Sub-group of a dialog: a panel whose rows are stacked at the top, as tall as its rows.
    /// </summary>
    class MyGroupWFLayout : IMyGroupView, IWfUiElementSize
    {
        Panel _Panel = new Panel();

        public MyGroupWFLayout(Control parentFrame, bool vertical)
        {
            HelperFunctions.SetTopOfControl(parentFrame, _Panel);
            _Panel.Tag = this;
            _Panel.Height = 0;
            // Rows set their heights after they are added: follow them.
            _Panel.ControlAdded += (s, e) => e.Control.SizeChanged += delegate { UpdateHeight(); };
        }

        /// <summary>
        /// Lets each row of the panel set its height; returns the sum.
        /// </summary>
        public static int PanelUpdateElementsHeight(Control panel)
        {
            int h = 0;
            foreach (Control c in panel.Controls)
            {
                IWfUiElementSize s = c.Tag as IWfUiElementSize;
                h += s != null ? s.IWfUiElementSize_UpdateSize(-1) : c.Height;
            }
            return h;
        }

        void UpdateHeight()
        {
            int h = 0;
            foreach (Control c in _Panel.Controls)
                h += c.Height;
            _Panel.Height = h;
        }

        public IGroup IMyGroupView_GetGroup()
        {
            return new WFRootGroup(_Panel);
        }

        public void IMyGroupView_RemoveAll()
        {
            _Panel.Controls.Clear();
            _Panel.Height = 0;
        }

        public int IWfUiElementSize_UpdateSize(int top)
        {
            PanelUpdateElementsHeight(_Panel);
            UpdateHeight();
            if (top >= 0)
                _Panel.Top = top;
            return _Panel.Height;
        }
    }
}
