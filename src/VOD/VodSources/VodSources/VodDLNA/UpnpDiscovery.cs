/*
 * Finds UPnP media servers and devices that answer the SatIP search target on the local IPv4
 * networks, and keeps a list of them that drops devices not seen for a while. Each search
 * multicasts SSDP M-SEARCH datagrams out of every active interface and collects replies until
 * SearchTimeout. It then merges duplicate replies and downloads each device's XML description in
 * parallel to fill in names and the ContentDirectory control URL. The results are merged into a
 * shared dictionary under a lock, and found, lost and changed events are raised afterwards. Start
 * repeats the search every SearchInterval on a background task until Stop, RefreshAsync runs one
 * search on demand, and a one-slot semaphore keeps the two from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace VOD.VodSources.VodSources.VodDLNA
{
    public sealed class UpnpDiscovery : IDisposable
    {
        /// <summary>
        /// Both search targets are sent on every interface, so a device may answer twice or more;
        /// LoadDevicesAsync merges those replies.
        /// </summary>
        private const string MediaServerSearchTarget = "urn:schemas-upnp-org:device:MediaServer:1";
        private const string SatIpSearchTarget = "urn:ses-com:device:SatIPServer:1";
        /// <summary>
        /// This is the standard SSDP multicast group and port. Every M-SEARCH goes here, and
        /// replies come back unicast to the sending socket.
        /// </summary>
        private static readonly IPEndPoint SsdpEndPoint = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);
        /// <summary>
        /// Shared by every search. The token is not passed to the request, so this 8-second timeout
        /// is what bounds a stuck description download.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(8) };

        private CancellationTokenSource _cancellation;
        private Task _loopTask;
        /// <summary>
        /// Captured by Start and used by Raise. It stays null when Start runs on a thread without a
        /// context or Start was never called; then handlers run on whatever thread raises them.
        /// </summary>
        private SynchronizationContext _synchronizationContext;
        /// <summary>
        /// Guards _devices and the mutable fields of the device objects inside it.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Keyed by device Key, which is the UDN when known and otherwise the description Location,
        /// compared case-insensitively.
        /// </summary>
        private readonly Dictionary<string, UpnpDiscoveredDevice> _devices = new Dictionary<string, UpnpDiscoveredDevice>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// One slot only, so a RefreshAsync call waits for a loop search in progress, and the other
        /// way round.
        /// </summary>
        private readonly SemaphoreSlim _searchLock = new SemaphoreSlim(1, 1);

        public UpnpDiscovery()
        {
            SearchTimeout = TimeSpan.FromSeconds(3);
            SearchInterval = TimeSpan.FromMinutes(2);
            // With these defaults a device that stops answering is removed only after ten minutes,
            // which is roughly five missed two-minute searches.
            DeviceTtl = TimeSpan.FromMinutes(10);
        }

        public TimeSpan SearchTimeout { get; set; }
        public TimeSpan SearchInterval { get; set; }
        public TimeSpan DeviceTtl { get; set; }
        /// <summary>
        /// Stop clears _loopTask, so this reads false as soon as Stop returns, even while the old
        /// loop is still winding down.
        /// </summary>
        public bool IsRunning => _loopTask != null && !_loopTask.IsCompleted;

        public event EventHandler SearchStarted;
        public event EventHandler SearchCompleted;
        public event EventHandler<UpnpDeviceEventArgs> DeviceFound;
        public event EventHandler<UpnpDeviceEventArgs> DeviceLost;
        public event EventHandler<UpnpDevicesChangedEventArgs> DevicesChanged;
        public event EventHandler<UpnpDiscoveryProgressEventArgs> Progress;
        public event EventHandler<UpnpDiscoveryErrorEventArgs> Error;

        public IReadOnlyList<UpnpDiscoveredDevice> Devices
        {
            get
            {
                lock (_sync)
                {
                    // The list is a copy, but its elements are the same objects that ApplyResults
                    // updates in place on later searches.
                    return new List<UpnpDiscoveredDevice>(_devices.Values);
                }
            }
        }

        public void Start()
        {
            // A second Start while the loop is alive does nothing and keeps the context captured
            // the first time.
            if (IsRunning)
                return;

            _synchronizationContext = SynchronizationContext.Current;
            _cancellation = new CancellationTokenSource();
            // The token is copied so that the running loop keeps its own token even after Stop or
            // a new Start replaces _cancellation.
            CancellationToken token = _cancellation.Token;
            _loopTask = Task.Run(() => RunLoopAsync(token));
        }

        public void Stop()
        {
            // Stop does not wait for the loop. The loop ends at its next token check, its delay,
            // or the semaphore wait.
            CancellationTokenSource cancellation = _cancellation;
            if (cancellation == null)
                return;

            // The fields are cleared before cancelling, so Start may be called again straight away
            // and will create a new loop.
            _cancellation = null;
            _loopTask = null;
            try
            {
                cancellation.Cancel();
            }
            catch
            {
            }
            try
            {
                cancellation.Dispose();
            }
            catch
            {
            }
        }

        public Task RefreshAsync()
        {
            // When the semaphore is free, the SSDP phase runs synchronously on the caller's thread
            // and blocks it for up to SearchTimeout before the task is returned.
            return SearchOnceAsync(CancellationToken.None);
        }

        public Task RefreshAsync(CancellationToken token)
        {
            return SearchOnceAsync(token);
        }

        private async Task RunLoopAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // SearchStarted and SearchCompleted are raised only by this loop, never by
                    // RefreshAsync.
                    Raise(OnSearchStarted);
                    await SearchOnceAsync(token).ConfigureAwait(false);
                    Raise(OnSearchCompleted);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    RaiseError(ex);
                }

                try
                {
                    // Cancelling the token during the wait throws here, which ends the loop
                    // without another search.
                    await Task.Delay(SearchInterval, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }

        private async Task SearchOnceAsync(CancellationToken token)
        {
            // A cancelled token throws while waiting, before the lock is taken, so the finally
            // block never releases a slot it does not hold.
            await _searchLock.WaitAsync(token).ConfigureAwait(false);
            try
            {
                RaiseProgress("SSDP search", 0, 1);
                List<SsdpResponse> responses = SendMSearch(token);
                RaiseProgress("SSDP search", 1, 1);
                List<UpnpDiscoveredDevice> found = await LoadDevicesAsync(responses, token).ConfigureAwait(false);
                // This runs even when nothing was found, so devices past their TTL still expire
                // during silent rounds.
                ApplyResults(found);
            }
            finally
            {
                _searchLock.Release();
            }
        }

        /// <summary>
        /// Sends the search datagrams and gathers parsed replies until the deadline passes or the
        /// token is cancelled. Cancellation here only ends collection early and returns what was
        /// gathered.
        /// </summary>
        private List<SsdpResponse> SendMSearch(CancellationToken token)
        {
            List<SsdpResponse> result = new List<SsdpResponse>();
            DateTime deadline = DateTime.UtcNow + SearchTimeout;

            using (UdpClient udp = new UdpClient(AddressFamily.InterNetwork))
            {
                try
                {
                    // A multicast TTL of 2 keeps queries near the local network. Turning loopback
                    // off keeps the socket from receiving its own M-SEARCH. Failures to set either
                    // option are ignored.
                    udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);
                    udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, false);
                }
                catch
                {
                }

                List<IPAddress> locals = GetLocalIPv4Addresses();
                // With no usable address, the requests go out once through the operating system's
                // default multicast interface.
                if (locals.Count == 0)
                    locals.Add(IPAddress.Any);

                foreach (IPAddress localAddress in locals)
                {
                    if (!localAddress.Equals(IPAddress.Any))
                    {
                        try
                        {
                            // This switches the outgoing interface for the next sends. Because
                            // everything uses one socket, replies from every network arrive on the
                            // same socket.
                            udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, localAddress.GetAddressBytes());
                        }
                        catch
                        {
                        }
                    }

                    // Two datagrams are sent per address; for example, three addresses give six
                    // sends.
                    SendSearchRequest(udp, MediaServerSearchTarget);
                    SendSearchRequest(udp, SatIpSearchTarget);
                }

                while (!token.IsCancellationRequested && DateTime.UtcNow < deadline)
                {
                    try
                    {
                        // The timeout is in microseconds, so 100000 is 100 ms. The loop rechecks
                        // the token and deadline at least that often while idle.
                        if (!udp.Client.Poll(100000, SelectMode.SelectRead))
                            continue;

                        IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                        byte[] datagram = udp.Receive(ref remote);
                        string text = Encoding.ASCII.GetString(datagram);
                        SsdpResponse response = SsdpResponse.Parse(text);
                        // Datagrams that do not parse, or that carry no LOCATION header, are
                        // dropped.
                        if (response != null && !string.IsNullOrEmpty(response.Location))
                            result.Add(response);
                    }
                    catch (SocketException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        private static void SendSearchRequest(UdpClient udp, string searchTarget)
        {
            // MX: 2 asks devices to spread their replies over up to two seconds, which fits inside
            // the default three-second SearchTimeout.
            string message =
                "M-SEARCH * HTTP/1.1\r\n" +
                "HOST: 239.255.255.250:1900\r\n" +
                "MAN: \"ssdp:discover\"\r\n" +
                "MX: 2\r\n" +
                "ST: " + searchTarget + "\r\n" +
                "USER-AGENT: MeldaTra/1.0 UPnP/1.1\r\n\r\n";

            byte[] data = Encoding.ASCII.GetBytes(message);
            try
            {
                // A failed send is ignored, so one bad interface does not stop the others.
                udp.Send(data, data.Length, SsdpEndPoint);
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>
        /// Merges replies that share a key, fetches all remaining descriptions concurrently, and
        /// reports progress as each one ends.
        /// </summary>
        private async Task<List<UpnpDiscoveredDevice>> LoadDevicesAsync(List<SsdpResponse> responses, CancellationToken token)
        {
            List<SsdpResponse> uniqueResponses = new List<SsdpResponse>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (SsdpResponse response in responses)
            {
                token.ThrowIfCancellationRequested();

                // Replies with the same UDN, or with the same Location when there is no UDN, are
                // merged here, keeping the first reply received.
                string key = !string.IsNullOrEmpty(response.Udn) ? response.Udn : response.Location;
                if (!seen.Add(key))
                    continue;

                uniqueResponses.Add(response);
            }

            int total = uniqueResponses.Count;
            int completed = 0;
            // With no replies this reports 0 of 0 once, and no further progress follows.
            RaiseProgress("Reading descriptions", 0, total);

            List<Task<UpnpDiscoveredDevice>> tasks = new List<Task<UpnpDiscoveredDevice>>(total);
            foreach (SsdpResponse response in uniqueResponses)
            {
                token.ThrowIfCancellationRequested();
                // Every download starts before any is awaited. The callback runs in a finally
                // block, so failed loads also count toward the progress total.
                tasks.Add(LoadDeviceWithProgressAsync(response, token, () =>
                {
                    // Loads finish on different threads, so the shared counter is incremented
                    // atomically.
                    int done = Interlocked.Increment(ref completed);
                    RaiseProgress("Reading descriptions", done, total);
                }));
            }

            // A cancellation rethrown by any load makes this await throw, which ends
            // SearchOnceAsync without applying results.
            UpnpDiscoveredDevice[] devices = await Task.WhenAll(tasks).ConfigureAwait(false);
            List<UpnpDiscoveredDevice> result = new List<UpnpDiscoveredDevice>(devices.Length);
            foreach (UpnpDiscoveredDevice device in devices)
            {
                if (device != null)
                    result.Add(device);
            }
            return result;
        }

        private async Task<UpnpDiscoveredDevice> LoadDeviceWithProgressAsync(SsdpResponse response, CancellationToken token, Action onCompleted)
        {
            try
            {
                return await LoadDeviceAsync(response, token).ConfigureAwait(false);
            }
            finally
            {
                onCompleted?.Invoke();
            }
        }

        /// <summary>
        /// Builds the device from SSDP headers first. If the download or parse fails, the device is
        /// still returned with only those fields and both flags false, unless the search target
        /// already marked it SatIp.
        /// </summary>
        private async Task<UpnpDiscoveredDevice> LoadDeviceAsync(SsdpResponse response, CancellationToken token)
        {
            UpnpDiscoveredDevice device = new UpnpDiscoveredDevice
            {
                Key = !string.IsNullOrEmpty(response.Udn) ? response.Udn : response.Location,
                Udn = response.Udn,
                Location = response.Location,
                SearchTarget = response.SearchTarget,
                Server = response.Server,
                MaxAgeSeconds = response.MaxAgeSeconds,
                LastSeenUtc = DateTime.UtcNow,
                IsSatIp = ContainsIgnoreCase(response.SearchTarget, "SatIPServer")
            };

            try
            {
                byte[] data = await HttpClient.GetByteArrayAsync(response.Location).ConfigureAwait(false);
                string xml = Encoding.UTF8.GetString(data);
                // The token is checked only after the download finishes, so cancellation can take
                // up to the HTTP timeout to show.
                token.ThrowIfCancellationRequested();

                XmlDocument document = new XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities that the
                // description refers to.
                document.XmlResolver = null;
                document.LoadXml(xml);

                device.FriendlyName = GetElementText(document, "friendlyName");
                device.DeviceType = GetElementText(document, "deviceType");
                device.Manufacturer = GetElementText(document, "manufacturer");
                device.ModelName = GetElementText(document, "modelName");
                device.SatIpCap = GetElementText(document, "X_SATIPCAP");
                device.SatIpM3u = GetElementText(document, "X_SATIPM3U");

                // The description's UDN replaces the SSDP-derived key. Two replies that had
                // different keys can therefore end up with one key, and ApplyResults merges them.
                string udn = GetElementText(document, "UDN");
                if (!string.IsNullOrEmpty(udn))
                {
                    device.Udn = udn;
                    device.Key = udn;
                }

                string urlBase = GetElementText(document, "URLBase");
                // Without URLBase, a relative controlURL is resolved against the description's own
                // Location.
                if (string.IsNullOrEmpty(urlBase))
                    urlBase = response.Location;

                device.ControlUrl = FindContentDirectoryControlUrl(document, urlBase);
                // A device counts as SatIp if its search target, its deviceType, or a present
                // X_SATIPCAP element says so.
                device.IsSatIp = device.IsSatIp ||
                                 ContainsIgnoreCase(device.DeviceType, "SatIPServer") ||
                                 !string.IsNullOrEmpty(device.SatIpCap);
                // Being a DLNA media server needs both a MediaServer deviceType and a resolvable
                // ContentDirectory control URL.
                device.IsDlnaMediaServer = ContainsIgnoreCase(device.DeviceType, "MediaServer") &&
                                           !string.IsNullOrEmpty(device.ControlUrl);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                throw;
            }
            catch
            {
            }

            return device;
        }

        /// <summary>
        /// Merges one search's devices into the dictionary, removes devices older than DeviceTtl,
        /// and raises events after the lock is released.
        /// </summary>
        private void ApplyResults(List<UpnpDiscoveredDevice> found)
        {
            List<UpnpDiscoveredDevice> foundNow = new List<UpnpDiscoveredDevice>();
            List<UpnpDiscoveredDevice> lostNow = new List<UpnpDiscoveredDevice>();
            bool changed = false;

            lock (_sync)
            {
                foreach (UpnpDiscoveredDevice device in found)
                {
                    UpnpDiscoveredDevice existing;
                    if (_devices.TryGetValue(device.Key, out existing))
                    {
                        // The ?? merges keep earlier values when this round's description failed.
                        // The OR on the flags means once a device is marked DLNA or SatIp it stays
                        // marked.
                        existing.Udn = device.Udn ?? existing.Udn;
                        existing.Location = device.Location ?? existing.Location;
                        // SearchTarget, Server and MaxAgeSeconds are overwritten even with null or
                        // 0 from the latest reply.
                        existing.SearchTarget = device.SearchTarget;
                        existing.Server = device.Server;
                        existing.FriendlyName = device.FriendlyName ?? existing.FriendlyName;
                        existing.DeviceType = device.DeviceType ?? existing.DeviceType;
                        existing.Manufacturer = device.Manufacturer ?? existing.Manufacturer;
                        existing.ModelName = device.ModelName ?? existing.ModelName;
                        existing.ControlUrl = device.ControlUrl ?? existing.ControlUrl;
                        existing.IsDlnaMediaServer = device.IsDlnaMediaServer || existing.IsDlnaMediaServer;
                        existing.IsSatIp = device.IsSatIp || existing.IsSatIp;
                        existing.SatIpCap = device.SatIpCap ?? existing.SatIpCap;
                        existing.SatIpM3u = device.SatIpM3u ?? existing.SatIpM3u;
                        existing.MaxAgeSeconds = device.MaxAgeSeconds;
                        existing.LastSeenUtc = DateTime.UtcNow;
                    }
                    else
                    {
                        _devices.Add(device.Key, device);
                        foundNow.Add(device);
                    }

                    // This is set for every device in found, changed or not, so DevicesChanged
                    // fires after any search that got a reply.
                    changed = true;
                }

                // For example, with a 10-minute TTL, a device last seen 11 minutes ago is removed.
                // Devices merged just above have a fresh LastSeenUtc and survive.
                DateTime oldestAllowed = DateTime.UtcNow - DeviceTtl;
                // Keys are gathered first because removing entries while enumerating a Dictionary
                // throws.
                List<string> obsolete = new List<string>();
                foreach (KeyValuePair<string, UpnpDiscoveredDevice> item in _devices)
                {
                    if (item.Value.LastSeenUtc < oldestAllowed)
                        obsolete.Add(item.Key);
                }

                foreach (string key in obsolete)
                {
                    UpnpDiscoveredDevice lost = _devices[key];
                    _devices.Remove(key);
                    lostNow.Add(lost);
                    changed = true;
                }
            }

            // Found events are queued before lost events, and DevicesChanged comes last; none of
            // them runs while _sync is held.
            foreach (UpnpDiscoveredDevice device in foundNow)
                RaiseDeviceFound(device);

            foreach (UpnpDiscoveredDevice device in lostNow)
                RaiseDeviceLost(device);

            if (changed)
                RaiseDevicesChanged();
        }

        /// <summary>
        /// Returns the IPv4 addresses of interfaces that are up, skipping loopback and 169.254.x.x
        /// link-local addresses.
        /// </summary>
        private static List<IPAddress> GetLocalIPv4Addresses()
        {
            List<IPAddress> result = new List<IPAddress>();
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up)
                        continue;
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;

                    foreach (UnicastIPAddressInformation unicast in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                            continue;
                        if (IPAddress.IsLoopback(unicast.Address))
                            continue;
                        if (unicast.Address.ToString().StartsWith("169.254."))
                            continue;

                        result.Add(unicast.Address);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the first service in document order whose serviceType contains ContentDirectory
        /// and has a non-blank controlURL, including services of embedded devices.
        /// </summary>
        private static string FindContentDirectoryControlUrl(XmlDocument document, string baseUrl)
        {
            // local-name() matches elements whatever their XML namespace, so the UPnP device
            // namespace need not be registered.
            XmlNodeList services = document.SelectNodes("//*[local-name()='service']");
            if (services == null)
                return null;

            foreach (XmlNode service in services)
            {
                XmlNode serviceType = service.SelectSingleNode("./*[local-name()='serviceType']");
                if (serviceType == null || !ContainsIgnoreCase(serviceType.InnerText, "ContentDirectory"))
                    continue;

                XmlNode controlUrl = service.SelectSingleNode("./*[local-name()='controlURL']");
                if (controlUrl == null || string.IsNullOrWhiteSpace(controlUrl.InnerText))
                    continue;

                return ResolveUrl(baseUrl, controlUrl.InnerText.Trim());
            }

            return null;
        }

        private static string GetElementText(XmlDocument document, string localName)
        {
            // Returns the first element with this local name anywhere in the document, trimmed. In
            // descriptions with nested devices, whichever one appears first wins. The name is
            // spliced into the XPath, and callers here pass only fixed names.
            XmlNode node = document.SelectSingleNode("//*[local-name()='" + localName + "']");
            return node != null ? node.InnerText.Trim() : null;
        }

        private static string ResolveUrl(string baseUrl, string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;

            Uri absolute;
            if (Uri.TryCreate(url, UriKind.Absolute, out absolute))
                return absolute.AbsoluteUri;

            Uri resolved;
            if (Uri.TryCreate(new Uri(baseUrl), url, out resolved))
                return resolved.AbsoluteUri;

            return url;
        }

        private static bool ContainsIgnoreCase(string value, string part)
        {
            return !string.IsNullOrEmpty(value) && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void Raise(Action action)
        {
            SynchronizationContext context = _synchronizationContext;
            if (context != null)
                context.Post(delegate { action(); }, null);
            else
                action();
        }

        private void OnSearchStarted()
        {
            var handler = SearchStarted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnSearchCompleted()
        {
            var handler = SearchCompleted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void RaiseDeviceFound(UpnpDiscoveredDevice device)
        {
            Raise(delegate
            {
                var handler = DeviceFound;
                if (handler != null) handler(this, new UpnpDeviceEventArgs(device));
            });
        }

        private void RaiseDeviceLost(UpnpDiscoveredDevice device)
        {
            Raise(delegate
            {
                var handler = DeviceLost;
                if (handler != null) handler(this, new UpnpDeviceEventArgs(device));
            });
        }

        private void RaiseDevicesChanged()
        {
            // The snapshot is taken now, so handlers see the list as it stood when the event was
            // raised, even if a later search changes it first.
            IReadOnlyList<UpnpDiscoveredDevice> snapshot = Devices;
            Raise(delegate
            {
                var handler = DevicesChanged;
                if (handler != null) handler(this, new UpnpDevicesChangedEventArgs(snapshot));
            });
        }

        private void RaiseProgress(string stage, int completed, int total)
        {
            Raise(delegate
            {
                var handler = Progress;
                if (handler != null) handler(this, new UpnpDiscoveryProgressEventArgs(stage, completed, total));
            });
        }

        private void RaiseError(Exception exception)
        {
            Raise(delegate
            {
                var handler = Error;
                if (handler != null) handler(this, new UpnpDiscoveryErrorEventArgs(exception));
            });
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Holds the headers used from one SSDP reply; Parse returns null for anything without a
        /// status line or LOCATION header.
        /// </summary>
        private sealed class SsdpResponse
        {
            public string Location { get; private set; }
            public string Udn { get; private set; }
            public string SearchTarget { get; private set; }
            public string Server { get; private set; }
            public int MaxAgeSeconds { get; private set; }

            public static SsdpResponse Parse(string text)
            {
                if (string.IsNullOrWhiteSpace(text))
                    return null;

                // Both CRLF and bare LF line endings are accepted, and blank lines are dropped.
                string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length == 0)
                    return null;
                // Only the first line is checked, and it only needs to contain "HTTP/" anywhere.
                if (lines[0].IndexOf("HTTP/", StringComparison.OrdinalIgnoreCase) < 0)
                    return null;

                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 1; i < lines.Length; i++)
                {
                    int colon = lines[i].IndexOf(':');
                    if (colon <= 0)
                        continue;

                    string name = lines[i].Substring(0, colon).Trim();
                    string value = lines[i].Substring(colon + 1).Trim();
                    // When a header repeats, the first occurrence is kept.
                    if (name.Length > 0 && !headers.ContainsKey(name))
                        headers.Add(name, value);
                }

                string location;
                if (!headers.TryGetValue("LOCATION", out location))
                    return null;

                string usn;
                string st;
                string server;
                headers.TryGetValue("USN", out usn);
                headers.TryGetValue("ST", out st);
                headers.TryGetValue("SERVER", out server);

                int maxAge = 0;
                string cacheControl;
                if (headers.TryGetValue("CACHE-CONTROL", out cacheControl))
                    maxAge = ParseMaxAge(cacheControl);

                return new SsdpResponse
                {
                    Location = location,
                    Udn = NormalizeUsn(usn),
                    SearchTarget = st,
                    Server = server,
                    MaxAgeSeconds = maxAge
                };
            }

            /// <summary>
            /// "max-age=1800" gives 1800, and "max-age = 1800, public" also gives 1800 after
            /// trimming. A missing token or '=' gives 0.
            /// </summary>
            private static int ParseMaxAge(string cacheControl)
            {
                const string token = "max-age";
                int i = cacheControl.IndexOf(token, StringComparison.OrdinalIgnoreCase);
                if (i < 0)
                    return 0;

                int eq = cacheControl.IndexOf('=', i);
                if (eq < 0)
                    return 0;

                int comma = cacheControl.IndexOf(',', eq);
                string number = comma < 0
                    ? cacheControl.Substring(eq + 1)
                    : cacheControl.Substring(eq + 1, comma - eq - 1);

                int value;
                // A value that does not parse leaves value at 0.
                int.TryParse(number.Trim(), out value);
                return value;
            }

            /// <summary>
            /// Keeps the part before "::", so "uuid:ab12::urn:x:device:y:1" becomes "uuid:ab12". A
            /// blank USN becomes null, and Location is then used as the key.
            /// </summary>
            private static string NormalizeUsn(string usn)
            {
                if (string.IsNullOrWhiteSpace(usn))
                    return null;

                int separator = usn.IndexOf("::", StringComparison.Ordinal);
                if (separator >= 0)
                    return usn.Substring(0, separator).Trim();

                return usn.Trim();
            }
        }
    }
}
