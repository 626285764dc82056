/*
 * Creates a GroupBox and places it at the top of the given parent control; the view keeps no other
 * state.
 */
using System.Windows.Forms;
using UIC;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class VerticalDivForButtonsView
    {
        GroupBox _View= new GroupBox();
        public VerticalDivForButtonsView(Control parent)
        {
            HelperFunctions.SetTopOfControl(parent, _View);
        }
    }
}
