/*
 * Splits the parent frame into a fixed-width left panel and a right panel that fills the rest.
 * Each is handed out as a WFRootGroup, so the scanner model can add rows to either side. The right
 * panel is also the view used in list mode.
 */
using System.Windows.Forms;
using UIC.UIElementModels;
using UIC.UIElementModels.Scanner;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Scanner page: state and progress at the left, the found channels filling the right.
    /// </summary>
    class ScannerLayoutWFView : IScannerLayoutView
    {
        Panel _Left = new Panel();
        Panel _Right = new Panel();

        public ScannerLayoutWFView(Control parentFrame)
        {
            Panel main = new Panel();
            main.Dock = DockStyle.Fill;
            _Left.Dock = DockStyle.Left;
            _Left.Width = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBoxLongWidth);
            _Right.Dock = DockStyle.Fill;
            main.Controls.Add(_Right);
            // WinForms docks the last added control first, so the left panel takes its width
            // before the Fill panel takes what remains.
            main.Controls.Add(_Left);
            parentFrame.Controls.Add(main);
            main.BringToFront();
        }

        public IGroup IScannerLayoutView_GetLeftPanelGroup()
        {
            return new WFRootGroup(_Left);
        }

        public IGroup IScannerLayoutView_GetRightPanelGroup()
        {
            return new WFRootGroup(_Right);
        }

        public void IScannerLayoutView_SetLeftVisible(bool v)
        {
            _Left.Visible = v;
        }

        public object GetViewObjectForListMode()
        {
            return _Right;
        }
    }
}
