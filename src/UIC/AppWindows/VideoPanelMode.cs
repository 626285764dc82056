/*
 * Tells whether a video panel mode is one of the three EPG views.
 */
namespace UIC.AppWindows
{
  public class VideoPanelMode
  {
    public static bool IsEpgPanel(EVideoPanelMode m)
    {
      return m == EVideoPanelMode.EPG_GridNormal  ||  m == EVideoPanelMode.EPG_GridTV  ||  m == EVideoPanelMode.EPG_List;
    }
  }
}
