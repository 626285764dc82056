/*
 * Defines the data passed around by UPnP device discovery: a device record that holds its
 * identity, location, description fields, DLNA media server and SAT>IP markers and last-seen time,
 * plus EventArgs wrappers for one device, the whole device list, an error and a progress step. The
 * record's setters are internal, so only code in this assembly fills it in, while event handlers
 * get read-only properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using SMBLibrary;

namespace VOD.VodSources.VodSources.VodDLNA
{
    /// <summary>
    /// Each property stays null, false or zero until the discovery code assigns it.
    /// </summary>
    public sealed class UpnpDiscoveredDevice
    {
        public string Key { get; internal set; }
        public string Udn { get; internal set; }
        public string Location { get; internal set; }
        public string SearchTarget { get; internal set; }
        public string Server { get; internal set; }
        public string FriendlyName { get; internal set; }
        public string DeviceType { get; internal set; }
        public string Manufacturer { get; internal set; }
        public string ModelName { get; internal set; }
        public string ControlUrl { get; internal set; }
        public bool IsDlnaMediaServer { get; internal set; }
        public bool IsSatIp { get; internal set; }
        public string SatIpCap { get; internal set; }
        public string SatIpM3u { get; internal set; }
        public int MaxAgeSeconds { get; internal set; }
        public DateTime LastSeenUtc { get; internal set; }

        /// <summary>
        /// Shows the friendly name when it is non-empty, otherwise the location, which may itself
        /// be null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(FriendlyName))
            {
                return FriendlyName;
            }
            return Location;
        }
    }

    public sealed class UpnpDeviceEventArgs : EventArgs
    {
        public UpnpDiscoveredDevice Device { get; private set; }

        public UpnpDeviceEventArgs(UpnpDiscoveredDevice device)
        {
            Device = device;
        }
    }

    public sealed class UpnpDevicesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the list reference exactly as passed to the constructor.
        /// </summary>
        public IReadOnlyList<UpnpDiscoveredDevice> Devices { get; private set; }

        public UpnpDevicesChangedEventArgs(IReadOnlyList<UpnpDiscoveredDevice> devices)
        {
            Devices = devices;
        }
    }

    public sealed class UpnpDiscoveryErrorEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public UpnpDiscoveryErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }

    public sealed class UpnpDiscoveryProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Stage, Completed and Total are stored as given, with no range check.
        /// </summary>
        public string Stage { get; private set; }
        public int Completed { get; private set; }
        public int Total { get; private set; }

        public UpnpDiscoveryProgressEventArgs(string stage, int completed, int total)
        {
            Stage = stage;
            Completed = completed;
            Total = total;
        }
    }
}
