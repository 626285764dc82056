/*
 * Turns orientation-lock and logging-mode enum values into localized captions through Loc.g. Any
 * value without a case gives an empty string.
 */
using System.Text;
using BaseEngine;
using CPC;

namespace CPC.Helpers
{
    public class Enum2Caption
    {
        public static string LockOrientation(ELockOrientation lo)
        {
            switch (lo)
            {
                case ELockOrientation.None: return Loc.g.GetString("None");
                case ELockOrientation.Portrait: return Loc.g.GetString("LockOrientation_Portrait");
                case ELockOrientation.Landscape: return Loc.g.GetString("LockOrientation_Landscape");
            }
            return "";
        }

        public static string ELogMode(BaseEngine.ELogMode mode)
        {
            switch(mode)
            {
                // Disabled and Enabled use generic localization keys, while Verbose has its own
                // logging-specific key.
                case BaseEngine.ELogMode.Disabled: return Loc.g.GetString("Disabled");
                case BaseEngine.ELogMode.Enabled: return Loc.g.GetString("Enabled");
                case BaseEngine.ELogMode.Verbose: return Loc.g.GetString("Logging_Verbose");
            }
            return "";
        }
    }
}
