/*
 * Settings handed to MeldaTraEngine2.Engine_Init: process-mode flags, a config path, and the
 * customization mode with its parameters.
 */
using CPC.Customization;

namespace BaseEngine
{
    public class EngineInitParams
    {
        public bool bNoGraphMode;
        public bool bRestartApplication;
        public bool bEnableCrashReport;
        public bool bServiceMode;
        public string configPath;
        public CPC.Customization.EEngineCustomMode CustomMode;
        public string CustomParams;
    }
}
