using CPC.Engines;
using static CPC.Loc;
using static CPC.PlatformDepended;
using Tools;
using NoPCL.API;

namespace UIC.LeftMenuPages.Options.Helpers
{
    public class CustomORSHelper
    {
        // Custom ORS in local mode 
        public static bool g_bLocalCustomORSMode = false; 
    }
}
