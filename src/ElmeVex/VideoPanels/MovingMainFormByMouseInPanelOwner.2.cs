/*
 * Receives context-menu, click and double-click events forwarded from a panel control.
 */
using System.Windows.Forms;

namespace ElmeVex.VideoPanels
{
	interface MovingMainFormByMouseInPanelOwner
    {
        bool OnContextMenu2(Control sender);
        void OnMouseClick(Control sender, MouseEventArgs e2);
        void OnDoubleClick(MouseEventArgs e);
    }

}
