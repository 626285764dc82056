/*
 * Builds the timeshift options page and writes its choices back to the engine's timeshift
 * settings. The mode combo box drives the rest of the page. Its ValueChanged handler, also run
 * once at the end of the constructor, enables or disables the size, folder and checkbox controls
 * and sets the size maximum for the chosen store type. UpdateSettingsOnUI loads control values
 * from an AllSettings snapshot, and SwitchSimpleMode hides the advanced controls. ApplyOptions
 * commits the checkboxes and compares the remaining fields with EnginesSettings.TimeShift; only on
 * a difference does it save them and re-apply settings to the current engine.
 */
using CPC.Engines.ProgEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.CheckBox;
using CPC.Customization;
using UIC.OptionsPages.Helpers;
using UIC.OptionsPages;
using CPC.Engines.Settings;
using CPC.Engines.Main;
using CPC.Typ;

namespace UIC.OptionsPages
{
  public class TimeshiftOptions : UIC.LeftSide.LeftSideBasePage
  {
    private UIC.UIElementModels.ComboBox.TimeshiftMode _TimeshiftModeComboBox;
    private UIC.UIElementModels.NumberUpDownPanel.TimeshiftSize _TimeshiftSizeNumberUpDownPanel;
    private UIC.UIElementModels.Folder.TimeshiftPath _TimeshiftFilePathPanel;
    private UIC.UIElementModels.CheckBox.TimeshiftEvenIfArchive _TimeshiftEvenIfArchive;
    private UIC.UIElementModels.CheckBox.TimeshiftForAllMux _TimeshiftForAllMux;
    private UIC.UIElementModels.LabelModel _TimeshiftForAllMuxHint;
    private UIC.UIElementModels.IDivLineView _Div1;
    private UIC.OptionsPages.Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;

    public TimeshiftOptions(object parentView, UIC.LeftSide.LeftSideBasePage.ContextParams cp)
      : base(cp)
    {
      _TimeshiftModeComboBox = new UIC.UIElementModels.ComboBox.TimeshiftMode(this);
      _TimeshiftSizeNumberUpDownPanel = new UIC.UIElementModels.NumberUpDownPanel.TimeshiftSize(this, Creator.RootGroup);
      _TimeshiftSizeNumberUpDownPanel.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
      // The folder picker exists only when the app may write outside its data folder and
      // MediaStore recording is not possible; otherwise it stays null and every later use is
      // null-checked.
      if (!GlobalUI.bAccessOnlyToAppDataFolder && !GlobalCPC.IsMediaStoreRecordingPossible)
      {
        _TimeshiftFilePathPanel = new UIC.UIElementModels.Folder.TimeshiftPath(this);
      }

      // Add Divider
      _Div1 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      _TimeshiftEvenIfArchive = new UIC.UIElementModels.CheckBox.TimeshiftEvenIfArchive(this);
      // The all-mux checkbox and its hint label are created only on the Win32 Windows platform, so
      // both can be null elsewhere.
      if (GlobalCPC.IsWin32WindowsCpcPlatform)
      {
        _TimeshiftForAllMux = new UIC.UIElementModels.CheckBox.TimeshiftForAllMux(this);
        _TimeshiftForAllMuxHint = new UIC.UIElementModels.LabelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Timeshift all tooltip"), false, true, false);
      }


      // set the event when the selected mode changes - ex managed or full
      _TimeshiftModeComboBox.ValueChanged += _TimeshiftModeComboBox_ValueChanged;
      // Called once directly so the enable states and size maximum match the combo box's initial
      // value before any user change.
      _TimeshiftModeComboBox_ValueChanged();

      _MoreOptionsButtonHelper = new Helpers.MoreOptionsButtonHelper(this);
    }

    public override string GetCaption()
    {
      return CPC.Loc.g.GetString("Timeshift");
    }

    private bool _bSimpleMode;

    public override void SwitchSimpleMode(bool simple)
    {
      // bAll is true when the available provider functions include file or RAM timeshifting
      // (either flag bit set); it is used only to gate the hint label's visibility.
      bool bAll = (Providers.ProvidersManager._m.GetAllAvailableFunctions() & (CPC.Engines.ProgEngine.EnProgDvbRendererFunctions.TimeshiftingFile | CPC.Engines.ProgEngine.EnProgDvbRendererFunctions.TimeshiftingRam)) != 0;

      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;
      _Div1.IDivLineView_SetVisible(simple == false);

      if (_TimeshiftForAllMux != null)
        _TimeshiftForAllMux.SetVisible(simple == false);
      _TimeshiftEvenIfArchive.SetVisible(simple == false);
      if (_TimeshiftForAllMuxHint != null)
        _TimeshiftForAllMuxHint.SetVisible(simple == false && bAll);

      // On IPTV_E2 this overrides the visibility set a few lines above: the archive checkbox is
      // shown only outside simple mode and only while the local CustomORS mode is off.
      if (GlobalCPC.CpcPlatform == CPC.Typ.EPlatformType.IPTV_E2)
      {
        // CustomORS mode
        bool bValue = (UIC.LeftMenuPages.Options.Helpers.CustomORSHelper.g_bLocalCustomORSMode == false);
        _TimeshiftEvenIfArchive.SetVisible(bValue && (simple == false));
      }

      if (_MoreOptionsButtonHelper != null)
        _MoreOptionsButtonHelper.OnSimple(simple);

      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
    {
      _TimeshiftModeComboBox.UpdateValue(s);
      _TimeshiftSizeNumberUpDownPanel.UpdateValue(s);
      if (_TimeshiftFilePathPanel != null)
        _TimeshiftFilePathPanel.UpdateValue(s);
      _TimeshiftEvenIfArchive.UpdateValue(s);
      if (_TimeshiftForAllMux != null)
        _TimeshiftForAllMux.UpdateValue(s);
    }

    /// <summary>
    /// The combo box itself is enabled only with the ProgDvb engine. With another engine, the size
    /// and folder controls end up disabled for every store type, because their Enable arguments are
    /// either bEngineProgDwb or false. The two checkboxes follow only the store type: they are
    /// disabled for Not and enabled otherwise.
    /// </summary>
    void _TimeshiftModeComboBox_ValueChanged()
    {
      bool bEngineProgDwb = CPC.Engines.Settings.EnginesSettings.UsedEngine == CPC.Engines.Settings.EnginesSettings.EEngine.ProgDvb;
      _TimeshiftModeComboBox.SetEnabled(bEngineProgDwb);

      BaseEngine.ETimeshiftStoreType eMode = _TimeshiftModeComboBox.GetCurrentStoreMode();
      _TimeshiftEvenIfArchive.SetEnabled(eMode != BaseEngine.ETimeshiftStoreType.Not);
      if (_TimeshiftForAllMux != null)
        _TimeshiftForAllMux.SetEnabled(eMode != BaseEngine.ETimeshiftStoreType.Not);

      // There is no default case, so a store type other than these three leaves the size and
      // folder controls as they were.
      switch (eMode)
      {
        case BaseEngine.ETimeshiftStoreType.Not:
          if (_TimeshiftFilePathPanel != null)
            _TimeshiftFilePathPanel.Enable(false);
          _TimeshiftSizeNumberUpDownPanel.Enable(false);
          break;

        case BaseEngine.ETimeshiftStoreType.Buffer:
          if (_TimeshiftFilePathPanel != null)
            _TimeshiftFilePathPanel.Enable(false);
          _TimeshiftSizeNumberUpDownPanel.Enable(bEngineProgDwb);
          // The buffer size maximum depends on process bitness: 16000 in a 64-bit process and 2000
          // otherwise, while file mode below allows 72000.
          _TimeshiftSizeNumberUpDownPanel.SetMax(System.Environment.Is64BitProcess ? 16000 : 2000);
          break;

        case BaseEngine.ETimeshiftStoreType.File:
          if (_TimeshiftFilePathPanel != null)
            _TimeshiftFilePathPanel.Enable(bEngineProgDwb);
          _TimeshiftSizeNumberUpDownPanel.Enable(bEngineProgDwb);
          _TimeshiftSizeNumberUpDownPanel.SetMax(72000);
          break;
      }
    }

    /// <summary>
    /// Both checkboxes' OnOK run first and their results are combined with bitwise OR, so a change
    /// reported by either one prevents the NoChanged shortcut below.
    /// </summary>
    public override LeftSide.EApplyDialogResult ApplyOptions()
    {
      LeftSide.EApplyDialogResult eDialogResult = _TimeshiftEvenIfArchive.OnOK();
      if (_TimeshiftForAllMux != null)
        eDialogResult |= _TimeshiftForAllMux.OnOK();
      // NoChanged is returned only if the combined checkbox result is NoChanged and size, folder
      // (when the picker exists), mode and store type all equal the stored TimeShift values.
      if ((eDialogResult == LeftSide.EApplyDialogResult.NoChanged) &&
          (CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsBufferSize == _TimeshiftSizeNumberUpDownPanel.GetUiValue()) &&
          ((_TimeshiftFilePathPanel == null) || (CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder == _TimeshiftFilePathPanel.GetValueFromUI())) &&
          (CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsMode == _TimeshiftModeComboBox.GetCurrentMode()) &&
          (CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsStorageType == _TimeshiftModeComboBox.GetCurrentStoreMode()))
      {
        return LeftSide.EApplyDialogResult.NoChanged;
      }

      // store values, because timeshift specific
      CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsBufferSize = _TimeshiftSizeNumberUpDownPanel.GetUiValue();
      if (_TimeshiftFilePathPanel != null)
        CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder = _TimeshiftFilePathPanel.GetValueFromUI();
      CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsMode = _TimeshiftModeComboBox.GetCurrentMode();
      CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsStorageType = _TimeshiftModeComboBox.GetCurrentStoreMode();

      // The fields are written before Save and before the engine call. cur may be null, in which
      // case no engine is updated but ChangedNeedRefreshChannel is still returned.
      EnginesSettings.TimeShift.Save();

      BaseEngine.IBaseEngine cur = Engines.Current;
      cur?.Engine_ApplySettings();
      return LeftSide.EApplyDialogResult.ChangedNeedRefreshChannel;
    }
  }
}
