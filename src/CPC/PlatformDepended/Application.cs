using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Forms = System.Windows.Forms;

namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// The running program as a whole: closing, restarting, its main window.
		/// </summary>
		public static class Application
		{
			static Forms.Form MainForm
			{
				get { return Forms.Application.OpenForms.Count > 0 ? Forms.Application.OpenForms[0] : null; }
			}

			/// <summary>
			/// Starts closing the program by closing its main window.
			/// </summary>
			public static void RaiseClosingApp()
			{
				Forms.Form f = MainForm;
				if (f != null)
					f.Close();
				else
					Forms.Application.Exit();
			}

			public static void RestartApp()
			{
				Forms.Application.Restart();
			}

			public static void FinalTerminateApp()
			{
				Forms.Application.Exit();
			}

			/// <summary>
			/// Deletes the settings files of the data folder, then restarts.
			/// </summary>
			public static void ClearConfigAndRestartMeldaTra()
			{
				string p = Tools.MyFolders.GetDataPath().GetPath();
				foreach (string f in Directory.GetFiles(p, "*.ini"))
					File.Delete(f);
				RestartApp();
			}

			/// <summary>
			/// Opens the data folder in the file manager.
			/// </summary>
			public static void OpenMDFolder()
			{
				Process.Start(new ProcessStartInfo(Tools.MyFolders.GetDataPath().GetPath()) { UseShellExecute = true });
			}

			public static IntPtr GetMainWinHandleForDialogs()
			{
				Forms.Form f = MainForm;
				return f != null ? f.Handle : IntPtr.Zero;
			}

			/// <summary>
			/// Saves the main window as it is on screen.
			/// </summary>
			public static void ScreenShot(string fname)
			{
				Forms.Form f = MainForm;
				if (f == null)
					return;
				Rectangle r = f.Bounds;
				using (Bitmap b = new Bitmap(r.Width, r.Height))
				{
					using (Graphics g = Graphics.FromImage(b))
						g.CopyFromScreen(r.Location, Point.Empty, r.Size);
					b.Save(fname);
				}
			}
		}
	}
}
