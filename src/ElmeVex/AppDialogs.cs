/*
 * Decides whether keyboard and mouse input belongs to a dialog rather than the main window, and
 * lists open forms for shutdown. IsAnyDialogFormPresent first checks a plugin window counter and,
 * through IsEngineWindowsShow, whether the target window lies outside every open form. Only after
 * those checks does it count open forms, ignoring OSD forms and skinned forms other than the main
 * form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tools;
using ElmeVex.OSD2;
using DaldeRix.Skins;
using CommonWin32;
using BaseEngine;

namespace ElmeVex
{
	internal class AppDialogs
	{
        /// <summary>
        /// Walks from wnd up its parent chain. Any window on the way that is the main window or an
        /// open form's handle gives false. A zero wnd, or a chain owned by none of them, gives
        /// true.
        /// </summary>
        public static bool IsEngineWindowsShow(IntPtr wnd, IntPtr m_MainWindow)
        {
            for (IntPtr x = wnd; x != IntPtr.Zero; x = Win32Gui.GetParent(x))
            {
                if (x == m_MainWindow) { return false; }
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    if (Application.OpenForms[i].Handle == x) { return false; }
                }
            }
            return true;
        }

        public static bool IsAnyDialogFormPresent(IntPtr wnd, out Form dialog)
        {
            dialog = null;

            if (PluginMenuItem.m_ShowWindowCounter > 0 || IsEngineWindowsShow(wnd, MainForm._m.Handle)) { return true; }

            int count = Application.OpenForms.Count;

            // Scans from last to first, so dialog becomes the first plain form met from the end
            // that is not a MainForm. For example, with the main form, two OSD forms and one plain
            // dialog, count drops from 4 to 2, so the result is true.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form f = Application.OpenForms[i];

                if (f is DaldeRix.Skins.OSDForm)
                {
                    count--;
                }
                else if (f != MainForm._m && f is SkinForm)
                {
                    count--;
                }
                else if (dialog == null)
                {
                    if (!(f is MainForm)) dialog = f;
                }
            }

            return count == 1 ? false : true;
        }

        /// <summary>
        /// With skipSkinnedForms the main form is dropped too if it is a SkinForm, since no
        /// exception is made for it here.
        /// </summary>
        public static List<Form> GetNotOsdForms(bool skipSkinnedForms)
        {
            List<Form> dialogs = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                if (f is DaldeRix.Skins.OSDForm)
                {
                    continue;
                }
                if (skipSkinnedForms)
                {
                    if (f is SkinForm)
                    {
                        continue;
                    }
                }
                dialogs.Add(f);
            }
            return dialogs;
        }

    }
}
