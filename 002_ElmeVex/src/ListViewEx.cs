using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
  /// <summary>
  /// класс элемента с расширенными возможностями
  /// </summary>
  public class ListViewItemEx : ListViewItem
  {
    // были ли проинициализированы альтернативные цвета
    public bool AltColorsInited;
    // фоновый цвет нечетной строки
    public Color AltBackColor;
    // цвет текста нечетной строки
    public Color AltForeColor;
    // признак того, что строку можно выбирать
    public bool Selectable = true;
  }

  /// <summary>
  /// класс списка с расширенными возможностями
  /// </summary>
  public class ListViewEx : SkinListView
  {
    protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
    {
      // нельзя выбирать заблокированные строки
      if(e.Item is ListViewItemEx && !((ListViewItemEx)e.Item).Selectable)
      {
        // The row is deselected before the base call, so handlers of the base event never see a
        // blocked row become selected.
        e.Item.Selected = false;
        return;
      }

      base.OnItemSelectionChanged(e);
    }
  }
}
