/*
 * Fixed colours for the program's drawing, each built by Color.FromArgb from red, green and blue
 * with full opacity and kept in static readonly fields, so each is made once and shared by every
 * caller.
 */
using System.Drawing;

namespace ProgSharedRes
{
	/// <summary>
	/// Colours of the program's own drawing (OSD windows, toolbar, timeshift scale).
	/// </summary>
	public static class MyColors
	{
		/// <summary>
		/// MainColor and ClockColor have the same value, so changing only one of them makes them
		/// differ.
		/// </summary>
		public static readonly Color MainColor = Color.FromArgb(235, 235, 235);
		public static readonly Color SecondColor = Color.FromArgb(170, 170, 170);
		public static readonly Color ThirdColor = Color.FromArgb(90, 90, 90);
		/// <summary>
		/// FocusedColor, OsdZoomValueColor and VolumeValueBackground share (0, 120, 215); change
		/// them together to keep the same accent.
		/// </summary>
		public static readonly Color FocusedColor = Color.FromArgb(0, 120, 215);
		public static readonly Color PressedColor = Color.FromArgb(0, 90, 170);
		public static readonly Color MouseOverColor = Color.FromArgb(60, 60, 60);
		public static readonly Color ClockColor = Color.FromArgb(235, 235, 235);

		public static readonly Color TsScaleBackground = Color.FromArgb(60, 60, 60);
		public static readonly Color TsScaleBufferFullness = Color.FromArgb(110, 110, 110);
		/// <summary>
		/// Same value as VolumeFrameInMute.
		/// </summary>
		public static readonly Color epg_grid_record_mark_color = Color.FromArgb(220, 40, 40);

		public static readonly Color OsdZoomBackgroundColor = Color.FromArgb(40, 40, 40);
		public static readonly Color OsdZoomFrameColor = Color.FromArgb(200, 200, 200);
		public static readonly Color OsdZoomValueColor = Color.FromArgb(0, 120, 215);

		public static readonly Color VolumeBackground = Color.FromArgb(40, 40, 40);
		public static readonly Color VolumeBackgroundInMuteState = Color.FromArgb(70, 20, 20);
		public static readonly Color VolumeFrame = Color.FromArgb(200, 200, 200);
		public static readonly Color VolumeFrameInMute = Color.FromArgb(220, 40, 40);
		public static readonly Color VolumeValueBackground = Color.FromArgb(0, 120, 215);
	}
}
