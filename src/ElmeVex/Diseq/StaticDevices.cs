/*
 * Tracks which tuner kinds appear in a supplied device list and whether the Internet TV and IPTV
 * modules are switched on in an INI configuration. RefreshDeviceList rebuilds the remembered
 * Internet TV and IPTV device IDs and a flag summary. The Enabled properties read and write the
 * INI switches and keep the matching flag in step. The shared instance _m holds this state, and
 * the INI file is opened lazily on the first use of Config.
 */
using System;
using System.Collections.Generic;
using MeldaTraEngine;
using BaseTypes;
using IniFiles;

namespace ElmeVex.Diseq
{
    public class StaticDevices
    {
        public static StaticDevices _m = new StaticDevices();

        [Flags]
        public enum EDevicesStateFlags
        {
            /// <summary>
            /// All bits are set here, so a bitwise test cannot detect this value; the presence
            /// queries compare against it explicitly before masking.
            /// </summary>
            Unknow = -1,
            None = 0,
            InternetTV = 1,
            IPTV       = 2,
            Other      = 4
        }
        private CIniFile m_Config = null;
        public StaticDevices()
        {
        }
        public DeviceID m_InternetTvDevice = new DeviceID();
        public DeviceID m_IPTVDevice       = new DeviceID();
        public EDevicesStateFlags m_DevicesState = EDevicesStateFlags.Unknow;

        public void RefreshDeviceList(List<CDeviceInfo> devices)
        {
            // Both IDs and the state are reset so that devices missing from this list do not
            // linger from an earlier call, and the state becomes None instead of Unknow, so the
            // queries start answering.
            m_InternetTvDevice = new DeviceID();
            m_IPTVDevice       = new DeviceID();
            m_DevicesState     = EDevicesStateFlags.None;
            foreach (CDeviceInfo d in devices)
            {
                // If several devices share a type, the last one in the list is the one remembered;
                // every other type only sets Other.
                switch (d.m_ID.m_Type)
                {
                    case ETunerTypes.Iptv:
                        // This must come before the EnabledIPTV check, because that getter returns
                        // false unless m_IPTVDevice already has the Iptv type.
                        m_IPTVDevice = d.m_ID;
                        if (EnabledIPTV)
                            m_DevicesState |= EDevicesStateFlags.IPTV;
                        break;
                    case ETunerTypes.Inet:
                        // Unlike IPTV, the InternetTV flag is set whether or not the
                        // EnableOnlineTV switch is on.
                        m_DevicesState |= EDevicesStateFlags.InternetTV;
                        m_InternetTvDevice = d.m_ID;
                        break;
                    default:
                        m_DevicesState |= EDevicesStateFlags.Other;
                        break;
                }
            }
        }
        public static bool IsDeviceAlwaysEnabled(DeviceID id)
        {
            return id.m_Type == ETunerTypes.Inet || id.m_Type == ETunerTypes.Iptv;
        }
        public IniFiles.CIniFile Config
        {
            get
            {
                if (m_Config == null)
                {
                    m_Config = new CIniFile(CMyOptions.GetConfigName());
                }
                return m_Config;
            }
        }
        public  bool EnabledInternetTV
        {
            get
            {
                // Both the INI switch and a remembered Inet device are needed, so this returns
                // false until RefreshDeviceList has found one.
                return (Config.ReadBool("Modules", "EnableOnlineTV", false)
                        && m_InternetTvDevice.m_Type == ETunerTypes.Inet);

            }
            set
            {
                Config.WriteBool("Modules", "EnableOnlineTV", value);
                // The flag changes even with no device present, so setting true can make
                // IsIternetTvPressent report true while this getter still returns false.
                if (value)
                    m_DevicesState |= EDevicesStateFlags.InternetTV;
                else
                    m_DevicesState &= ~EDevicesStateFlags.InternetTV;
            }
        }
        public bool EnabledIPTV
        {
            get
            {
                if (m_IPTVDevice.m_Type != ETunerTypes.Iptv) return false;
                return Config.ReadBool("Modules", "EnableIPTV", false);
            }
            set
            {
                Config.WriteBool("Modules", "EnableIPTV", value);
                if (value)
                    m_DevicesState |= EDevicesStateFlags.IPTV;
                else
                    m_DevicesState &= ~EDevicesStateFlags.IPTV;
            }

        }
        public bool IsInternetTvMode
        {
            // True when no flag or only InternetTV is set: None (0) gives true, while
            // InternetTV|Other (5) leaves 4 after masking and gives false.
            get { return m_DevicesState != EDevicesStateFlags.Unknow &&
                        (m_DevicesState & ~EDevicesStateFlags.InternetTV) == 0; }
        }
        public bool IsIternetTvPressent
        {
            get 
            { 
                return m_DevicesState != EDevicesStateFlags.Unknow &&
                        (m_DevicesState & EDevicesStateFlags.InternetTV) != 0;
            }
        }
    }
}
