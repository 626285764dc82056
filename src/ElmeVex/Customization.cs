using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// What a customized build of the desktop program changes: flags, texts, numbers and pictures.
    /// Values are read from the [Customization] section of the program's ini; the preset may override flags.
    /// </summary>
    public class Customization
    {
        public enum EFlags
        {
            DeleteDoDeleteChannelsFromBase, DisableAllModules, DisableAutoUpdate, DisableOSD, DisableYoutube, HideRegistrationMenu,
            HideSubStreams, HideTVSourceMenu, MosaicMenuItemInvisible, NdiHideFieldsInManualScaner, NoGraphMode, NotShowUpdateErrors,
            ReplaceHelpMenu, ShowIconInTreyBar, ShowToolbar, ShowTransponderInGuide, Video, isNoYouTube, isSimpleInterface,
            m_bLimitedCustomization,
        }
        public enum EStrings { FontScale, LocalizationList, StartPanelAds }
        public enum EIntValues { OsdHideTime }
        public enum EBitmaps { ChListVODBackGround }
        public enum ECusotmMode { Normal, NDI }

        const string SECTION = "Customization";

        public static readonly Customization _m = new Customization();
        // channel list shows VOD (a customized mode)
        public static bool g_bCustomORSMode;

        internal Customizations.CustomPreset Preset = new Customizations.CustomPreset();
        public ECusotmMode CustomMode = ECusotmMode.Normal;
        // null: the window keeps its own icon
        public Icon AppIcon;

        public string ApplicationName
        {
            get { return CPC.Customization.GlobalCPC.ApplicationName; }
        }

        public bool GetFlag(EFlags id, bool def)
        {
            bool res = def;
            if (Preset.GetFlag(id, def, ref res)) return res;
            return CMyOptions.ProgDVB_Ini.ReadBool(SECTION, id.ToString(), def);
        }

        public string GetString(EStrings id, string def = "")
        {
            return CMyOptions.ProgDVB_Ini.ReadString(SECTION, id.ToString(), def);
        }

        public int GetIntValue(EIntValues id, int def)
        {
            return CMyOptions.ProgDVB_Ini.ReadInt(SECTION, id.ToString(), def);
        }

        /// <summary>The picture file named in the ini, or def.</summary>
        public Image GetBitmap(EBitmaps id, Image def)
        {
            string file = CMyOptions.ProgDVB_Ini.ReadString(SECTION, id.ToString(), "");
            return file.Length > 0 && File.Exists(file) ? Image.FromFile(file) : def;
        }

        public bool IsAccessToOptions()
        {
            return !GetFlag(EFlags.m_bLimitedCustomization, false);
        }

        /// <summary>A customized build may show its own TV sources dialog; the normal build has none.</summary>
        public bool OnCustomTvSourcesDialog(IWin32Window owner, out bool res)
        {
            res = false;
            return false;
        }
    }
}
