/*
 * Option models for the settings dialog, each binding one check box, combo box or number field to
 * a stored setting. A model reads its starting value in GetValue. In OnOK it compares the user's
 * choice with that stored value, usually writes it back only when it differs, and returns a code
 * telling the dialog what the change needs: nothing, a restart, a skin reload or a full settings
 * setup. Combo models build their caption lists in the constructor; OpenPopupMenuHelper puts them
 * in the menu and OnOK maps the chosen caption text back to a stored value. The two skin combos
 * share one scan-and-map routine, and the OSD one differs only in its file pattern and in where
 * its choice goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using CPC;
using PritaRio;
using UIC.DialogPanels;
using UIC.UIElementModels.NumberUpDownPanel;
using CPC.Engines;
using System.Windows.Forms;
using DaldeRix;
using DaldeRix.Skins;
using System.Globalization;
using System.IO;
using UIC.UIElementModels;
using CPC.Engines.Settings;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    /// <summary>
    /// Check box for single-click channel selection, stored in
    /// CMyOptions._m.UI.m_bSingleClickChannelSelect.
    /// </summary>
    class SingleClickSelect : UIC.UIElementModels.CheckBox.BaseModel
    {
        public SingleClickSelect(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Nothing is written when the box matches the stored flag, so pressing OK without touching
        /// it asks for no restart. A change is stored at once but is reported as needing a restart.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.UI.m_bSingleClickChannelSelect == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            CMyOptions._m.UI.m_bSingleClickChannelSelect = GetValueFromUI();
            return EApplyDialogResult.eadrcrRestartNeeded;
        }
        protected override bool GetValue()
        {
            return CMyOptions._m.UI.m_bSingleClickChannelSelect;
        }
        protected override string GetValueName()
        {
            return "Options_SCS";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("Single click select");
        }
    }

    /// <summary>
    /// Combo box of GUI skins found in the Skins folder under the program root. It keeps maps in
    /// both directions between full file path and shown caption, so the menu shows captions while
    /// the setting holds a path.
    /// </summary>
    public class ProgDVBSkinComboBox : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// Starts as the skin path in effect when the model is made; OnOK overwrites it with the
        /// newly chosen path.
        /// </summary>
        protected string m_OldSkinFileName = UIC.Options.SkinFileName;

        /// <summary>
        /// Both maps are keyed in lower case (path or caption) so lookups ignore case, while the
        /// values keep their original case.
        /// </summary>
        protected Dictionary<string, string > m_SkinsMapFile2Caption = new Dictionary<string, string>();
        protected Dictionary<string, string> m_SkinsMapCaption2File = new Dictionary<string, string>();
        /// <summary>
        /// Static, so it outlives the dialog: it is cleared whenever a model is built and set to
        /// the new path by OnOK when the skin changes.
        /// </summary>
        public static string g_NewFileName;

        public ProgDVBSkinComboBox(BaseDlgPanel context)
            : base(context)
        {
            g_NewFileName = null;
            // The maps are filled before CreateView so GetValue and OpenPopupMenuHelper have them.
            // InitGuiSkinName and GetSkinExt are virtual, and C# dispatches virtual calls made in
            // a base constructor to the derived override, so the OSD subclass scans its own
            // pattern here although its constructor body has not run yet.
            InitGuiSkinName();
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        /// <summary>
        /// Search pattern handed to Directory.GetFiles; the OSD subclass returns *.xsosd.
        /// </summary>
        protected virtual string GetSkinExt()
        {
            return @"*.xskin";
        }

        /// <summary>
        /// Passed to SkinBrowserForm to tell it which kind of skin to browse.
        /// </summary>
        protected virtual bool IsGui() { return true; }

        /// <summary>
        /// Builds both maps in two passes: first path to name for every skin file that loads,
        /// noting names seen more than once, then unique captions from those names. The "" key with
        /// the localized None caption lets an empty stored path show as None.
        /// </summary>
        protected virtual void InitGuiSkinName()
        {
            List<string> repeatNames = new List<string>();
            Dictionary<string, string> m_SkinsMapFile2Caption_Source = new Dictionary<string, string>();
            m_SkinsMapFile2Caption_Source.Add("", CPC.Loc.GetString("None"));
            
            // GetFiles returns full paths, so the keys are full paths; a stored setting must use
            // the same path form, in any case, to be found.
            foreach (string file in Directory.GetFiles(CMyOptions.GetMyRootPath() + @"Skins\", GetSkinExt()))
            {
                try
                {
                    // Files for which SkinInfo.Create returns null or throws are left out of the
                    // list.
                    var x = SkinInfo.Create(file);
                    if (x != null)
                    {
                        // A name goes into repeatNames when a second file with it arrives; the
                        // caption pass then tags every file with that name, the first one
                        // included.
                        if (m_SkinsMapFile2Caption_Source.ContainsValue(x.Name))
                        {
                            repeatNames.Add(x.Name);
                        }
                        string sKey = file;

                        // HD OSD variants fold onto the plain file's key: "Blue.hd.xsosd", whose
                        // suffix is 9 characters, becomes "Blue.xsosd". Both files then share one
                        // entry, and whichever GetFiles returns last supplies the name.
                        if (sKey.Length > 9 && sKey.Substring(sKey.Length - 9).ToLower() == ".hd.xsosd")
                            sKey = sKey.Substring(0, sKey.Length - 9) + ".xsosd";

                        m_SkinsMapFile2Caption_Source[sKey] = x.Name;
                    }
                    
                }
                catch
                {
                    continue;
                }
            }
            
            // Second pass: a skin without a name is shown by its file name, and a repeated name
            // gets the file name appended, e.g. two skins named "Dark" become "Dark
            // [dark1.xskin]" and "Dark  [dark2.xskin]". Dictionary.Add throws if two captions are
            // equal ignoring case.
            foreach (string k in m_SkinsMapFile2Caption_Source.Keys)
            {
                string cap = m_SkinsMapFile2Caption_Source[k];
                if (string.IsNullOrEmpty(cap))
                {
                    cap = Path.GetFileName(k);
                }
                else if (repeatNames.IndexOf(cap) >= 0)
                {
                    cap = string.Format(@"{0}  [{1}]", cap, Path.GetFileName(k));
                }

                m_SkinsMapCaption2File.Add(cap.ToLower(), k);
                m_SkinsMapFile2Caption.Add(k.ToLower(), cap);
            }
        }

        /// <summary>
        /// Maps the stored skin path to its caption. A path not among the scanned skins shows as an
        /// empty caption, which OnOK does not find in the caption map, so it then reports no
        /// change.
        /// </summary>
        protected override string GetValue()
        {
            string res;
            if (m_SkinsMapFile2Caption.TryGetValue(UIC.Options.SkinFileName.ToLower(), out res))
            {
                return res;
            }
            return "";
        }

        protected override string GetValueName()
        {
            return @"UI_Skin";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.GetString("Skin");
        }

        public override bool IsNeedPropertiesButton()
        {
            return true;
        }

        /// <summary>
        /// Opens the skin browser on the selected, not yet applied, entry and on OK moves the combo
        /// selection to the browsed skin; nothing is stored until OnOK.
        /// </summary>
        public override void OnOptionsButtonClick()
        {
            using (SkinBrowserForm dlg = new SkinBrowserForm(IsGui()))
            {
                // A caption that is not in the map, such as the empty one, opens the browser on no
                // skin.
                string file;
                if (m_SkinsMapCaption2File.TryGetValue(GetValueFromUI().ToLower(), out file))
                    dlg.m_CurrentSkinFileName = file;
                if (dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent()) == DialogResult.OK)
                {
                    // The browser may return a file that is not in the list (one that did not
                    // load, say); then the choice stays as it was.
                    string key;
                    // The value looked up is a caption, the form in which the combo holds its
                    // selection.
                    if (m_SkinsMapFile2Caption.TryGetValue(dlg.m_CurrentSkinFileName.ToLower(), out key))
                        SetValue(key);
                }
                
            }
        }

        /// <summary>
        /// Turns the selected caption back into a path, and an unknown caption means no change. The
        /// test against the stored path is ordinal and case-sensitive, unlike the lower-cased map
        /// lookups. On a change the path goes to UIC.Options.SkinFileName, is mirrored into
        /// m_OldSkinFileName and g_NewFileName, and eadrcrSkinChanged is returned.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string userSelectCaption = GetValueFromUI();
            string newFileName;
            if (!m_SkinsMapCaption2File.TryGetValue(userSelectCaption.ToLower(), out newFileName))
                return EApplyDialogResult.eadrcrNotChanged;

            if (UIC.Options.SkinFileName != newFileName)
            {
               try
                {
                    m_OldSkinFileName = newFileName;
                    UIC.Options.SkinFileName = newFileName;
                    g_NewFileName = newFileName;
                }
                catch
                {
                }
                return EApplyDialogResult.eadrcrSkinChanged;
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }

        /// <summary>
        /// Adds captions in the map's enumeration order and sets current to the index the matching
        /// caption gets in list, counting items list already held. With no match, current keeps its
        /// incoming value. Example: an empty list with captions None and Dark and currentValue
        /// "Dark" gives current 1.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (string v in m_SkinsMapFile2Caption.Values)
            {
                if (currentValue == v) current = list.Count;
                list.Add(v);
            }
        }
        
    }

    /// <summary>
    /// Same scan and caption logic for OSD skins; the current value comes from COSDManager, and
    /// OnOK hands the choice to OSDSettings instead of storing it itself.
    /// </summary>
    public class ProgDVBOSDSkinComboBox : ProgDVBSkinComboBox
    {
        public ProgDVBOSDSkinComboBox(BaseDlgPanel context)
            : base(context)
        {
            // Runs after the base constructor, so it replaces the GUI skin path set by the field
            // initializer. OSDSettings.g_OptionsHelperOsdSkin is seeded with the current OSD skin
            // so it holds a value even when OnOK makes no change.
            m_OldSkinFileName = COSDManager.manager.GetOsdSkinName();
            CommonWin32.MeldaTraExtAPI.OSDSettings.g_OptionsHelperOsdSkin = m_OldSkinFileName;
        }

        protected override string GetSkinExt()
        {
            return @"*.xsosd";
        }

        protected override bool IsGui() { return false; }

        protected override string GetValue()
        {
            string res;
            if (m_SkinsMapFile2Caption.TryGetValue(COSDManager.manager.GetOsdSkinName().ToLower(), out res))
            {
                return res;
            }
            return "";
        }

        /// <summary>
        /// Like the base OnOK, but it compares against COSDManager's skin and applies the choice
        /// only by setting OSDSettings.g_OptionsHelperOsdSkin and raising g_OptionsHelperChanged;
        /// nothing here switches the running OSD.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string userSelectCaption = GetValueFromUI();
            string newFileName;
            if (!m_SkinsMapCaption2File.TryGetValue(userSelectCaption.ToLower(), out newFileName))
                return EApplyDialogResult.eadrcrNotChanged;

            if (COSDManager.manager.GetOsdSkinName() != newFileName)
            {
                try
                {
                    m_OldSkinFileName = newFileName;
                    CommonWin32.MeldaTraExtAPI.OSDSettings.g_OptionsHelperOsdSkin = newFileName;
                    CommonWin32.MeldaTraExtAPI.OSDSettings.g_OptionsHelperChanged = true;
                }
                catch
                {
                }
                return EApplyDialogResult.eadrcrSkinChanged;
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }

    }

    /// <summary>
    /// Language combo: lists English plus each folder beside the program that holds the resource
    /// assembly and names a culture, and stores the chosen culture name in the ini file.
    /// </summary>
    class ProgDVBLocalization : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// _CurrentID and _CurrentCaption are the culture name and caption matching the ini setting
        /// ("" and "English" when none matches); _Old keeps that name for OnOK's change test.
        /// </summary>
        private string _CurrentID;
        private string _CurrentCaption;
        private string _Old;
        /// <summary>
        /// _List holds the menu order, and m_LocalizationMap maps caption to culture name.
        /// </summary>
        private List<string> _List = new List<string>();
        private Dictionary<string, string> m_LocalizationMap = new Dictionary<string, string>();
        public ProgDVBLocalization(BaseDlgPanel context)
            : base(context)
        {
            GetListOfLocalizations();
            _Old = _CurrentID;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        /// <summary>
        /// English is added first with culture name "", then every subfolder of the program root
        /// containing ProgDVBNet.CD.resources.dll is tried as a culture name.
        /// </summary>
        void GetListOfLocalizations()
        {
            string root = CMyOptions.GetMyRootPath();
            CultureInfo[] ci = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);

            string locName = CMyOptions.ProgDVB_Ini.ReadString("Localization", "CultureInfo", "");
            _CurrentID = "";
            _CurrentCaption = "English";
            _List.Add(_CurrentCaption);
            m_LocalizationMap.Add(_CurrentCaption, _CurrentID);

            foreach (string file in Directory.GetDirectories(root))
            {
                if (File.Exists(file + "\\ProgDVBNet.CD.resources.dll"))
                {
                    string folder = Path.GetFileName(file);
                    try
                    {
                        // Folder names that are not cultures make the CultureInfo constructor
                        // throw and are skipped by the catch; the Name.Length test leaves out the
                        // invariant culture.
                        var x = new CultureInfo(folder);
                        if (x.Name.Length > 0)
                        {
                            // An empty customization list allows every culture. Otherwise it is a
                            // substring test on the lower-cased list, so "de" is allowed by a list
                            // reading "de-de, fr-fr".
                            string loc = Customization._m.GetString(Customization.EStrings.LocalizationList, "");
                            loc = loc.ToLower().Trim();
                            if (loc.Length == 0 || loc.IndexOf(x.Name.ToLower()) >= 0)
                            {
                                string name = x.EnglishName;
                                int ind = name.IndexOf('(');
                                // Cuts the region part, e.g. "German (Germany)" becomes "German",
                                // unless an earlier language already uses that name.
                                if (ind > 0)
                                {
                                    name = name.Remove(ind).Trim();
                                }
                                // Falls back to the full English name, e.g. "Portuguese (Brazil)",
                                // when the short name is already taken.
                                if (m_LocalizationMap.ContainsKey(name))
                                    name = x.EnglishName;
                                _List.Add(name);

                                // Case-insensitive match with the ini value; if no folder matches,
                                // English stays current.
                                if (x.Name.ToLower() == locName.ToLower())
                                {
                                    _CurrentCaption = name;
                                    _CurrentID = x.Name;
                                }

                                m_LocalizationMap.Add(name, x.Name);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Caption to culture name; an unknown caption maps to "", the same as English.
        /// </summary>
        string GetLocalization()
        {
            string locName = GetValueFromUI();

            if (m_LocalizationMap.ContainsKey(locName))
            {
                locName = m_LocalizationMap[locName];
            }
            else
            {
                locName = "";
            }
            return locName;
        }

        protected override string GetValue()
        {
            return _CurrentCaption;
        }

        protected override string GetValueName()
        {
            return "Controls_Localization";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.GetString("LocalizationLabel");
        }

        /// <summary>
        /// Writes only when the culture name differs from the one read at construction, and then
        /// reports eadrcrSkinChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string l = GetLocalization();
            if (l == _Old) return EApplyDialogResult.eadrcrNotChanged;

            CMyOptions.ProgDVB_Ini.WriteString("Localization", "CultureInfo", l);
            return EApplyDialogResult.eadrcrSkinChanged;
        }

        /// <summary>
        /// current becomes -1 when currentValue is not in the list, and the index counts items list
        /// already held.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(_List);
            current = list.IndexOf(currentValue);
        }
        
        /// <summary>
        /// A change in the combo does nothing here; the choice is read only in OnOK.
        /// </summary>
        public override void OnChanged(string v)
        {
            
        }
    }

    class ShowIconInTreyBar : UIC.UIElementModels.CheckBox.BaseModel
    {
        public ShowIconInTreyBar(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Same pattern as SingleClickSelect: it writes only on a change and asks for a restart.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.UI.m_bShowIconInTreyBar == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            CMyOptions._m.UI.m_bShowIconInTreyBar = GetValueFromUI();
            return EApplyDialogResult.eadrcrRestartNeeded;
        }
        protected override bool GetValue()
        {
            return CMyOptions._m.UI.m_bShowIconInTreyBar;
        }
        protected override string GetValueName()
        {
            return "Options_Tray";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("Icon in tray");
        }
    }

    class ShowInTaskbar : UIC.UIElementModels.CheckBox.BaseModel
    {
        public ShowInTaskbar(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Stored on a change, but reported as eadrcrSkinChanged rather than as a restart.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.UI.m_bShowIconInTaskBar == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            CMyOptions._m.UI.m_bShowIconInTaskBar = GetValueFromUI();
            return EApplyDialogResult.eadrcrSkinChanged;
        }
        protected override bool GetValue()
        {
            return CMyOptions._m.UI.m_bShowIconInTaskBar;
        }
        protected override string GetValueName()
        {
            return "Options_TB";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("Icon in taskbar");
        }
    }

    class SnapToDesktopBorder : UIC.UIElementModels.CheckBox.BaseModel
    {
        public SnapToDesktopBorder(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Written only on a change, which is reported as needing a restart.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.UI.m_bSnapToDesktopBorder == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            CMyOptions._m.UI.m_bSnapToDesktopBorder = GetValueFromUI();
            return EApplyDialogResult.eadrcrRestartNeeded;
        }
        protected override bool GetValue()
        {
            return CMyOptions._m.UI.m_bSnapToDesktopBorder;
        }
        protected override string GetValueName()
        {
            return "Options_Snap";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("Snap to desktop");
        }
    }

    /// <summary>
    /// Number field for CMyOptions._m.UI.m_ScaleDirect, from 50 to 400 in steps of 5; a change is
    /// reported as eadrcrSkinChanged.
    /// </summary>
    class ProgDVBScale : UIC.UIElementModels.NumberUpDownPanel.BaseModel
    {
        public ProgDVBScale(BaseDlgPanel context, IGroup group) : base(context, group) { }
        public override EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.UI.m_ScaleDirect != GetValueFromUI())
            {
                CMyOptions._m.UI.m_ScaleDirect = GetValueFromUI();
                return EApplyDialogResult.eadrcrSkinChanged;
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }
        protected override int GetStepValue()
        {
            return 5;
        }
        protected override int GetValue()
        {
            return CMyOptions._m.UI.m_ScaleDirect;
        }
        protected override int GetMaxValue()
        {
            return 400;
        }
        protected override int GetMinValue()
        {
            return 50;
        }

        protected override string GetValueName()
        {
            return "Options_Scale";
        }
        /// <summary>
        /// The localized "Font size" text is a format string with p as {0}, e.g. p = 120 puts 120
        /// into it.
        /// </summary>
        protected override string GetCaption(int p)
        {
            return string.Format(CPC.Loc.GetString("Font size"), p);
        }
    }

    class DisableScreenSaver : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// Order of the modes in the menu; OnOK searches the same array.
        /// </summary>
        private CMyOptions.EDisableScreenSaverMode[] _List = new CMyOptions.EDisableScreenSaverMode[] 
        {
            CMyOptions.EDisableScreenSaverMode.DisableSS,
            CMyOptions.EDisableScreenSaverMode.DisableOnlyForTVChannels,
            CMyOptions.EDisableScreenSaverMode.NoDisable,
        };

        public DisableScreenSaver(BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        protected override string GetValue()
        {
            return GetModeCaption(CMyOptions._m.m_DisableScreenSaverMode);
        }

        protected override string GetValueName()
        {
            return "Controls_SS";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.GetString("System screen saver");
        }

        /// <summary>
        /// Finds the mode whose caption equals the selected text. Picking the current mode breaks
        /// out to eadrcrNotChanged, while a different one is stored and needs a restart. If two
        /// modes shared a caption, the first in _List would win.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            foreach (CMyOptions.EDisableScreenSaverMode m in _List)
            {
                if (s == GetModeCaption(m))
                {
                    if (CMyOptions._m.m_DisableScreenSaverMode == m)
                    {
                        break;
                    }
                    CMyOptions._m.m_DisableScreenSaverMode = m;
                    return EApplyDialogResult.eadrcrRestartNeeded;
                }
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }

        /// <summary>
        /// Marks the stored mode as current rather than currentValue, so the highlighted entry is
        /// the saved setting.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (CMyOptions.EDisableScreenSaverMode m in _List)
            {
                if (m == CMyOptions._m.m_DisableScreenSaverMode) current = list.Count;
                list.Add(GetModeCaption(m));
            }
        }

        /// <summary>
        /// Modes outside the three listed get an empty caption, which matches nothing in OnOK.
        /// </summary>
        public static string GetModeCaption(CMyOptions.EDisableScreenSaverMode m)
        {
            switch (m)
            {
                case CMyOptions.EDisableScreenSaverMode.DisableSS: return CPC.Loc.GetString("Subtitles_Disabled");
                case CMyOptions.EDisableScreenSaverMode.DisableOnlyForTVChannels: return CPC.Loc.GetString("Disabled for TV");
                case CMyOptions.EDisableScreenSaverMode.NoDisable: return CPC.Loc.GetString("Logging_Enabled");
                default: return "";
            }
        }
    }

    class DetectRealVideoSize : UIC.UIElementModels.CheckBox.BaseModel
    {
        public DetectRealVideoSize(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Video setting: a change is stored and reported as eadrcrAllSettingsSetupNeeded.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (EnginesSettings.AV.m_bDetectRealVideoSize == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            EnginesSettings.AV.m_bDetectRealVideoSize = GetValueFromUI();
            return EApplyDialogResult.eadrcrAllSettingsSetupNeeded;
        }
        protected override bool GetValue()
        {
            return EnginesSettings.AV.m_bDetectRealVideoSize;
        }
        protected override string GetValueName()
        {
            return "Video_DRS";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("Auto detect real Video size");
        }
    }

    class HighQualityResize : UIC.UIElementModels.CheckBox.BaseModel
    {
        public HighQualityResize(BaseDlgPanel context) : base(context, null) { }
        /// <summary>
        /// Same as DetectRealVideoSize, for m_bHighQualityResize.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (EnginesSettings.AV.m_bHighQualityResize == GetValueFromUI()) return EApplyDialogResult.eadrcrNotChanged;
            EnginesSettings.AV.m_bHighQualityResize = GetValueFromUI();
            return EApplyDialogResult.eadrcrAllSettingsSetupNeeded;
        }
        protected override bool GetValue()
        {
            return EnginesSettings.AV.m_bHighQualityResize;
        }
        protected override string GetValueName()
        {
            return "Video_HQR";
        }
        protected override string GetCaption()
        {
            return Loc.GetString("High quality resize");
        }
    }

    /// <summary>
    /// Chooses the main display among the connected screens and stores its bounds rectangle in
    /// EnginesSettings.AV.
    /// </summary>
    class MultiDisplay_Display : UIC.UIElementModels.ComboBox.BaseModel
    {
        string _CurrentCaption = "";
        public MultiDisplay_Display(BaseDlgPanel context) : base(context)
        {
            // The current caption is that of the screen whose bounds equal the stored rectangle.
            // With none it stays "", and with several the last one wins.
            foreach (Screen screen in Screen.AllScreens)
            {
                System.Drawing.Rectangle r = screen.Bounds;
                if (r.Left == EnginesSettings.AV.m_MainDisplayLeft &&
                    r.Top == EnginesSettings.AV.m_MainDisplayTop &&
                    r.Right == EnginesSettings.AV.m_MainDisplayRight &&
                    r.Bottom == EnginesSettings.AV.m_MainDisplayBottom
                    )
                {
                    _CurrentCaption = GetScreenCaption(screen);
                }
            }
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        protected override string GetValue()
        {
            return _CurrentCaption;
        }

        protected override string GetValueName()
        {
            return "Video_MD_Disp";
        }

        protected override string GetCaption()
        {
            return Loc.GetString("Main display");
        }

        /// <summary>
        /// Stores the bounds of the screen whose caption was chosen; Rectangle.Right and Bottom are
        /// Left + Width and Top + Height, so a 1920x1080 screen at 0,0 stores 0, 0, 1920, 1080. The
        /// setup code is returned even when the same screen is picked again, and a caption whose
        /// screen is no longer connected gives eadrcrNotChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string newCaption = GetValueFromUI();
            foreach (Screen screen in Screen.AllScreens)
            {
                if (GetScreenCaption(screen) == newCaption)
                {
                    EnginesSettings.AV.m_MainDisplayLeft = screen.Bounds.Left;
                    EnginesSettings.AV.m_MainDisplayTop = screen.Bounds.Top;
                    EnginesSettings.AV.m_MainDisplayRight = screen.Bounds.Right;
                    EnginesSettings.AV.m_MainDisplayBottom = screen.Bounds.Bottom;
                    return EApplyDialogResult.eadrcrAllSettingsSetupNeeded;
                }
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }
        /// <summary>
        /// current is -1 when currentValue names no connected screen.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                list.Add(GetScreenCaption(screen));
            }
            current = list.IndexOf(currentValue);
        }

        /// <summary>
        /// Gives e.g. "&lt;DeviceName&gt; - 1920x1080*", where the trailing * marks the primary
        /// screen.
        /// </summary>
        private string GetScreenCaption(Screen s)
        {
            return s.DeviceName + string.Format(" - {0}x{1}{2}", s.Bounds.Width, s.Bounds.Height, s.Primary ? "*" : "");
        }
        
        public override void OnChanged(string v)
        {

        }
        

    }

    class MultiDisplay_Mode : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// Menu order; OnOK takes the first mode whose caption matches.
        /// </summary>
        BaseEngine.EMultiDisplayMode[] _Modes = new BaseEngine.EMultiDisplayMode[]
        {
            BaseEngine.EMultiDisplayMode.None,
            BaseEngine.EMultiDisplayMode.OnBoth,
            BaseEngine.EMultiDisplayMode.OnMain,
        };

        public MultiDisplay_Mode(BaseDlgPanel context) : base(context)
        {
            CreateView(context, null);
        }
        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.AV.m_MultiDisplayMode);
        }

        protected override string GetValueName()
        {
            return "MM_Mode";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.GetString("SchedulerMode");
        }

        /// <summary>
        /// Stores the mode whose caption matches and asks for a full settings setup, also when the
        /// mode is unchanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            foreach (BaseEngine.EMultiDisplayMode m in _Modes)
            {
                if (s == GetModeCaption(m))
                {
                    EnginesSettings.AV.m_MultiDisplayMode = m;
                    return EApplyDialogResult.eadrcrAllSettingsSetupNeeded;
                }
            }
            return EApplyDialogResult.eadrcrNotChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (BaseEngine.EMultiDisplayMode m in _Modes)
            {
                string s = GetModeCaption(m);
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }

        /// <summary>
        /// Unknown modes read as None, so such a value shows as None and is saved back as
        /// EMultiDisplayMode.None.
        /// </summary>
        private string GetModeCaption(BaseEngine.EMultiDisplayMode cmd)
        {
            switch (cmd)
            {
                case BaseEngine.EMultiDisplayMode.None: return CPC.Loc.GetString("None");
                case BaseEngine.EMultiDisplayMode.OnBoth: return Loc.GetString("On both");
                case BaseEngine.EMultiDisplayMode.OnMain: return Loc.GetString("On main");
                default: return CPC.Loc.GetString("None");
            }
        }
    }
}
