/*
 * Appends the extra menu entries shown in the channel list: VOD sources, the open URL item and the
 * manual item, plus an all channels entry when the list is long enough.
 */
using System.Collections.Generic;

using UIC.AppWindows;
using CPC.Customization;

namespace UIC.ChannelList
{
  public class ChListMenus 
  {
    //----------------------
    public static void AddMenusToList(List<ChList.Node> list, AppWindow wnd, bool hideRootListIfPossible)
    {

      bool isAllChannelMenu = !wnd.ChannelListState.bEpgMode;
      {

        // Nothing is added in EPG mode or while a search panel is in search mode; with
        // hideRootListIfPossible set, an empty VOD source list also suppresses the open URL and
        // manual entries.
        if (!wnd.ChannelListState.bEpgMode)
        {
          if (wnd.CurrentSearchPanel == null || !wnd.CurrentSearchPanel.IsSearchMode)
          {
            List<VOD.IVodSource> vodList = Providers.ProvidersManager._m.GetVodSourceList(false);
            if (!hideRootListIfPossible || vodList.Count > 0)
            {
              foreach (VOD.IVodSource vod in vodList)
              {
                list.Add(new MenuItemChListNode(vod));
              }

              if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OpenURL))
              {
                list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.OpenUrl));
              }

              // До поры, до времени.
              if ( isAllChannelMenu )
              {
                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.ChListManual_PAM))
                {
                  list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.EmptyToolTip));
                }
              }
            }
          }
        }
      }
    }

    //---------------------------------
    public static void AddAllChannelMenu(List<ChList.Node> list)
    {
      // Needs at least two existing entries; a list of one gets no all channels item.
      if (list.Count > 1)
      {
        list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.AllChannels));
      }
    }
  }
}
