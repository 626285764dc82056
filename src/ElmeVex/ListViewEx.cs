/*
 * Adds per-item alternate colours and a Selectable flag to list items; the skinned list view
 * immediately deselects any ListViewItemEx whose Selectable is false instead of passing the
 * selection change on.
 */
using System.Windows.Forms;
using MinoBex;
using DaldeRix.Skins;

namespace ElmeVex
{
	public class ListViewItemEx : ListViewItem
	{
		public bool AltColorsInited;
public System.Drawing.Color AltBackColor, AltForeColor;
public bool Selectable=true;
	}
	
	public class ListViewEx:SkinListView
	{
		protected override void OnItemSelectionChanged(
			ListViewItemSelectionChangedEventArgs e)
		{
			if(((e.Item is ListViewItemEx
				)&&(!((((ListViewItemEx)e.Item)).Selectable))))
			{
e.Item.Selected=false;}else{base.OnItemSelectionChanged(e);
			}
		}
	}
}
