/*
 * Names the video panel layouts. VideoPanelMode.IsEpgPanel groups the three EPG_ values, and
 * ApplyMenuPanelResult uses NoChange when it keeps the current layout.
 */
namespace UIC.AppWindows
{
  public enum EVideoPanelMode
  {
    Unknow,
    NoneNone,
    NoneExtOrRadio,
    NoneExt2,
    EPG_GridNormal,
    EPG_GridTV,
    EPG_List,
    ChannelsRelations,
    Scheduler,
    Teletext,
    Video2,
    RadioOnRight,
    RadioOnTop2,
    NoChange,
    RightOptions,
    SmallestInfoForAndroidPiP,
    JALDEBEX_RootMenu,
    JALDEBEX_ChannelList,
    JALDEBEX_OTTProperties,
    JALDEBEX_OptionsParentControl,
    JALDEBEX_Films,
    JALDEBEX_Films_Theaters,
    JALDEBEX_AccountInfo,
    JALDEBEX_AppOptions,
    JALDEBEX_SpeedTest,

  }
}
