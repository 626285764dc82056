/*
 * Extends list view items with alternate colors and a selectable flag, and makes the skinned list
 * view undo selection of items marked non-selectable so subscribers never see that selection.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    public class ListViewItemEx : System.Windows.Forms.ListViewItem
    {
        public System.Drawing.Color AltBackColor;
        public System.Drawing.Color AltForeColor;
        /// <summary>
        /// Defaults to true so items behave as ordinary selectable ones unless cleared.
        /// </summary>
        public bool Selectable = true;
        public bool AltColorsInited = false;
    }

    public class ListViewEx : SkinListView
    {
        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            // Plain ListViewItem instances always take the normal path.
            if (e.Item is ListViewItemEx && ((ListViewItemEx)e.Item).Selectable == false)
            {
                // The base handler is skipped, so ItemSelectionChanged subscribers are not
                // notified.
                e.Item.Selected = false;
            }
            else
                base.OnItemSelectionChanged(e);
        }
    }
}
