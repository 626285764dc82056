using System;
using System.Drawing;

namespace DaldeRix.Skins
{
	public delegate void SkinedHandler(object sender, EventArgs e);

	public class RealClickEventArgs : EventArgs
	{
		public RealClickEventArgs(bool isRealClick)
		{
			IsRealClick = isRealClick;
		}

		/// <summary>True when the user clicked, false when code changed the value; a menu click
		/// handler sets it when the click is done and the menu can close.</summary>
		public bool IsRealClick { get; set; }
	}

	public delegate void RealClickEventHandler(object sender, RealClickEventArgs e);

	public class DrawOSDEventArgs : EventArgs
	{
		public DrawOSDEventArgs(Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public Bitmap Bitmap { get; private set; }
	}

	public delegate void DrawOSDEventHandler(object sender, DrawOSDEventArgs e);
}
