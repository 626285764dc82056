using System;

namespace DaldeRix.Skins
{
	public class OpeningEventArgs : EventArgs
	{
	}

	public delegate void OpeningEventHandler(object sender, OpeningEventArgs e);
}
