using System.Windows.Forms;

namespace ElmeVex.bc
{
    /// <summary>
    /// Restart of the program: after a crash (when enabled) or on request, and the simple OSD mode kept for recovery.
    /// </summary>
    public class MyCrashManager
    {
        public static readonly MyCrashManager _m = new MyCrashManager();

        // MyDebug.RegisterForRestartIfNeed reads the same key
        public bool EnabledRestart
        {
            get { return CMyOptions.ProgDVB_Ini.ReadBool("Debug", "RegisterForRestart", false); }
            set { CMyOptions.ProgDVB_Ini.WriteBool("Debug", "RegisterForRestart", value); }
        }

        // OSD windows drawn without skins and effects
        public bool SimpleOSDMode
        {
            get { return CMyOptions.ProgDVB_Ini.ReadBool("Debug", "SimpleOSDMode", false); }
            set { CMyOptions.ProgDVB_Ini.WriteBool("Debug", "SimpleOSDMode", value); }
        }

        /// <summary>Closes the program and starts it again with the same command line.</summary>
        public void CallNormalRestart()
        {
            Application.Restart();
        }
    }
}
