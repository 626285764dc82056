/*
 * Holds one process-wide static flag, false by default, that any code can read or set; nothing in
 * this file changes it.
 */
using CPC.CustomPopups;
using CPC.Engines;
using CPC.Loc;
using CPC.Logs;
using CPC.NoPCL;
using CPC.Parsers;
using CPC.Parsers.Xml;
using CPC.PlatformDepended;
using CPC.SetMenus;
using CPC.ToolExtantions;
using CPC.Tools;
using NoPCL.API;

namespace UIC.LeftMenuPages.Options.Helpers
{
    public class CustomORSHelper
    {
        // Custom ORS in local mode 
        public static bool g_bLocalCustomORSMode = false; 
    }
}
