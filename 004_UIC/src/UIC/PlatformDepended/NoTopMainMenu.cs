/*
 * Implements ITopMainMenu with no menu at all: every notification is ignored, and
 * IsSomeSubMenusOpened always returns false, so callers never see an open submenu.
 */
using BaseEngine;
using CPC.Engines.Player;
using UIC.Actions;
using UIC.LeftSide;
using UIC.Managers;

namespace UIC.PlatformDepended
{
	public class NoTopMainMenu : ITopMainMenu
	{
		public NoTopMainMenu ()
		{
		}

		#region ITopMainMenu implementation

		public void OnMouseMove (double y)
		{
		}
        
		public void ClickInMiddlePanel ()
		{
		}
        
		public void OnMainMenuSubMenuClick ()
		{
		}
        
		public void RefreshMainMenu ()
		{
		}
        
		public void SetVisible (bool visible)
		{
		}

		public void OnDestroy ()
		{
		}

		public bool IsSomeSubMenusOpened ()
		{
			return false;
		}
		#endregion
	}
}
