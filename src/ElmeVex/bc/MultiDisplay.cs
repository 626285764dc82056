/*
 * Answers questions about the attached screens and the window shown on a second screen. It fills a
 * screen-chooser combo box and tests whether a rectangle lies on some display or matches one
 * exactly. OnSecondScreenUpdate records the second-screen window's rectangle and moves open forms
 * that overlap it onto the other screen. IsConflictWithSecondScreen, used when restoring dialog
 * positions, checks against that recorded rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Timers;

namespace ElmeVex.bc
{ 
    public class MultiDisplay
    {
        /// <summary>
        /// Combo items and the returned bounds share indices, so a selected index picks its
        /// rectangle from the list. Screens wholly containing the combo's form are skipped when
        /// excludeCurrent is set.
        /// </summary>
        public static List<Rectangle> FullComboBoxList(ComboBox cb, Rectangle MainDisplayRect, bool excludeCurrent)
        {
            int found = 0;
            var ls = new List<Rectangle>();
            cb.Items.Clear();
            for (int i = 0;i < Screen.AllScreens.Length ;i ++)
            {
                if (excludeCurrent && Screen.AllScreens[i].Bounds.Contains(cb.FindForm().Bounds))
                    continue;
                string dev_name = Screen.AllScreens[i].DeviceName;
                // Device names are cut at the first NUL character.
                int ind = dev_name.IndexOf('\0');
                if (ind >= 0)
                    dev_name = dev_name.Substring(0, ind);
                cb.Items.Add(dev_name);
                ls.Add(Screen.AllScreens[i].Bounds);
                if (Screen.AllScreens[i].Bounds.Size == MainDisplayRect.Size && Screen.AllScreens[i].Bounds.Left == MainDisplayRect.Left && Screen.AllScreens[i].Bounds.Top == MainDisplayRect.Top)
                {
                    found = cb.Items.Count - 1;
                }
            }
            // Selects the screen whose position and size equal MainDisplayRect, or the first item
            // if none does.
            if (cb.Items.Count > 0)
            {
                cb.SelectedIndex = found;
            }
            return ls;
        }
        public static bool IsThisRectOnPresentDisplay(Rectangle rect)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                int edge = 10;
                // Each work area is shrunk by 10 pixels per side, so 0,0,1920,1040 becomes
                // 10,10,1900,1020. A rectangle poking only a few pixels onto a screen edge does
                // not count.
                Rectangle mini_screen = new Rectangle(screen.WorkingArea.Left + edge, screen.WorkingArea.Top + edge, screen.WorkingArea.Width - 2 * edge, screen.WorkingArea.Height - 2 * edge);
                if (mini_screen.IntersectsWith(rect))
                {
                    return true;
                }
            }
            return false;
        }
        public static bool IsDisplayPresent(Rectangle rect)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                // Requires exact equality of bounds, not overlap.
                if (screen.Bounds == rect)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Empty means there is no second-screen window, and then nothing conflicts.
        /// </summary>
        static private Rectangle m_SecondWindowRect = Rectangle.Empty;
        public static void OnSecondScreenUpdate(BaseEngine.GraphID graph, int left, int top, int right, int bottom)
        {
            // With fewer than two screens the stored rectangle is left unchanged.
            if (Screen.AllScreens.Length < 2) return;
            // Edges become a size: left 1920, right 3840 gives width 1920.
            m_SecondWindowRect = new Rectangle(left, top, right - left, bottom - top);
            if (m_SecondWindowRect != Rectangle.Empty)
            {
                var sec = Screen.FromRectangle(m_SecondWindowRect).Bounds;
                // The main screen is the first screen, unless that screen holds the window, in
                // which case it is the second.
                var main = (Screen.AllScreens[0].Bounds == sec) ? Screen.AllScreens[1].Bounds : Screen.AllScreens[0].Bounds;
                foreach (Form frm in Application.OpenForms)
                {
                    if (IsConflictWithSecondScreen(frm.Bounds))
                    {
                        // Shifts by the offset between the screens: Left 2000 with sec.Left 1920
                        // and main.Left 0 becomes 80.
                        var delta_x = frm.Left + main.Left - sec.Left;
                        var delta_y = frm.Top + main.Top - sec.Top;
                        frm.Location = new Point(delta_x, delta_y);
                    }
                }
            }
        }

        public static bool IsConflictWithSecondScreen(Rectangle r)
        {
            if (m_SecondWindowRect == Rectangle.Empty) return false;
            return m_SecondWindowRect.IntersectsWith(r);
        }
    }
}
