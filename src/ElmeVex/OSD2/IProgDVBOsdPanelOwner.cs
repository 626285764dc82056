/*
 * Lets an OSD panel ask its owner whether the OSD should show now.
 */
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex.OSD2;

internal interface IProgDVBOsdPanelOwner
{
    bool IsGoodForOSDVisible();
}
