/*
 * Persists each registered form's bounds and window state in the "Dialogs" section of an INI
 * store, keyed by the form's Name, and restores them when the form loads. Registration lazily
 * creates one shared instance and attaches its Load and FormClosing handlers. Closing writes a
 * comma-separated line of left, top, width, height and state, and loading parses that line back.
 * Extra per-form values go under Name_param keys in the same section.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EPG.UIForms
{
  public class DialogPositionStore
  {
    public static DialogPositionStore _m = null;

		/// <summary>
		/// Call this before the form loads; each call adds another pair of handlers, so registering
		/// the same form twice attaches them twice.
		/// </summary>
		public static void Registration(Form form)
		{
			if (_m == null)
				_m = new DialogPositionStore();
			form.Load += _m.OnShown;
			form.FormClosing += new FormClosingEventHandler(_m.OnClose);
		}

		private DialogPositionStore()
		{
		}
	
		private string MakeLine(Form form)
		{
			// When the form is maximized or minimized, RestoreBounds is saved so that its normal
			// size is kept rather than the maximized size.
			Rectangle rc = (form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds);
			// For example, a maximized form whose normal bounds are 100,50 and 640x480 gives
			// "100,50,640,480,2".
			return String.Format("{0},{1},{2},{3},{4}", rc.Left, rc.Top, rc.Width, rc.Height, (int)form.WindowState);
		}
    
    public void WriteAdditionFormParam(Form form, String name, String value)
    {
      CommonFunctions.Ini.WriteString(KEY_NAME, form.Name + "_" + name, value);
    }

    public void WriteAdditionFormParam(Form form, String name, int value)
    {
      CommonFunctions.Ini.WriteString(KEY_NAME, form.Name + "_" + name, value.ToString());
    }

    public string ReadAdditionFormParam(Form form, String name, String def_value)
    {
      return CommonFunctions.Ini.ReadString(KEY_NAME, form.Name + "_" + name, def_value);
    }
    
    public int ReadAdditionFormParam(Form form, String name, int def_value)
    {
      // Text that does not parse becomes its leading digits or 0 through SafeToInt, rather than
      // raising an exception.
      return SafeToInt(CommonFunctions.Ini.ReadString(KEY_NAME, form.Name + "_" + name, def_value.ToString()));
    }

    /// <summary>
    /// Cчитывает размер и положение формы и делает его положение таким.
    /// </summary>
    private void FromLine(Form form, string line)
    {
      string[] s = line.Split(',');
      // Anything other than exactly five fields, including the empty default passed from OnShown,
      // leaves the form at its designer position.
      if (line != null && s.Length == 5)
      {
        Rectangle rectf = new Rectangle(SafeToInt(s[0]), SafeToInt(s[1]), SafeToInt(s[2]), SafeToInt(s[3]));
        bool ok = false;
        foreach (Screen screen in Screen.AllScreens)
        {
          int delta = 10;
          // The saved rectangle must overlap some screen's working area shrunk by 10 pixels on
          // each side, so a window saved on a removed monitor keeps its default position.
          Rectangle rc = new Rectangle(screen.WorkingArea.Left + delta, screen.WorkingArea.Top + delta, screen.WorkingArea.Width - delta * 2, screen.WorkingArea.Height - delta * 2);
          if (rc.IntersectsWith(rectf))
          {
            ok = true;
            break;
          }
        }
        if (ok)
        {
          if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
          {
            form.Bounds = rectf;
            form.WindowState = (FormWindowState)SafeToInt(s[4]);
          }
          else
          {
            // для форм неподвижных размеров размер не меняем
            rectf.Width = form.Bounds.Width;
            rectf.Height = form.Bounds.Height;
            form.Bounds = rectf;
          }
        }
      }
    }

    private static string KEY_NAME = "Dialogs";

		private void OnShown(Object sender, EventArgs e)
		{
			Form f = (Form)sender;

			string line = CommonFunctions.Ini.ReadString(KEY_NAME, f.Name, "");
			FromLine(f, line); // Load
		}
        
		private void OnClose(object sender, FormClosingEventArgs e)
		{
			Form f = (Form)sender;

      CommonFunctions.Ini.WriteString(KEY_NAME, f.Name, MakeLine(f));
		}

    /// <summary>
    /// Reads an optional leading minus sign, then digits up to the first non-digit; "-12px" gives
    /// -12, and "abc" or "" give 0.
    /// </summary>
    public static int SafeToInt(string s)
    {
      int c = 0;
      int k = 1;
      for (int i = 0; i < s.Length; i++)
      {
        char ch = s[i];
        if (i == 0 && ch == '-')
        {
          k = -1;
        }
        else if (ch < '0' || ch > '9')
        {
          break;
        }
        else
        {
          // For example, "37" gives 0*10+3=3, then 3*10+7=37.
          c = c*10 + (ch - '0');
        }
      }
      return c*k;
    }
  }
}
