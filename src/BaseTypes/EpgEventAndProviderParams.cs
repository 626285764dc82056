/** \file
* Contains base types that used by BaseEngine.
*/

using BaseTypes;
using BaseEngine;

namespace BaseTypes
{
    /// <summary>
    /// Class holds params for new EPG event procedure
    /// </summary>
	public class NewEpgEventParams
	{
        /// <summary>
        /// ChannelID for this event
        /// </summary>
		public ChannelID ChannelID;
        /// <summary>
        /// Section TableID
        /// </summary>
        public int TID;
        /// <summary>
        /// NetworkID or SourceID. See FromEIT
        /// </summary>
		public int NID_SourceID;
        /// <summary>
        /// If true, the event was found in EIT and SourceID relate to Network.
        /// If false, the event was found in EIT_PF and SourceID  relate to ATSC terrestrial SourceID. 
        /// </summary>
		public bool FromEIT;
        /// <summary>
        /// True when the event is a status text of the channel (ChannelID names it fully), not a telecast.
        /// </summary>
		public bool m_bIsStateText;
    };
}

namespace BaseEngine
{
    /// <summary>
    /// Class holds params for creating provider.
    /// </summary>
	public class ProviderParams
	{
		/// <summary>
		/// Value type, so copying an element copies both fields; Clone relies on this to give the
		/// copy its own devices.
		/// </summary>
		public struct DiseqDevice
		{
			public EDiseqTypes m_Type;
			public int m_PortOrPosition;			
		};

		// Sat. params
		public ELnbTypes m_LnbType;
		public int m_LOF1;
		public int m_LOF2;
		public int m_Switch;

		public bool m_Power;
		public ushort m_AngularPositionX10;
		public DiseqDevice[] m_DiseqDevices;
		public DeviceID m_DeviceID;
		public ETunerTypes m_TunerType;

		// special for NET and IPTV
		public string m_Login;
		public string m_Password;
		public string m_UserAgent;
		public int m_BufferingInMs;
		public bool m_bDynamicUrl;
		public bool m_bOpenNextClipAfterFinish;
		public EBandwidthAlias m_DefaultBandwith;
		public EIptvRtpMode m_IptvRtpMode;
        public bool m_bDisableSdtParser;        // disable SDT/BAT section parser

        // Action, if DVB broadcaster don't transmit event name and short description (empty name).
        public EDvbEpgParseMode m_DvbEpgParseMode;

        // skip the field "url" from playlists (NET tuner)
        public bool m_bDisableUseUrlForEmptyName;

        // true, if NET tuner support scan plugins
        public bool m_bEnableModules;

        // true, if alternative PSI:SDT mode is enabled
        public bool m_bSlowScanMode;

        // try to use provider that supports raw TS format or try not raw TS
        public bool m_bNotRawTS;

        // netaddres of adapter to use for the network connectivity
        public uint m_NetInterface;

        /// <summary> the adapter by its IPv4 address (network byte order; Any is 0) </summary>
        public void SetNetworkIDFromNetInterfaceIP(System.Net.IPAddress ip) { m_NetInterface = NetInterfaceOf(ip); }
        public bool IsSameNetworkIDFromNetInterfaceIP(System.Net.IPAddress ip) { return m_NetInterface == NetInterfaceOf(ip); }
        static uint NetInterfaceOf(System.Net.IPAddress ip) { return System.BitConverter.ToUInt32(ip.GetAddressBytes(), 0); }

        /// <summary>
        /// Leaves m_LnbType as KuUniversal, the two DiSEqC slots as DT_NONE and the strings empty
        /// rather than null; m_NetInterface and m_DeviceID keep their zero defaults.
        /// </summary>
        public ProviderParams()
		{
			m_LnbType = ELnbTypes.KuUniversal;

			m_Switch = 0;
			m_LOF2 = 0;
			m_LOF1 = 0;

			m_Power			= false;
			m_AngularPositionX10	= 0;
			
			// Exactly two device slots; Clone and GetDiseqPort index 0 and 1 directly and expect
			// this length.
			m_DiseqDevices			= new DiseqDevice[2];
			for (var i = 0; i < 2; ++i)
			{
				m_DiseqDevices[i].m_Type = EDiseqTypes.DT_NONE;
			}

			m_BufferingInMs			= 0;
			m_bDynamicUrl			= false;
			m_bOpenNextClipAfterFinish = false;
			m_DvbEpgParseMode		= EDvbEpgParseMode.Disabled;
            m_bDisableSdtParser     = false;
			m_bNotRawTS			 = false;
            m_bDisableUseUrlForEmptyName = false;
            m_bEnableModules        = false;
			m_bSlowScanMode		= false;

			m_DefaultBandwith = EBandwidthAlias.Unknown;
			m_IptvRtpMode = EIptvRtpMode.Disabled;
			m_TunerType				= ETunerTypes.UNKNOW;
			m_UserAgent	  = string.Empty;
			m_Login			= string.Empty;
			m_Password		= string.Empty;
		}

		/// <summary>
		/// Member-wise copy; strings are shared references, which is harmless since strings are
		/// immutable.
		/// </summary>
		public ProviderParams Clone()
		{
			var pClone = new ProviderParams();
			
			pClone.m_LnbType			= m_LnbType;
			pClone.m_LOF1				= m_LOF1;
			pClone.m_LOF2				= m_LOF2;
			pClone.m_Switch				= m_Switch;
			pClone.m_Power				= m_Power;
			pClone.m_AngularPositionX10	= m_AngularPositionX10;
			// Copies elements into the clone's own array instead of sharing the array, so later
			// edits to one object's devices do not reach the other.
			pClone.m_DiseqDevices[0]  = m_DiseqDevices[0];
			pClone.m_DiseqDevices[1] = m_DiseqDevices[1];
			// Copies through the All member rather than assigning the DeviceID itself.
			pClone.m_DeviceID.All		= m_DeviceID.All;
			pClone.m_TunerType			= m_TunerType;
			pClone.m_Login				= m_Login;
			pClone.m_Password			= m_Password;
			pClone.m_UserAgent			= m_UserAgent;
			pClone.m_BufferingInMs		= m_BufferingInMs;
			pClone.m_bDynamicUrl		= m_bDynamicUrl;
			pClone.m_bOpenNextClipAfterFinish = m_bOpenNextClipAfterFinish;
			pClone.m_DefaultBandwith	= m_DefaultBandwith;
			pClone.m_IptvRtpMode		= m_IptvRtpMode;
			pClone.m_bNotRawTS = m_bNotRawTS;
            pClone.m_bDisableSdtParser  = m_bDisableSdtParser;
            pClone.m_DvbEpgParseMode    = m_DvbEpgParseMode;
            pClone.m_bDisableUseUrlForEmptyName = m_bDisableUseUrlForEmptyName;
            pClone.m_bEnableModules     = m_bEnableModules;
            pClone.m_NetInterface       = m_NetInterface;
			
			return pClone;
		}

        /// <summary>
        /// returns diseq port for DT_10, DT_11,  DT_22KHZ and DT_MutltiSwitch devices
        /// and returns 0 otherways.
        /// </summary>
		public byte GetDiseqPort()
		{
			// The first slot with a port-type device wins; slot 0 is checked before slot 1.
			for (var i = 0; i < 2; ++i)
			{
				switch (m_DiseqDevices[i].m_Type)
				{
					case EDiseqTypes.DT_10:
					case EDiseqTypes.DT_11:
					case EDiseqTypes.DT_22KHZ:
					case EDiseqTypes.DT_MutltiSwitch:
						// Narrowing cast keeps only the low 8 bits, so a port of 256 comes back as
						// 0.
						return (byte)m_DiseqDevices[i].m_PortOrPosition;
				}
			}
			// Also returned when both slots are DT_NONE or hold other device kinds, so 0 cannot be
			// told apart from a real port 0.
			return 0;
		}
	}
}
