using System;
using System.Windows.Forms;

namespace ElmeVex
{
  /// <summary>
  /// Класс, генерирующий события в случае, если произошла прокрутка списка
  /// </summary>
  public class ListViewScrolled: ListView
  {
    public event EventHandler Scrolled;

    protected override void WndProc(ref Message m)
    {
      // The base handler runs first, so by the time Scrolled fires the list has already moved.
      base.WndProc(ref m);
      if ((m.Msg == 0x114) || (m.Msg == 0x115) || (m.Msg == 0x1000 + 19))
      {
        // The list takes focus on every one of these messages, before handlers run.
        this.Focus();
        if (this.Scrolled != null)
          Scrolled(this, new EventArgs());
      } 
    }
  }
}
