using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Options of the libVLC player. Ini section "LibVlc".
    /// </summary>
    public class LibVlcSettings
    {
        const string SECTION = "LibVlc";

        public bool bUseHardware;
        /// <summary> audio output device id; empty = default device </summary>
        public string AudioDevice = "";

        public void Load(NetIniFile ini)
        {
            bUseHardware = ini.ReadBool(SECTION, "UseHardware", false);
            AudioDevice = ini.ReadString(SECTION, "AudioDevice", "");
        }

        public void Save()
        {
            EnginesSettings._Ini.WriteBool(SECTION, "UseHardware", bUseHardware);
            EnginesSettings._Ini.WriteString(SECTION, "AudioDevice", AudioDevice);
        }
    }
}
