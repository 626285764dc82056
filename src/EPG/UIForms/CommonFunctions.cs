/*
 * Reads and writes the guide view settings in the program's ini file, under section EPGRender, and
 * picks the view to open.
 */
using ElmeVex.UiEpg.EpgRenderers;

namespace EPG.UIForms
{
    /// <summary>Settings of the guide windows: which view, and the view's own settings.</summary>
    public static class CommonFunctions
    {
        const string Section = "EPGRender";
        static Tools.NetIniFile _Ini;

        /// <summary>The program's settings file.</summary>
        public static Tools.NetIniFile Ini
        {
            get
            {
                // Opened on first use and kept for later calls.
                if (_Ini == null)
                    _Ini = Open(ElmeVex.CMyOptions.GetConfigName());
                return _Ini;
            }
        }

        static Tools.NetIniFile Open(string configName)
        {
            // Only the program's own config name reuses the cached file; any other name gets a new
            // file object on every call.
            return configName == ElmeVex.CMyOptions.GetConfigName() && _Ini != null ? _Ini : new Tools.NetIniFile(new NoPCLImp.PclFileImp(configName));
        }

        public static void SaveRenderSettings(BaseEpgRender render, string configName)
        {
            if (render == null)
                return;
            var ini = Open(configName);
            // The view's type number is written first, and the view then writes its own keys into
            // the same file.
            ini.WriteString(Section, "Render", ((int)render.GetRenderType()).ToString());
            render.GetSettingsForSave(ini);
        }

        public static void LoadRenderSettings(BaseEpgRender render, string configName)
        {
            if (render != null)
                render.SetSettingForLoad(Open(configName));
        }

        /// <summary>The view last used; the grid when none was saved.</summary>
        public static EPG.UI.ERender GetDefaultRenderType(string configName)
        {
            int r;
            // Only the two list views are accepted. Grid, any other number or a missing value
            // falls back to the grid.
            if (int.TryParse(Open(configName).ReadString(Section, "Render", ""), out r) && (r == (int)EPG.UI.ERender.EpgCaptionsList || r == (int)EPG.UI.ERender.EpgMagazineList))
                return (EPG.UI.ERender)r;
            return EPG.UI.ERender.Grid;
        }
    }
}
