/*
 * Saves and restores the placement of registered forms in the "Dialogs" section of the program's
 * INI options, keyed by the form's name or the name it supplies through IGetFormName. Registration
 * hooks a form's Load event to read and apply the saved line, and its FormClosing event to write
 * the current one, using one lazily created shared instance. A saved line is accepted only if
 * MultiDisplay finds it clear of the second-screen window and on a present display. Otherwise the
 * form is centred on its owner or screen. Extra per-form values can be stored under keys made from
 * the form name plus a suffix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex.Improvers;
using Tools;

namespace ElmeVex.bc
{
    public class DialogPositionStore
    {
        public interface IGetFormName
        {
            string GetFormName();
        }

        /// <summary>
        /// Creates the shared instance on first use, then subscribes it to this form's events; call
        /// it before the form loads, or Load fires without the handler.
        /// </summary>
        public static void Registration(Form form)
        {
            if (_m == null)
            {
                _m = new DialogPositionStore();
            }
            form.Load += _m.OnShown;
            form.FormClosing += _m.OnClose;
			form.Font = ImproverBase.ScaleFont (form.Font, ImproverBase.NoSkinKoof);
        }
        private DialogPositionStore()
        {
        }

        private string MakeLine(Form form)
        {
            // When maximized or minimized, RestoreBounds gives the normal-state rectangle, so
            // reopening restores the normal size. A maximized form is written as e.g.
            // "100,50,800,600,2", with the state as its integer value.
            Rectangle res = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
            return string.Format("{0},{1},{2},{3},{4}", res.Left, res.Top, res.Width, res.Height, (int)form.WindowState);
        }
        /// <summary>
        /// Forms implementing IGetFormName choose their own key, which lets several instances of
        /// one class keep separate entries.
        /// </summary>
        private string GetFormName(Form f)
        {
            var ff = f as IGetFormName;
            if (ff != null)
                return ff.GetFormName();
            return f.Name;
        }
        /// <summary>
        /// The key is the form key, an underscore, then the name, so it cannot collide with the
        /// bare form key that holds the position line.
        /// </summary>
        public void WriteAdditionFormParam(Form form, string name, string value)
        {
            CMyOptions.ProgDVB_Ini.WriteString(KEY_NAME, GetFormName(form) + "_" + name, value);
        }
        public string ReadAdditionFormParam(Form form, string name, string def_value)
        {
            return CMyOptions.ProgDVB_Ini.ReadString(KEY_NAME, GetFormName(form) + "_" + name, def_value);
        }
        /// <summary>
        /// A size of the form kept in device independent pixels, so it follows a change of scale.
        /// </summary>
        public int ReadDipParam(Form form, string name, int def_pixels)
        {
            int dip;
            // A missing or non-integer value returns def_pixels as given, without scaling.
            if (!int.TryParse(ReadAdditionFormParam(form, name, ""), out dip))
                return def_pixels;
            // Stored 200 with a factor of 1.5 gives 300 pixels.
            return (int)Math.Round(dip * IxroTor.Tools.UiScale.GeometryFactor(form));
        }
        public void WriteDipParam(Form form, string name, int pixels)
        {
            // The inverse of ReadDipParam: 300 pixels at a factor of 1.5 is stored as 200.
            WriteAdditionFormParam(form, name, ((int)Math.Round(pixels / IxroTor.Tools.UiScale.GeometryFactor(form))).ToString());
        }
        private void FromLine2(Form form, string line)
        {
            string[] parts = line.Split(new char[] { ',' });
            // A value without exactly five comma-separated parts, such as the empty default on
            // first use, falls through to centring.
            if (line != null && parts.Length == 5)
            {
                Rectangle rect = new Rectangle(MyStrings.SafeToInt(parts[0]), MyStrings.SafeToInt(parts[1]), MyStrings.SafeToInt(parts[2]), MyStrings.SafeToInt(parts[3]));
                bool shouldSetPosInBounds = false;
                // The saved rectangle is applied only if it avoids the second-screen window and
                // overlaps a display's work area. Otherwise the form keeps the position it already
                // had.
                if (!MultiDisplay.IsConflictWithSecondScreen(rect))
                {
                    shouldSetPosInBounds = MultiDisplay.IsThisRectOnPresentDisplay(rect);
                }
                if (shouldSetPosInBounds)
                {
                    // Only resizable forms take the saved size and window state. Fixed-border
                    // forms keep their current size and move to the saved location.
                    if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    {
                        form.Bounds = rect;
                        form.WindowState = (FormWindowState)MyStrings.SafeToInt(parts[4]);
                    }
                    else
                    {
                        rect.Width = form.Bounds.Width;
                        rect.Height = form.Bounds.Height;
                        form.Bounds = rect;
                    }
                }
            }
            else
            {
                if (form.Owner != null)
                {
                    Form owner = form.Owner;
                    // Owner centre: Left 100 and Width 600 give (200+600)/2 = 400. A 200-wide form
                    // then gets Left 300, clamped to at least 0.
                    int LeftOwner = (2 * owner.Left + owner.Width) / 2;
                    int TopOwner = (2 * owner.Top + owner.Height) / 2;
                    form.Left = Math.Max(0, LeftOwner - form.Width / 2);
                    form.Top = Math.Max(0, TopOwner - form.Height / 2);
                }
                else
                {
                    var screen = Screen.FromControl(form);
                    if (screen != null)
                    {
                        // Centres using the work area's size only, clamping each coordinate at 0.
                        form.Left = Math.Max(0, (screen.WorkingArea.Width - form.Width) / 2);
                        form.Top = Math.Max(0, (screen.WorkingArea.Height - form.Height) / 2);
                    }
                }
            }
        }
        private void OnShown(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            string line = CMyOptions.ProgDVB_Ini.ReadString(KEY_NAME, GetFormName(form), "");
            FromLine2(form, line);
        }
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            Form form = (Form)sender;
            CMyOptions.ProgDVB_Ini.WriteString(KEY_NAME, GetFormName(form), MakeLine(form));
        }
        public static DialogPositionStore _m = null;
        private static string KEY_NAME = "Dialogs";
    }
}
