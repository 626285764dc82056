/*
 * Declares OSD panel control: redraw requests, click hit-testing, visibility, and repositioning
 * against a parent.
 */
using System.Drawing;
using System.Windows.Forms;
using BaseEngine;
using ElmeVex;

namespace ElmeVex.OSD2;

internal interface IMainPanelManager
{
    void RaiseDrawOSD(string dbg);
    bool TryClick(Point p, bool isDown);
    void UpdateVisible(bool v);
    void UpdatePosition(Control parent, string dbg);
}
