/*
 * Builds the record page of the options dialog and moves its values between the on-screen models
 * and EnginesSettings.Record. The constructor creates only the controls the platform allows, so
 * many fields stay null and later methods check them before use. UpdateSettingsOnUI fills the
 * models, and ApplyOptions detects changes and saves them. SwitchSimpleMode and
 * SetAndroidMediaStoreMode share the _bSimpleMode flag to decide which rows are visible.
 * UpdateRecordFormat runs after construction, on each TV-format change and after a save, so the
 * splitter rows are enabled only for non-RTP formats.
 */
using System;

using CPC;
using CPC.Engines;
using CPC.Engines.Settings;

using UIC.AppWindows;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.OptionsDlgPanels
  {
  public class RecordOptions : BaseDlgPanel
    {
    /// <summary>
    /// Created only when MediaStore recording is possible. Its value switches the page between the
    /// MediaStore folder row and the file-system folder rows.
    /// </summary>
    AndroidMediaStoreMode         _AndroidMediaStoreMode;
    AndroidUseExternalDialog      _AndroidUseExternalDialog;

    /// <summary>
    /// The path panels exist only when the app may access folders outside its own data folder.
    /// </summary>
    SimplePath                    _RecordPathPanel1;
    SimplePath                    _SecondRecordPathPanel;
    AndroidMediaStoreRecordFolder _AndroidMediaStoreRecordFolder;

    RecordFileNameTemplate        _RecordFileName;
    RecordSplitterSize            _RecordSplitterSize;
    RecordSplitterTime            _RecordSplitterTime;
    RecordMinFile                 _RecordMinFile;

    FormatOfTvRecord              _FormatOfTvRecord;
    FormatOfRadioRecord           _FormatOfRadioRecord;

    RecordAllStream               _RecordAllStream;

    IDivLineView                  _Div1;
    IDivLineView                  _Div2;
    IDivLineView                  _Div3;
    IDivLineView                  _Div4;
    /// <summary>
    /// Created only on Win32 Windows with outside-folder access while FFmpeg is the engine, so it
    /// is null in every other case.
    /// </summary>
    SimplePath                    _ScreenshortPathPanel;

    MoreOptionsButtonHelper       _MoreOptionsButtonHelper;

    public RecordOptions(ContextParams cp)
      : base (cp)
      {
      var creator = cp.Creator;
      // Without outside-folder access, no path panel and no first divider are created. The user
      // sees a read-only label instead: the folder itself on iOS, or elsewhere a localized text
      // with ProgTV replaced by ProgTV/Record.
      if (!CPC.Customization.GlobalUI.bAccessOnlyToAppDataFolder)
        {
        _RecordPathPanel1 = new SimplePath(this, "Record folder", EnginesSettings.Record.m_Folder, "RecPath", "");
        // The folder fields can be edited only while FFmpeg is the used engine. For other engines
        // they are still built and shown, just disabled.
        _RecordPathPanel1.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.FFmpeg);

        _SecondRecordPathPanel = new SimplePath(this, "Spare record folder", EnginesSettings.Record.m_SecondFolder, "RecPath2", "");
        _SecondRecordPathPanel.Enable(EnginesSettings.UsedEngine == EnginesSettings.EEngine.FFmpeg);

        if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
          _AndroidMediaStoreRecordFolder = new AndroidMediaStoreRecordFolder(this);

        _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
        }
      else if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECpcPlatform.iOS)
        new LabelModel(this, creator.RootGroup, EnginesSettings.Record.m_Folder, true, true, false);
      else
        new LabelModel(this, creator.RootGroup, CPC.Loc.g.GetString("Files in record folder").Replace("ProgTV", "ProgTV/Record"), true, true, false);

      _RecordFileName = new RecordFileNameTemplate(this, creator.RootGroup);

      if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
        {
        _AndroidMediaStoreMode = new AndroidMediaStoreMode(this);
        // Toggling the mode re-runs the visibility rules and refreshes the left menu page.
        _AndroidMediaStoreMode.Changed += _AndroidMediaStoreMode_Changed;
        }

      if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECpcPlatform.Android)
        _AndroidUseExternalDialog = new AndroidUseExternalDialog(this);


      _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


      _RecordAllStream       = new RecordAllStream      (this                     );
      _RecordSplitterSize    = new RecordSplitterSize   (this, Creator.RootGroup  );
      _RecordSplitterTime    = new RecordSplitterTime   (this, Creator.RootGroup  );
      _RecordMinFile         = new RecordMinFile        (this, Creator.RootGroup  );


      // Record format choices exist only on Win32 Windows. Changing the TV format re-checks which
      // splitter rows stay enabled.
      if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
        {
        _Div3                  = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

        _FormatOfRadioRecord   = new FormatOfRadioRecord  (this                     );
        _FormatOfTvRecord      = new FormatOfTvRecord     (this                     );
        _FormatOfTvRecord.OnChangeEvent += UpdateRecordFormat;

        if (!CPC.Customization.GlobalUI.bAccessOnlyToAppDataFolder)
          {
          _Div4 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
          if (EnginesSettings.UsedEngine == EnginesSettings.EEngine.FFmpeg)
            _ScreenshortPathPanel = new SimplePath(this, "Screenshots path", EnginesSettings.Record.m_ScreenShortsFolder, "RecSS", "");
          }
        }


      // Applies the saved MediaStore mode only after all rows exist, because
      // SetAndroidMediaStoreMode sets the visibility of rows built above.
      if (CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
        SetAndroidMediaStoreMode(EnginesSettings.Record.m_AndroidMediaStoreMode);

      _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);

      // Sets the initial enabled state of the splitter rows. UpdateRecordFormat ignores the
      // arguments.
      UpdateRecordFormat(0, null);
      }

    /// <summary>
    /// Enables the splitter size, splitter time and minimum file rows unless the TV record format
    /// is an RTP one. For example, ffmpeg_RTP makes b false and all three rows are disabled. When
    /// the format control was not built, nothing changes.
    /// </summary>
    void UpdateRecordFormat(int index, string value)
      {
      if (_FormatOfTvRecord != null)
        {
        var uiFormat = _FormatOfTvRecord.GetUIFormat();
        var b = uiFormat != CPC.Engines.BaseEngine.ERecordFormat.vlc_RTP && uiFormat != CPC.Engines.BaseEngine.ERecordFormat.ffmpeg_RTP;

        if (_RecordSplitterSize != null)
          _RecordSplitterSize.Enable(b);
        if (_RecordSplitterSize != null)
          _RecordSplitterTime.Enable(b);
        if (_RecordSplitterSize != null)
          _RecordMinFile.Enable(b);
        }
      }

    /// <summary>
    /// Handles the MediaStore switch. With v true, the MediaStore folder is shown and the
    /// file-system rows are hidden.
    /// </summary>
    void _AndroidMediaStoreMode_Changed(bool v)
      {
      SetAndroidMediaStoreMode(v);
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
      }


    public override string GetCaption() => CPC.Loc.g.GetString("Options_Record");
    /// <summary>
    /// Returns NoChanged without saving when neither the path fields nor any sub-model reports a
    /// change. The bool |= operator does not short-circuit, so OnOK runs on every existing
    /// sub-model even after a change was found. Any result of Changed or higher counts as a change.
    /// Only after a change are the paths written, the settings saved, the current engine told to
    /// reapply them and the recorded files list refreshed.
    /// </summary>
    public override EApplyDialogResult ApplyOptions()
      {
      // The first path is compared with Record.RecordPath, but on apply it is written to
      // Record.m_Folder.
      bool bChanged = _RecordPathPanel1 != null && _RecordPathPanel1.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Record.RecordPath;

      if (_SecondRecordPathPanel != null)
        bChanged |= _SecondRecordPathPanel.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Record.m_SecondFolder;

      if (_ScreenshortPathPanel != null)
        bChanged |= _ScreenshortPathPanel.GetValueFromUI() != CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder;

      if (_AndroidMediaStoreRecordFolder != null)
        bChanged |= _AndroidMediaStoreRecordFolder.OnOK() >= EApplyDialogResult.Changed;

      bChanged |= _RecordFileName    .OnOK() >= EApplyDialogResult.Changed;
      bChanged |= _RecordSplitterSize.OnOK() >= EApplyDialogResult.Changed;
      bChanged |= _RecordSplitterTime.OnOK() >= EApplyDialogResult.Changed;

      if (_RecordMinFile != null)
        bChanged |= _RecordMinFile.OnOK() >= EApplyDialogResult.Changed;

      bChanged |= _RecordAllStream.OnOK() >= EApplyDialogResult.Changed;

      if (_FormatOfTvRecord != null)
        bChanged |= _FormatOfTvRecord.OnOK() >= EApplyDialogResult.Changed;

      if (_FormatOfRadioRecord != null)
        bChanged |= _FormatOfRadioRecord.OnOK() >= EApplyDialogResult.Changed;

      if (_AndroidMediaStoreMode   != null) bChanged |= _AndroidMediaStoreMode  .IsChanged();
      if (_AndroidUseExternalDialog!= null) bChanged |= _AndroidUseExternalDialog.IsChanged();


      if (!bChanged)
        return EApplyDialogResult.NoChanged;


      if (_RecordPathPanel1 != null)
        CPC.Engines.Settings.EnginesSettings.Record.m_Folder = _RecordPathPanel1.GetValueFromUI();

      if (_SecondRecordPathPanel != null)
        CPC.Engines.Settings.EnginesSettings.Record.m_SecondFolder = _SecondRecordPathPanel.GetValueFromUI();

      if (_ScreenshortPathPanel != null)
        CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder = _ScreenshortPathPanel.GetValueFromUI();

      // These two were checked with IsChanged above. Their OnOK runs only here, after a change was
      // confirmed.
      if (_AndroidMediaStoreMode != null)
        _AndroidMediaStoreMode.OnOK();

      if (_AndroidUseExternalDialog != null)
        _AndroidUseExternalDialog.OnOK();


      CPC.Engines.Settings.EnginesSettings.Record.Save();

      var engine = CPC.Engines.Main.Engines.Current;
      // The null-conditional call skips this step when no current engine exists.
      engine?.Engine_ApplySettings();

      Providers.LocalFiles.RecordedFilesProvider.CreateListOrRefreshIfNeed();

      // Re-evaluates the splitter rows against the format just applied.
      UpdateRecordFormat(0, null);
      return EApplyDialogResult.Changed;
      }

    bool _bSimpleMode = false;
    /// <summary>
    /// Hides the advanced rows in simple mode and shows them again otherwise. A repeated call with
    /// the same value returns at once.
    /// </summary>
    public override void SwitchSimpleMode(bool simple)
      {
      if (_bSimpleMode == simple)
        return;
      _bSimpleMode = simple;


      if (_SecondRecordPathPanel != null) _SecondRecordPathPanel.SetVisible(!simple);

      _RecordFileName       .SetVisible(!simple);

      _RecordAllStream      .SetVisible(!simple);
      _RecordSplitterSize   .SetVisible(!simple);
      _RecordSplitterTime   .SetVisible(!simple);

      if (_RecordMinFile != null)
        _RecordMinFile      .SetVisible(!simple);

      if (_FormatOfTvRecord != null)
        _FormatOfTvRecord   .SetVisible(!simple);

      if (_FormatOfRadioRecord != null)
        _FormatOfRadioRecord.SetVisible(!simple);

      if (_Div1 != null)
        _Div1.IDivLineView_SetVisible(!simple);

      _Div2.IDivLineView_SetVisible(!simple);

      if (_Div3 != null)
        _Div3.IDivLineView_SetVisible(!simple);

      if (_Div4 != null)
        _Div4.IDivLineView_SetVisible(!simple);

      if (_ScreenshortPathPanel != null)
        _ScreenshortPathPanel.SetVisible(!simple);

      if (_MoreOptionsButtonHelper != null)
        _MoreOptionsButtonHelper.OnSimple(simple);

      // Runs after the blanket visibility changes above so the MediaStore rules override them. For
      // example, the spare folder stays hidden in MediaStore mode even when simple mode is turned
      // off.
      if (_AndroidMediaStoreMode != null)
        {
        SetAndroidMediaStoreMode(_AndroidMediaStoreMode.GetValueFromUI());
        Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

      // When MediaStore mode exists, SetAndroidMediaStoreMode has already decided this row's
      // visibility.
      if (_AndroidUseExternalDialog != null && _AndroidMediaStoreMode == null)
        _AndroidUseExternalDialog.SetVisible(!simple);
      }

    /// <summary>
    /// With asm true, the MediaStore folder is shown and the file-system folder is hidden. The
    /// spare folder, minimum file, fourth divider, screenshot path and external dialog rows are
    /// shown only in file-system mode outside simple mode. Example: asm false with simple mode on
    /// shows the record folder but hides the spare folder.
    /// </summary>
    void SetAndroidMediaStoreMode(bool asm)
      {
      var bFS = !asm;

      if (_RecordPathPanel1             != null) _RecordPathPanel1            .SetVisible( bFS);
      if (_AndroidMediaStoreRecordFolder!= null) _AndroidMediaStoreRecordFolder.SetVisible(!bFS);


      if (_SecondRecordPathPanel       != null) _SecondRecordPathPanel      .SetVisible(bFS && !_bSimpleMode);
      if (_RecordMinFile               != null) _RecordMinFile              .SetVisible(bFS && !_bSimpleMode);
      if (_Div4                        != null) _Div4                       .IDivLineView_SetVisible(bFS && !_bSimpleMode);
      if (_ScreenshortPathPanel        != null) _ScreenshortPathPanel       .SetVisible(bFS && !_bSimpleMode);
      if (_AndroidUseExternalDialog    != null) _AndroidUseExternalDialog   .SetVisible(bFS && !_bSimpleMode);
      }

    /// <summary>
    /// Loads every existing row from s, except the file name template, which is read from
    /// CpcEnginesOptions.RecordFormat.
    /// </summary>
    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
      {
      if (_RecordPathPanel1 != null)
        _RecordPathPanel1       .SetUIValue(s.Record.m_Folder);
      if (_SecondRecordPathPanel != null)
        _SecondRecordPathPanel  .SetUIValue(s.Record.m_SecondFolder);
      if (_ScreenshortPathPanel != null)
        _ScreenshortPathPanel   .SetUIValue(s.Record.m_ScreenShortsFolder);

      if (_AndroidMediaStoreRecordFolder != null)
        _AndroidMediaStoreRecordFolder.UpdateValue(s);

      _RecordFileName       .SetUIText (CPC.Engines.Settings.CpcEnginesOptions.RecordFormat);

      _RecordAllStream      .UpdateValue(s);
      _RecordSplitterSize   .UpdateValue(s);
      _RecordSplitterTime   .UpdateValue(s);

      if (_RecordMinFile != null)
        _RecordMinFile      .UpdateValue(s);

      if (_FormatOfTvRecord != null)
        _FormatOfTvRecord   .UpdateValue(s);

      if (_FormatOfRadioRecord != null)
        _FormatOfRadioRecord.UpdateValue(s);
      }
    }
  }
