/*
 * Contract for raising OSD drawing, hit-testing clicks, and updating panel visibility and
 * position.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex.OSD2
{
    internal interface IMainPanelManager
    {
        void RaiseDrawOSD(string dbg);

        bool TryClick(Point p, bool isDown);

        void UpdateVisible(bool v);

        void UpdatePosition(Control parent, string dbg);
    }
}
