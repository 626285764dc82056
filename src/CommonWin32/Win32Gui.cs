using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CommonWin32
{
	/// <summary>
	/// Window and system queries of user32/kernel32.
	/// </summary>
	public static class Win32Gui
	{
		/// <summary>
		/// The window's parent control, or the owner of a top-level form (as user32 GetParent); through
		/// WinForms, so that it also works where user32 is missing (Mono).
		/// </summary>
		public static IntPtr GetParent(IntPtr hWnd)
		{
			System.Windows.Forms.Control c = System.Windows.Forms.Control.FromHandle(hWnd);
			System.Windows.Forms.Control p = c == null ? null : (c.Parent ?? (c is System.Windows.Forms.Form ? ((System.Windows.Forms.Form)c).Owner : null));
			return p == null ? IntPtr.Zero : p.Handle;
		}

		[StructLayout(LayoutKind.Sequential)]
		class MEMORYSTATUSEX
		{
			public uint dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
			public uint dwMemoryLoad;
			public ulong ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile, ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX buffer);

		/// <summary>Physical memory in bytes; 0 if unknown.</summary>
		public static long GetSystemMemorySize()
		{
			var m = new MEMORYSTATUSEX();
			return GlobalMemoryStatusEx(m) ? (long)m.ullTotalPhys : 0;
		}

		/// <summary>Screen point of a mouse message (its lParam holds client coordinates).</summary>
		public static Point GetScreenPointFromMouseEvent(IntPtr hWnd, IntPtr lParam)
		{
			int v = unchecked((int)lParam.ToInt64());
			var p = new Point((short)(v & 0xFFFF), (short)((v >> 16) & 0xFFFF));
			System.Windows.Forms.Control c = System.Windows.Forms.Control.FromHandle(hWnd);
			return c == null ? p : c.PointToScreen(p);
		}

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		static extern bool GetICMProfile(IntPtr hdc, ref uint size, System.Text.StringBuilder name);

		/// <summary>Folder of the installed ICC/ICM colour profiles.</summary>
		public static string ColorProfiles_GetColorProfilesDirectory()
		{
			return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"spool\drivers\color");
		}

		/// <summary>File names of the installed colour profiles.</summary>
		public static System.Collections.Generic.List<string> GetColorProfiles()
		{
			var l = new System.Collections.Generic.List<string>();
			string dir = ColorProfiles_GetColorProfilesDirectory();
			if (System.IO.Directory.Exists(dir))
				foreach (string f in System.IO.Directory.GetFiles(dir))
				{
					string ext = System.IO.Path.GetExtension(f).ToLower();
					if (ext == ".icc" || ext == ".icm")
						l.Add(System.IO.Path.GetFileName(f));
				}
			return l;
		}

		/// <summary>File name of the screen's colour profile; "" if none or not on Windows.</summary>
		public static string ColorProfiles_GetSystemColorProfile()
		{
			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					IntPtr hdc = g.GetHdc();
					try
					{
						uint size = 260;
						var sb = new System.Text.StringBuilder((int)size);
						return GetICMProfile(hdc, ref size, sb) ? System.IO.Path.GetFileName(sb.ToString()) : "";
					}
					finally { g.ReleaseHdc(hdc); }
				}
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
