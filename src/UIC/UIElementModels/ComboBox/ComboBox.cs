/*
 * Defines the drop-down models that dialog panels use to edit scheduler items, USALS locations,
 * channel-list layout and single channel fields, each built on BaseModel. Every model shows its
 * current value as a caption through GetValue and fills the popup in OpenPopupMenuHelper, marking
 * the entry equal to the current text. It turns the chosen caption back into an enum, provider,
 * alias, logo or offset by comparing it with the same caption function. When two options share a
 * caption, the first in the list wins. The two USALS models share state: the city model registers
 * itself with the country model, which resets the city when the country changes. Channel-bound
 * models rebind through OnSelectChannel, and their setters return whether they wrote anything to
 * the channel.
 */
using UIC.DialogPanels;
using BaseTypes;
using static CPC.Loc;
using Providers;
using ChList;
using ChList.Tree;
using System;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Offers the action the scheduler runs after a task finishes, limited to None, Exit and Stop,
  /// and writes the chosen one into the item's m_FinishCommand on OK.
  /// </summary>
  class CommandAfterSchedulerTask : BaseModel
  {
    CPC.Scheduler.SchedulerItem _SchedulerItem;
    /// <summary>
    /// Array order is the popup order. PowerOffSleep has a caption below but is not in this array,
    /// so an item that holds it shows the sleep caption, but that entry cannot be picked again from
    /// the menu.
    /// </summary>
    CPC.Scheduler.ESchedulerCommand[] commands = new CPC.Scheduler.ESchedulerCommand[] { CPC.Scheduler.ESchedulerCommand.None, CPC.Scheduler.ESchedulerCommand.Exit, CPC.Scheduler.ESchedulerCommand.Stop };
    public CommandAfterSchedulerTask(BaseDlgPanel context, CPC.Scheduler.SchedulerItem item)
      : base(context)
    {
      _SchedulerItem = item;
      CreateView(context, null);
    }
    protected override string GetValue()
    {
      return GetSchedulerCaption(_SchedulerItem.m_FinishCommand);
    }

    protected override string GetValueName()
    {
      return "Scheduler_AfterThat";
    }

    protected override string GetCaption()
    {
      return g.GetString("After that");
    }

    /// <summary>
    /// Maps the displayed caption back to a command by comparing it with each caption in turn.
    /// Changed is reported whenever a caption matches, even when it equals the command already
    /// stored; NoChanged is reported only when no caption matches.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string ui = GetValueFromUI();
      foreach (CPC.Scheduler.ESchedulerCommand cmd in commands)
        if (ui == GetSchedulerCaption(cmd))
        {
          _SchedulerItem.m_FinishCommand = cmd;
          return EApplyDialogResult.Changed;
        }

      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
    {
      // current receives list.Count just before the Add, which is the index the matching caption
      // is about to take; if nothing matches, the caller's value of current is left as it was.
      foreach (CPC.Scheduler.ESchedulerCommand cmd in commands)
      {
        string caption = GetSchedulerCaption(cmd);
        if (caption == currentValue) 
          current = list.Count;

        list.Add(caption);
      }
    }

    /// <summary>
    /// Any command without its own case, None included, falls through to the localized "None"
    /// caption.
    /// </summary>
    public static string GetSchedulerCaption(CPC.Scheduler.ESchedulerCommand cmd)
    {
      switch (cmd)
      {
        case CPC.Scheduler.ESchedulerCommand.Stop: return g.GetString("Stop");
        case CPC.Scheduler.ESchedulerCommand.Exit: return g.GetString("Action_Exit");
        case CPC.Scheduler.ESchedulerCommand.PowerOffSleep: return g.GetString("Action_Sleep");
      }
      return g.GetString("None");
    }

  }
  /// <summary>
  /// Uses the same caption-matching pattern as the finish command, applied to the item's
  /// m_SetChannelType with two choices.
  /// </summary>
  class SchedulerTaskMode : BaseModel
  {
    CPC.Scheduler.SchedulerItem _SchedulerItem;
    CPC.Scheduler.ESchedulerSetChannelMode[] commands = new CPC.Scheduler.ESchedulerSetChannelMode[] { CPC.Scheduler.ESchedulerSetChannelMode.Normal, CPC.Scheduler.ESchedulerSetChannelMode.ModeOfBackgroundRecording };
    public SchedulerTaskMode(BaseDlgPanel context, CPC.Scheduler.SchedulerItem item) : base(context)
    {
      _SchedulerItem = item;
      CreateView(context, null);
    }
    protected override string GetValue()
    {
      return GetSchedulerModeCaption(_SchedulerItem.m_SetChannelType);
    }

    protected override string GetValueName()
    {
      return "Scheduler_Mode";
    }

    protected override string GetCaption()
    {
      return g.GetString("SchedulerMode");
    }

    public override EApplyDialogResult OnOK()
    {
      string ui = GetValueFromUI();
      foreach (CPC.Scheduler.ESchedulerSetChannelMode cmd in commands)
        if (ui == GetSchedulerModeCaption(cmd))
        {
          _SchedulerItem.m_SetChannelType = cmd;
          return EApplyDialogResult.Changed;
        }

      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
    {
      foreach (CPC.Scheduler.ESchedulerSetChannelMode cmd in commands)
      {
        string caption = GetSchedulerModeCaption(cmd);
        if (caption == currentValue) 
          current = list.Count;
        list.Add(caption);
      }
    }
    /// <summary>
    /// A value outside the two listed modes shows the "None" caption, which OnOK cannot map back,
    /// so OnOK then returns NoChanged.
    /// </summary>
    string GetSchedulerModeCaption(CPC.Scheduler.ESchedulerSetChannelMode cmd)
    {
      switch (cmd)
      {
        case CPC.Scheduler.ESchedulerSetChannelMode.Normal: return g.GetString("StyleNormal");
        case CPC.Scheduler.ESchedulerSetChannelMode.ModeOfBackgroundRecording: return g.GetString("Background record");
      }
      return g.GetString("None");
    }
  }

  /// <summary>
  /// Country half of a country/city pair. It lists every country in its city list and keeps the
  /// selected one in _CurrentCountry for the linked city model to read.
  /// </summary>
  class UsalsCountrys : BaseModel
  {
    public UsalsCity _UsalsCity;
    public Providers.Satellite.UsalaCityList _UsalsCityList = new Providers.Satellite.UsalaCityList();
    /// <summary>
    /// Kept non-null: Init and OnChanged replace a failed lookup with an empty placeholder country,
    /// so GetCurrentCountry callers can read its Name and Cities.
    /// </summary>
    Providers.Satellite.UsalaCityList.Country _CurrentCountry = new Providers.Satellite.UsalaCityList.Country();

    public UsalsCountrys(BaseDlgPanel context) : base(context)
    {
      CreateView(context, null); 
    }


    public void Init(string s)
    {
      // Here an unknown name gives the empty placeholder, unlike OnChanged, which falls back to
      // the list's first country when there is one.
      _CurrentCountry = _UsalsCityList.FindCountry(s);
      if (_CurrentCountry == null)
        _CurrentCountry = new Providers.Satellite.UsalaCityList.Country();

      UpdateValue();
    }

    internal Providers.Satellite.UsalaCityList.Country GetCurrentCountry()
    {
      return _CurrentCountry;
    }

    protected override string GetValue()
    {
      return _CurrentCountry.Name;
    }

    protected override string GetValueName()
    {
      return "Countres";
    }

    protected override string GetCaption()
    {
      return g.GetString("Country");
    }

    /// <summary>
    /// Returns NoChanged; the caller reads the selected country through GetUIValue or
    /// GetCurrentCountry.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (Providers.Satellite.UsalaCityList.Country c in _UsalsCityList.Countries)
      {
        if (c.Name == currentValue)
          current = list.Count;
        list.Add(c.Name);
      } 
    }

    /// <summary>
    /// Needs _UsalsCity, which the UsalsCity constructor assigns, so the city model must exist
    /// before the country changes. The country is resolved first because OnCountryChange reads it
    /// back through GetCurrentCountry.
    /// </summary>
    public override void OnChanged(string v)
    {
      Providers.Satellite.UsalaCityList.Country c = _UsalsCityList.FindCountry(v);
      if (c == null)
         _CurrentCountry = (_UsalsCityList.Countries.Count>0) ? _UsalsCityList.Countries[0]:new Providers.Satellite.UsalaCityList.Country();
      else
        _CurrentCountry = c;
      // The city is reset from the new _CurrentCountry before its displayed value is refreshed.
      _UsalsCity.OnCountryChange();
      _UsalsCity.UpdateValue();
    }

    public string GetUIValue()
    {
      return base.GetValueFromUI();
    }
  }


  /// <summary>
  /// City half of the pair: lists the cities of whatever country the linked UsalsCountrys holds,
  /// and fills the latitude and longitude text boxes from the picked city.
  /// </summary>
  class UsalsCity : BaseModel
  {
    UsalsCountrys _UsalsCountry;
    /// <summary>
    /// Both boxes are assigned from outside. OnChanged fills them only when _Latitude is set, and
    /// then expects _Longitude to be set as well.
    /// </summary>
    public TextBoxModel _Longitude;
    public TextBoxModel _Latitude;
    string _CurrentCity = "";
    public UsalsCity(BaseDlgPanel context, UsalsCountrys countryes)
      : base(context)
    {
      _UsalsCountry = countryes;
      // Back-link that lets country changes reset this city; construct the country model first and
      // pass it here.
      countryes._UsalsCity = this;
      CreateView(context, null);
    }

    public void InitCity(string s)
    {
      _CurrentCity = s;
      UpdateValue();
    }

    protected override string GetValue()
    {
      return _CurrentCity;
    }

    protected override string GetValueName()
    {
      return "City";
    }

    protected override string GetCaption()
    {
      return g.GetString("City");
    }

    public override EApplyDialogResult OnOK()
    {
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      // The list follows the current country, so opening the popup after a country change shows
      // the new country's cities.
      foreach (Providers.Satellite.UsalaCityList.City c in _UsalsCountry.GetCurrentCountry().Cities)
      {
        if (c.Name == currentValue)
          current = list.Count;
        list.Add(c.Name);
      } 
    }
    /// <summary>
    /// Selecting a country resets the city to the new country's first city and pushes that city's
    /// coordinates into the latitude and longitude boxes through OnChanged. A country with no
    /// cities, such as the empty placeholder country used as a fallback, gives an empty city.
    /// </summary>
    public void OnCountryChange()
    {
      Providers.Satellite.UsalaCityList.Country c = _UsalsCountry.GetCurrentCountry();
      if (c != null)
      {
        _CurrentCity = c.Cities.Count > 0 ? c.Cities[0].Name : "";
      }
      base.UpdateValue();

      // Runs the just-chosen first city through OnChanged so the coordinate boxes follow the
      // country change; an empty city name finds nothing and leaves the boxes untouched.
      OnChanged(GetValue());
    }

    public override void OnChanged(string v)
    {
      _CurrentCity = v;
      // A name not found in the current country still updates _CurrentCity but leaves the
      // coordinate boxes as they were.
      Providers.Satellite.UsalaCityList.City c = _UsalsCountry.GetCurrentCountry().FindCity(v);
      if (c != null && _Latitude != null)
      {
        _Latitude.SetUIText(L1000toString(c.Latitide1000));
        _Longitude.SetUIText(L1000toString(c.Longitude1000));
      }
    }

    public string GetUIValue()
    {
      return base.GetValueFromUI();
    }
    /// <summary>
    /// Formats a signed count of thousandths as a decimal with exactly three fraction digits. It
    /// uses the current culture's currency decimal separator, or a comma when no culture is set.
    /// For example, -12345 gives "-12", the separator, then "345"; 5 gives "0", the separator, then
    /// "005"; 30000 gives "30" with no fraction.
    /// </summary>
    public static string L1000toString(int l1000)
    {
      string minus = "";
      if (l1000 < 0)
      {
        // The sign is split off first so % and / work on a positive number; otherwise -12345 would
        // give a remainder of -345 and print a minus sign inside the fraction.
        l1000 = -l1000;
        minus = "-";
      }
      int remainder = l1000 % 1000;
      int whole = l1000 / 1000;
      if (remainder == 0)
        return minus + whole.ToString();

      string ds = ",";
      if (System.Threading.Thread.CurrentThread.CurrentCulture != null)
      {
        ds = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
      }

      return string.Format("{0}{1}{2}{3:000}", minus, whole, ds, remainder);
    }
  }

  /// <summary>
  /// Shows whether the tree parameters carry the Compact flag. There is no OnOK here, so the caller
  /// reads the choice through IsCompact.
  /// </summary>
  class ChannelListStyleProgDVB : BaseModel
  {
    ChListTreeParameters _Tree;
    ETreeLayoutStyle[] styles = new ETreeLayoutStyle[] { ETreeLayoutStyle.Normal, ETreeLayoutStyle.Compact };
    public ChannelListStyleProgDVB(BaseDlgPanel context, ChListTreeParameters tree)
      : base(context)
    {
      _Tree = tree;
      CreateView(context, null);
    }
    protected override string GetValue()
    {
      // Only the Compact bit of m_TreeFlags is tested; other bits do not affect the displayed
      // style.
      return ChannelList.ChannelListStyles.GetCaption(((_Tree.m_TreeFlags & ChList.Tree.ETreeFlags.Compact) != 0) ? ETreeLayoutStyle.Compact : ETreeLayoutStyle.Normal);
    }

    protected override string GetValueName()
    {
      return "Style";
    }

    protected override string GetCaption()
    {
      return g.GetString("StyleOfChannelsWithLogoShort");
    }

    public bool IsCompact()
    {
      return GetValueFromUI() == ChannelList.ChannelListStyles.GetCaption(ETreeLayoutStyle.Compact);
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (ETreeLayoutStyle s in styles)
      {
        string m = ChannelList.ChannelListStyles.GetCaption(s);
        if (m == currentValue) current = list.Count;
        list.Add(m);
      }
    }
  }

  class ChannelListGroupBy : BaseModel
  {
      EGroupType[] modes;
      ChannelTree _Tree;
      public ChannelListGroupBy(BaseDlgPanel context, ChannelTree tree)
          : base(context)
      {
          // Modes are collected from the tree once, at construction; later changes to the tree's
          // groups do not reach this model's list.
          modes = tree.Info_CollectGroupsFromTree();
          _Tree = tree;
          CreateView(context, null);
      }
      protected override string GetValue()
      {
          return GroupingOfChannels.GetModeCaption(_Tree.Parameters.m_GroupType);
      }

      protected override string GetValueName()
      {
          return "group";
      }

      protected override string GetCaption()
      {
          return g.GetString("GroupBy");
      }

      /// <summary>
      /// Falls back to SortType when the displayed caption matches none of the collected modes, for
      /// example when the tree offered none.
      /// </summary>
      public EGroupType GetUIMode()
      {
          string m = GetValueFromUI();
          foreach(EGroupType t in modes)
              if (GroupingOfChannels.GetModeCaption(t) == m)
                  return t;

          return EGroupType.SortType;
      }

      public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
      {
          foreach (EGroupType s in modes)
          {
              string caption = GroupingOfChannels.GetModeCaption(s);
              if (caption == currentValue) current = list.Count;
              list.Add(caption);
          }
      }
  }
    /// <summary>
    /// Sort-field chooser whose set of options depends on what the tree contains.
    /// </summary>
    class ChannelListSortBy : BaseModel
    {
        ESortType[] modes;
        ChListTreeParameters _Tree;
        /// <summary>
        /// Each read builds a new array, so a caller may alter the result without affecting later
        /// reads.
        /// </summary>
        public static ESortType[] g_ChannelsSortType
        {
            get { return new ESortType[] { ESortType.Unsorted, ESortType.ByName, ESortType.ByNumber, ESortType.ByTypeAndCaption, ESortType.ByPopularity, ESortType.AsInSource }; }
        }

        public static ESortType[] g_FilesSortType
        {
            get { return new ESortType[] { ESortType.ByName, ESortType.ByFileStamp, ESortType.ByFolder, ESortType.ByGenre, ESortType.ByPerformer, ESortType.Album, ESortType.ByPopularity, ESortType.AsInSource }; }
        }


        public ChannelListSortBy(BaseDlgPanel context, ChListTreeParameters treeParams, ChannelTree tree) : base(context)
        {
            modes = g_ChannelsSortType;
            // A null tree, or one that holds more than local files, keeps the channel sort
            // options; the file options add time, folder, genre, performer and album.
            if (tree != null && tree.Parameters.IsOnlyLocalFiles())
            {
                modes = g_FilesSortType;
            }
            _Tree = treeParams;
            CreateView(context, null);
        }
        protected override string GetValue()
        {
            return GetModeCaption(_Tree.m_SortType);
        }

        protected override string GetValueName()
        {
            return "sort";
        }

        protected override string GetCaption()
        {
            return g.GetString("Sort By");
        }

        /// <summary>
        /// Falls back to AsInSource when no caption matches.
        /// </summary>
        public ESortType GetUIMode()
        {
            string m = GetValueFromUI();
            foreach (ESortType t in modes)
                if (GetModeCaption(t) == m)
                    return t;

            return ESortType.AsInSource;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ESortType s in modes)
            {
                string caption = GetModeCaption(s);
                if (caption == currentValue) current = list.Count;
                list.Add(caption);
            }
        }


        /// <summary>
        /// Both sort lists take their captions from this one function, so a mode has the same
        /// caption in either list; unlisted values show "None".
        /// </summary>
        public static string GetModeCaption(ESortType m)
        {
            switch (m)
            {
                case ESortType.Unsorted: return g.GetString("SortBy_Unsorted");
                case ESortType.ByName: return g.GetString("SortBy_Name");
                case ESortType.ByNumber: return g.GetString("SortBy_ByNumber");
                case ESortType.ByTypeAndCaption: return g.GetString("SortBy_ByTypeAndCaption");
                case ESortType.ByPopularity: return g.GetString("SortBy_ByPopularity");
                case ESortType.AsInSource: return g.GetString("SortBy_AsInSource");
                case ESortType.ByFileStamp: return g.GetString("SortBy_ByTime");
                case ESortType.ByGenre: return g.GetString("Genres");
                case ESortType.ByFolder: return g.GetString("Folder");
                case ESortType.ByPerformer: return g.GetString("Performers");
                case ESortType.Album: return g.GetString("Album");
                default: return g.GetString("None");
            }
        }

    }

  /// <summary>
  /// Edits a channel's DVB polarisation as a two-entry menu, horizontal first.
  /// </summary>
  class Polarisation : BaseModel
  {
    public Channel _Channel;
    public Polarisation(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      _Channel = ch;
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

    }
    protected override string GetValue()
    {
      // A channel without DVB data is shown as horizontal.
      return GetModeCaption(_Channel.DVB != null && _Channel.DVB.m_IsVertPol);
    }

    protected override string GetValueName()
    {
      return "pol";
    }

    protected override string GetCaption()
    {
      return g.GetString("Tr_Polarisation");
    }

    /// <summary>
    /// True only when the displayed text equals the vertical caption.
    /// </summary>
    public bool GetIsVertValue()
    {
      return GetValueFromUI() == GetModeCaption(true);
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.Add(GetModeCaption(false));
      list.Add(GetModeCaption(true));
      // With only two entries, any text other than the horizontal caption selects index 1, the
      // vertical entry.
      current = list[0] == currentValue ? 0 : 1;
    }

    private string GetModeCaption(bool isVert)
    {
      if (isVert) 
          return g.GetString("Tr_Pol_Vertical");
      return g.GetString("Tr_Pol_Horizontal");
    }

  }



  class Modulation : BaseModel
  {
    public Channel _Channel;
    List<EModulationValues> _Modes = new List<EModulationValues>();
    public Modulation(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      // Copies the full modulation list once; GetModulationValue and the popup both walk this copy
      // in the same order.
      foreach (EModulationValues m in Values.GetAllModulations())
      {
        _Modes.Add(m);
      }

      _Channel = ch;
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
    }
    protected override string GetValue()
    {
      // Empty when the channel has no DVB part; that empty text matches no caption, so
      // GetModulationValue then returns NotDefined.
      return (_Channel.DVB!=null) ? 
            Values.ModulationAsString(_Channel.DVB.m_DvbModulationPack.Modulation, true):"";
    }

    protected override string GetValueName()
    {
      return "mod";
    }

    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Tr_Modulation");
    }

    public EModulationValues GetModulationValue()
    {
      string m = GetValueFromUI();
      foreach (EModulationValues t in _Modes)
        if (Values.ModulationAsString(t, true) == m)
          return t;

      return EModulationValues.NotDefined;
    }


    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (EModulationValues s in _Modes)
      {
        string caption = Values.ModulationAsString(s, true);
        if (caption == currentValue) current = list.Count;
        list.Add(caption);
      }
    }

  }

  /// <summary>
  /// Lets the user move a channel to another enabled grid provider with the same tuner type.
  /// </summary>
  class ListOfSources : BaseModel
  {
    public Channel _Channel;
    Provider _Provider;
    List<Provider> _ProviderList = new List<Provider>();
    public ListOfSources(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      TvSourcesManager._m.PublicGetProviders(_ProviderList, EGetProvidersType.Enible | EGetProvidersType.OnlyGridProviders);
      // The i-- after RemoveAt makes the loop revisit the index the next element shifted into, so
      // runs of adjacent mismatches are all removed.
      for(int i = 0;i<_ProviderList.Count;i++)
        if (ch.m_TunerType != _ProviderList[i].GetTunerType())
            _ProviderList.RemoveAt(i--);

      // The provider currently found for the channel; GetValue shows its caption and UpdateChannel
      // compares against it.
      _Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType);
      _Channel = ch;
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
    }
    protected override string GetValue()
    {
      return _Provider.GetCaption();
    }

    protected override string GetValueName()
    {
      return "src";
    }

    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Source");
    }

    public void OnSelectChannel(Channel ch)
    {
      _Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType);
      UpdateValue();
    }

    /// <summary>
    /// Returns true only when the displayed caption names a provider other than _Provider, after
    /// writing that provider's short ID and tuner type into the channel. If captions repeat, the
    /// first matching provider wins. _Provider itself is not updated here.
    /// </summary>
    public bool UpdateChannel()
    {
      string m = GetValueFromUI();
      foreach (Provider t in _ProviderList)
        if (m == t.GetCaption())
        {
          if (_Provider == t)
            return false;

          _Channel.SetShortProviderID(t.GetShortProviderID(), t.GetTunerType());
          return true;
        }

      return false;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (Provider s in _ProviderList)
      {
        string caption = s.GetCaption();
        if (caption == currentValue) current = list.Count;
        list.Add(caption);
      }
    }
  }


  /// <summary>
  /// Chooser for the channel's CA system, built from its CA streams; it is disabled when no initial
  /// value can be found.
  /// </summary>
  class ConditionalAccess : BaseModel
  {
    public Channel _Channel;
    string _InitValue;
    public ConditionalAccess(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      _Channel = ch;
      UpdateInitValue();
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
      SetEnabled(!string.IsNullOrEmpty(_InitValue));
    }

    /// <summary>
    /// The first CA stream sets the value, and any later stream whose ECM equals the channel's
    /// m_ECM_PID overrides it. The result is therefore the last matching stream, or else the first
    /// CA stream. It needs both Mpeg and DVB data; without them the value stays empty and the
    /// control is disabled.
    /// </summary>
    private void UpdateInitValue()
    {
      bool firstItem = true;
      _InitValue = "";
      if (_Channel.Mpeg != null && _Channel.DVB != null && _Channel.Mpeg.m_LngStreams != null)
        foreach (ChannelLngStream stream in _Channel.Mpeg.m_LngStreams)
          if (stream.m_StreamType == EStreamTypes.CaSystem)
          {
            if (firstItem || _Channel.DVB.m_ECM_PID == stream.GetECM())
            {
              firstItem = false;
              _InitValue = GetItemCaption(stream);
            }
          }
    }

    protected override string GetValue()
    {
      return _InitValue;
    }

    protected override string GetValueName()
    {
      return "CA";
    }

    protected override string GetCaption()
    {
      return "CA";
    }

    public void OnSelectChannel(Channel ch)
    {
      _Channel = ch;
      UpdateInitValue();
      UpdateValue();
      SetEnabled(!string.IsNullOrEmpty(_InitValue));
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      // Lists every CA stream; unlike UpdateInitValue, it needs no DVB data to do so.
      if (_Channel.Mpeg != null && _Channel.Mpeg.m_LngStreams != null)
        foreach (ChannelLngStream stream in _Channel.Mpeg.m_LngStreams)
          if (stream.m_StreamType == EStreamTypes.CaSystem)
          {
            string caption = GetItemCaption(stream);
            if (caption == currentValue)
              current = list.Count;
            list.Add(caption);
          }
    }

    /// <summary>
    /// Returns the ECM of the first CA stream whose caption equals the displayed text, or 0 when
    /// none does.
    /// </summary>
    public int GetCurrentEcm()
    {
      String val = GetValueFromUI();
      if (_Channel.Mpeg != null && _Channel.Mpeg.m_LngStreams != null)
        foreach (ChannelLngStream stream in _Channel.Mpeg.m_LngStreams)
          if (stream.m_StreamType == EStreamTypes.CaSystem)
          {
            string caption = GetItemCaption(stream);
            if (caption == val)
              return stream.GetECM();
          }

      return 0;
    }

    /// <summary>
    /// The ECM is shown in decimal and in hex, so ECM 256 gives "256 (0x100)"; the EMM is shown in
    /// hex only, so 31 gives "0x1F". Captions also serve as keys for GetCurrentEcm, so streams with
    /// identical values map to the first one.
    /// </summary>
    private string GetItemCaption(ChannelLngStream stream)
    {
      string ecmC = string.Format("{0} (0x{1:X})", stream.GetECM(), stream.GetECM());
      string emmC = string.Format("0x{0:X}", stream.GetEMM());
      return string.Format("ECM={0}, EMM={1},{2}(0x{3:X}", ecmC, emmC, stream.GetCaName(), stream.GetCaType());
    }
  }


  /// <summary>
  /// Chooser for a channel's guide source: short aliases from the global relations, with an empty
  /// entry first.
  /// </summary>
  class ChannelEpgRelation : BaseModel
  {
    public Channel _Channel;
    public List<string> _Aliases = new List<string>();
    public ChannelEpgRelation(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      _Channel = ch;
      // Short names for the channel's device are refreshed before the alias list is read.
      EPG.EpgInstance.g_Relations.RefreshShortNames(ch.m_ID.m_DevID);
      _Aliases.Add(""); // "None" первый
      _Aliases.AddRange(EPG.EpgInstance.g_Relations.GetEpgAliases().ToArray());
      // the channel's own link, also when its guide is not loaded: an unchanged drop-down keeps it
      if (!_Aliases.Contains(GetValue())) _Aliases.Add(GetValue());
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

      // Count stays 1 only when there are no aliases and the channel's own alias is the empty
      // entry, which leaves nothing to choose, so the control is hidden.
      if (_Aliases.Count == 1)
        SetVisible(false);
    }
    protected override string GetValue()
    {
      return EPG.EpgInstance.g_Relations.GetShortAlias(_Channel.m_EpgAlias);
    }

    protected override string GetValueName()
    {
      return "EPG";
    }

    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Select guide source");
    }

    public void OnSelectChannel(Channel ch)
    {
      _Channel = ch;
      UpdateValue();
    }

    /// <summary>
    /// Compares against the channel passed in, not _Channel. It writes only when the displayed
    /// alias differs, converting the short alias back to an ID and recording the change as manual.
    /// </summary>
    public bool SetToChannel(Channel ch)
    {
      string prev = EPG.EpgInstance.g_Relations.GetShortAlias(ch.m_EpgAlias);
      string n = GetValueFromUI();
      if (prev != n)
      {
          EPG.EpgInstance.g_Relations.Set3(ch,
              EPG.EpgInstance.g_Relations.GetIdForShortAlias(GetValueFromUI()),
              EChangesSourceType.Manual, true);
        return true;
      }
      else
        return false;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange(_Aliases);
      // Gives -1 when the current text is not among the aliases.
      current = _Aliases.IndexOf(currentValue);
    }
  }


  /// <summary>
  /// Logo chooser in which _LogoBase maps the value stored in the channel (the key) to the text
  /// shown in the menu (the value).
  /// </summary>
  class ChannelLogoFromList : BaseModel
  {
    public Channel _Channel;
    string _CurrentValue;
    public Dictionary<string, string> _LogoBase = new Dictionary<string, string>();

    public ChannelLogoFromList(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      _Channel = ch;
      _CurrentValue = GetChannelLogoUrl();
      // The empty key, shown as the localized "None", lets the user clear the logo.
      _LogoBase[""] = CPC.Loc.g.GetString("None");
      // A non-empty clipboard line is offered as both key and text, so a copied address can be
      // applied.
      string c = UIC.PlatformDepended.API.Clipboard.GetClipboardLine().Trim();
      if (!string.IsNullOrEmpty(c))
        _LogoBase[c] = c;
      GetBaseLogosList();
      // The channel's current logo is added if it is not already known, so the existing value
      // stays selectable.
      if (!_LogoBase.ContainsKey(_CurrentValue))
      {
        _LogoBase[_CurrentValue] = _CurrentValue;
      }

      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
    }

    public override void OnChanged(string v)
    {
      base.OnChanged(v);
    }

    /// <summary>
    /// Adds image files (.jpg, .jpeg, .png, .gif, in any letter case) from the media store or the
    /// user logo folder; an entry with an existing key overwrites it. Any exception stops the scan
    /// silently and keeps the entries added so far.
    /// </summary>
    private void GetBaseLogosList()
    {
      try
      {
        if(CPC.Customization.GlobalCPC.IsMediaStoreRecordingPossible)
        {
          System.Collections.Generic.Dictionary<string, string> list = CPC.PlatformDepended.FileSystem.GetMediaStoreLogoFiles();
          foreach (System.Collections.Generic.KeyValuePair<string, string> kv in list)
          {
            string ext = System.IO.Path.GetExtension(kv.Value).ToLower();
            if (ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif")
            {
              // For media-store entries the key is what gets stored and the value is what gets
              // shown; the extension is checked on the value.
              _LogoBase[kv.Key] = kv.Value;
            }
          }
        }
        else
        {
          if (System.IO.Directory.Exists(ChListOptions.UserLogosPath))
          {
            foreach (string file in System.IO.Directory.GetFiles(ChListOptions.UserLogosPath))
            {
              // Folder entries use the bare file name as both key and text.
              string fn = System.IO.Path.GetFileName(file);
              string ext = System.IO.Path.GetExtension(fn).ToLower();
              if (ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif")
              {
                _LogoBase[fn] = fn; ;
              }
            }
          }
        }
      }
      catch
      {
        // Error while load logo files
      }

      
    }
    protected override string GetValue()
    {
      return _CurrentValue;
    }

    private string GetChannelLogoUrl()
    {
      string u = _Channel.m_LogoUrl;
      return u == null ? "" : u;
    }

    protected override string GetValueName()
    {
      return "Logo";
    }

    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Channel logo");
    }



    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {

      list.AddRange(_LogoBase.Values);
      current = list.IndexOf(currentValue);
    }

    public void OnSelectChannel(Channel ch)
    {
      _Channel = ch;
      _CurrentValue = GetChannelLogoUrl();
      UpdateValue();
    }

    /// <summary>
    /// Reverse lookup: the first entry whose text equals the UI text gives the key to store. When
    /// none matches, the channel's URL is kept and nothing is written. On a change, the cached logo
    /// file name is cleared and the channel list is told the logo changed; only then does it return
    /// true.
    /// </summary>
    public bool SetToChannelIfNeed()
    {
      string logoName = GetValueFromUI();
      string _Url = GetChannelLogoUrl();
      foreach (System.Collections.Generic.KeyValuePair<string, string> kv in _LogoBase)
      {
        if (kv.Value == logoName)
        {
          _Url = kv.Key; 
          break;  
        }
      }
      if (_Url != GetChannelLogoUrl())
      {
        _Channel.SetLogoUrl(EChangesSourceType.Manual, _Url, false, ELogoSourceOfProvider.None);
        _Channel.m_LogoFileNameCache = null;
        ChList.ChannelList._m.OnLogoUpdate(_Channel.m_ID,null,null);
        return true;
      }
      return false;
    }
  }


  /// <summary>
  /// Guide time offset for a channel, offered in half-hour steps.
  /// </summary>
  class ChannelEpgTimeOffset : BaseModel
  {
    public Channel _Channel;
    public List<string> _List = new List<string>();
    public ChannelEpgTimeOffset(BaseDlgPanel context, Channel ch)
      : base(context)
    {
      _Channel = ch;
      // 23 steps on each side plus "0:00" give 47 entries, from "11:30" at index 0 to "-11:30" at
      // index 46, with "0:00" at index 23. x/2 is the hours and x%2 adds 30 minutes, so x = 3
      // gives "1:30".
      int countsAll = 23;
      for (int x = countsAll; x >= 1; x--)
        _List.Add(string.Format("{0}:{1:00}", x / 2 , 30 * (x % 2)));
      _List.Add("0:00");
      for (int x = 1; x <= countsAll; x++)
        _List.Add(string.Format("-{0}:{1:00}", x / 2, 30 * (x % 2)));
      CreateView(context, null);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
    }

    protected override string GetValue()
    {
      return _List[GetIndex(_Channel.m_EpgShift)];
    }

    /// <summary>
    /// Turns a shift into a list index: whole half hours truncated toward zero, clamped to ±23,
    /// then mirrored because positive offsets come first. 90 minutes gives n = 3 and index 20
    /// ("1:30"); -60 gives n = -2 and index 25 ("-1:00"); 45 minutes gives n = 1, shown as "0:30".
    /// </summary>
    protected int GetIndex(TimeSpan t)
    {
      int countWidth = _List.Count / 2;
      int n = (int)t.TotalMinutes / 30;
      if (n > countWidth)
        n = countWidth;
      else
        if (n < -countWidth)
          n = -countWidth;
      return -n + countWidth;
    }

    protected override string GetValueName()
    {
      return "Offset";
    }

    protected override string GetCaption()
    {
      return CPC.Loc.g.GetString("Guide time offset");
    }

    public void OnSelectChannel(Channel ch)
    {
      _Channel = ch;
      UpdateValue();
    }

    public bool SetToChannel(Channel ch)
    {
      int ind = _List.IndexOf(GetValueFromUI());
      int countWidth = _List.Count / 2;
      // Inverse of GetIndex: index 20 gives (-20 + 23) * 30 = 90 minutes.
      int m = (-ind + countWidth) * 30;
      TimeSpan p = TimeSpan.FromMinutes(m);
      // Compared with the channel passed in; the shift is written, and true returned, only when it
      // differs.
      if (p != ch.m_EpgShift)
      {
          EPG.EpgChannelsRelations.SetShift(ch, p, true);
        return true;
      }
      else
        return false;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange(_List);
      current = _List.IndexOf(currentValue);
    }
  }

}
