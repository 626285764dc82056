/*
 * Builds the recording options page and copies its values back to EnginesSettings.Record. Which
 * controls exist depends on platform flags: folder pickers only without app-data-only access,
 * media-store controls only where media-store recording is possible, and format combos only on
 * Win32. Absent controls stay null, and every later step checks them. Visibility comes from two
 * inputs that SwitchSimpleMode and SetAndroidMediaStoreMode combine, so the media-store pass runs
 * last. ApplyOptions first detects whether anything differs, then writes, saves and pushes the
 * settings to the current engine.
 */
using System;



using UIC;
using UIC.UIElementModels;

using NoPCL;
using Tools;
using CPC.Engines.Settings;
using CPC.Customization;
using CPC.Engines;

using BaseEngine;

using UIC.UIElementModels.Folder;
using UIC.UIElementModels.TextBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;


namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class RecordOptions : BaseDlgPanel
    {
        AndroidMediaStoreMode _AndroidMediaStoreMode;
        AndroidUseExternalDialog _AndroidUseExternalDialog;
        SimplePath _RecordPathPanel1 = null;
        SimplePath _SecondRecordPathPanel = null;
        AndroidMediaStoreRecordFolder _AndroidMediaStoreRecordFolder;
        RecordFileNameTemplate _RecordFileName;
        RecordSplitterSize _RecordSplitterSize;
        RecordSplitterTime _RecordSplitterTime;
        RecordMinFile _RecordMinFile ;
        FormatOfTvRecord _FormatOfTvRecord;
        FormatOfRadioRecord _FormatOfRadioRecord;
        RecordAllStream _RecordAllStream;
        /// <summary>
        /// The four separators may be null depending on platform branches, except _Div2, which is
        /// always created.
        /// </summary>
        IDivLineView _Div1;
        IDivLineView _Div2;
        IDivLineView _Div3;
        IDivLineView _Div4;
        SimplePath _ScreenshotPathPanel;        
        Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;

        public RecordOptions(ContextParams cp) : base(cp)
        {
            UIElementModelsViewCreator c = cp.Creator;

            // With unrestricted folder access, both path pickers are created but enabled only when
            // the LibVlc engine is in use. Otherwise a read-only label replaces them.
            if (!CPC.Customization.GlobalUI.bAccessOnlyToAppDataFolder)
            {
                _RecordPathPanel1 = new SimplePath(this,
                   "Record folder", EnginesSettings.Record.m_Folder, "RecPath", "");
                _RecordPathPanel1.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.LibVlc);

                _SecondRecordPathPanel = new SimplePath(this,
                    "Spare record folder", EnginesSettings.Record.m_SecondFolder, "RecPath2", "");
                _SecondRecordPathPanel.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.LibVlc);


                if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
                {
                    _AndroidMediaStoreRecordFolder = new AndroidMediaStoreRecordFolder(this);
                }
                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);
            }
            else
            {
                // Platform value 770 shows the raw record folder path. Any other restricted
                // platform shows a localized hint with "ProgTV" replaced by "ProgTV/Record".
                if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 770)
                {
                    new LabelModel(this, c.RootGroup, EnginesSettings.Record.m_Folder, true, true);

                }
                else
                {
                    new LabelModel(this, c.RootGroup, CPC.Loc.g.GetString("Files in record folder").Replace("ProgTV", "ProgTV/Record"), true, true);

                }
            }
            

            _RecordFileName = new RecordFileNameTemplate(this, c.RootGroup);

            if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
            {
                _AndroidMediaStoreMode = new AndroidMediaStoreMode(this);
                _AndroidMediaStoreMode.Changed += _AndroidMediaStoreMode_Changed;
            }

            if ((int)CPC.Customization.GlobalCPC.CpcPlatform== 256)
            {
                _AndroidUseExternalDialog = new AndroidUseExternalDialog(this);
            }

            _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _RecordAllStream = new RecordAllStream(this);
            _RecordSplitterSize = new RecordSplitterSize(this, Creator.RootGroup);
            _RecordSplitterTime = new RecordSplitterTime(this, Creator.RootGroup);
            _RecordMinFile = new RecordMinFile(this, Creator.RootGroup);


            // Format combos, the third separator, and the screenshot path exist only on Win32. The
            // screenshot path also needs unrestricted folder access and the LibVlc engine.
            if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                _FormatOfRadioRecord = new FormatOfRadioRecord(this);
                _FormatOfTvRecord = new FormatOfTvRecord(this);
                _FormatOfTvRecord.OnChangeEvent += UpdateRecordFormat;

                if (!CPC.Customization.GlobalUI.bAccessOnlyToAppDataFolder)
                {
                    _Div4 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                    if (EnginesSettings.UsedEngine == EnginesSettings.EEngine.LibVlc)
                        _ScreenshotPathPanel = new SimplePath(this,
                            "Screenshots path", EnginesSettings.Record.m_ScreenShortsFolder, "RecSS", "");
                }
            }

            // Applies the stored media-store mode so the initial visibility matches the saved
            // setting.
            if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible) SetAndroidMediaStoreMode(EnginesSettings.Record.m_AndroidMediaStoreMode);

            _MoreOptionsButtonHelper = new Helpers.MoreOptionsButtonHelper(this);

            // Runs once to set the initial enabled state of the splitter and minimum-size controls
            // from the current TV format.
            UpdateRecordFormat(0, null);
        }

        /// <summary>
        /// Matches the format combo's change signature. The index and value are not read, because
        /// the format comes from GetUIFormat.
        /// </summary>
        private void UpdateRecordFormat(int index, string value)
        {
            if (_FormatOfTvRecord != null)
            {
                ERecordFormat code = _FormatOfTvRecord.GetUIFormat();

                // Splitting and the minimum file size only apply to formats other than the MKV
                // and MP4 containers, so they are disabled for those two.
                bool bEnable = code != ERecordFormat.RT_MKV 
                    && code != ERecordFormat.RT_MP4;


                if (_RecordSplitterSize != null) _RecordSplitterSize.Enable(bEnable);
                if (_RecordSplitterSize != null) _RecordSplitterTime.Enable(bEnable);
                if (_RecordSplitterSize != null) _RecordMinFile.Enable(bEnable);
            }
        }

        private void _AndroidMediaStoreMode_Changed(bool v)
        {
            SetAndroidMediaStoreMode(v);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Options_Record");
        }

        public override EApplyDialogResult ApplyOptions()
        {
            // The first folder is compared against RecordPath, while the second and the screenshot
            // folder are compared against their raw fields.
            bool bChanged = _RecordPathPanel1 != null && _RecordPathPanel1.GetValueFromUI() != EnginesSettings.Record.RecordPath;
            if (_SecondRecordPathPanel != null) bChanged |= _SecondRecordPathPanel.GetValueFromUI() != EnginesSettings.Record.m_SecondFolder;
            if (_ScreenshotPathPanel != null) bChanged |= _ScreenshotPathPanel.GetValueFromUI() != EnginesSettings.Record.m_ScreenShortsFolder;

            if (_AndroidMediaStoreRecordFolder != null)
            {
                // The sub-models' OnOK is called during detection. A result of Changed or higher
                // counts as a change.
                bChanged |= _AndroidMediaStoreRecordFolder.OnOK() >= EApplyDialogResult.Changed; 
            }

            bChanged |= _RecordFileName.OnOK() >= EApplyDialogResult.Changed;
            bChanged |= _RecordSplitterSize.OnOK() >= EApplyDialogResult.Changed;
            bChanged |= _RecordSplitterTime.OnOK() >= EApplyDialogResult.Changed;

            if (_RecordMinFile != null)
            {
                bChanged |= _RecordMinFile.OnOK() >= EApplyDialogResult.Changed;
            }
            bChanged |= _RecordAllStream.OnOK() >= EApplyDialogResult.Changed;
            if (_FormatOfTvRecord != null) bChanged |= _FormatOfTvRecord.OnOK() >= EApplyDialogResult.Changed;
            if (_FormatOfRadioRecord != null) bChanged |= _FormatOfRadioRecord.OnOK() >= EApplyDialogResult.Changed;
            // These two models report changes through IsChanged here. Their OnOK runs only after a
            // change has been confirmed.
            if (_AndroidMediaStoreMode != null) bChanged |= _AndroidMediaStoreMode.IsChanged();
            if (_AndroidUseExternalDialog != null) bChanged |= _AndroidUseExternalDialog.IsChanged();

            // When nothing differs, nothing is written or saved, and the engine is not touched.
            if (!bChanged) return EApplyDialogResult.NoChanged;

            if (_RecordPathPanel1 != null)
            {
                EnginesSettings.Record.m_Folder = _RecordPathPanel1.GetValueFromUI();
            }
            if (_SecondRecordPathPanel != null)
            {
                EnginesSettings.Record.m_SecondFolder = _SecondRecordPathPanel.GetValueFromUI();
            }
            if (_ScreenshotPathPanel != null)
            {
                EnginesSettings.Record.m_ScreenShortsFolder = _ScreenshotPathPanel.GetValueFromUI();
            }

            if (_AndroidMediaStoreMode != null) _AndroidMediaStoreMode.OnOK();
            if (_AndroidUseExternalDialog != null) _AndroidUseExternalDialog.OnOK();

            // After saving, the current engine, if any, re-reads settings, and the recorded-files
            // list is created or refreshed.
            EnginesSettings.Record.Save();
            IBaseEngine e = CPC.Engines.Main.Engines.Current;
            if (e != null) e.Engine_ApplySettings();
            Providers.LocalFiles.RecordedFilesProvider.CreateListOrRefreshIfNeed();


            // Re-evaluates which controls are enabled against the format just applied.
            UpdateRecordFormat(0,null);

            return EApplyDialogResult.Changed;
        }

        /// <summary>
        /// Also read by SetAndroidMediaStoreMode, so this must be updated before that method runs
        /// below.
        /// </summary>
        bool _bSimpleMode = false;
        public override  void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            // Simple mode hides the advanced controls. Controls tied to media-store mode are set
            // again further down.
            if (_SecondRecordPathPanel != null)
                _SecondRecordPathPanel.SetVisible(!simple);
            _RecordFileName.SetVisible(!simple);
            _RecordAllStream.SetVisible(!simple);

            _RecordSplitterSize.SetVisible(!simple);
            _RecordSplitterTime.SetVisible(!simple);
            if (_RecordMinFile != null)
                _RecordMinFile.SetVisible(!simple);
            if (_FormatOfTvRecord != null) _FormatOfTvRecord.SetVisible(!simple);
            if (_FormatOfRadioRecord != null) _FormatOfRadioRecord.SetVisible(!simple);



            if (_Div1 != null) _Div1.IDivLineView_SetVisible(!simple);
                                 _Div2.IDivLineView_SetVisible(!simple);
            if (_Div3 != null) _Div3.IDivLineView_SetVisible(!simple);
            if (_Div4 != null) _Div4.IDivLineView_SetVisible(!simple);


            if (_ScreenshotPathPanel != null)
                _ScreenshotPathPanel.SetVisible(!simple);

            if (_MoreOptionsButtonHelper != null) _MoreOptionsButtonHelper.OnSimple(simple);


            // This must run after the blanket visibility changes above. For media-store mode it
            // hides the second path, minimum size, screenshot path and fourth separator even in
            // full mode.
            if (_AndroidMediaStoreMode != null)
            {
                SetAndroidMediaStoreMode(_AndroidMediaStoreMode.GetValueFromUI());
                Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            }

            // When a media-store combo exists, the external-dialog control's visibility is already
            // handled by SetAndroidMediaStoreMode.
            if (_AndroidUseExternalDialog != null && _AndroidMediaStoreMode == null) _AndroidUseExternalDialog.SetVisible(!simple);


        }

        /// <summary>
        /// Shows either folder-based controls or the media-store folder. For example, asm=true
        /// hides the record path and every folder-only control while showing the media-store
        /// folder. asm=false in simple mode shows only the record path among them.
        /// </summary>
        void SetAndroidMediaStoreMode(bool asm)
        {
            bool bWindowsFolder = !asm;
            if (_RecordPathPanel1 != null)  _RecordPathPanel1.SetVisible(bWindowsFolder);
            if (_AndroidMediaStoreRecordFolder != null) _AndroidMediaStoreRecordFolder.SetVisible(!bWindowsFolder);
            if (_SecondRecordPathPanel != null) _SecondRecordPathPanel.SetVisible(bWindowsFolder && !_bSimpleMode);
            if (_RecordMinFile != null) _RecordMinFile.SetVisible(bWindowsFolder && !_bSimpleMode);
            if (_Div4 != null) _Div4.IDivLineView_SetVisible(bWindowsFolder && !_bSimpleMode);
            if (_ScreenshotPathPanel != null) _ScreenshotPathPanel.SetVisible(bWindowsFolder && !_bSimpleMode);
            if (_AndroidUseExternalDialog != null) _AndroidUseExternalDialog.SetVisible(bWindowsFolder && !_bSimpleMode);
        }

        /// <summary>
        /// Reloads the controls from the given settings. The file name template is read from
        /// CpcEnginesOptions.RecordFormat rather than from s.
        /// </summary>
        public override void UpdateSettingsOnUI(AllSettings s)
        {
            if (_RecordPathPanel1 != null)
                _RecordPathPanel1.SetUIValue(s.Record.m_Folder);
            if (_SecondRecordPathPanel != null)
                _SecondRecordPathPanel.SetUIValue(s.Record.m_SecondFolder);
            if (_ScreenshotPathPanel != null)
                _ScreenshotPathPanel.SetUIValue(s.Record.m_ScreenShortsFolder);

            if (_AndroidMediaStoreRecordFolder != null) _AndroidMediaStoreRecordFolder.UpdateValue(s);


            _RecordFileName.SetUIText(CpcEnginesOptions.RecordFormat);

            _RecordAllStream.UpdateValue(s);

            _RecordSplitterSize.UpdateValue(s);
            _RecordSplitterTime.UpdateValue(s);
            if (_RecordMinFile != null) _RecordMinFile.UpdateValue(s);
            if (_FormatOfTvRecord != null) _FormatOfTvRecord.UpdateValue(s);
            if (_FormatOfRadioRecord != null) _FormatOfRadioRecord.UpdateValue(s);
        }



    }
}
