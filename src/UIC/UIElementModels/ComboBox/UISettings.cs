/*
 * Combo-box models for settings dialog panels, each deriving from BaseModel. Each one supplies a
 * value name, a caption and the text of its current value, fills the popup list in
 * OpenPopupMenuHelper, and in OnOK maps the selected text back to a typed value. That value is
 * written into a provider or an OTT SessionSettings object, and the method reports an
 * EApplyDialogResult. Selections are matched only by their displayed string, so the captions
 * inside one list must stay distinct. The OTT models hide themselves when their settings offer no
 * choices, can be rebound through UpdateSettings, and use a separate OnOK overload that receives
 * the settings to write into.
 */
using System;
using System.Collections.Generic;
using CPC;
using static CPC.Loc;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Lets the user pick a local IPv4 address for the provider's network ID. Entry i in the caption
  /// list and entry i in the address list describe the same choice, so the two lists must be filled
  /// in step.
  /// </summary>
  class NetworkInterface : BaseModel
  {
    Providers.CustomListProvider _Provider;
    /// <summary>
    /// Parallel to m_NetworkInterfacesCaptions. Index 0 holds IPAddress.Any, which stands for the
    /// "all" entry.
    /// </summary>
    List<System.Net.IPAddress> m_NetworkInterfaces = new List<System.Net.IPAddress>();
    List<string> m_NetworkInterfacesCaptions = new List<string>();
    /// <summary>
    /// Index into both lists of the entry that matches the provider's current network ID. It stays
    /// 0 when no address matches.
    /// </summary>
    int _Current;

    public NetworkInterface(BaseDlgPanel context, Providers.CustomListProvider prov)
      : base(context)
    {
      _Provider = prov;
      // GetList runs before CreateView, so the lists and _Current are already filled when the view
      // is created.
      GetList();
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }
    protected override string GetValue()
    {
      // If the caption list is empty, the value is "".
      return m_NetworkInterfacesCaptions.Count > 0 ? m_NetworkInterfacesCaptions[_Current] : "";
    }
    protected override string GetValueName()
    {
      return "NetworkInterface";
    }
    protected override string GetCaption()
    {
      return g.GetString("Network interface");
    }
    public override EApplyDialogResult OnOK()
    {
      var sel = GetValueFromUI();
      // The selected caption is looked up by IndexOf, and the same index picks the address. This
      // works only while both lists stay aligned. The method returns Changed without comparing the
      // result to the previous selection.
      int ii = m_NetworkInterfacesCaptions.IndexOf(sel);
      _Provider.ProviderParams.SetNetworkIDFromNetInterfaceIP(m_NetworkInterfaces[ii]);
      return DialogPanels.EApplyDialogResult.Changed;
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange(m_NetworkInterfacesCaptions);
      // currentValue is ignored here. The preselected row is always the _Current found while the
      // list was built.
      current = _Current;
    }
    void GetList()
    {
      m_NetworkInterfaces.Clear();

      // The "all" entry is added first, so it sits at index 0 and is paired with IPAddress.Any.
      m_NetworkInterfacesCaptions.Add(g.GetString("VOD_All"));
      m_NetworkInterfaces.Add(System.Net.IPAddress.Any);
      _Current = 0;

      try
      {
        System.Net.NetworkInformation.NetworkInterface[] ni =
          System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

        foreach (System.Net.NetworkInformation.NetworkInterface ni1 in ni)
        {
          foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ipinfo
            in ni1.GetIPProperties().UnicastAddresses)
          {
            // Only IPv4 unicast addresses are offered. IPv6 entries of the same interface are
            // skipped.
            if (ipinfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
              // A loopback address is shown as the bare address. Any other address is shown as
              // "address - interface description".
              if (System.Net.IPAddress.IsLoopback(ipinfo.Address))
              {
                m_NetworkInterfacesCaptions.Add(ipinfo.Address.ToString());
              }
              else
              {
                m_NetworkInterfacesCaptions.Add(string.Format("{0} - {1}",
                                                       ipinfo.Address, ni1.Description));
              }
              m_NetworkInterfaces.Add(ipinfo.Address);

              // Select
              if (_Provider.ProviderParams.IsSameNetworkIDFromNetInterfaceIP(ipinfo.Address))
              {
                // The scan continues after a match, so if several addresses report the same
                // network ID, the last one becomes the selection.
                _Current = m_NetworkInterfaces.Count - 1;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // An enumeration failure is only logged. Entries added before the exception stay in the
        // lists, and the "all" entry is always present.
        UILog.Log("enum nets crash " + ex.ToString());
      }
    }
  }


  /// <summary>
  /// Chooses how the IPTV-org M3U provider groups its channels. The options are the five EGroupMode
  /// members listed in _Modes.
  /// </summary>
  class IptvOrgMode : BaseModel
  {
    Providers.IptvOrgM3uProvider.EGroupMode _Current;
    Providers.IptvOrgM3uProvider _Provider;

    /// <summary>
    /// The order of this array is both the popup order and the search order used when a caption is
    /// mapped back to a mode.
    /// </summary>
    Providers.IptvOrgM3uProvider.EGroupMode[] _Modes = new Providers.IptvOrgM3uProvider.EGroupMode[] 
    {
      Providers.IptvOrgM3uProvider.EGroupMode.GeoIP, Providers.IptvOrgM3uProvider.EGroupMode.ISO,
      Providers.IptvOrgM3uProvider.EGroupMode.COUNTRY, Providers.IptvOrgM3uProvider.EGroupMode.STATE, 
      Providers.IptvOrgM3uProvider.EGroupMode.CITY 
    };

    public IptvOrgMode(BaseDlgPanel context, Providers.IptvOrgM3uProvider prov) : base(context)
    {
      _Provider = prov;
      // The initial selection is taken from the provider's current Mode.
      _Current = prov.Mode;
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }
    protected override string GetValue()
    {
      return GetCaption(_Current);
    }
    protected override string GetValueName()
    {
      return "Mode";
    }
    protected override string GetCaption()
    {
      return g.GetString("GroupBy");
    }

    /// <summary>
    /// Finds the mode whose caption equals the selected text. If no caption matches, it falls back
    /// to GeoIP.
    /// </summary>
    Providers.IptvOrgM3uProvider.EGroupMode GetArchiveType()
    {
      var sel = GetValueFromUI();
      foreach (var m in _Modes)
      {
        if (sel == GetCaption(m))
        {
          return m;
        }
      }
      return Providers.IptvOrgM3uProvider.EGroupMode.GeoIP;
    }
    public override EApplyDialogResult OnOK()
    {
      var at = GetArchiveType();
      // If the selection equals the mode read at construction, nothing is written. Otherwise
      // SetMode is called and Changed is returned.
      if (_Current == at)
        return DialogPanels.EApplyDialogResult.NoChanged;

      _Provider.SetMode(at);
      return EApplyDialogResult.Changed;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      // current is set to list.Count just before the Add, which gives the item's position in the
      // combined list even when the list already held entries. If no caption matches currentValue,
      // current is left as passed in.
      foreach (var at in _Modes)
      {
        string v = GetCaption(at);
        if (v == currentValue)
          current = list.Count;
        list.Add(v);
      }
    }

    /// <summary>
    /// A mode's caption is its enum member name, for example EGroupMode.ISO is shown as "ISO".
    /// </summary>
    public static string GetCaption(Providers.IptvOrgM3uProvider.EGroupMode mode)
    {
      return mode.ToString();
    }
  }

  /// <summary>
  /// Chooses which source the provider takes channel logos from first: none, a local folder, the
  /// channel list or the guide.
  /// </summary>
  class ProviderLogoSourceType : BaseModel
  {
    BaseTypes.ELogoSourceOfProvider _Current;
    Providers.CustomListProvider _Provider;
    BaseTypes.ELogoSourceOfProvider[] _Types = new BaseTypes.ELogoSourceOfProvider[] 
    {
      BaseTypes.ELogoSourceOfProvider.None, 
      BaseTypes.ELogoSourceOfProvider.Local, 
      BaseTypes.ELogoSourceOfProvider.ChannelList, 
      BaseTypes.ELogoSourceOfProvider.Guide
    };

    public ProviderLogoSourceType(BaseDlgPanel context, Providers.CustomListProvider prov) : base(context)
    {
      _Provider = prov;
      // The starting value comes from the provider through GetLogoSourceOfProvider.
      _Current = prov.GetLogoSourceOfProvider();
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }
    protected override string GetValue()
    {
      return GetCaption(_Current);
    }
    protected override string GetValueName()
    {
      return "LogoSource";
    }
    protected override string GetCaption()
    {
      return g.GetString("Priority source of the logos");
    }

    /// <summary>
    /// Maps the selected caption back to an enum member, or to None when no caption matches.
    /// </summary>
    BaseTypes.ELogoSourceOfProvider GetArchiveType()
    {
      var sel = GetValueFromUI();
      foreach (var m in _Types)
      {
        if (sel == GetCaption(m))
        {
          return m;
        }
      }
      return BaseTypes.ELogoSourceOfProvider.None;
    }
    public override EApplyDialogResult OnOK()
    {
      var at = GetArchiveType();
      if (_Current == at)
        return DialogPanels.EApplyDialogResult.NoChanged;

      _Provider.SetLogoSourceOfProvider(at);
      // ResetLogoCache on ChannelList._m runs only after the provider's logo source has actually
      // been changed.
      ChList.ChannelList._m.ResetLogoCache();

      // _Current is updated, so a second OnOK with the same selection returns NoChanged.
      _Current = at;

      return EApplyDialogResult.Changed;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var at in _Types)
      {
        string v = GetCaption(at);
        if (v == currentValue)
          current = list.Count;
        list.Add(v);
      }
    }

    /// <summary>
    /// Any member not handled below gets the caption "".
    /// </summary>
    public static string GetCaption(BaseTypes.ELogoSourceOfProvider type)
    {
      switch (type)
      {
        case BaseTypes.ELogoSourceOfProvider.None: return g.GetString("None");
        case BaseTypes.ELogoSourceOfProvider.Local: return g.GetString("Local folder");
        case BaseTypes.ELogoSourceOfProvider.ChannelList: return g.GetString("Channel list");
        case BaseTypes.ELogoSourceOfProvider.Guide: return g.GetString("Guide");
      }
      return "";
    }
  }

  /// <summary>
  /// Chooses which imported entries the provider keeps: all of them, channels only, or VOD only.
  /// </summary>
  class ProviderChannelsFilter : BaseModel
  {
    ChList.Import.ImportParams.EFilter _Current;
    Providers.CustomListProvider _Provider;
    ChList.Import.ImportParams.EFilter[] _Filters = new ChList.Import.ImportParams.EFilter[] 
    {
      ChList.Import.ImportParams.EFilter.ALL, 
      ChList.Import.ImportParams.EFilter.TV, 
      ChList.Import.ImportParams.EFilter.VOD
    };

    public ProviderChannelsFilter(BaseDlgPanel context, Providers.CustomListProvider prov) : base(context)
    {
      _Provider = prov;
      // The starting value is read straight from the provider's m_Filter field.
      _Current = prov.m_Filter;
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }
    protected override string GetValue()
    {
      return GetCaption(_Current);
    }
    protected override string GetValueName()
    {
      return "Filter";
    }
    protected override string GetCaption()
    {
      return g.GetString("Filter");
    }

    ChList.Import.ImportParams.EFilter GetFilterTypeFromUI()
    {
      var sel = GetValueFromUI();
      foreach (var m in _Filters)
      {
        if (sel == GetCaption(m))
        {
          return m;
        }
      }
      // An unmatched selection maps to ALL.
      return ChList.Import.ImportParams.EFilter.ALL;
    }
    public override EApplyDialogResult OnOK()
    {
      var filter = GetFilterTypeFromUI();
      if (_Current == filter)
        return DialogPanels.EApplyDialogResult.NoChanged;

      // The new filter is stored by assigning the provider's field directly. No other provider
      // method is called.
      _Provider.m_Filter = filter;

      _Current = filter;
      return EApplyDialogResult.Changed;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var at in _Filters)
      {
        string v = GetCaption(at);
        if (v == currentValue)
          current = list.Count;
        list.Add(v);
      }
    }

    public static string GetCaption(ChList.Import.ImportParams.EFilter f)
    {
      switch (f)
      {
        // ALL reuses the same caption key as the first entry of the network-interface list.
        case ChList.Import.ImportParams.EFilter.ALL: return g.GetString("VOD_All");
        case ChList.Import.ImportParams.EFilter.TV: return g.GetString("Channels");
        case ChList.Import.ImportParams.EFilter.VOD: return g.GetString("VOD");
      }
      return "";
    }
  }

  /// <summary>
  /// Chooses the catch-up (archive) URL scheme the provider uses. A change between "no catch-up"
  /// and any catch-up scheme also triggers a channel-list update.
  /// </summary>
  class ArchiveApiType : BaseModel
  {
    BaseTypes.ECatchupType _Current;
    Providers.CustomListProvider _Provider;
    /// <summary>
    /// Six schemes are offered. Flussonic_TS has a caption in GetCaption but is not in this list.
    /// </summary>
    BaseTypes.ECatchupType[] _Types = new BaseTypes.ECatchupType[] 
    {
      BaseTypes.ECatchupType.Default, 
      BaseTypes.ECatchupType.TIMESHIFT_TOKEN, 
      BaseTypes.ECatchupType.CLUBTV, 
      BaseTypes.ECatchupType.Shift, 
      BaseTypes.ECatchupType.XTREAMCODES, 
      BaseTypes.ECatchupType.Flussonic
    };

    public ArchiveApiType(BaseDlgPanel context, Providers.CustomListProvider prov) : base(context)
    {
      _Provider = prov;
      // Every value outside the five named cases, including Flussonic_TS, is shown as Default,
      // whose caption is "None".
      switch (prov.m_CatchupType)
      {
        case BaseTypes.ECatchupType.TIMESHIFT_TOKEN:
          _Current = BaseTypes.ECatchupType.TIMESHIFT_TOKEN;
          break;
        case BaseTypes.ECatchupType.CLUBTV:
          _Current = BaseTypes.ECatchupType.CLUBTV;
          break;
        case BaseTypes.ECatchupType.XTREAMCODES:
          _Current = BaseTypes.ECatchupType.XTREAMCODES;
          break;
        case BaseTypes.ECatchupType.Flussonic:
          _Current = BaseTypes.ECatchupType.Flussonic;
          break;
        case BaseTypes.ECatchupType.Shift:
          _Current = BaseTypes.ECatchupType.Shift;
          break;
        default:
          _Current = BaseTypes.ECatchupType.Default;
          break;
      }
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }
    protected override string GetValue()
    {
      return GetCaption(_Current);
    }
    protected override string GetValueName()
    {
      return "ArchiveType";
    }
    protected override string GetCaption()
    {
      return g.GetString("Archive API");
    }

    BaseTypes.ECatchupType GetArchiveType()
    {
      // Maps the selected caption back to a scheme, falling back to Default when no caption
      // matches.
      var sel = GetValueFromUI();
      foreach (var m in _Types)
      {
        if (sel == GetCaption(m))
        {
          return m;
        }
      }
      return BaseTypes.ECatchupType.Default;
    }
    public override EApplyDialogResult OnOK()
    {
      var at = GetArchiveType();
      if (_Current == at)
        return DialogPanels.EApplyDialogResult.NoChanged;

      // The channel list is updated only when the change crosses between Default and a non-Default
      // scheme. For example, Default to XTREAMCODES calls ApplyUpdateProviderArchiveAPI, while
      // TIMESHIFT_TOKEN to Shift does not.
      if (_Provider.m_CatchupType == BaseTypes.ECatchupType.Default && at != BaseTypes.ECatchupType.Default
        || _Provider.m_CatchupType != BaseTypes.ECatchupType.Default && at == BaseTypes.ECatchupType.Default)
      {
        // Once is provider catchup only, another not or vice versa
        ChList.ChannelList._m.ApplyUpdateProviderArchiveAPI(_Provider.GetDeviceID(), at);
      }

      _Provider.m_CatchupType = at;

      _Current = at;

      // Every accepted change reports ChangedNeedRefreshChannel rather than plain Changed.
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (BaseTypes.ECatchupType at in _Types)
      {
        string v = GetCaption(at);
        if (v == currentValue)
          current = list.Count;
        list.Add(v);
      }
    }

    /// <summary>
    /// Only the Default caption goes through g.GetString. The others are fixed literal texts that
    /// describe the URL pattern or server type.
    /// </summary>
    public static string GetCaption(BaseTypes.ECatchupType type)
    {
      switch (type)
      {
        case BaseTypes.ECatchupType.Default: return g.GetString("None");
        case BaseTypes.ECatchupType.TIMESHIFT_TOKEN: return "?utc=xxxx&lutc=yyyy";
        case BaseTypes.ECatchupType.CLUBTV: return "planeta.tc (-${offset}-master.m3u8)";
        case BaseTypes.ECatchupType.Shift: return "?utc=xxxx (clubtv,siptv)";
        case BaseTypes.ECatchupType.XTREAMCODES: return "XtreamCodes";
        case BaseTypes.ECatchupType.Flussonic: return "Flussonic";
        case BaseTypes.ECatchupType.Flussonic_TS: return "Flussonic-TS";
      }
      return "";
    }
  }

  /// <summary>
  /// Picks the source server from the session settings' list of (Addr, Caption) pairs. The control
  /// is hidden when that list is missing or empty.
  /// </summary>
  public class OttServer : BaseModel
  {
    int _Current;
    /// <summary>
    /// True only when _SS and its server list are non-null and the list has at least one entry.
    /// Every other member checks this flag before indexing the list.
    /// </summary>
    bool _bPossible;
    Providers.OTTBase.SessionSettings _SS;

    public OttServer(BaseDlgPanel context, Providers.OTTBase.SessionSettings ss) : base(context)
    {
      _SS = ss;
      CreateView(context);

      UpdateCurrent();
      UpdateVisible();
    }

    void UpdateCurrent()
    {
      // This flag decides visibility, and it lets GetValue and OpenPopupMenuHelper avoid touching
      // a null list.
      _bPossible = _SS != null && _SS.m_SourceServerValues != null && _SS.m_SourceServerValues.Count != 0;
      _Current = 0;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
        {
          // The scan does not stop at the first hit, so the last server whose Addr equals
          // m_SourceServer wins. For example, with Addr values [A, B] and a current server of B,
          // _Current becomes 1.
          if (_SS.m_SourceServer == _SS.m_SourceServerValues[i].Addr)
            _Current = i;
        }
      }
      // The caption found here is pushed into the view, which already exists because CreateView
      // ran first.
      SetValue(GetValue());
    }
    void UpdateVisible()
    {
      SetVisible(_bPossible);
    }
    /// <summary>
    /// Rebinds the model to another SessionSettings object. It recomputes the selection and the
    /// visibility in the same order as the constructor.
    /// </summary>
    public void UpdateSettings(Providers.OTTBase.SessionSettings ss)
    {
      _SS = ss;
      _Current = 0;
      UpdateCurrent();
      UpdateVisible();
    }
    protected override string GetValue()
    {
      // The bounds check returns "" rather than indexing past the end of the list.
      return (!_bPossible || _Current >= _SS.m_SourceServerValues.Count) ? "" : _SS.m_SourceServerValues[_Current].Caption;
    }
    protected override string GetValueName()
    {
      return "Options_OTT_Server";
    }
    protected override string GetCaption()
    {
      return g.GetString("Server");
    }
    /// <summary>
    /// The selected caption is looked up in the ss argument, while _bPossible was computed from
    /// _SS. Any caption match returns Changed, even if the address is the same as before.
    /// </summary>
    public DialogPanels.EApplyDialogResult OnOK(Providers.OTTBase.SessionSettings ss)
    {
      string sel = GetValueFromUI();
      if (_bPossible)
      {
        for (int i = 0; i < ss.m_SourceServerValues.Count; i++)
        {
          if (sel == ss.m_SourceServerValues[i].Caption)
          {
            ss.m_SourceServer = ss.m_SourceServerValues[i].Addr;
            return EApplyDialogResult.Changed;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      // current starts at -1 and becomes the index within the server list, not within the whole
      // popup list.
      current = -1;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
        {
          list.Add(_SS.m_SourceServerValues[i].Caption);
          if (currentValue == _SS.m_SourceServerValues[i].Caption)
            current = i;
        }
      }
    }
  }
  /// <summary>
  /// Same pattern as OttServer, but for bitrates keyed by m_Value. Here a change is reported only
  /// when the value actually differs.
  /// </summary>
  public class OttBitrate : BaseModel
  {
    int _Current;
    bool _bPossible;
    Providers.OTTBase.SessionSettings _SS;

    public OttBitrate(BaseDlgPanel context, Providers.OTTBase.SessionSettings ss) : base(context)
    {
      _SS = ss;
      CreateView(context);

      UpdateCurrent();
      UpdateVisible();
    }
    void UpdateCurrent()
    {
      _bPossible = _SS != null && _SS.m_Bitrates != null && _SS.m_Bitrates.Count != 0;
      _Current = 0;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_Bitrates.Count; i++)
        {
          // The last bitrate whose m_Value equals m_Bitrate becomes the selection.
          if (_SS.m_Bitrate == _SS.m_Bitrates[i].m_Value)
            _Current = i;
        }
      }
      SetValue(GetValue());
    }
    void UpdateVisible()
    {
      SetVisible(_bPossible);
    }
    public void UpdateSettings(Providers.OTTBase.SessionSettings ss)
    {
      _SS = ss;
      _Current = 0;
      UpdateCurrent();
      UpdateVisible();
    }
    protected override string GetValue()
    {
      return (!_bPossible || _Current >= _SS.m_Bitrates.Count) ? "" : _SS.m_Bitrates[_Current].Caption;
    }
    protected override string GetValueName()
    {
      return "Options_OTT_Bitrate";
    }
    protected override string GetCaption()
    {
      return g.GetString("Bitrate");
    }
    public DialogPanels.EApplyDialogResult OnOK(Providers.OTTBase.SessionSettings ss)
    {
      string sel = GetValueFromUI();
      if (_bPossible)
      {
        for (int i = 0; i < ss.m_Bitrates.Count; i++)
        {
          if (sel == ss.m_Bitrates[i].Caption)
          {
            // Only a different value is written, and it returns ChangedNeedRefreshChannel. A
            // matching caption with an unchanged value does not return, so the scan continues and
            // may end in NoChanged.
            if (ss.m_Bitrate != ss.m_Bitrates[i].m_Value)
            {
              ss.m_Bitrate = ss.m_Bitrates[i].m_Value;
              return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_Bitrates.Count; i++)
        {
          list.Add(_SS.m_Bitrates[i].Caption);
          if (currentValue == _SS.m_Bitrates[i].Caption)
            current = i;
        }
      }
    }
  }
  /// <summary>
  /// Same pattern as OttServer, for stream standards matched by ID and shown by Caption.
  /// </summary>
  class OttStreamStandart : BaseModel
  {
    int _Current;
    bool _bPossible;
    Providers.OTTBase.SessionSettings _SS;

    public OttStreamStandart(BaseDlgPanel context, Providers.OTTBase.SessionSettings ss) : base(context)
    {
      _SS = ss;
      CreateView(context);

      UpdateCurrent();
      UpdateVisible();
    }
    void UpdateCurrent()
    {
      _bPossible = _SS != null && _SS.m_StreamStandarts != null && _SS.m_StreamStandarts.Count != 0;
      _Current = 0;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
        {
          // The last standard whose ID equals m_StreamStandartID is selected. If none matches,
          // index 0 is shown.
          if (_SS.m_StreamStandartID == _SS.m_StreamStandarts[i].ID)
            _Current = i;
        }
      }
      SetValue(GetValue());
    }
    void UpdateVisible()
    {
      SetVisible(_bPossible);
    }
    public void UpdateSettings(Providers.OTTBase.SessionSettings ss)
    {
      _SS = ss;
      _Current = 0;
      UpdateCurrent();
      UpdateVisible();
    }
    protected override string GetValue()
    {
      return (!_bPossible || _Current >= _SS.m_StreamStandarts.Count) ? "" : _SS.m_StreamStandarts[_Current].Caption;
    }
    protected override string GetValueName()
    {
      return "Options_OTT_StreamStandart";
    }
    protected override string GetCaption()
    {
      return g.GetString("StreamStandart");
    }
    public DialogPanels.EApplyDialogResult OnOK(Providers.OTTBase.SessionSettings ss)
    {
      string sel = GetValueFromUI();
      if (_bPossible)
      {
        for (int i = 0; i < ss.m_StreamStandarts.Count; i++)
        {
          if (sel == ss.m_StreamStandarts[i].Caption)
          {
            // The ID is written without comparing it to the previous one, so any caption match
            // reports Changed.
            ss.m_StreamStandartID = ss.m_StreamStandarts[i].ID;
            return EApplyDialogResult.Changed;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
        {
          list.Add(_SS.m_StreamStandarts[i].Caption);
          if (currentValue == _SS.m_StreamStandarts[i].Caption)
            current = i;
        }
      }
    }
  }
  /// <summary>
  /// Same pattern, for HTTP caching values. These are shown and matched through their ToString text
  /// rather than through a separate caption.
  /// </summary>
  class OttHttpCache : BaseModel
  {
    int _Current;
    bool _bPossible;
    Providers.OTTBase.SessionSettings _SS;

    public OttHttpCache(BaseDlgPanel context, Providers.OTTBase.SessionSettings ss) : base(context)
    {
      _SS = ss;
      CreateView(context);

      UpdateCurrent();
      UpdateVisible();
    }
    void UpdateCurrent()
    {
      _bPossible = _SS != null && _SS.m_HttpCachingValues != null && _SS.m_HttpCachingValues.Count != 0;
      _Current = 0;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
        {
          // The stored value is compared with == against each list element, and the last equal
          // element becomes the selection.
          if (_SS.m_HttpCaching == _SS.m_HttpCachingValues[i])
            _Current = i;
        }
      }
      SetValue(GetValue());
    }
    void UpdateVisible()
    {
      SetVisible(_bPossible);
    }
    public void UpdateSettings(Providers.OTTBase.SessionSettings ss)
    {
      _SS = ss;
      _Current = 0;
      UpdateCurrent();
      UpdateVisible();
    }
    protected override string GetValue()
    {
      return (!_bPossible || _Current >= _SS.m_HttpCachingValues.Count) ? "" : _SS.m_HttpCachingValues[_Current].ToString();
    }
    protected override string GetValueName()
    {
      return "Options_OTT_HttpCache";
    }
    protected override string GetCaption()
    {
      return g.GetString("HTTP Caching");
    }
    public DialogPanels.EApplyDialogResult OnOK(Providers.OTTBase.SessionSettings ss)
    {
      string sel = GetValueFromUI();
      if (_bPossible)
      {
        for (int i = 0; i < ss.m_HttpCachingValues.Count; i++)
        {
          // The selection is matched against each value's ToString text, so two values with the
          // same text cannot be told apart.
          if (sel == ss.m_HttpCachingValues[i].ToString())
          {
            ss.m_HttpCaching = ss.m_HttpCachingValues[i];
            return EApplyDialogResult.Changed;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
        {
          list.Add(_SS.m_HttpCachingValues[i].ToString());
          if (currentValue == _SS.m_HttpCachingValues[i].ToString())
            current = i;
        }
      }
    }
  }
  /// <summary>
  /// Same pattern, for time-zone values. Their text comes from Tools.MyStrings.TimeZoneString,
  /// which is used both to display a value and to match the selection.
  /// </summary>
  class OttTimeZone : BaseModel
  {
    int _Current;
    bool _bPossible;
    Providers.OTTBase.SessionSettings _SS;

    public OttTimeZone(BaseDlgPanel context, Providers.OTTBase.SessionSettings ss) : base(context)
    {
      _SS = ss;
      CreateView(context);

      UpdateCurrent();
      UpdateVisible();
    }
    void UpdateCurrent()
    {
      _bPossible = _SS != null && _SS.m_TimeZoneValues != null && _SS.m_TimeZoneValues.Count != 0;
      _Current = 0;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
        {
          if (_SS.m_TimeZone == _SS.m_TimeZoneValues[i])
            _Current = i;
        }
      }
      SetValue(GetValue());
    }
    void UpdateVisible()
    {
      SetVisible(_bPossible);
    }
    public void UpdateSettings(Providers.OTTBase.SessionSettings ss)
    {
      _SS = ss;
      _Current = 0;
      UpdateCurrent();
      UpdateVisible();
    }
    protected override string GetValue()
    {
      // Formatting goes through the same TimeZoneString call that OnOK and OpenPopupMenuHelper
      // use, so all three produce the same text for a given value.
      return (!_bPossible || _Current >= _SS.m_TimeZoneValues.Count) ? "" : Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[_Current]);
    }
    protected override string GetValueName()
    {
      return "Options_OTT_TimeZone";
    }
    protected override string GetCaption()
    {
      return g.GetString("Timezone");
    }
    public DialogPanels.EApplyDialogResult OnOK(Providers.OTTBase.SessionSettings ss)
    {
      string sel = GetValueFromUI();
      if (_bPossible)
      {
        for (int i = 0; i < ss.m_TimeZoneValues.Count; i++)
        {
          if (sel == Tools.MyStrings.TimeZoneString(ss.m_TimeZoneValues[i]))
          {
            ss.m_TimeZone = ss.m_TimeZoneValues[i];
            return EApplyDialogResult.Changed;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      if (_bPossible)
      {
        for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
        {
          string tz = Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[i]);
          list.Add(tz);
          if (currentValue == tz)
            current = i;
        }
      }
    }
  }
  /// <summary>
  /// Chooses the time offset applied to the provider's guide. The display strings and the offsets
  /// come from EpgFunctions.GenTimeSpanList.
  /// </summary>
  class ProviderEpgShift : BaseModel
  {
    TimeSpan _Current;
    /// <summary>
    /// Parallel to _StringList: entry i of each list describes the same choice.
    /// </summary>
    List<TimeSpan> _TimeSpanList;

    Providers.BaseNetProviderType _Provider = null;
    List<string> _StringList = new List<string>();

    public ProviderEpgShift(BaseDlgPanel context, Providers.BaseNetProviderType prov) : base(context)
    {
      _Provider = prov;
      _Current = _Provider.ProviderEpgShift;
      // GenTimeSpanList fills _StringList and returns the matching offsets. Both lists are ready
      // before CreateView runs.
      _TimeSpanList = UIC.RightSide.UicEpg.EpgFunctions.GenTimeSpanList(_StringList);
      CreateView(context);
    }
    protected override string GetValue()
    {
      // If the provider's offset is not one of the generated entries, the value shown is "".
      for (int i = 0; i < _StringList.Count; i++)
      {
        if (_TimeSpanList[i] == _Current)
          return _StringList[i];
      }
      return "";
    }
    protected override string GetValueName()
    {
      return "Options_EpgShift";
    }
    protected override string GetCaption()
    {
      return g.GetString("Guide time offset");
    }
    public override EApplyDialogResult OnOK()
    {
      string val = GetValueFromUI();
      for (int i=0; i<_StringList.Count; i++)
      {
        if (val == _StringList[i])
        {
          if (_TimeSpanList[i] != _Current)
          {
            // The offset is applied through SetProviderEpgShiftAndUpdateChannels, and _Current is
            // then updated, so repeating the same choice reports NoChanged.
            _Provider.SetProviderEpgShiftAndUpdateChannels(_TimeSpanList[i]);
            _Current = _TimeSpanList[i];
            return EApplyDialogResult.Changed;
          }
          // A matching entry with an unchanged offset ends the search at once and returns
          // NoChanged.
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      for(int i=0; i < _StringList.Count; i++)
      {
        list.Add(_StringList[i]);
        if (currentValue == _StringList[i])
          current = i;
      }
    }
  };
  /// <summary>
  /// Chooses the API host of an OTT provider type from its list of server URLs, with optional
  /// display names in a second array at the same indexes.
  /// </summary>
  class OttApiServers : BaseModel
  {
    string[] _Servers;
    string[] _Names;
    Providers.OTTBase.OTTBaseProviderType _ProviderType;

    public OttApiServers(BaseDlgPanel context, Providers.OTTBase.OTTBaseProviderType pt) : base(context)
    {
      _ProviderType = pt;
      _Servers = pt.GetApiServerUrlCasesOrNull();
      _Names = pt.GetApiServerNamesCasesOrNull();
      // Without a names array, the URLs themselves are shown. Both arrays then refer to the same
      // object.
      if (_Names == null)
        _Names = _Servers;
      CreateView(context);
      SetValue(GetValue());
    }
    protected override string GetValue()
    {
      // If the provider's current URL is not in the list, the first entry is shown.
      int ii = Array.IndexOf(_Servers, _ProviderType.GetApiServerUrlOrNull());
      if (ii < 0)
        ii = 0;
      return _Names[ii];
    }
    protected override string GetValueName()
    {
      return "Options_OTT_ApiServers";
    }
    protected override string GetCaption()
    {
      return g.GetString("Host");
    }
    public override EApplyDialogResult OnOK()
    {
      var value = GetValueFromUI();
      // The selected name is mapped back to the URL at the same index. An unmatched name yields
      // "".
      var ii = Array.IndexOf(_Names, value);
      value = ii >= 0 ? _Servers[ii] : "";
      if (value.IndexOf("://") < 0)
        value = "http://" + value;
      _ProviderType.SetApiServerUrl(value);
      // Changed is returned without comparing the new URL to the old one.
      return EApplyDialogResult.Changed;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      current = -1;
      // The preselected row is found from the text currently in the control, read with
      // GetValueFromUI, instead of from the currentValue argument. current is the item's index in
      // the list after it has been added.
      string cur = GetValueFromUI();
      foreach (var item in _Names)
      {
        list.Add(item);
        if (item == cur)
          current = list.Count - 1;
      }
    }
  }
}
