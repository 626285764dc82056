/*
 * Groups ELeftPanelMode values into categories used when deciding how the left panel behaves.
 */
namespace UIC.AppWindows
{
  public class LeftPanelMode
  {
    public static bool IsNone(ELeftPanelMode e)
    {
      return e == ELeftPanelMode.None  ||  e == ELeftPanelMode.NoneButHiding;
    }

    public static bool IsChannelList(ELeftPanelMode e)
    {
      return e == ELeftPanelMode.ChannelList_TvRadio  ||  e == ELeftPanelMode.ChannelList_History  ||  e == ELeftPanelMode.ChannelList_Undelete  ||  e == ELeftPanelMode.LeftMenuEpgList;
    }

    /// <summary>
    /// Masking keeps the block number. For example, Options_Debug is 523 (0x20B), which masks to
    /// 0x200 and gives true, while TvSources is 768 (0x300) and gives false.
    /// </summary>
    public static bool IsOptionsOrMenu(ELeftPanelMode l)
    {
      if (l == ELeftPanelMode.Menu)
        return true;
      return (((int)l & 0xFF00) == (int)ELeftPanelMode.Options_UI);
    }
  }
}
