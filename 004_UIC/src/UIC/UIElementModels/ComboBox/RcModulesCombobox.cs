/*
 * Backs the settings combo boxes of the options dialogs. Each model derives from BaseModel and
 * builds its view in its constructor. GetValue supplies the caption of the stored setting,
 * OpenPopupMenuHelper fills the popup list and marks the selected row, and OnOK reads the caption
 * shown in the UI and reports Changed or NoChanged. Every model maps a chosen caption back to its
 * value by string comparison, so a caption that matches no entry either leaves the setting as it
 * is or falls back to a fixed default. Some models also act in OnChanged: they switch a companion
 * options button, ask for the parental password, or apply a skin at once.
 */
namespace UIC.UIElementModels.ComboBox
{
  using g = CPC.Loc.g;
  using CPC.Engines.ProgEngine;
  using System.Collections.Generic;
  using BaseEngine;
  using UIC.DialogPanels;
  using UIC.LeftSide;
  using CPC.Engines.Settings;

  /// <summary>
  /// Lists the RC modules reported by the engine, with a localized "None" entry put in front. It
  /// tracks the selection as an index and shows or hides a linked options button depending on
  /// whether a real module is selected.
  /// </summary>
  class RcModulesCombobox : BaseModel
  {
    /// <summary>
    /// Module list with the "None" entry at index 0, so every engine index is shifted up by one
    /// here.
    /// </summary>
    List<ModuleInfo> _RcModules;
    /// <summary>
    /// Localized caption of the placeholder entry; compared with the current value to tell "no
    /// module" apart from a real one.
    /// </summary>
    private string NONE { get { return g.GetString("None"); } }
    /// <summary>
    /// Index into _RcModules of the selected entry; the engine may report -1 through Module_GetList
    /// before the constructor adjusts it.
    /// </summary>
    int _Current = -1;
    ButtonModel _OptionsButton;
    /// <summary>
    /// Last visibility applied to the options button. It starts true, so the button is only touched
    /// when the computed state differs from this value.
    /// </summary>
    bool _bButtonVisible = true;
    UIElementModelsViewCreator.ILeftMenuPageOwnerApi _OwnerApi;

    public RcModulesCombobox(BaseDlgPanel context)
      : base(context)
    {
      _OwnerApi = context.Creator.LeftMenuPageOwnerApi;
      EnginePlatformApiCPCImp engine = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
      // Module_GetList hands back the engine's selected index through the out parameter; the index
      // may be negative when no module is selected.
      if (engine != null)
        _RcModules = engine.Module_GetList(EModuleListType.RC, out _Current);
      // Without an engine, or when the engine returns null, an empty list is made so the "None"
      // entry can still be inserted and index 0 stays valid.
      if (_RcModules == null)
        _RcModules = new List<ModuleInfo>();

      // Placeholder entry with an empty ID; GetCurrentModuleID returns "" for it, and OnOK passes
      // that on to Module_Set.
      ModuleInfo none_ModuleInfo = new ModuleInfo();
      none_ModuleInfo.Name = NONE;
      none_ModuleInfo.ID = "";
      _RcModules.Insert(0, none_ModuleInfo);
      // Realigns the engine index with the shifted list. If the engine reports 2, _Current becomes
      // 3, because "None" occupies index 0. A negative index selects "None".
      if (_Current < 0)
        _Current = 0;
      else
        _Current++;
      // Called once _RcModules and _Current are final, because GetValue indexes the list with
      // _Current.
      CreateView(context, null);
    }
    /// <summary>
    /// Selects the first entry whose name equals the chosen caption. A caption that is not in the
    /// list leaves both the selection and the button unchanged.
    /// </summary>
    public override void OnChanged(string v)
    {
      for (int a = 0; a < _RcModules.Count; a++)
      {
        if (_RcModules[a].Name == v)
        {
          _Current = a;
          UpdateButtonVisible(); return;
        }
      }
    }
    /// <summary>
    /// The options button is linked after construction, and its state is brought in line right
    /// away.
    /// </summary>
    public void SetOptionsButton(ButtonModel bm)
    {
      _OptionsButton = bm;
      UpdateButtonVisible();
    }
    /// <summary>
    /// Makes the button usable only when the stored selection is a real module. On UWP the button
    /// is enabled or disabled; on other platforms it is shown or hidden, and the owner page is told
    /// to lay itself out again.
    /// </summary>
    void UpdateButtonVisible()
    {
      if (_OptionsButton == null)
        return;
      // Uses the stored _Current through GetValue, not the live text of the UI.
      bool v = GetValue() != NONE;
      if (_bButtonVisible == v)
        return;
      _bButtonVisible = v;
      if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Uwp)
        _OptionsButton.SetEnabled(v);
      else
      {
        _OptionsButton.SetVisible(v);
        _OwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
      }
    }
    protected override string GetValue()
    {
      return _RcModules[_Current].Name;
    }
    protected override string GetValueName()
    {
      return "RC Module";
    }
    protected override string GetCaption()
    {
      return g.GetString("RC Module");
    }
    /// <summary>
    /// Sends the module ID behind the caption in the UI; "" for "None" or an unknown caption.
    /// Whenever an engine exists, this reports Changed, even when the module is the same.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string curr = GetCurrentModuleID();
      IEnginePlatformApi engine = EnginePlatformApiCPCImp.GetEnginePlatformApi();
      if (engine != null)
      {
        engine.Module_Set(EModuleListType.RC, curr);
        return EApplyDialogResult.Changed;
      }
      return EApplyDialogResult.NoChanged;
    }
    /// <summary>
    /// Lists every module name, "None" included, and preselects _Current; currentValue is not
    /// consulted.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var r in _RcModules)
        list.Add(r.Name);
      current = _Current;
    }
    /// <summary>
    /// Turns the caption shown in the UI back into a module ID by name lookup. It returns "" for
    /// "None" or a name that is not listed.
    /// </summary>
    private string GetCurrentModuleID()
    {
      string currentName = GetValueFromUI();
      if (currentName != NONE)
      {
        foreach (var m in _RcModules)
        {
          if (m.Name == currentName)
            return m.ID;
        }
      }
      return "";
    }

    /// <summary>
    /// Opens the engine's settings dialog for the selected module, passing a zero window handle and
    /// the current graph ID. It plays the error sound when "None" is selected or no engine is
    /// available.
    /// </summary>
    public void ShowDialog()
    {
      string curr = GetCurrentModuleID();
      if (curr != "")
      {
        IEnginePlatformApi engine = EnginePlatformApiCPCImp.GetEnginePlatformApi();
        if (engine != null)
        {
          engine.Module_ShowDialog(System.IntPtr.Zero, EModuleListType.RC, curr, GraphID.Current());
          return;
        }
      }
      PlatformDepended.API.UiSounds.PlayError();
    }
  }


  /// <summary>
  /// Selects the recording folder from a dictionary that maps each folder path (key) to its display
  /// caption (value). The chosen path is stored in
  /// EnginesSettings.Record.m_AndroidMediaStoreRecordFolder.
  /// </summary>
  class AndroidMediaStoreRecordFolder : BaseModel
  {
    /// <summary>
    /// A field initializer, so the dictionary is filled before the constructor body calls
    /// CreateView, which reads captions from it.
    /// </summary>
    protected Dictionary<string, string> _FoldersDict = CPC.PlatformDepended.FileSystem.GetMediaStoreApiFolders();
    public AndroidMediaStoreRecordFolder(BaseDlgPanel context)
      : base(context)
    {
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
    }

    /// <summary>
    /// Reverse lookup: finds the path whose caption equals the UI text. It returns Changed only
    /// when that path differs from the stored one. An unknown caption gives NoChanged, and if two
    /// captions are equal, the first key in enumeration order wins.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string newName = GetValueFromUI();
      foreach (var path in _FoldersDict.Keys)
      {
        if (newName == _FoldersDict[path])
        {
          if (EnginesSettings.Record.m_AndroidMediaStoreRecordFolder != path)
          {
            EnginesSettings.Record.m_AndroidMediaStoreRecordFolder = path;
            return EApplyDialogResult.Changed;
          }
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }
    /// <summary>
    /// Marks the entry equal to currentValue; if none is equal, current keeps the value the caller
    /// passed in.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var caption in _FoldersDict.Values)
      {
        if (caption == currentValue)
          current = list.Count;
        list.Add(caption);
      }
    }
    /// <summary>
    /// Refreshes the view from the given settings snapshot instead of the global EnginesSettings.
    /// </summary>
    public virtual void UpdateValue(AllSettings s)
    {
      _View.SetValue(GetCaption(s.Record));
    }
    protected override string GetValue()
    {
      return GetCaption(EnginesSettings.Record);
    }
    protected override string GetValueName()
    {
      return "Options_RecFolder";
    }
    protected override string GetCaption()
    {
      return g.GetString("Record folder");
    }
    /// <summary>
    /// Shows the caption of the stored path. If the path is not in the dictionary, the raw path is
    /// shown as text instead.
    /// </summary>
    protected virtual string GetCaption(RecordSettings s)
    {
      string caption;
      if (_FoldersDict.TryGetValue(s.m_AndroidMediaStoreRecordFolder, out caption))
        return caption;
      return s.m_AndroidMediaStoreRecordFolder;
    }
  }

  /// <summary>
  /// Replaces the fixed caption list with a folder picker. _Folder holds the picked path, which is
  /// shown as it is and written to the same setting on OK.
  /// </summary>
  class UwpMediaStoreRecordFolder : AndroidMediaStoreRecordFolder
  {
    /// <summary>
    /// Derived field initializers run before the base constructor, so _Folder is already set when
    /// the base constructor's CreateView reaches the GetCaption override.
    /// </summary>
    protected string _Folder = EnginesSettings.Record.m_AndroidMediaStoreRecordFolder;
    public UwpMediaStoreRecordFolder(BaseDlgPanel context) : base(context) { }
    public override EApplyDialogResult OnOK()
    {
      if (EnginesSettings.Record.m_AndroidMediaStoreRecordFolder != _Folder)
      {
        EnginesSettings.Record.m_AndroidMediaStoreRecordFolder = _Folder;
        return EApplyDialogResult.Changed;
      }
      return EApplyDialogResult.NoChanged;
    }
    protected override string GetCaption(RecordSettings s)
    {
      return _Folder;
    }
    /// <summary>
    /// Opens the platform folder dialog asynchronously, starting at _Folder; the answer arrives in
    /// ShowPopupDialogResult.
    /// </summary>
    public override void OnShowPopupDialog()
    {
      PlatformDepended.API.PlatformDialogs.SelectFolderDialogAsync(_Folder, ShowPopupDialogResult);
    }
    /// <summary>
    /// A null or empty result, as from a cancelled dialog, keeps the previous folder. Otherwise the
    /// path is stored and the base UpdateValue refreshes the view.
    /// </summary>
    void ShowPopupDialogResult(string res)
    {
      if (!string.IsNullOrEmpty(res))
      {
        _Folder = res;
        UpdateValue();
      }
    }
  }

  /// <summary>
  /// Selects the recording format for TV channels from a platform-dependent list. On UWP it adds
  /// WMV and an options button that is enabled only while the WMV caption is selected.
  /// </summary>
  class FormatOfTvRecord : BaseModel
  {
    protected ButtonModel _Options;
    /// <summary>
    /// Formats offered in the popup and accepted by OnOK; the constructor replaces this initial
    /// array with the platform list.
    /// </summary>
    protected ERecordFormat[] _Formats = new ERecordFormat[] { ERecordFormat.TS, ERecordFormat.PS };
    public FormatOfTvRecord(BaseDlgPanel context) : base(context)
    {
      // TS is always offered. MKV and MP4 are added on Win32 Windows platforms, and WMV on UWP. On
      // a platform that is UWP but not Win32, the result is TS, WMV.
      List<ERecordFormat> l = new List<ERecordFormat>();
      l.Add(ERecordFormat.TS);
      if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
      {
        l.Add(ERecordFormat.MKV);
        l.Add(ERecordFormat.MP4);
      }

      bool isUwp = CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Uwp;
      if (isUwp)
        l.Add(ERecordFormat.WMV);
      _Formats = l.ToArray();
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

      // The button exists only on UWP; UpdateButton then sets it from the UI text. Enabling the
      // text box's changed event lets OnChanged keep the button in step with the selection.
      if (isUwp)
        _Options = new ButtonModel(context, context.Creator.RootGroup, g.GetString("UI Options"), "", OptionsClick, false, true);
      UpdateButton();
      if (isUwp)
        _View.ITextBox_EnableChangedEvent();
    }

    /// <summary>
    /// Switches the owner window to the page for the WMV record format options.
    /// </summary>
    void OptionsClick(object sender, System.EventArgs args)
    {
      _Context.OwnerAppWindow.DoSwitchModeHook(ELeftSideMode.MeldaTra_TvRecordFormatWmv);
    }

    /// <summary>
    /// Maps the UI caption back to one of _Formats; a caption that matches none falls back to TS.
    /// </summary>
    public ERecordFormat GetUIFormat()
    {
      string s = GetValueFromUI();
      foreach (ERecordFormat f in _Formats)
      {
        if (s == GetModeCaption(f))
          return f;
      }
      return ERecordFormat.TS;
    }
    /// <summary>
    /// Writes m_TvChannels only when the chosen format differs from the stored one.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      ERecordFormat f = GetUIFormat();
      if (EnginesSettings.Record.m_TvChannels != f)
      {
        EnginesSettings.Record.m_TvChannels = f;
        return EApplyDialogResult.Changed;
      }
      return EApplyDialogResult.NoChanged;

    }
    /// <summary>
    /// Updates the button from the new selection before handing the change to the base model.
    /// </summary>
    public override void OnChanged(string v)
    {
      UpdateButton();
      base.OnChanged(v);
    }
    /// <summary>
    /// Enabled only while the UI shows the WMV caption; does nothing on platforms where no button
    /// was made.
    /// </summary>
    protected virtual void UpdateButton()
    {
      if (_Options != null)
        _Options.SetEnabled(GetValueFromUI() == GetModeCaption(ERecordFormat.WMV));
    }
    /// <summary>
    /// Keeps the companion button's visibility in step with this control.
    /// </summary>
    public override void SetVisible(bool v)
    {
      base.SetVisible(v);
      if (_Options != null)
        _Options.SetVisible(v);
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var r in _Formats)
      {
        string s = GetModeCaption(r);
        if (s == currentValue)
          current = list.Count;
        list.Add(s);
      }
    }
    public virtual void UpdateValue(AllSettings s)
    {
      _View.SetValue(GetModeCaption(s.Record.m_TvChannels));
    }
    protected override string GetValue()
    {
      return GetModeCaption(EnginesSettings.Record.m_TvChannels);
    }
    protected override string GetValueName()
    {
      return "Options_TvFomrat";
    }
    protected override string GetCaption()
    {
      return g.GetString("Format for TV channels");
    }

    /// <summary>
    /// Fixed captions that also serve as keys for mapping a caption back to a format, so each
    /// format offered needs its own distinct caption. Formats not listed here map to "".
    /// </summary>
    public static string GetModeCaption(ERecordFormat f)
    {
      switch (f)
      {
        case ERecordFormat.ES: return "Audio stream (*.mpa,*.ac3,*.aac)";
        case ERecordFormat.TS: return "Transport stream (*.ts)";
        case ERecordFormat.WMV: return "Windows Media Video (*.wmv)";
        case ERecordFormat.PS: return "MPEG program stream (*.mpg)";
        case ERecordFormat.WMA: return "Windows Media Audio (*.wma)";
        case ERecordFormat.MKV: return "Matroska video file (*.mkv)";
        case ERecordFormat.FLV: return "Flash Video (*.flv)";
        case ERecordFormat.MP4: return "*.mp4";
      }
      return "";
    }
  }


  /// <summary>
  /// Reuses the TV format combo for radio recordings and stores the result in m_RadioChannels. It
  /// offers ES and TS, plus WMA on UWP.
  /// </summary>
  class FormatOfRadioRecord : FormatOfTvRecord
  {
    public FormatOfRadioRecord(BaseDlgPanel context)
      : base(context)
    {
      // The base constructor has already built the view with the TV list. This line replaces the
      // format list and then refreshes the shown value.
      bool isUwp = CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Uwp;
      _Formats = isUwp ? new ERecordFormat[] { ERecordFormat.ES, ERecordFormat.TS, ERecordFormat.WMA } : new ERecordFormat[] { ERecordFormat.ES, ERecordFormat.TS };
      UpdateValue();
    }
    /// <summary>
    /// Same caption lookup as the TV version, but writes m_RadioChannels. An unknown caption gives
    /// NoChanged rather than a default format.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string s = GetValueFromUI();
      foreach (ERecordFormat f in _Formats)
      {
        if (s == GetModeCaption(f))
        {
          if (EnginesSettings.Record.m_RadioChannels != f)
          {
            EnginesSettings.Record.m_RadioChannels = f;
            return EApplyDialogResult.Changed;
          }
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void UpdateValue(AllSettings s)
    {
      _View.SetValue(GetModeCaption(s.Record.m_RadioChannels));
    }
    /// <summary>
    /// Unlike the base, this shows or hides the button, and it follows the stored radio setting
    /// (WMA) rather than the UI text. Because it is virtual, the base constructor's call already
    /// reaches this version.
    /// </summary>
    protected override void UpdateButton()
    {
      if (_Options != null)
        _Options.SetVisible(EnginesSettings.Record.m_RadioChannels == ERecordFormat.WMA);
    }
    protected override string GetValue()
    {
      return GetModeCaption(EnginesSettings.Record.m_RadioChannels);
    }
    protected override string GetValueName()
    {
      return "Options_Radio";
    }
    protected override string GetCaption()
    {
      return g.GetString("Format for Radio");
    }
  }

  /// <summary>
  /// Picks the command to run after a scheduler task from three choices. The result stays in _Value
  /// for the caller to read through Value; no setting is written here.
  /// </summary>
  class FinishAction : BaseModel
  {
    CPC.Scheduler.ESchedulerCommand _Value;
    public CPC.Scheduler.ESchedulerCommand Value
    {
      get { return _Value; }
    }
    /// <summary>
    /// The offered commands, in popup order; OnOK accepts only captions of these.
    /// </summary>
    CPC.Scheduler.ESchedulerCommand[] commands = new CPC.Scheduler.ESchedulerCommand[]
    {
      CPC.Scheduler.ESchedulerCommand.SHOW_ALERT,
      CPC.Scheduler.ESchedulerCommand.MACHINE_SHUTDOWN,
      CPC.Scheduler.ESchedulerCommand.MACHINE_HIBERNATE,
    };

    /// <summary>
    /// The group passed to CreateView decides where the control is placed.
    /// </summary>
    public FinishAction(BaseDlgPanel context, CPC.Scheduler.ESchedulerCommand v, IGroup group) : base(context)
    {
      _Value = v;
      CreateView(context, group);
    }
    protected override string GetValue()
    {
      return CommandAfterSchedulerTask.GetSchedulerCaption(_Value);
    }
    protected override string GetValueName()
    {
      return "AfterThat";
    }
    protected override string GetCaption()
    {
      return g.GetString("After that");
    }
    /// <summary>
    /// Returns Changed whenever the UI caption matches one of the commands, even if it equals the
    /// previous value. An unknown caption leaves _Value as it was.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string s = GetValueFromUI();
      foreach (var v in commands)
      {
        if (s == CommandAfterSchedulerTask.GetSchedulerCaption(v))
        {
          _Value = v;
          return EApplyDialogResult.Changed;
        }
      }
      return EApplyDialogResult.NoChanged;
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var v in commands)
      {
        string s = CommandAfterSchedulerTask.GetSchedulerCaption(v);
        if (s == currentValue)
          current = list.Count;
        list.Add(s);
      }
    }
  }

  /// <summary>
  /// Edits the parental-control maximum age, shown as captions of the form "N+".
  /// </summary>
  class MaxAgeControlWithoutParentControl : BaseModel
  {
    public MaxAgeControlWithoutParentControl(BaseDlgPanel context)
      : base(context)
    {
      CreateView(context, null);
    }

    /// <summary>
    /// An age of 12 is shown as "12+".
    /// </summary>
    protected override string GetValue()
    {
      return ChList.ChListOptions.g_ParentControl.GetAge().ToString() + "+";
    }
    protected override string GetValueName()
    {
      return "PC_max";
    }
    protected override string GetCaption()
    {
      return g.GetString("PC_Max age");
    }
    /// <summary>
    /// Converts the UI caption with SafeToInt and compares the result with the stored age. Only a
    /// different value is passed to SetParams2.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      int s = Tools.MyStrings.SafeToInt(GetValueFromUI());
      if (s == ChList.ChListOptions.g_ParentControl.GetAge())
        return EApplyDialogResult.NoChanged;
      ChList.ChListOptions.g_ParentControl.SetParams2(s);
      return EApplyDialogResult.Changed;
    }
    /// <summary>
    /// Offers 3+ through 18+; a stored age of 12 selects index 9. An age outside 3..18 leaves
    /// current untouched.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      int age = ChList.ChListOptions.g_ParentControl.GetAge();
      for (int a = 3; a<=18;a++)
      {
        if (age == a)
          current = list.Count;
        list.Add(a.ToString()+"+");
      }
    }
    /// <summary>
    /// Each selection change asks for the parent password when needed, and the base OnChanged is
    /// not called. The outcome comes back through DialogResultActionWithResult.
    /// </summary>
    public override void OnChanged(string v)
    {
      PEMain.st.InitParameters.DialogsApi.AskParentPasswordDlgIfNeed(new Providers.ProviderType.ShowBasicDialogParams(null, new DialogResultActionWithResult(this)));
    }

    /// <summary>
    /// Password callback. A false result resets the control to the stored age, which throws the new
    /// choice away. A true result keeps the chosen caption for OnOK.
    /// </summary>
    public class DialogResultActionWithResult : ProvidersEngine.DialogResultAction
    {
      MaxAgeControlWithoutParentControl _Owner;
      public DialogResultActionWithResult(MaxAgeControlWithoutParentControl ow)
        : base(null)
      {
        _Owner = ow;
      }
      public override void Action(bool result)
      {
        if (!result)
          _Owner.SetValue(_Owner.GetValue());
      }
    }
  }


  class ChNumberStrategy : BaseModel
  {
    ChList.ChListOptions.EChNumberStrategy[] _Modes = new ChList.ChListOptions.EChNumberStrategy[]
    {
      ChList.ChListOptions.EChNumberStrategy.NoChNumbers,
      ChList.ChListOptions.EChNumberStrategy.ChNumbersFromSource,
      ChList.ChListOptions.EChNumberStrategy.AllChannels,
    };
    public ChNumberStrategy(BaseDlgPanel context) : base(context)
    {
      CreateView(context, null);
    }
    protected override string GetValue()
    {
      return GetCaption(ChList.ChListOptions._m.m_ChNumberStrategy);
    }
    protected override string GetValueName()
    {
      return "ChannelList_ChNumbers";
    }
    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Channel_numbers_options");
    }
    /// <summary>
    /// Compares the chosen caption with the caption of the stored strategy.
    /// SetChNumberStrategyAndUpdateLists applies the new strategy only when it differs.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string s = GetValueFromUI();
      foreach (var v in _Modes)
      {
        if (s == GetCaption(v))
        {
          if (s != GetValue())
          {
            ChList.ChListOptions._m.SetChNumberStrategyAndUpdateLists(v);
            return EApplyDialogResult.Changed;
          }
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (ChList.ChListOptions.EChNumberStrategy v in _Modes)
      {
        string s = GetCaption(v);
        if (s == currentValue)
          current = list.Count;
        list.Add(s);
      }
    }
    /// <summary>
    /// Localized captions for the three strategies; any other value maps to "".
    /// </summary>
    static string GetCaption(ChList.ChListOptions.EChNumberStrategy v)
    {
      switch (v)
      {
        case ChList.ChListOptions.EChNumberStrategy.NoChNumbers: return CPC.Loc.g.GetString("None");
        case ChList.ChListOptions.EChNumberStrategy.ChNumbersFromSource: return CPC.Loc.g.GetString("Channel_numbers_From source");
        case ChList.ChListOptions.EChNumberStrategy.AllChannels: return CPC.Loc.g.GetString("All channels");
      }
      return "";
    }
  }


  /// <summary>
  /// Selects the channel-list style for channels with logos from ChannelListStyles. The result is
  /// stored in Options.ChListStyleForLogos.
  /// </summary>
  class ChListStyleForLogos : BaseModel
  {
    /// <summary>
    /// The possible styles are captured once when the model is made; later changes to them are not
    /// seen by this instance.
    /// </summary>
    ChList.Tree.ETreeLayoutStyle[] _Modes = UIC.ChannelList.ChannelListStyles.GetPossibleStyles().ToArray();
    public ChListStyleForLogos(BaseDlgPanel context) : base(context)
    {
      CreateView(context, null);
    }
    protected override string GetValue()
    {
      return UIC.ChannelList.ChannelListStyles.GetCaption(Options.ChListStyleForLogos);
    }
    protected override string GetValueName()
    {
      return "ChannelList_ChLogosMode";
    }
    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("StyleOfChannelsWithLogo");
    }
    public override EApplyDialogResult OnOK()
    {
      string s = GetValueFromUI();
      foreach (var v in _Modes)
      {
        if (s == UIC.ChannelList.ChannelListStyles.GetCaption(v))
        {
          if (Options.ChListStyleForLogos != v)
          {
            Options.ChListStyleForLogos = v;
            return EApplyDialogResult.Changed;
          }
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var v in _Modes)
      {
        string s = UIC.ChannelList.ChannelListStyles.GetCaption(v);
        if (s == currentValue)
          current = list.Count;
        list.Add(s);
      }
    }
  }

  class TimeshiftBarInChannelInfo : BaseModel
  {
    /// <summary>
    /// Builds a new array on each access; its order is the popup order.
    /// </summary>
    Options.EEnabledOrAuto[] AllValues
    {
      get
      {
        return new Options.EEnabledOrAuto[] { Options.EEnabledOrAuto.Disabled, Options.EEnabledOrAuto.Auto, Options.EEnabledOrAuto.Enabled };
      }
    }
    public TimeshiftBarInChannelInfo(BaseDlgPanel context) : base(context)
    {
      CreateView(context, null);
    }

    /// <summary>
    /// NoChanged when the UI text equals the caption of the stored value. Otherwise the text is
    /// mapped back, and an unknown caption becomes Auto.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      if (Value2Caption(Options.ShowTimeshiftForTV) == GetValueFromUI())
        return EApplyDialogResult.NoChanged;
      Options.ShowTimeshiftForTV = GetEnumValueFromUI();
      return EApplyDialogResult.Changed;
    }
    Options.EEnabledOrAuto GetEnumValueFromUI()
    {
      string s = GetValueFromUI();
      foreach (var v in AllValues)
      {
        if (Value2Caption(v) == s)
          return v;
      }
      return Options.EEnabledOrAuto.Auto;
    }
    /// <summary>
    /// Preselects the position of the UI text, or -1 when it is not listed; currentValue is not
    /// used.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var v in AllValues)
      {
        list.Add(Value2Caption(v));
      }
      current = list.IndexOf(GetValueFromUI());
    }
    protected override string GetValue()
    {
      return Value2Caption(Options.ShowTimeshiftForTV);
    }
    protected override string GetValueName()
    {
      return "Options_TimeshiftBarInChannelInfo";
    }
    protected override string GetCaption()
    {
      return g.GetString("Show Timeshift bar in channel ChInfo");
    }

    string Value2Caption(Options.EEnabledOrAuto v)
    {
      switch (v)
      {
        case Options.EEnabledOrAuto.Disabled: return g.GetString("Disabled");
        case Options.EEnabledOrAuto.Auto: return g.GetString("Ratio_Auto");
        case Options.EEnabledOrAuto.Enabled: return g.GetString("Enabled");
      }
      return "";
    }

  }


  /// <summary>
  /// Selects the interface language. _List maps display names to the value given to Loc.Set. OK
  /// applies the choice, and Cancel restores the language saved at construction.
  /// </summary>
  public class Localization : BaseModel
  {
    /// <summary>
    /// Display name of the selected language; _Old keeps the name from construction for comparison
    /// and for Cancel.
    /// </summary>
    string _Current;
    string _Old;

    Dictionary<string, string> _List;
    public Localization(BaseDlgPanel context) : base(context)
    {
      _List = Localization_GetItems(out _Current, g.CurrentSelectedLocalization);
      _Old = _Current;
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBox2NumberWidthPlus2MenuCaptionButtonWidth);
    }
    /// <summary>
    /// Copies the entries from Loc.GetItems_All into a new dictionary; the selected display name
    /// comes back through selected.
    /// </summary>
    public Dictionary<string, string> Localization_GetItems(out string selected, string currentLocalization)
    {
      var old = CPC.Loc.GetItems_All(out selected, currentLocalization);
      Dictionary<string, string> dic = new Dictionary<string, string>();
      foreach (var k in old.Keys)
        dic[k] = old[k];
      return dic;
    }

    protected override string GetValue()
    {
      return _Current;
    }
    protected override string GetValueName()
    {
      return "Controls_Localization";
    }
    protected override string GetCaption()
    {
      return Loc.g.GetString("Localization");
    }

    public override EApplyDialogResult OnOK()
    {
      _Current = GetValueFromUI();
      if (_Old == _Current)
        return EApplyDialogResult.NoChanged;
      else
      {
        Loc.Set(_List[_Current]);
        return EApplyDialogResult.Changed;
      }
    }

    /// <summary>
    /// OnChanged updates _Current without OnOK, so Cancel re-applies the original language whenever
    /// the selection has moved away from it.
    /// </summary>
    public override void OnCancel()
    {
      if (_Old != _Current)
      {
        Loc.Set(_List[_Old]);
      }
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (string s in _List.Keys)
      {
        list.Add(s);
      }
      current = list.IndexOf(_Current);
    }
    /// <summary>
    /// Ignores a repeat of the current selection, so the base model sees only real changes.
    /// </summary>
    public override void OnChanged(string v)
    {
      if (v != _Current)
      {
        _Current = v;
        base.OnChanged(v);
      }
    }
  }


  /// <summary>
  /// Picks the UI skin from SkinManager's map of file name to caption, and applies a picked skin at
  /// once. Two extra entries, Update and, on some platforms, a zip import, start the download page
  /// or a file import and then reset the shown value.
  /// </summary>
  class SkinComboBox : BaseModel
  {
    private Dictionary<string, string> _List;
    /// <summary>
    /// Shown when no skin caption is known; GetValue also returns it when the caption is empty or
    /// null.
    /// </summary>
    private string _None = CPC.Loc.g.GetString("None");
    string _CurrentFileName, _CurrentCaption;

    /// <summary>
    /// Captions of the extra popup entries. They are set each time the popup opens, so OnChanged
    /// recognizes them only after that.
    /// </summary>
    string _Import = "";
    string _Update = "";
    /// <summary>
    /// Set when Update is chosen, so that the next popup reloads the skin list.
    /// </summary>
    bool _bNeedUpdate;
    ColorScheme _ColorScheme;
    UIC.UIElementModels.CheckBox.HiContrastFocusOptions _HiContrast;
    UIC.UIElementModels.NumberUpDownPanel.OsdTransparency _OsdTransparency;

    public SkinComboBox(BaseDlgPanel context) : base(context)
    {
      _List = CPC.Managers.SkinManager.GetSkinsList();
      _CurrentFileName = Options.SkinFileName;
      // A stored file name that is missing from the list leaves the caption null, and the box then
      // shows "None".
      if (_CurrentFileName != null)
        _List.TryGetValue(_CurrentFileName, out _CurrentCaption);
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthPlusPswImage2);
    }
    /// <summary>
    /// A color scheme applies only while no skin file is selected.
    /// </summary>
    public bool IsPossibleColorScheme
    {
      get { return string.IsNullOrEmpty(_CurrentFileName); }
    }
    protected override string GetValue()
    {
      if (!string.IsNullOrEmpty(_CurrentCaption))
        return _CurrentCaption;
      return _None;
    }
    protected override string GetValueName()
    {
      return "UI_Skin";
    }
    protected override string GetCaption()
    {
      return g.GetString("Skin");
    }

    /// <summary>
    /// OnChanged and OnImportSkin already write Options.SkinFileName. So this reports Changed only
    /// when the stored name still differs from _CurrentFileName.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      if (Options.SkinFileName != _CurrentFileName)
      {
        Options.SkinFileName = _CurrentFileName;
        return EApplyDialogResult.Changed;
      }
      return EApplyDialogResult.NoChanged;
    }

    /// <summary>
    /// Links the companion controls and sets the color scheme's enabled state right away.
    /// </summary>
    public void SetControls(ColorScheme cs, UIC.UIElementModels.CheckBox.HiContrastFocusOptions HiContrast, UIC.UIElementModels.NumberUpDownPanel.OsdTransparency OsdTransparency)
    {
      _ColorScheme = cs;
      _OsdTransparency = OsdTransparency;
      _HiContrast = HiContrast;
      UpdateEnabledControls();
    }
    public void UpdateEnabledControls()
    {
      bool b = IsPossibleColorScheme;
      if (_ColorScheme != null)
        _ColorScheme.SetEnabled(b);
    }


    /// <summary>
    /// Import callback. It clears the skin and applies the theme without one before importing. On
    /// success it reloads the list, selects the imported file and applies it. On failure it
    /// restores the old name, re-applies it only if it was not empty, and shows an error. The
    /// stream is disposed on both paths.
    /// </summary>
    void OnImportSkin(string fname, System.IO.Stream streamOrNull, string fileCaption)
    {
      Options.LastTextFileForSource = fname;
      string oldSkin = Options.SkinFileName;
      Options.SkinFileName = "";

      UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
      string newfileName;
      if (CPC.Managers.SkinManager.ImportSkinFromZipStream(streamOrNull, fname, out newfileName))
      {
        _List = CPC.Managers.SkinManager.GetSkinsList();
        _CurrentFileName = newfileName;
        _List.TryGetValue(_CurrentFileName, out _CurrentCaption);
        SetValue(GetValue());
        Options.SkinFileName = _CurrentFileName;
        UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
      }
      else
      {
        Options.SkinFileName = oldSkin;
        if (!string.IsNullOrEmpty(oldSkin))
          UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
        UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error"), _Context.OwnerAppWindow);
      }
      if (streamOrNull!=null)
        streamOrNull.Dispose();
    }

    /// <summary>
    /// The import entry can never become the selected value.
    /// </summary>
    protected override bool IsPossibleForSelection(string v)
    {
      return v != _Import;
    }

    /// <summary>
    /// For each extra entry, the action is started and SetValue(GetValue()) puts the box back on
    /// the real current skin.
    /// </summary>
    public override void OnChanged(string s)
    {
      if (_Import == s)
      {
        PlatformDepended.API.PlatformDialogs.OpenFileDialog(Options.LastTextFileForSource, "*.zip", "", OnImportSkin, false);
        SetValue(GetValue());
        return;
      }
      if (_Update == s)
      {
        _bNeedUpdate = true;
        DlgPanelInitParams p = new DlgPanelInitParams();
        p.PopupOKEvent += AfterDownload;
        _Context.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.DownloadSkin, p);
        SetValue(GetValue());
        return;
      }
      // Finds the skin by caption and stores it. If it differs from the option, the option is
      // written, and then on the UI thread the enabled states are refreshed, OsdTransparency is
      // set to -1, the skin is applied and the transparency control is refreshed.
      foreach (string k in _List.Keys)
      {
        if (s == _List[k])
        {
          _CurrentCaption = s;
          _CurrentFileName = k;
          if (Options.SkinFileName != _CurrentFileName)
          {
            Options.SkinFileName = k;
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
              UpdateEnabledControls();
              Options.OsdTransparency = -1;
              UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
              if (_OsdTransparency != null)
                _OsdTransparency.UpdateTransparencyValue();
            });
          }
          break;
        }
      }
    }

    /// <summary>
    /// Raised when the download panel confirms; reloads the skin list on the UI thread and
    /// refreshes the shown value.
    /// </summary>
    void AfterDownload()
    {
      CPC.PlatformDepended.Sync.UIRunAsync(() =>
      {
        _List = CPC.Managers.SkinManager.GetSkinsList();
        SetValue(GetValue());
      });
    }
    /// <summary>
    /// Reloads the list when Update was used, then marks the caption equal to currentValue. After
    /// that it appends the Update entry, and on Android and UwpXbox the zip import entry; both
    /// start with "* ".
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      if (_bNeedUpdate)
      {
        _List = CPC.Managers.SkinManager.GetSkinsList();
        _bNeedUpdate = false;
      }
      foreach (var v in _List.Values)
      {
        if (currentValue == v)
          current = list.Count;
        list.Add(v);
      }
      _Update = "* " + g.GetString("Update");
      list.Add(_Update);
      if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.UwpXbox)
      {
        _Import = "* " + g.GetString("ExportImport_Import") + " (*.zip)";
        list.Add(_Import);
      }
    }
  }

}
