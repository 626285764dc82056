/*
 * Backs the general user-interface page of the options dialog: it copies settings from the shared
 * CMyOptions instance into the form's controls and writes them back on apply. The constructor
 * fills fixed lists and hides the controls that do not apply in WPF or non-WPF mode.
 * SwitchToThisPage runs once, on first display, and builds the monitor, language and skin or theme
 * lists along with the caption/file maps that later lookups depend on. AnyChangesForApply compares
 * the controls with the stored options to decide between a plain change and a restart request.
 * GetSettings calls it before overwriting anything, so the comparison still sees the old values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using CPC.Engines;
using Microsoft.Win32;
using ElmeVex.bc;
using ElmeVex.bc.Options;
using Tools;


namespace ElmeVex.CD.Options.Pages
{
	class GUI : BaseClass 
	{
        /// <summary>
        /// Monitor bounds in the same order as the items of UiDisplayComboBox1, so a selected index
        /// picks its rectangle. It is static and so shared by every page instance, and it is filled
        /// only in WPF mode.
        /// </summary>
        public static List<Rectangle> m_RectOfMonitors = new List<Rectangle>();
		/// <summary>
		/// Skin file path chosen in non-WPF mode, set by GetSettings only when it differs from the
		/// skin in effect.
		/// </summary>
		public string m_NewSkinName;

        /// <summary>
        /// Set by the first SwitchToThisPage call. Until then the lists and maps below are empty,
        /// so lookups that rely on them are skipped.
        /// </summary>
        private bool m_bInited = false;
        /// <summary>
        /// Path of the skin or theme currently in effect, used as the baseline for change detection
        /// and updated after each apply.
        /// </summary>
        private string m_OldSkinFileName = "";
        /// <summary>
        /// Lowercased file path to visible caption. The default entry uses the empty path as its
        /// key.
        /// </summary>
        private Dictionary<string, string> m_SkinsMapFile2Caption = new Dictionary<string, string>();
        /// <summary>
        /// Lowercased caption to file path, used to turn the combo box text back into a file.
        /// </summary>
        private Dictionary<string, string> m_SkinsMapCaption2File = new Dictionary<string, string>();
        /// <summary>
        /// Language caption to culture name, for example "German" to "de-DE". "English (Default)"
        /// is left out, so it maps to an empty culture.
        /// </summary>
        private Dictionary<string, string> m_LocalizationMap = new Dictionary<string, string>();
        /// <summary>
        /// Culture name last read or written, the baseline for detecting a language change. It
        /// stays empty for the default language.
        /// </summary>
        private string OldLocalization = "";

		public GUI(AudioVideoSettingsForm f) : base (f)
		{
			m_Form.UiDisableScreenSaverModeComboBox1.Items.Clear();
			m_Form.UiDisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_NoDisable"));
            m_Form.UiDisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_OnlyTV"));
            m_Form.UiDisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_DisableSS"));

            // Raises the upper limit so stored scale values up to 400 can be shown. NumericUpDown
            // rejects any Value outside Minimum..Maximum.
            m_Form.UiScaleNumericUpDown1.Maximum = 400;
            if (m_Form.m_bWpfMode == false)
            {
                m_Form.UiAnimationCheckBox1.Visible = false;
                m_Form.UiAutohidePanelsTimeLabel1.Visible = false;
                m_Form.UiAutoHidePanelsNumericUpDown1.Visible = false;
                m_Form.UiAutoHideSecondsLabel1.Visible = false;
                m_Form.UiDisplayLabel1.Visible = false; 
                m_Form.UiDisplayComboBox1.Visible = false;
            }
            else
            {
                m_Form.MinimizeTrayBarCheckBox2.Visible = false;
                m_Form.UiRestoreWindowModecheckBox1.Visible = false;
                m_Form.ShowIconInTaskBar2.Visible = false;
                m_Form.UiSnap2DesktopBorderCheckBox.Visible = false;
            }

            // In this mode the skin selector and the right-menu option are hidden altogether.
            if (m_Form.g_bLocalCustomORSMode)
            {
                m_Form.UiMenuInRightcheckBox1.Visible = false;
                m_Form.GuiSkinChangebutton1.Visible = false;
                m_Form.GuiSkinComboBox1.Visible = false;
                m_Form.GuiSkinLabel1.Visible = false;
            }
        }

        /// <summary>
        /// Maps the combo box position to the enum in the order the items were added in the
        /// constructor. Index 2, no selection (-1) and any other index all give DisableSS.
        /// </summary>
        CMyOptions.EDisableScreenSaverMode GetSsMode()
        {
            switch (m_Form.UiDisableScreenSaverModeComboBox1.SelectedIndex)
            {
                case 0:
                    return CMyOptions.EDisableScreenSaverMode.NoDisable;
                case 1:
                    return CMyOptions.EDisableScreenSaverMode.DisableOnlyForTVChannels;
                case 2:
                default:
                    return CMyOptions.EDisableScreenSaverMode.DisableSS;
            }
        }

        public override void SetToolTips()
        {   
		    m_Form.ToolTip1.SetToolTip(m_Form.CtrlSingleClickChnnalSelectCheckBox2, Loc.GetToolTips("Options_SingleClickChnnalSelectCheckBox"));
		    m_Form.ToolTip1.SetToolTip(m_Form.MinimizeTrayBarCheckBox2, Loc.GetToolTips("Options_MinimizeTrayBarCheckBox"));
            m_Form.ToolTip1.SetToolTip(m_Form.ShowIconInTaskBar2, Loc.GetToolTips("Options_ShowIconInTaskBar"));
            m_Form.ToolTip1.SetToolTip(m_Form.UiDisableScreenSaverModeComboBox1, Loc.GetToolTips("Options_DisableScreenSaverCheckBox"));
            m_Form.ToolTip1.SetToolTip(m_Form.UiSetLastChannelCheckBox1, Loc.GetToolTips("Options_SetLastChannelCheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.UiRestoreWindowModecheckBox1, Loc.GetToolTips("Options_RestoreWindowModecheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.UiAutoHidePanelsNumericUpDown1, Loc.GetToolTips("Options_AutoHidePanels"));
       }

        /// <summary>
        /// Turns the selected language caption into a culture name. Any caption not in the map,
        /// including "English (Default)", gives an empty string.
        /// </summary>
        string GetLocalization()
        {
            string loc = m_Form.GuiLanguageComboBox1.Text; 
            if (m_LocalizationMap.ContainsKey(loc))
                loc = m_LocalizationMap[loc];
            else
                loc = "";
            return loc;
        }

		public override EChanged GetSettings(AllSettings s)
		{
            // Must run before the assignments below: after them, the options would equal the
            // controls and no change would be detected.
            EChanged bAnyChanges = AnyChangesForApply(s);

            CMyOptions._m.m_DisableScreenSaverMode = GetSsMode();
			CMyOptions._m.UI.m_bSingleClickChannelSelect = m_Form.CtrlSingleClickChnnalSelectCheckBox2.Checked;
			CMyOptions._m.UI.m_bShowIconInTreyBar = m_Form.MinimizeTrayBarCheckBox2.Checked;
			CMyOptions._m.UI.m_bShowIconInTaskBar = m_Form.ShowIconInTaskBar2.Checked;
            CMyOptions._m.UI.m_bAnimation = m_Form.UiAnimationCheckBox1.Checked;
            CMyOptions._m.UI.m_bSearchChannelsOnlyByNumber = m_Form.UiSearchChannelOblyByNumberCheckBox3.Checked;
            CMyOptions._m.UI.m_ScaleDirect = (int)m_Form.UiScaleNumericUpDown1.Value;
            CMyOptions._m.UI.m_bRightMenu = m_Form.UiMenuInRightcheckBox1.Checked;
            CMyOptions._m.m_bStartup_SetLastChannel = m_Form.UiSetLastChannelCheckBox1.Checked;
            CMyOptions._m.m_bStartup_RestoreWindowMode = m_Form.UiRestoreWindowModecheckBox1.Checked;
            CMyOptions._m.UI.m_bSnapToDesktopBorder = m_Form.UiSnap2DesktopBorderCheckBox.Checked;
            TimeFormat.b24HTimeMode = m_Form.TimeFormat24checkBox3.Checked;
            // The auto-hide delay is stored only in WPF mode, where its control is visible. Whole
            // seconds only, so 5 becomes 00:00:05.
            if (m_Form.m_bWpfMode)
                CMyOptions._m.UI.m_AutoHidePanelsTime = TimeSpan.FromSeconds((int)m_Form.UiAutoHidePanelsNumericUpDown1.Value);

            // These values come from lists built in SwitchToThisPage, so they are written only
            // after the page has been shown.
            if (m_bInited)
            {
                // The display list has items only in WPF mode, where SwitchToThisPage fills it
                // together with m_RectOfMonitors.
                if(m_Form.UiDisplayComboBox1.Items.Count > 0)
                    AppBasic.ProgTvMainFormDisplay = m_RectOfMonitors[m_Form.UiDisplayComboBox1.SelectedIndex];

                string loc = GetLocalization();

                // An empty culture is written for the default language. OldLocalization then
                // tracks it so the next comparison sees no change.
                CMyOptions.ProgDVB_Ini.WriteString("Localization", "CultureInfo", loc);
                OldLocalization = loc;

                if (m_Form.m_bWpfMode)
                {
                    {
                        // In WPF mode the chosen theme takes effect by setting
                        // AppBasic.ThemeFileName. Without a try block, a caption missing from the
                        // map throws out of this method.
                        if (m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()] != m_OldSkinFileName.ToLower())
                        {
                            AppBasic.ThemeFileName = m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()];
                            m_OldSkinFileName = AppBasic.ThemeFileName;
                        }
                    }
                }
                else
                {
                    // In non-WPF mode the chosen skin is only recorded in m_NewSkinName. A caption
                    // not found in the map is ignored.
                    try
                    {
                        if (m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()] != m_OldSkinFileName.ToLower())
                        {
                            m_NewSkinName = m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()];
                            m_OldSkinFileName = m_NewSkinName;
                        }
                    }
                    catch { }
                }
            }

			return bAnyChanges;
		}



        /// <summary>
        /// Returns at the first difference found. Settings that need a restart are checked first,
        /// so RequestRestartProgDVB wins over Changed when both apply.
        /// </summary>
        public override EChanged AnyChangesForApply(AllSettings s)
        {
            // Display, scale, menu side, language, skin and several checkboxes are compared only
            // after the page has been shown. The remaining settings are always compared.
            if (m_bInited)
            {
                if (m_Form.UiDisplayComboBox1.Items.Count > 0 && AppBasic.ProgTvMainFormDisplay != m_RectOfMonitors[m_Form.UiDisplayComboBox1.SelectedIndex])
                    return EChanged.RequestRestartProgDVB;

                if ((decimal)CMyOptions._m.UI.m_ScaleDirect != m_Form.UiScaleNumericUpDown1.Value)
                    return EChanged.RequestRestartProgDVB;

                if (CMyOptions._m.UI.m_bRightMenu != m_Form.UiMenuInRightcheckBox1.Checked)
                    return EChanged.RequestRestartProgDVB;

                {
                    // Both language names are lowercased before comparing. If the skin caption is
                    // not a map key, the lookup throws and the result is a plain Changed.
                    try
                    {
                        if (OldLocalization.ToLower() != GetLocalization().ToLower())
                            return EChanged.RequestRestartProgDVB;

                        if (m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()].ToLower() != m_OldSkinFileName.ToLower())
                            return EChanged.RequestRestartProgDVB;
                    }
                    catch
                    {
                        return EChanged.Changed;
                    }
                }

                if (CMyOptions._m.UI.m_bSingleClickChannelSelect != m_Form.CtrlSingleClickChnnalSelectCheckBox2.Checked)
                    return EChanged.Changed;

                if (CMyOptions._m.UI.m_bShowIconInTreyBar != m_Form.MinimizeTrayBarCheckBox2.Checked)
                    return EChanged.Changed;

                if (CMyOptions._m.UI.m_bShowIconInTaskBar != m_Form.ShowIconInTaskBar2.Checked)
                    return EChanged.Changed;

                if (CMyOptions._m.UI.m_bAnimation != m_Form.UiAnimationCheckBox1.Checked)
                    return EChanged.Changed;

                if (CMyOptions._m.UI.m_bSearchChannelsOnlyByNumber != m_Form.UiSearchChannelOblyByNumberCheckBox3.Checked)
                    return EChanged.Changed;
            }

            if (CMyOptions._m.m_DisableScreenSaverMode != GetSsMode())
                return EChanged.Changed;

            if (CMyOptions._m.m_bStartup_SetLastChannel != m_Form.UiSetLastChannelCheckBox1.Checked)
                return EChanged.Changed;

            if (CMyOptions._m.m_bStartup_RestoreWindowMode != m_Form.UiRestoreWindowModecheckBox1.Checked)
                return EChanged.Changed;

            if (CMyOptions._m.UI.m_bSnapToDesktopBorder != m_Form.UiSnap2DesktopBorderCheckBox.Checked)
                return EChanged.Changed;

            // Compares against whole seconds, the same way GetSettings stores the value.
            if (CMyOptions._m.UI.m_AutoHidePanelsTime != TimeSpan.FromSeconds((int)m_Form.UiAutoHidePanelsNumericUpDown1.Value))
                return EChanged.Changed;

            if (TimeFormat.b24HTimeMode != m_Form.TimeFormat24checkBox3.Checked)
                return EChanged.Changed;


			return EChanged.NoChanges;
		}


		/// <summary>
		/// Copies the shared options into the controls. It does not touch the language, display or
		/// skin lists, which SwitchToThisPage builds from their own sources.
		/// </summary>
		public override bool SetSettings(bool isDefault, AllSettings s)
		{
      
            m_Form.CtrlSingleClickChnnalSelectCheckBox2.Checked = CMyOptions._m.UI.m_bSingleClickChannelSelect;
		    m_Form.MinimizeTrayBarCheckBox2.Checked = CMyOptions._m.UI.m_bShowIconInTreyBar;
            m_Form.ShowIconInTaskBar2.Checked = CMyOptions._m.UI.m_bShowIconInTaskBar;

            m_Form.UiAnimationCheckBox1.Checked = CMyOptions._m.UI.m_bAnimation;
            m_Form.UiScaleNumericUpDown1.Value = (decimal)CMyOptions._m.UI.m_ScaleDirect;
            m_Form.UiMenuInRightcheckBox1.Checked = CMyOptions._m.UI.m_bRightMenu;

            // An enum value other than these three leaves the current selection unchanged.
            switch (CMyOptions._m.m_DisableScreenSaverMode)
            {
                case CMyOptions.EDisableScreenSaverMode.NoDisable:
                    m_Form.UiDisableScreenSaverModeComboBox1.SelectedIndex = 0;
                    break;
                case CMyOptions.EDisableScreenSaverMode.DisableOnlyForTVChannels:
                    m_Form.UiDisableScreenSaverModeComboBox1.SelectedIndex = 1;
                    break;
                case CMyOptions.EDisableScreenSaverMode.DisableSS:
                    m_Form.UiDisableScreenSaverModeComboBox1.SelectedIndex = 2;
                    break;
            }

            m_Form.UiSetLastChannelCheckBox1.Checked = CMyOptions._m.m_bStartup_SetLastChannel;
            m_Form.UiRestoreWindowModecheckBox1.Checked = CMyOptions._m.m_bStartup_RestoreWindowMode;

            // The cast drops any fraction of a second: 2.5 s shows as 2.
            m_Form.UiAutoHidePanelsNumericUpDown1.Value = (int)CMyOptions._m.UI.m_AutoHidePanelsTime.TotalSeconds;
            m_Form.UiSnap2DesktopBorderCheckBox.Checked = CMyOptions._m.UI.m_bSnapToDesktopBorder;
            m_Form.TimeFormat24checkBox3.Checked = TimeFormat.b24HTimeMode;

            return true;
		}


        /// <summary>
        /// Builds the lists once, on the first visit. Later visits do nothing, so the Add calls on
        /// the maps below meet each key only the first time.
        /// </summary>
        public override void SwitchToThisPage()
        {
            if (!m_bInited)
            {
                m_bInited = true;

                if (m_Form.m_bWpfMode)
                    m_RectOfMonitors = MultiDisplay.FullComboBoxList(m_Form.UiDisplayComboBox1, AppBasic.ProgTvMainFormDisplay, false);

                m_Form.GuiLanguageComboBox1.Items.Clear();
                {
                    string sLocalizationDirectory = CMyOptions.GetMyRootPath();
                    CultureInfo[] cInfoNeutralCultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                    string sCurrentLocalizationLoc = CMyOptions.ProgDVB_Ini.ReadString("Localization", "CultureInfo", "");

                    int iSelectedItem = 0;

                    // The default language is always item 0, and it stays selected when no folder
                    // matches the culture stored in the ini file.
                    m_Form.GuiLanguageComboBox1.Items.Add("English (Default)");
                    // Each subfolder of the root path that holds the resource assembly counts as a
                    // language. In WPF mode it must also hold ProgTvStrings.txt. The folder name,
                    // such as "fr-FR", is taken as the culture name.
                    foreach (string sDir in Directory.GetDirectories(sLocalizationDirectory))
                    {
                        if (m_Form.m_bWpfMode && !File.Exists(sDir + "\\ProgTvStrings.txt"))
                            continue;
                        if (!File.Exists(sDir + "\\ProgDVBNet.CD.resources.dll"))
                            continue;

                        string sLromCultureName = Path.GetFileName(sDir);
                        try
                        {
                            // A folder name that is not a valid culture throws here and is skipped
                            // by the empty catch.
                            CultureInfo ci = new CultureInfo(sLromCultureName);
                            // An empty Name means the invariant culture, which is not offered as a
                            // language.
                            if (ci.Name.Length > 0)
                            {
                                {
                                    // If the customization string is not empty, it acts as a
                                    // filter: a culture is kept only if its lowercased name occurs
                                    // in it as a substring.
                                    String sLangName = Customization._m.GetString(Customization.EStrings.LocalizationList, "");
                                    sLangName = sLangName.ToLower().Trim();
                                    if (sLangName.Length > 0 && sLangName.IndexOf(ci.Name.ToLower()) < 0)
                                        continue;
                                }

                                // The region part is dropped from the caption unless an earlier
                                // language already uses that caption. For example,
                                // "German (Germany)" becomes "German".
                                string sCulture = ci.EnglishName;
                                int pos = sCulture.IndexOf('(');
                                if (pos > 0)
                                    sCulture = sCulture.Remove(pos).Trim();
                                if (m_LocalizationMap.ContainsKey(sCulture))
                                    sCulture = ci.EnglishName;

                                m_Form.GuiLanguageComboBox1.Items.Add(sCulture);

                                // When the folder matches the stored culture, its item becomes the
                                // selection and its name becomes the baseline for change
                                // detection.
                                if (ci.Name.ToLower() == sCurrentLocalizationLoc.ToLower())
                                {
                                    iSelectedItem = m_Form.GuiLanguageComboBox1.Items.Count - 1;
                                    OldLocalization = ci.Name;
                                }

                                m_LocalizationMap.Add(sCulture, ci.Name);
                            }
                        }
                        catch { }
                    }
                    m_Form.GuiLanguageComboBox1.SelectedIndex = iSelectedItem;
                }
                    // WPF mode offers XAML themes picked straight from the list, so the browse
                    // button is hidden. Non-WPF mode offers skin files.
                    if (m_Form.m_bWpfMode)
                    {
                        m_Form.GuiSkinChangebutton1.Visible = false;
                        m_Form.GuiSkinLabel1.Text = Loc.GetString("Options_Theme");
                        InitProgTvTheme();
                    }
                    else
                    {
                        InitGuiSkinName();
                    }
                }
            }

        /// <summary>
        /// Lists the themes with a localized default entry whose key is the empty path, then
        /// selects the caption of the current theme or falls back to the default caption.
        /// </summary>
        void InitProgTvTheme()
        {
            m_OldSkinFileName = AppBasic.ThemeFileName;

            m_Form.GuiSkinComboBox1.Items.Clear();
            List<String> aaa = new List<string>();

            Dictionary<string, string> skins = new Dictionary<string, string>();
            skins.Add("", Loc.GetString("Options_Default theme"));
            try
            {
                string sThemesPath = CMyOptions.GetMyRootPath();

                sThemesPath += AppBasic.ThemesPath + "\\";


                // Every .xaml file in the themes folder becomes an entry captioned by its file
                // name. If the folder cannot be read, the catch leaves only the default entry.
                foreach (string s in Directory.GetFiles(sThemesPath, "*.xaml"))
                {
                    string sSkinName = Path.GetFileNameWithoutExtension(s);


                    if (sSkinName.ToLower() == "Copy of Default".ToLower())
                        continue;

                    skins.Add(s, sSkinName);
                }
            }
            catch
            {
            }

            foreach (string s in skins.Keys)
            {
                string sName = skins[s];
                if (string.IsNullOrEmpty(sName))
                    sName = Path.GetFileName(s);
                else if (aaa.IndexOf(sName) >= 0)
                {
                    // Adds the file name to captions that repeat, so every caption stays a unique
                    // key in m_SkinsMapCaption2File.
                    sName = string.Format("{0}  [{1}]", sName, Path.GetFileName(s));
                }

                m_SkinsMapCaption2File.Add(sName.ToLower(), s);
                m_SkinsMapFile2Caption.Add(s.ToLower(), sName);
                m_Form.GuiSkinComboBox1.Items.Add(sName);
            }
            string sCaption = "";
            if (m_SkinsMapFile2Caption.TryGetValue(m_OldSkinFileName.ToLower(), out sCaption))
            {
                m_Form.GuiSkinComboBox1.Text = sCaption;
            }
            else
            {
                m_Form.GuiSkinComboBox1.Text = Loc.GetString("Options_Default theme");
            }
        }

        /// <summary>
        /// Lists the skins named in .xskin files, after a blank first entry for no skin. The
        /// current skin comes from the ini file and is expanded by GetLongPath, so it can match the
        /// full paths returned by Directory.GetFiles.
        /// </summary>
        void InitGuiSkinName()
        {
            m_OldSkinFileName = CMyOptions.ProgDVB_Ini.ReadString("MainTVWindow", "Skin", "");
            m_OldSkinFileName = CMyOptions.GetLongPath(m_OldSkinFileName);

            m_Form.GuiSkinComboBox1.Items.Clear();

            List<String> aaa = new List<string>();

            Dictionary<string, string> skins = new Dictionary<string, string>();
            skins.Add("", "");
            foreach (string s in Directory.GetFiles(CMyOptions.GetMyRootPath() + "Skins\\", "*.xskin"))
            {
                try
                {
                    DaldeRix.Skins.SkinInfo si = DaldeRix.Skins.SkinInfo.Create(s);
                    if (si == null)
                        continue;
                    // A name seen before is recorded, so that every skin with that name gets a
                    // suffix below. For example, two skins named "Blue" in a.xskin and b.xskin
                    // become "Blue  [a.xskin]" and "Blue  [b.xskin]".
                    if (skins.ContainsValue(si.Name))
                        aaa.Add(si.Name);
                    skins.Add(s, si.Name);
                }
                catch
                {
                }
            }

            foreach (string s in skins.Keys)
            {
                string sName = skins[s];
                // The blank entry has both an empty path and an empty name, so its caption stays
                // empty.
                if (string.IsNullOrEmpty(sName))
                    sName = Path.GetFileName(s);
                else if (aaa.IndexOf(sName) >= 0)
                {
                    sName = string.Format("{0}  [{1}]", sName, Path.GetFileName(s));
                }

                m_SkinsMapCaption2File.Add(sName.ToLower(), s);
                m_SkinsMapFile2Caption.Add(s.ToLower(), sName);
                m_Form.GuiSkinComboBox1.Items.Add(sName);
            }

            string sCaption = "";
            // If the stored skin is not in the list, the combo box text is left as it is.
            if (m_SkinsMapFile2Caption.TryGetValue(m_OldSkinFileName.ToLower(), out sCaption))
            {
                m_Form.GuiSkinComboBox1.Text = sCaption;
            }
        }

		/// <summary>
		/// Simple mode hides the start-up group, the screen-saver choice, the taskbar icon option
		/// (non-WPF only) and the auto-hide delay (WPF only). The mode conditions match the ones
		/// the constructor uses.
		/// </summary>
		public override void SimpleMode(bool simple, ElmeVex.Providers.AvailableFunctions af)
		{
			m_Form.ShowIconInTaskBar2.Visible = !simple && !m_Form.m_bWpfMode; 
            m_Form.UiAutohidePanelsTimeLabel1.Visible = !simple && m_Form.m_bWpfMode;
            m_Form.UiAutoHidePanelsNumericUpDown1.Visible = !simple && m_Form.m_bWpfMode;
            m_Form.UiAutoHideSecondsLabel1.Visible = !simple && m_Form.m_bWpfMode; 
            m_Form.UIStartUpGroupBox3.Visible = !simple;
            m_Form.UiDisableScreenSaverModeComboBox1.Visible = !simple;
            m_Form.UiDisableScreenSaverModeLabel1.Visible = !simple;
		}
		public void GuiSkinChangebutton1_Click(object sender, EventArgs e)
		{
			using (SkinBrowserForm form = new SkinBrowserForm(true))
			{
				// Starts the browser on the file behind the current caption. The caption must be a
				// key of the map built in InitGuiSkinName.
				form.m_CurrentSkinFileName = m_SkinsMapCaption2File[m_Form.GuiSkinComboBox1.Text.ToLower()];
				if (form.ShowDialog(m_Form) == DialogResult.OK)
				{
					// Maps the chosen file back to its caption. The file must be one of the skins
					// listed when the page was first shown.
					m_Form.GuiSkinComboBox1.Text = m_SkinsMapFile2Caption[form.m_CurrentSkinFileName.ToLower()];
				}

			}

		}
	}
}
