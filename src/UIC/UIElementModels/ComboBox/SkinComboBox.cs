/*
 * A combo box for choosing the UI skin. It also has action entries for downloading skins and, on
 * Android, for importing a zip. The list maps skin file names to captions. Choosing a skin writes
 * Options.SkinFileName and queues a theme reapply on the UI thread right away. Only when no skin
 * file is set is the linked ColorScheme control enabled. SetControls wires in that control and the
 * OSD transparency control so that skin changes can update them.
 */
using System.Collections.Generic;
using CPC.Customization;
using static CPC.PlatformDepended;
using UIC.DialogPanels;
using UIC.PlatformDepended;
using UIC.PopupDialogs;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.UIElementModels.ComboBox
{
    internal class SkinComboBox : BaseModel
    {
        /// <summary>
        /// Skin file name to caption. GetSkinsList rebuilds it after downloads, imports or a
        /// flagged popup reopen.
        /// </summary>
        private Dictionary<string, string> _List;
        private string _CurrentFileName;
        private string _CurrentCaption;
        private ColorScheme _ColorScheme;
        private HiContrastFocusOptions _HiContrast;
        private OsdTransparency _OsdTransparency;
        /// <summary>
        /// Set when the download panel is opened. The next popup rebuilds the list before showing
        /// it.
        /// </summary>
        private bool _bNeedUpdate = false;
        private string _None = CPC.Loc.g.GetString("None");
        /// <summary>
        /// Captions of the action entries, built each time the popup opens. Before that they match
        /// only empty text.
        /// </summary>
        private string _Import = "";
        private string _Update = "";

        public SkinComboBox(BaseDlgPanel context) : base(context)
        {
            _List = CPC.Managers.SkinManager.GetSkinsList();
            _CurrentFileName = Options.SkinFileName;
            if(_CurrentFileName != null)
            {
                // If the stored file is not in the list, the caption stays null and GetValue shows
                // None.
                _List.TryGetValue(_CurrentFileName, out _CurrentCaption);
            }
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthPlusPswImage2);
        }

        /// <summary>
        /// A color scheme applies only while no skin file is selected.
        /// </summary>
        public bool IsPossibleColorScheme => string.IsNullOrEmpty(_CurrentFileName);

        protected override string GetValue()
        {
            return string.IsNullOrEmpty(_CurrentCaption) ? _None : _CurrentCaption;
        }

        protected override string GetValueName()
        {
            return "UI_Skin";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Skin");
        }

        public override EApplyDialogResult OnOK()
        {
            if (Options.SkinFileName != _CurrentFileName)
            {
                Options.SkinFileName = _CurrentFileName;
                return EApplyDialogResult.Changed;
            }
            return EApplyDialogResult.NoChanged;
        }

        public void SetControls(ColorScheme cs, HiContrastFocusOptions HiContrast, OsdTransparency OsdTransparency)
        {
            _ColorScheme = cs;
            _OsdTransparency = OsdTransparency;
            _HiContrast = HiContrast;
            UpdateEnabledControls();
        }

        /// <summary>
        /// Only the color scheme control is toggled. The contrast and transparency controls are
        /// stored but not enabled or disabled here.
        /// </summary>
        public void UpdateEnabledControls()
        {
            bool b = IsPossibleColorScheme;
            if(_ColorScheme != null) _ColorScheme.SetEnabled(b);
        }

        /// <summary>
        /// Clears the skin and reapplies the theme before importing. On success it reloads the list
        /// and selects and applies the new skin. On failure it restores the previous skin,
        /// reapplying it only if that skin was not empty, and shows an error. The stream, when
        /// given, is disposed in both cases.
        /// </summary>
        private void OnImportSkin(string fname, System.IO.Stream streamOrNull, string fileCaption)
        {
            Options.LastTextFileForSource = fname;
            string prevskin = Options.SkinFileName;
            Options.SkinFileName = "";
            AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
            if (CPC.Managers.SkinManager.ImportSkinFromZipStream(streamOrNull, fname, out string newfilename))
            {
                _List = CPC.Managers.SkinManager.GetSkinsList();
                _CurrentFileName = newfilename;
                _List.TryGetValue(_CurrentFileName, out _CurrentCaption);
                SetValue(GetValue());
                Options.SkinFileName = _CurrentFileName;
                AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
            }
            else
            {
                Options.SkinFileName = prevskin;
                if (!string.IsNullOrEmpty(prevskin)) AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
                MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error"), _Context.OwnerAppWindow);
            }
            if(streamOrNull != null) streamOrNull.Dispose();
        }

        /// <summary>
        /// The import entry is reported as not selectable, because it starts a file dialog instead
        /// of naming a skin.
        /// </summary>
        protected override bool IsPossibleForSelection(string v)
        {
            return v != _Import;
        }

        /// <summary>
        /// The two action entries start their action and then reset the shown value to the current
        /// skin with SetValue(GetValue()). Any other caption selects the matching skin. It is
        /// written to Options at once, with the reapply queued, only when it differs from the
        /// stored skin.
        /// </summary>
        public override void OnChanged(string s)
        {
            if (_Import == s)
            {
                API.PlatformDialogs.OpenFileDialog(Options.LastTextFileForSource, "*.zip", "", OnImportSkin, false);
                SetValue(GetValue());
            }
            else if (_Update == s)
            {
                _bNeedUpdate = true;
                var setup = new DlgPanelInitParams();
                // AfterDownload runs only when the download panel confirms with OK.
                setup.PopupOKEvent += AfterDownload;
                _Context.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.DownloadSkin, setup);
                SetValue(GetValue());
            }
            else
            {
                foreach (var p in _List.Keys)
                {
                    if (s == _List[p])
                    {
                        _CurrentCaption = s;
                        _CurrentFileName = p;
                        if (Options.SkinFileName != _CurrentFileName)
                        {
                            Options.SkinFileName = p;
                            CPC.PlatformDepended.Sync.UIRunAsync(delegate
                            {
                                UpdateEnabledControls();
                                Options.OsdTransparency = -1;
                                AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
                                if (_OsdTransparency != null) _OsdTransparency.UpdateTransparencyValue();
                            });
                        }
                        break;

                    }
                }

            }
        }

        /// <summary>
        /// Rebuilds the list on the UI thread so newly downloaded skins appear, then refreshes the
        /// shown caption.
        /// </summary>
        private void AfterDownload()
        {
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                _List = CPC.Managers.SkinManager.GetSkinsList();
                SetValue(GetValue());
            });
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            if (_bNeedUpdate)
            {
                _List = CPC.Managers.SkinManager.GetSkinsList();
                _bNeedUpdate = false;
            }
            foreach (var p in _List.Values)
            {
                if (currentValue == p) current = list.Count;
                list.Add(p);
            }
            // The Update entry is always last among the skins. Import follows it only on Android
            // and Android TV.
            _Update = "* "+CPC.Loc.g.GetString("Update");
            list.Add(_Update);

            if (CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.Android || CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.Android_TV)
            {
                _Import = "* "+CPC.Loc.g.GetString("ExportImport_Import") + " (*.zip)";
                list.Add(_Import);
            }
        }

    }
}
