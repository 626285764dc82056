/*
 * A channel list node that acts as a menu entry instead of a channel: it supplies its caption,
 * logo id and tooltip text by menu kind and runs the matching window action when clicked. MenuTag
 * reads and writes the kind through the base node's _Object field, and for VOD entries the source
 * kept in Parameter is handed to the VOD view on click.
 */
using System.Text;

using CPC.Customization;

namespace UIC.ChannelList
{
  //---------------------------------------------------------
  public class MenuItemChListNode : ChList.Node
  {
    public enum EMenu { OpenUrl, EmptyToolTip, AllChannels, UpLevel, VOD };
    private object Parameter;
    //-----------------------------------------------------
    public EMenu MenuTag
    {
      get { return (EMenu)_Object; }
      set { _Object = value; }
    }

    //-----------------------------------
    public MenuItemChListNode(VOD.IVodSource vod)
      : base("", ChList.Node.EType.MenuItem, EMenu.VOD)
    {
      Parameter = vod;
      _Text = vod.IVodSource_GetCaption();
    }

    

    //----------------
    public MenuItemChListNode(EMenu menu)
      : base("", ChList.Node.EType.MenuItem, menu)
    {
      // VOD has no case here; its caption is set only by the VOD constructor.
      switch (menu)
      {
        case EMenu.OpenUrl: _Text = CPC.Loc.g.GetString("OpenURL"); break;
        case EMenu.EmptyToolTip: _Text = @"www.mediaguide.example/pam"; break;
        case EMenu.AllChannels:
          _Text = CPC.Loc.g.GetString("All channels"); break;
        case EMenu.UpLevel: 
          _Text = @"..."; 
          break;
      }



    }
    public override bool IsLogoPresent()
    {
      // Every kind except EmptyToolTip reports a logo, matching GetCustomLogoID, which gives
      // EmptyToolTip an empty id.
      return MenuTag != EMenu.EmptyToolTip;
    }

    //-----------------------------  
    public override bool OnCustomClick()
    {
      // Actions always go to the playback window, whichever window built the list, and every click
      // reports itself handled by returning true.
      UIC.AppWindows.AppWindow wnd = UIC.AppWindows.AppWindowsManager.PlaybackWindow;

      switch (MenuTag)
      {
        
        case EMenu.OpenUrl:
          {
            wnd.RaisePopupDlgPanel(LeftSide.ELeftSideMode.OpenURL, new DialogPanels.DlgPanelInitParams());
          }
          break;
        case EMenu.EmptyToolTip:
          CPC.PlatformDepended.SystemFunctions.OpenURL(UIC.Helpers.StartUrls.MeldaTra_Com_Manual);
          break;
        case EMenu.AllChannels:
          {
            // The mode is set before the refresh and the caption update, both of which read the
            // channel list state.
            wnd.ChannelListState.SetAllChannelsMode();
            wnd.IUIMainApi_SendSimpleCommand (AppWindows.EUICSimpleCommands.RefreshChannelList);
            wnd.IUIMainApi_SetMenuCaption(wnd.ChannelListState.GetFolderCaption(""), Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
          }
          break;
        case EMenu.VOD:
          {
            wnd.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, RightSide.ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams() { ObjectParam = Parameter });
          }
          break;
        case EMenu.UpLevel:
          {
            wnd.IUIMainApi_Back ( AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow, false );
          }
          break;
       
      }

      return true;
    }


    //---------------------------------------
    public override bool IsHaveCustomDescription(ref bool present)
    {
      // Always reports a description, even for kinds whose GetCustomDescription returns an empty
      // string, so IsDescriptionPresentInList treats any list holding a menu item as having
      // descriptions.
      present = true;
      return true;
    }

    public override string GetCustomDescription()
    {
      switch (MenuTag)
      {
        case EMenu.OpenUrl: return CPC.Loc.g.GetString("OpenChannel_ToolTip");
        case EMenu.EmptyToolTip: return CPC.Loc.g.GetString("Short manual");
      }
      return "";
    }

    public override string GetCustomLogoID()
    {
      switch (MenuTag)
      {
        case EMenu.AllChannels: return "list_folder";
        case EMenu.UpLevel: return "menu_back";
        case EMenu.OpenUrl: return "list_openurl";
        case EMenu.VOD: return "vod";
        case EMenu.EmptyToolTip: return "";
      }

      return "";
    }
  }
}
