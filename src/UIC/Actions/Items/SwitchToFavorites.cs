namespace UIC.Actions.Items
{
	/// <summary>
	/// Shows the first favourites list.
	/// </summary>
	public static class SwitchToFavorites
	{
		/// <summary> selects favourites list 0 and shows the channel list; a beep when it is missing </summary>
		public static void DoSelectList()
		{
			if (ChList.ChannelList._m.SelectList(ChList.FavoritesTreeView.GetFileName(0), false))
				MenuModels.MenuPanelFunctions.ShowTvChannelList(AppWindows.AppWindowsManager.WindowForCustom);
			else
				CPC.PlatformDepended.SystemFunctions.ErrorBeep();
		}
	}
}
