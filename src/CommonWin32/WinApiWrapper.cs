using System;
using System.Runtime.InteropServices;

namespace CommonWin32
{
	/// <summary>
	/// user32 calls.
	/// </summary>
	public static class WinApiWrapper
	{
		[DllImport("user32.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
		public static extern IntPtr SendMessageTxt(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
	}
}
