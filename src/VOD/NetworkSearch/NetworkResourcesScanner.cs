/*
 * Runs UPnP discovery (DLNA and SAT>IP devices) and SMB host discovery side by side, and merges
 * both device lists into one flat list of NetworkResourceItem records. All mutable state lives
 * behind _sync: fractions, statuses, timestamps, the item list and a version counter. Callers read
 * it through locked properties or through snapshots passed in events. Events are posted to the
 * SynchronizationContext captured when the scanner is built, so it should be created on the thread
 * that will consume them. The call order is Start, then events until Completed, then Stop to
 * cancel early and Dispose to release both discovery objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static CPC.Loc;
using VOD.VodSources.VodSources.VodDLNA;
using VOD.VodSources.VodSources.VodSMB;

namespace VOD.NetworkSearch
{
  /// <summary>
  /// Immutable snapshot of one discovered resource; the internal setters let the scanner add
  /// kind-specific data (host name, control URL, SAT&gt;IP capability and playlist strings) after
  /// construction.
  /// </summary>
  public sealed class NetworkResourceItem
  {
    public NetworkResourceKind Kind { get; private set; }
    public string Key { get; private set; }
    public string Caption { get; private set; }
    public string Address { get; private set; }
    public string Details { get; private set; }
    public string Status { get; private set; }
    public IReadOnlyList<string> Shares { get; private set; }
    public string HostName { get; internal set; }
    public string ControlUrl { get; internal set; }
    public string SatIpCap { get; internal set; }
    public string SatIpM3u { get; internal set; }

    public NetworkResourceItem(NetworkResourceKind kind, string key, string caption, string address, string details, string status, IReadOnlyList<string> shares)
    {
      Kind = kind;
      Key = key;
      Caption = caption;
      Address = address;
      Details = details;
      Status = status;
      // A null share list becomes empty, so consumers can enumerate Shares without a null check.
      Shares = shares ?? new List<string>();
    }
  }

  public sealed class NetworkResourcesProgressEventArgs : EventArgs
  {
    public double OverallFraction { get; private set; }
    public double DlnaFraction { get; private set; }
    public double SmbFraction { get; private set; }
    public string DlnaStatus { get; private set; }
    public string SmbStatus { get; private set; }
    public TimeSpan Elapsed { get; private set; }
    public TimeSpan EstimatedLeft { get; private set; }
    /// <summary>
    /// Rounded to the nearest whole percent, e.g. 0.337 gives 34.
    /// </summary>
    public int OverallPercent { get { return (int)Math.Round(OverallFraction * 100); } }

    public NetworkResourcesProgressEventArgs(double overallFraction, double dlnaFraction, double smbFraction, string dlnaStatus, string smbStatus, TimeSpan elapsed, TimeSpan estimatedLeft)
    {
      OverallFraction = overallFraction;
      DlnaFraction = dlnaFraction;
      SmbFraction = smbFraction;
      DlnaStatus = dlnaStatus;
      SmbStatus = smbStatus;
      Elapsed = elapsed;
      EstimatedLeft = estimatedLeft;
    }
  }

  public sealed class NetworkResourcesChangedEventArgs : EventArgs
  {
    public IReadOnlyList<NetworkResourceItem> Items { get; private set; }
    public NetworkResourcesProgressEventArgs Progress { get; private set; }
    /// <summary>
    /// Increases each time the item list is rebuilt, so a listener can tell whether the items it
    /// holds are outdated.
    /// </summary>
    public int ItemsVersion { get; private set; }

    public NetworkResourcesChangedEventArgs(IReadOnlyList<NetworkResourceItem> items, NetworkResourcesProgressEventArgs progress, int itemsVersion)
    {
      Items = items;
      Progress = progress;
      ItemsVersion = itemsVersion;
    }
  }

  public sealed class NetworkResourcesScanner : IDisposable
  {
    /// <summary>
    /// SMB counts for 80% of overall progress and DLNA for 20%; the two weights add up to 1, so two
    /// finished halves give an overall of 1.0.
    /// </summary>
    public const double SmbProgressWeight = 0.80;
    public const double DlnaProgressWeight = 0.20;

    private readonly UpnpDiscovery _upnpDiscovery;
    private readonly SmbDiscovery _smbDiscovery;
    /// <summary>
    /// Null when built off a UI thread; events are then raised directly on whichever worker thread
    /// triggered them.
    /// </summary>
    private readonly SynchronizationContext _synchronizationContext;
    /// <summary>
    /// Guards every field below and the item list; events are always raised after the lock is
    /// released.
    /// </summary>
    private readonly object _sync = new object();
    private readonly List<NetworkResourceItem> _items = new List<NetworkResourceItem>();

    private CancellationTokenSource _cancellation;
    private Task _runTask;
    private DateTime _startedUtc;
    private DateTime _finishedUtc;
    private double _dlnaFraction;
    private double _smbFraction;
    private string _dlnaStatus;
    private string _smbStatus;
    private Exception _lastError;
    private bool _running;
    private bool _completed;
    /// <summary>
    /// Identifies the current run; the end of a run only updates shared state when its id still
    /// matches.
    /// </summary>
    private int _runId;
    private int _itemsVersion;

    public NetworkResourcesScanner()
    {
      _synchronizationContext = SynchronizationContext.Current;
      _dlnaStatus = g.GetString("Waiting");
      _smbStatus = g.GetString("Waiting");

      _upnpDiscovery = new UpnpDiscovery();
      _upnpDiscovery.Progress += OnUpnpProgress;
      _upnpDiscovery.DevicesChanged += OnDevicesChanged;

      _smbDiscovery = new SmbDiscovery();
      // Set before any refresh so SMB discovery runs with share enumeration turned off.
      _smbDiscovery.EnumerateShares = false;
      _smbDiscovery.Progress += OnSmbProgress;
      _smbDiscovery.DevicesChanged += OnDevicesChanged;
    }

    public event EventHandler<NetworkResourcesProgressEventArgs> ProgressChanged;
    public event EventHandler<NetworkResourcesChangedEventArgs> ResourcesChanged;
    public event EventHandler Completed;

    public bool IsRunning
    {
      get { lock (_sync) return _running; }
    }

    public Exception LastError
    {
      get { lock (_sync) return _lastError; }
    }

    /// <summary>
    /// Returns a copy taken under the lock, so the caller can iterate it while discovery keeps
    /// rebuilding _items.
    /// </summary>
    public IReadOnlyList<NetworkResourceItem> Items
    {
      get
      {
        lock (_sync)
          return new List<NetworkResourceItem>(_items);
      }
    }

    public int ItemsVersion
    {
      get { lock (_sync) return _itemsVersion; }
    }

    public NetworkResourcesProgressEventArgs Progress
    {
      get { return CreateProgressSnapshot(); }
    }

    /// <summary>
    /// Resets all progress state under the lock, then starts the work on the thread pool. It
    /// returns at once and ignores the call while a run is active.
    /// </summary>
    public void Start()
    {
      CancellationToken token;
      int runId;
      lock (_sync)
      {
        // _running is cleared only when RunAsync finishes, so Start right after Stop does nothing
        // until the cancelled run has ended.
        if (_running)
          return;

        _running = true;
        _completed = false;
        _runId++;
        runId = _runId;
        _startedUtc = DateTime.UtcNow;
        _finishedUtc = DateTime.MinValue;
        _dlnaFraction = 0;
        _smbFraction = 0;
        _dlnaStatus = g.GetString("Network_State_Analysing");
        _smbStatus = g.GetString("Network_State_Analysing");
        _lastError = null;
        _cancellation = new CancellationTokenSource();
        token = _cancellation.Token;
      }

      // Listeners get the reset progress and the current items before any discovery work runs.
      RaiseChanged();
      _runTask = Task.Run(() => RunAsync(token, runId));
    }

    /// <summary>
    /// Cancels the current token and forgets the source; _running stays true until RunAsync's
    /// finally block runs, which also raises Completed for the stopped run.
    /// </summary>
    public void Stop()
    {
      CancellationTokenSource cancellation;
      lock (_sync)
      {
        cancellation = _cancellation;
        _cancellation = null;
      }
      if (cancellation == null)
        return;

      // Failures from Cancel, such as callbacks registered on the token that throw, are swallowed
      // so that Stop and Dispose always return.
      try { cancellation.Cancel(); } catch { }
    }

    public void Dispose()
    {
      Stop();
      try { _upnpDiscovery.Dispose(); } catch { }
      try { _smbDiscovery.Dispose(); } catch { }
    }

    /// <summary>
    /// Awaits both discovery branches. Cancellation leaves _completed false and _lastError
    /// unchanged, while any other failure is stored in _lastError. The return inside the
    /// cancellation catch still goes through finally, so every run ends by clearing _running,
    /// rebuilding the items and raising Completed.
    /// </summary>
    private async Task RunAsync(CancellationToken token, int runId)
    {
      try
      {
        Task dlna = RunDlnaAndSatIpAsync(token);
        Task smb = RunSmbAsync(token);
        // WhenAll waits for both branches even when one fails, so one protocol's error does not
        // abandon the other's results.
        await Task.WhenAll(dlna, smb).ConfigureAwait(false);
        lock (_sync)
        {
          if (_runId == runId)
            _completed = true;
        }
      }
      catch (OperationCanceledException)
      {
        return;
      }
      catch (Exception e)
      {
        lock (_sync)
        {
          if (_runId == runId)
            _lastError = e;
        }
      }
      finally
      {
        // The flag is set under the lock but the events are raised outside it, because Raise may
        // run handlers synchronously.
        bool raiseCompleted = false;
        lock (_sync)
        {
          if (_runId == runId)
          {
            _running = false;
            _finishedUtc = DateTime.UtcNow;
            raiseCompleted = true;
          }
        }
        if (raiseCompleted)
        {
          RefreshItems();
          RaiseProgressChanged();
          EventHandler handler = Completed;
          if (handler != null)
            Raise(() => handler(this, EventArgs.Empty));
        }
      }
    }

    /// <summary>
    /// The branch sets its own status to a stopped or error text and then rethrows, so RunAsync
    /// still sees the cancellation or fault.
    /// </summary>
    private async Task RunDlnaAndSatIpAsync(CancellationToken token)
    {
      try
      {
        // A small non-zero start (2%) shows the DLNA branch as active before the first discovery
        // progress event arrives.
        SetDlnaProgress(0.02, g.GetString("NetworkSearch_Status_StartingSsdp"));
        await _upnpDiscovery.RefreshAsync(token).ConfigureAwait(false);
        SetDlnaProgress(1.0, g.GetString("Completed"));
        RefreshItems();
      }
      catch (OperationCanceledException)
      {
        SetDlnaStatus(g.GetString("NetworkSearch_Status_Stopped"));
        throw;
      }
      catch (Exception e)
      {
        // A failed branch is shown as 100% so the overall bar can still reach its end, with the
        // error message as its status text.
        SetDlnaProgress(1.0, g.GetString("Caption_Error") + ": " + e.Message);
        throw;
      }
    }

    private async Task RunSmbAsync(CancellationToken token)
    {
      try
      {
        SetSmbProgress(0, g.GetString("NetworkSearch_Status_ScanningSubnets"));
        await _smbDiscovery.RefreshAsync(token).ConfigureAwait(false);
        SetSmbProgress(1.0, g.GetString("Completed"));
        RefreshItems();
      }
      catch (OperationCanceledException)
      {
        SetSmbStatus(g.GetString("NetworkSearch_Status_Stopped"));
        throw;
      }
      catch (Exception e)
      {
        SetSmbProgress(1.0, g.GetString("Caption_Error") + ": " + e.Message);
        throw;
      }
    }

    /// <summary>
    /// Turns UPnP stage counts into a fraction and a localised status. The SSDP stage says
    /// "sending" until Completed reaches Total; later stages show "reading descriptions n/m", or
    /// "no DLNA devices" when Total is 0.
    /// </summary>
    private void OnUpnpProgress(object sender, UpnpDiscoveryProgressEventArgs e)
    {
      double fraction = MapUpnpProgress(e);
      string status;
      if (string.Equals(e.Stage, "SSDP search", StringComparison.OrdinalIgnoreCase))
      {
        status = e.Completed >= e.Total
          ? g.GetString("NetworkSearch_Status_SsdpCompleted")
          : g.GetString("NetworkSearch_Status_SendingSsdp");
      }
      else
      {
        status = e.Total > 0
          ? string.Format(g.GetString("NetworkSearch_Status_ReadingDescriptions"), e.Completed, e.Total)
          : g.GetString("NetworkSearch_Status_NoDlnaDevices");
      }
      SetDlnaProgress(fraction, status);
    }

    /// <summary>
    /// SSDP search fills 0.10 while running and 0.45 when done. Reading descriptions then fills the
    /// rest: 2 of 4 gives 0.45 + 0.55 × 0.5 = 0.725, and Total 0 counts as finished (1.0).
    /// </summary>
    private static double MapUpnpProgress(UpnpDiscoveryProgressEventArgs e)
    {
      if (string.Equals(e.Stage, "SSDP search", StringComparison.OrdinalIgnoreCase))
      {
        return e.Completed < e.Total ? 0.10 : 0.45;
      }

      double fraction = e.Total > 0 ? (double)e.Completed / e.Total : 1.0;
      return 0.45 + 0.55 * Clamp01(fraction);
    }

    private void OnSmbProgress(object sender, SmbDiscoveryProgressEventArgs e)
    {
      // With no known host count yet the fraction stays 0 instead of dividing by zero; 30 of 120
      // hosts gives 0.25.
      double fraction = e.Total > 0 ? (double)e.Completed / e.Total : 0.0;
      string status;
      if (e.Total <= 0)
        status = g.GetString("NetworkSearch_Status_ScanningSubnets");
      else if (e.Completed >= e.Total)
        status = g.GetString("Completed");
      else
        status = string.Format(g.GetString("NetworkSearch_Status_ScanningHosts"), e.Completed, e.Total);
      SetSmbProgress(fraction, status);
    }

    private void OnDevicesChanged(object sender, EventArgs e)
    {
      RefreshItems();
    }

    private void SetDlnaProgress(double fraction, string status)
    {
      lock (_sync)
      {
        _dlnaFraction = Clamp01(fraction);
        _dlnaStatus = status;
      }
      RaiseProgressChanged();
    }

    private void SetDlnaStatus(string status)
    {
      lock (_sync)
        _dlnaStatus = status;
      RaiseProgressChanged();
    }

    private void SetSmbProgress(double fraction, string status)
    {
      lock (_sync)
      {
        _smbFraction = Clamp01(fraction);
        _smbStatus = status;
      }
      RaiseProgressChanged();
    }

    private void SetSmbStatus(string status)
    {
      lock (_sync)
        _smbStatus = status;
      RaiseProgressChanged();
    }

    /// <summary>
    /// Builds the new list outside the lock, since it reads the discovery objects, then swaps it in
    /// and bumps the version in one locked step.
    /// </summary>
    private void RefreshItems()
    {
      List<NetworkResourceItem> items = BuildItems();
      lock (_sync)
      {
        _items.Clear();
        _items.AddRange(items);
        _itemsVersion++;
      }
      RaiseChanged();
    }

    /// <summary>
    /// Flattens both discovery lists into items. SMB devices come first, then UPnP devices. A UPnP
    /// device that is both a DLNA media server and a SAT&gt;IP server gives two items, keyed
    /// "dlna:" and "satip:", so their keys never collide.
    /// </summary>
    private List<NetworkResourceItem> BuildItems()
    {
      var list = new List<NetworkResourceItem>();

      foreach (SmbDiscoveredDevice device in _smbDiscovery.Devices)
      {
        var shares = new List<string>();
        if (device.Shares != null)
        {
          foreach (SmbDiscoveredShare share in device.Shares)
          {
            // A share is listed by its UNC path, or by its name when there is no path; shares with
            // neither are dropped.
            if (!string.IsNullOrEmpty(share.UncPath))
              shares.Add(share.UncPath);
            else if (!string.IsNullOrEmpty(share.Name))
              shares.Add(share.Name);
          }
        }

        string caption = !string.IsNullOrEmpty(device.HostName)
          ? device.HostName + " (" + device.Address + ")"
          : device.Address;
        string address = device.Address;
        string details;
        if (shares.Count > 0)
          details = g.GetString("NetworkSearch_Details_Shares") + " " + string.Join(", ", shares);
        else if (!string.IsNullOrEmpty(device.Status))
          details = device.Status;
        else
          details = string.Empty;

        var item = new NetworkResourceItem(NetworkResourceKind.Smb, "smb:" + device.Key, caption, address, details, device.Status, shares);
        item.HostName = device.HostName;
        list.Add(item);
      }

      foreach (UpnpDiscoveredDevice device in _upnpDiscovery.Devices)
      {
        string caption = FirstNotEmpty(device.FriendlyName, device.ModelName, device.Location);
        if (device.IsDlnaMediaServer)
        {
          string details = JoinNotEmpty(device.Manufacturer, device.ModelName, device.DeviceType, device.ControlUrl);
          var item = new NetworkResourceItem(NetworkResourceKind.Dlna, "dlna:" + device.Key, caption, device.Location, details, device.Server, null);
          // Falls back to the description location when the device reports no control URL.
          item.ControlUrl = FirstNotEmpty(device.ControlUrl, device.Location);
          list.Add(item);
        }

        if (device.IsSatIp)
        {
          string details = JoinNotEmpty("SAT>IP", device.SatIpCap, device.SatIpM3u, device.ModelName, device.Manufacturer);
          var item = new NetworkResourceItem(NetworkResourceKind.SatIp, "satip:" + device.Key, caption, device.Location, details, device.Server, null);
          item.SatIpCap = device.SatIpCap;
          item.SatIpM3u = device.SatIpM3u;
          list.Add(item);
        }
      }

      return list;
    }

    /// <summary>
    /// Copies all fields under one lock so the fraction, status and time values in a snapshot come
    /// from the same moment.
    /// </summary>
    private NetworkResourcesProgressEventArgs CreateProgressSnapshot()
    {
      double dlnaFraction;
      double smbFraction;
      string dlnaStatus;
      string smbStatus;
      DateTime startedUtc;
      DateTime finishedUtc;
      bool running;
      bool completed;
      Exception lastError;

      lock (_sync)
      {
        dlnaFraction = _dlnaFraction;
        smbFraction = _smbFraction;
        dlnaStatus = _dlnaStatus;
        smbStatus = _smbStatus;
        startedUtc = _startedUtc;
        finishedUtc = _finishedUtc;
        running = _running;
        completed = _completed;
        lastError = _lastError;
      }

      // Weighted sum, e.g. DLNA 0.5 and SMB 0.25 give 0.5 × 0.2 + 0.25 × 0.8 = 0.3.
      double overall = Clamp01(dlnaFraction * DlnaProgressWeight + smbFraction * SmbProgressWeight);
      // A run that finished without cancellation or error shows a full bar, whatever the branches
      // last reported.
      if (!running && completed)
        overall = 1.0;

      TimeSpan elapsed = TimeSpan.Zero;
      // Before the first Start the start time is MinValue and elapsed stays zero; after a run
      // ends, elapsed is frozen at the finish time.
      if (startedUtc != DateTime.MinValue)
      {
        DateTime now = running ? DateTime.UtcNow : finishedUtc;
        if (now != DateTime.MinValue && now > startedUtc)
          elapsed = now - startedUtc;
      }

      TimeSpan left = TimeSpan.Zero;
      // The estimate is skipped near 0, where it would blow up, and near 1, where it means
      // nothing.
      if (running && overall > 0.01 && overall < 0.999)
      {
        // Linear extrapolation: 30 s elapsed at 0.3 overall gives 30 × 0.7 / 0.3 = 70 s left; the
        // range check keeps the tick conversion from overflowing.
        double remainingTicks = elapsed.Ticks * (1.0 - overall) / overall;
        if (remainingTicks > 0 && remainingTicks < TimeSpan.MaxValue.Ticks)
          left = TimeSpan.FromTicks((long)remainingTicks);
      }

      return new NetworkResourcesProgressEventArgs(overall, dlnaFraction, smbFraction, dlnaStatus, smbStatus, elapsed, left);
    }

    /// <summary>
    /// Progress, items and version are captured now, on the calling thread, so a posted handler
    /// sees the state as it was when the change happened.
    /// </summary>
    private void RaiseChanged()
    {
      NetworkResourcesProgressEventArgs progress = CreateProgressSnapshot();
      IReadOnlyList<NetworkResourceItem> items = Items;
      int version = ItemsVersion;
      Raise(() =>
      {
        EventHandler<NetworkResourcesChangedEventArgs> handler = ResourcesChanged;
        if (handler != null)
          handler(this, new NetworkResourcesChangedEventArgs(items, progress, version));
      });
    }

    private void RaiseProgressChanged()
    {
      NetworkResourcesProgressEventArgs progress = CreateProgressSnapshot();
      Raise(() =>
      {
        EventHandler<NetworkResourcesProgressEventArgs> handler = ProgressChanged;
        if (handler != null)
          handler(this, progress);
      });
    }

    /// <summary>
    /// Post queues the action and returns at once, so handlers run later on the captured context;
    /// with no context the handler runs inline on the caller's thread.
    /// </summary>
    private void Raise(Action action)
    {
      SynchronizationContext context = _synchronizationContext;
      if (context != null)
        context.Post(delegate { action(); }, null);
      else
        action();
    }

    private static double Clamp01(double value)
    {
      if (value < 0) return 0;
      if (value > 1) return 1;
      return value;
    }

    /// <summary>
    /// Returns the first non-empty argument, or an empty string when all are null or empty.
    /// </summary>
    private static string FirstNotEmpty(params string[] values)
    {
      foreach (string value in values)
      {
        if (!string.IsNullOrEmpty(value))
          return value;
      }
      return string.Empty;
    }

    /// <summary>
    /// Joins the non-empty values with " | ", e.g. ("SAT&gt;IP", null, "X") gives "SAT&gt;IP | X".
    /// </summary>
    private static string JoinNotEmpty(params string[] values)
    {
      var list = new List<string>();
      foreach (string value in values)
      {
        if (!string.IsNullOrEmpty(value))
          list.Add(value);
      }
      return string.Join(" | ", list);
    }
  }
}
