using CPC.CustomPopups;
using CPC.Engines;
using static CPC.Loc;
using CPC.Logs;
using NoPCL;
using CPC.Parsers;
using CPC.Parsers.Xml;
using static CPC.PlatformDepended;
using CPC.SetMenus;
using CPC.ToolExtantions;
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
