/*
 * Receives context-menu, click and double-click events forwarded from panel controls.
 */
using System.Windows.Forms;

namespace ElmeVex.VideoPanels;

internal interface MovingMainFormByMouseInPanelOwner
{
    bool OnContextMenu2(Control sender);
    void OnMouseClick(Control sender, MouseEventArgs e2);
    void OnDoubleClick(MouseEventArgs e);
}
