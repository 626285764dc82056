/*
 * Lists action categories, with None as the zero default.
 */
namespace PritaRio.Actions
{
    public enum EActionType
    {
      None = 0,
      Cursor,
      Numbers,
      Sound,
      Video,
      Navigation,
      ChangeChannel,
      Service,
      System,
      Record
    }
}
