/*
 * Maps ELockOrientation and BaseEngineCP.ELogMode values to display captions by passing a fixed
 * key per value to g.GetString; any value without a case yields an empty string.
 */
using BaseEngine;
using static CPC.Loc;

namespace CPC.Helpers
{
  public class Enum2Caption
  {
    #region LockOrientation

    public static string LockOrientation(ELockOrientation lo)
    {
      switch (lo)
      {
        case ELockOrientation.None:
          return g.GetString("None");
        case ELockOrientation.Portrait:
          return g.GetString("LockOrientation_Portrait");
        case ELockOrientation.Landscape:
          return g.GetString("LockOrientation_Landscape");
      }
      return "";
    }

    #endregion

    public static string ELogMode(BaseEngineCP.ELogMode mode)
    {
      switch (mode)
      {
        case BaseEngineCP.ELogMode.Disabled: return g.GetString("Disabled");
        case BaseEngineCP.ELogMode.Enabled: return g.GetString("Enabled");
        // Verbose uses its own key "Logging_Verbose", while Disabled and Enabled use plain keys
        // shared with other captions.
        case BaseEngineCP.ELogMode.Verbose: return g.GetString("Logging_Verbose");
      }
      return "";
    }
  }
}
