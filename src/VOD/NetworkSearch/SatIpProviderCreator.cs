/*
 * Prepares and registers SAT>IP provider types, identifying each device by host name.
 * PrepareProvider first looks for an existing provider with the same host. It searches the enabled
 * network device list, then the registered providers. When none is found it allocates a fresh
 * device ID and builds a new provider type around a MetaProvider. Either way the provider is
 * enabled and given the capabilities parsed from the device's capability string. CommitProvider is
 * the second step: it adds the provider when no tuner exists for its device ID, then saves and
 * refreshes the source tree.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseTypes;
using Providers;
using Providers.Devices;

namespace VOD.NetworkSearch
{
  public static class SatIpProviderCreator
  {
    /// <summary>
    /// Result of parsing a capability string; HasAny stays false when no entry could be parsed, and
    /// then the provider's flags are left as they are.
    /// </summary>
    private struct SatIpCapabilities
    {
      public bool HasAny;
      public int SatTunerCount;
      public bool HasTerrestrial;
      public bool HasCable;
    }

    /// <summary>
    /// Serialises device ID allocation so two concurrent calls cannot pick the same free ID.
    /// </summary>
    private static readonly object _lock = new object();

    /// <summary>
    /// Returns null when the location has no host, no free ID can be allocated, or the created type
    /// is not a SAT&gt;IP type. created is true only for a new provider, which the caller must pass
    /// to CommitProvider to keep.
    /// </summary>
    public static SatIpProviderType PrepareProvider(string location, string caption, string satIpCap, string satIpM3u, out bool created)
    {
      created = false;
      string host = GetHost(location);
      if (string.IsNullOrEmpty(host))
        return null;

      SatIpProviderType providerType = FindByHost(host);
      if (providerType == null)
      {
        DeviceIDWT deviceId = CreateUniqueDeviceId();
        if (deviceId.m_ID.IsEmpty())
          return null;

        providerType = NetProviders.CreateProviderTypeDeviceID(deviceId) as SatIpProviderType;
        if (providerType == null)
          return null;

        // A blank caption falls back to the host as the provider's display name.
        var metaProvider = new NetProviders.MetaProvider(string.IsNullOrWhiteSpace(caption) ? host : caption, ENetProvID.SatIP, ETunerTypes.IPTV);
        metaProvider.m_BaseDeviceID = deviceId;
        providerType.DeviceInfo = new DeviceInfoWrapper(metaProvider, true);
        providerType.DeviceInfo.Enabled = true;
        providerType.m_Host = host;
        created = true;
      }

      if (providerType.DeviceInfo != null)
        providerType.DeviceInfo.Enabled = true;
      // An existing provider with no stored host is given the one taken from this location.
      if (string.IsNullOrEmpty(providerType.m_Host))
        providerType.m_Host = host;

      try
      {
        // Capability parsing failures are ignored so the provider is still returned without those
        // flags.
        ApplyCapabilities(providerType, satIpCap);
      }
      catch
      {
      }

      return providerType;
    }

    public static void CommitProvider(SatIpProviderType providerType)
    {
      if (providerType == null)
        return;

      if (TvSourcesManager._m.GetTunerForDevice(providerType.GetDeviceID()) == null)
        ProvidersManager.AddNewProviderTypeBeforeAction(providerType);

      TvSourcesManager._m.SaveTree(null, null);
      TvSourcesManager._m.UpdateTreeObjects();
    }

    /// <summary>
    /// Hosts are compared case-insensitively after passing the stored m_Host through GetHost, so a
    /// stored URL or a value with a port still matches a bare host.
    /// </summary>
    private static SatIpProviderType FindByHost(string host)
    {
      foreach (DeviceIDWT device in EnabledNetDevicesList.ReadNetDeviceList())
      {
        DeviceID id = device.m_ID;
        if (id.NetProviderID != ENetProvID.SatIP)
          continue;

        var tuner = TvSourcesManager._m.GetTunerForDevice(device.m_ID) as SatIpProviderType;
        if (tuner != null && string.Equals(GetHost(tuner.m_Host), host, StringComparison.OrdinalIgnoreCase))
          return tuner;
      }

      foreach (Provider provider in ProvidersManager._m.GetProviders())
      {
        var satIpProvider = provider as SatIpProvider;
        if (satIpProvider == null)
          continue;

        var pt = satIpProvider.GetProviderType() as SatIpProviderType;
        if (pt != null && string.Equals(GetHost(pt.m_Host), host, StringComparison.OrdinalIgnoreCase))
          return pt;
      }

      return null;
    }

    private static void ApplyCapabilities(SatIpProviderType providerType, string satIpCap)
    {
      SatIpCapabilities capabilities = ParseCapabilities(satIpCap);
      if (!capabilities.HasAny)
        return;

      // More than one satellite tuner sets the switch flag, e.g. "DVBS2-4" gives 4 tuners and
      // true, while "DVBS2-1" gives false.
      providerType.m_bDiseqSwitchPresent = capabilities.SatTunerCount > 1;
      providerType.m_bTerPresent = capabilities.HasTerrestrial;
      providerType.m_bCablePresent = capabilities.HasCable;
    }

    /// <summary>
    /// Parses comma-separated "FAMILY-count" entries. "DVB-S2-4,DVBT2-2" splits at the last dash of
    /// each entry. This gives family "DVBS2" with 4, which adds to the satellite count, and "DVBT2"
    /// with 2, which sets terrestrial. Entries without a dash, with a dash at either end, or with a
    /// negative or non-numeric count are skipped.
    /// </summary>
    private static SatIpCapabilities ParseCapabilities(string value)
    {
      var capabilities = new SatIpCapabilities();
      if (string.IsNullOrWhiteSpace(value))
        return capabilities;

      string[] parts = value.Split(',');
      foreach (string part in parts)
      {
        string trimmed = part.Trim().ToUpperInvariant();
        if (trimmed.Length == 0)
          continue;

        int dash = trimmed.LastIndexOf('-');
        if (dash <= 0 || dash == trimmed.Length - 1)
          continue;

        string family = trimmed.Substring(0, dash).Replace("-", string.Empty).Replace("_", string.Empty);
        int count;
        if (!int.TryParse(trimmed.Substring(dash + 1), out count) || count < 0)
          continue;

        capabilities.HasAny = true;
        // Checks run in order: satellite, then terrestrial (DVB-T or ISDB-T), then cable; a family
        // matching none still sets HasAny.
        if (family.IndexOf("DVBS", StringComparison.Ordinal) >= 0)
          capabilities.SatTunerCount += count;
        else if (family.IndexOf("DVBT", StringComparison.Ordinal) >= 0 || family.IndexOf("ISDBT", StringComparison.Ordinal) >= 0)
          capabilities.HasTerrestrial = true;
        else if (family.IndexOf("DVBC", StringComparison.Ordinal) >= 0)
          capabilities.HasCable = true;
      }

      return capabilities;
    }

    /// <summary>
    /// Collects the IDs already in use and asks for up to 200 candidates, pausing 2 ms between
    /// tries. If every candidate is taken it returns an empty ID, which PrepareProvider treats as
    /// failure.
    /// </summary>
    private static DeviceIDWT CreateUniqueDeviceId()
    {
      lock (_lock)
      {
        var used = new HashSet<uint>();
        foreach (DeviceIDWT device in EnabledNetDevicesList.ReadNetDeviceList())
        {
          DeviceIDWT item = device;
          used.Add((uint)item.m_ID.All);
        }

        for (int i = 0; i < 200; ++i)
        {
          DeviceIDWT candidate = VirtualDevID.GetUniqDeviceID(NetProviders.g_SatIP.m_BaseDeviceID);
          if (used.Add(candidate.m_ID.All))
            return candidate;
          Thread.Sleep(2);
        }

        return DeviceIDWT.Empty();
      }
    }

    private static string GetHost(string value)
    {
      if (string.IsNullOrWhiteSpace(value))
        return null;

      string text = value.Trim();
      Uri uri;
      if (Uri.TryCreate(text, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host))
        return uri.Host;

      int scheme = text.IndexOf("://", StringComparison.Ordinal);
      if (scheme >= 0)
        text = text.Substring(scheme + 3);

      int at = text.LastIndexOf('@');
      if (at >= 0)
        text = text.Substring(at + 1);

      int slash = text.IndexOfAny(new char[] { '/', '\\' });
      if (slash >= 0)
        text = text.Substring(0, slash);

      int colon = text.LastIndexOf(':');
      if (colon > 0)
        text = text.Substring(0, colon);

      return text;
    }
  }
}
