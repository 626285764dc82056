/*
 * Builds the timeshift page of the options dialog and writes its values back to
 * EnginesSettings.TimeShift. The constructor creates the controls, some only when platform flags
 * allow them. It then hooks the mode combo box and runs its handler once, so the enabled states
 * match the loaded mode. The handler enables the size and folder controls according to the chosen
 * store type and caps the size range. ApplyOptions compares every control with the stored
 * settings. Only when something differs does it store all values, save them and ask the current
 * engine to apply them.
 */
using System;
using CPC.Engines;
using CPC.Customization;
using CPC.Engines.Main;
using Providers;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.NumberUpDownPanel;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class TimeshiftOptions : BaseDlgPanel
    {
        TimeshiftMode _TimeshiftModeComboBox;
        TimeshiftSize _TimeshiftSizeNumberUpDownPanel;
        /// <summary>
        /// Created only when the app may use more than its app data folder and media store
        /// recording is not possible, so every use checks it for null.
        /// </summary>
        TimeshiftPath _TimeshiftFilePathPanel;
        TimeshiftEvenIfArchive _TimeshiftEvenIfArchive;
        /// <summary>
        /// Created together with its hint label only on the Win32 platform; elsewhere both stay
        /// null and every use is guarded.
        /// </summary>
        TimeshiftForAllMux _TimeshiftForAllMux;
        LabelModel _TimeshiftForAllMuxHint;
        IDivLineView _Div1;
        Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;

        /// <summary>
        /// Last mode passed to SwitchSimpleMode; it starts false, so a first call with false
        /// returns without changing anything.
        /// </summary>
        bool _bSimpleMode;

        public TimeshiftOptions(ContextParams cp)
            : base(cp)
        {
            _TimeshiftModeComboBox = new TimeshiftMode(this);
            _TimeshiftSizeNumberUpDownPanel = new TimeshiftSize(this, Creator.RootGroup);
            _TimeshiftSizeNumberUpDownPanel.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
            if (CPC.Customization.GlobalUI.bAccessOnlyToAppDataFolder == false && GlobalCPC.IsMediaStoreRecordingPossible == false)
                _TimeshiftFilePathPanel = new TimeshiftPath(this);
            _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _TimeshiftEvenIfArchive = new TimeshiftEvenIfArchive(this);
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                _TimeshiftForAllMux = new TimeshiftForAllMux(this);
                _TimeshiftForAllMuxHint = new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Timeshift all tooltip"), false, true, false);
            }
            _TimeshiftModeComboBox.ValueChanged += new TimeshiftMode.OnValueChangedHandler(_TimeshiftModeComboBox_ValueChanged);
            // Run once directly so the enabled states and the size maximum already match the
            // loaded mode before the user changes anything.
            _TimeshiftModeComboBox_ValueChanged();
            _MoreOptionsButtonHelper = new Helpers.MoreOptionsButtonHelper(this);
        }

        #region Global

        override public string GetCaption()
        {
            return Loc.g.GetString("Timeshift");
        }

        override public void SwitchSimpleMode(bool simple)
        {
            // Nonzero when the providers offer either timeshift start function; only the hint
            // label's visibility depends on it.
            bool bTimeShiftAvailable = (ProvidersManager._m.GetAllAvailableFunctions() & (Providers.Functions.TimeshiftStart | Providers.Functions.TimeshiftStartExisting)) != 0;
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            _Div1.IDivLineView_SetVisible(!simple);
            if (_TimeshiftForAllMux != null)
                _TimeshiftForAllMux.SetVisible(!simple);
            _TimeshiftEvenIfArchive .SetVisible(!simple);
            if (_TimeshiftForAllMuxHint != null)
                _TimeshiftForAllMuxHint.SetVisible(!simple & bTimeShiftAvailable);
            if (GlobalCPC.CpcPlatform == ECpcPlatform.Smp)
            {
                _TimeshiftEvenIfArchive.SetVisible(!simple);
            }
            if (_MoreOptionsButtonHelper != null)
                _MoreOptionsButtonHelper.OnSimple(simple);
            // Lets the left menu owner lay the page out again after the visibility changes.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        override public void UpdateSettingsOnUI(AllSettings s)
        {
            _TimeshiftModeComboBox.UpdateValue(s);
            _TimeshiftSizeNumberUpDownPanel.UpdateValue(s);
            if (_TimeshiftFilePathPanel != null)
                _TimeshiftFilePathPanel.UpdateValue(s);
            _TimeshiftEvenIfArchive.UpdateValue(s);
            if (_TimeshiftForAllMux != null)
                _TimeshiftForAllMux.UpdateValue(s);
        }

        #endregion Global

        #region Action

        void _TimeshiftModeComboBox_ValueChanged()
        {
            // Size and folder are editable only while the CPC engine is in use; in the None store
            // type they are disabled whatever the engine is.
            bool bEnable = (EnginesSettings.UsedEngine == EnginesSettings.EEngine.CPC);

            _TimeshiftModeComboBox.SetEnabled(bEnable);

            BaseEngine.ETimeshiftStoreType tsStoreType = _TimeshiftModeComboBox.GetCurrentStoreMode();
            // The archive and all-mux check boxes depend only on the store type, not on which
            // engine is in use.
            _TimeshiftEvenIfArchive.SetEnabled(tsStoreType != BaseEngine.ETimeshiftStoreType.None);
            if (_TimeshiftForAllMux != null)
                _TimeshiftForAllMux.SetEnabled(tsStoreType != BaseEngine.ETimeshiftStoreType.None);

            switch (tsStoreType)
            {
                case BaseEngine.ETimeshiftStoreType.None:
                    if (_TimeshiftFilePathPanel!=null) _TimeshiftFilePathPanel.Enable(false);
                    _TimeshiftSizeNumberUpDownPanel.Enable(false);
                    break;
                case BaseEngine.ETimeshiftStoreType.Memory:
                    if (_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.Enable(false);
                    _TimeshiftSizeNumberUpDownPanel.Enable(bEnable);
                    // The maximum is 16000 in a 64-bit process and 2000 otherwise.
                    _TimeshiftSizeNumberUpDownPanel.SetMax(Environment.Is64BitProcess ? (16 * 1000) : (2 * 1000));
                    break;
                case BaseEngine.ETimeshiftStoreType.File:
                    if (_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.Enable(bEnable);
                    _TimeshiftSizeNumberUpDownPanel.Enable(bEnable);
                    // File storage allows up to 72000 (20*60*60), whatever the process bitness.
                    _TimeshiftSizeNumberUpDownPanel.SetMax(20 * 60 * 60);
                    break;
            }
        }

        override public EApplyDialogResult ApplyOptions()
        {
            // The check box results are combined with |, so a change in either one makes the
            // result differ from NoChanged.
            EApplyDialogResult eTimeshiftEvenIfArchiveResult = _TimeshiftEvenIfArchive.OnOK();
            if (_TimeshiftForAllMux != null)
                eTimeshiftEvenIfArchiveResult |= _TimeshiftForAllMux.OnOK();

            // When the folder panel is absent the folder is not compared, so only the other
            // values decide whether to save and refresh the channel.
            if (eTimeshiftEvenIfArchiveResult != EApplyDialogResult.NoChanged ||
                EnginesSettings.TimeShift.m_TsBufferSize != (uint)_TimeshiftSizeNumberUpDownPanel.GetUiValue() ||
                (_TimeshiftFilePathPanel != null && EnginesSettings.TimeShift.m_TsFolder != _TimeshiftFilePathPanel.GetValueFromUI()) ||
                EnginesSettings.TimeShift.m_TsMode != _TimeshiftModeComboBox.GetCurrentMode() ||
                EnginesSettings.TimeShift.m_TsStorageType != _TimeshiftModeComboBox.GetCurrentStoreMode())
            {
                // All values are written together, including the unchanged ones, before the single
                // Save call.
                EnginesSettings.TimeShift.m_TsBufferSize = (uint)_TimeshiftSizeNumberUpDownPanel.GetUiValue();
                if (_TimeshiftFilePathPanel != null)
                    EnginesSettings.TimeShift.m_TsFolder = _TimeshiftFilePathPanel.GetValueFromUI();
                EnginesSettings.TimeShift.m_TsMode = _TimeshiftModeComboBox.GetCurrentMode();
                EnginesSettings.TimeShift.m_TsStorageType = _TimeshiftModeComboBox.GetCurrentStoreMode();

                EnginesSettings.TimeShift.Save();
                BaseEngine.IBaseEngine currentEngine = Engines.Current;
                if (currentEngine != null)
                    currentEngine.Engine_ApplySettings();

                // Any difference leads here. For example, if only the size moved from its stored
                // value, the method still saves everything and returns ChangedNeedRefreshChannel.
                // With no difference, nothing is saved and NoChanged is returned.
                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            else
                return EApplyDialogResult.NoChanged;
        }

        #endregion Action
    }
}
