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
		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		static extern bool ClientToScreen(IntPtr hWnd, ref Point p);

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
			ClientToScreen(hWnd, ref p);
			return p;
		}
	}
}
