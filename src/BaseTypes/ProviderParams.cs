using System;

namespace BaseTypes
{
#if DUPLICATE // built from BaseEngine.ProviderParams in src/BaseTypes/EpgEventAndProviderParams.cs, BaseEngine.TimeShiftStatus in src/BaseEngine/BaseEngine.cs
	public class ProviderParams
	{
		public struct DiseqDevice
		{
			public EDiseqTypes		m_Type;
			public int				m_PortOrPosition;
		}

		public ELnbTypes				m_LnbType;
		public Int32					m_LOF1;
		public Int32					m_LOF2;
		public Int32					m_Switch;
		public bool						m_Power;
		/// <summary>
		/// Angle times ten, e.g. 192 for 19.2 degrees.
		/// </summary>
		public UInt16					m_AngularPositionX10;
		public DiseqDevice[]			m_DiseqDevices;
		public DeviceID					m_DeviceID;
		public ETunerTypes				m_TunerType;
		public string					m_Login;
		public string					m_Password;

		public string					m_UserAgent;
		public int						m_BufferingInMs;
		public bool						m_bDynamicUrl;
		public bool						m_bOpenNextClipAfterFinish;
		public EBandwidthAlias			m_DefaultBandwith;

		public EIptvRtpMode				m_IptvRtpMode;

		public bool						m_bDisableSdtParser;
		public bool						m_bDisableEitParser;
		public bool						m_bDisableUseUrlForEmptyName;
		public bool						m_bEnableModules;
		public uint						m_NetInterface;

		public ProviderParams()
		{
			m_LnbType				= ELnbTypes.KuUniversal;
			m_Switch				= 0;
			// Zero for both oscillator frequencies until they are set.
			m_LOF1 = m_LOF2			= 0;
			m_Power					= false;
			m_AngularPositionX10	= 0;
			// Clone and GetDiseqPort index slots 0 and 1 directly, so this array must keep exactly
			// two entries.
			m_DiseqDevices			= new DiseqDevice[2];
			
			for(int i = 0; i < 2; i++)
				m_DiseqDevices[i].m_Type = EDiseqTypes.DT_NONE;
			m_BufferingInMs = 0;
			m_bDynamicUrl = false;
			m_bOpenNextClipAfterFinish = false;
			m_bDisableEitParser = false;
			m_bDisableSdtParser = false;
			m_bDisableUseUrlForEmptyName = false;
			m_bEnableModules = false;
			m_DefaultBandwith = EBandwidthAlias.Unknown;
			m_IptvRtpMode = EIptvRtpMode.Disabled;
			m_TunerType = ETunerTypes.UNKNOW;
			m_UserAgent = String.Empty;
			m_Login = String.Empty;
			m_Password = String.Empty;
		}

		/// <summary>
		/// Copy of the settings: DiseqDevice is a struct, so both array slots are copied by value
		/// and the clone's array is its own; m_DeviceID is copied through its All member.
		/// </summary>
		public ProviderParams Clone()
		{
			ProviderParams params2 = new ProviderParams();
			params2.m_LnbType = m_LnbType;
			params2.m_LOF1 = m_LOF1;
			params2.m_LOF2 = m_LOF2;
			params2.m_Switch = m_Switch;
			params2.m_Power = m_Power;
			params2.m_AngularPositionX10 = m_AngularPositionX10;
			params2.m_DiseqDevices[0] = this.m_DiseqDevices[0];
			params2.m_DiseqDevices[1] = this.m_DiseqDevices[1];
			params2.m_DeviceID.All = m_DeviceID.All;
			params2.m_TunerType = m_TunerType;
			params2.m_Login = m_Login;
			params2.m_Password = m_Password;
			params2.m_UserAgent = m_UserAgent;
			params2.m_BufferingInMs = m_BufferingInMs;
			params2.m_bDynamicUrl = m_bDynamicUrl;
			params2.m_bOpenNextClipAfterFinish = m_bOpenNextClipAfterFinish;
			params2.m_DefaultBandwith = m_DefaultBandwith;
			params2.m_IptvRtpMode = m_IptvRtpMode;
			params2.m_bDisableSdtParser = m_bDisableSdtParser;
			params2.m_bDisableEitParser = m_bDisableEitParser;
			params2.m_bDisableUseUrlForEmptyName = m_bDisableUseUrlForEmptyName;
			params2.m_bEnableModules = m_bEnableModules;
			params2.m_NetInterface = m_NetInterface;
			return params2;
		}

		/// <summary>
		/// Returns the port of the first device, in array order, whose type is a multiswitch, 22
		/// kHz or 1.0/1.1 switch type; other types are passed over, and 0 is returned when none
		/// match.
		/// </summary>
		public byte GetDiseqPort()
		{
			for (int i = 0; i < 2; i++)
			{
				EDiseqTypes type = m_DiseqDevices[i].m_Type;

				if (type == EDiseqTypes.DT_MutltiSwitch ||
					 type == EDiseqTypes.DT_22KHZ ||
					 type == EDiseqTypes.DT_10 ||
					 type == EDiseqTypes.DT_11
					)
					return (byte)m_DiseqDevices[i].m_PortOrPosition;
			}
			return 0;
		}
	}
#endif

#if DUPLICATE // built from BaseEngine.ProviderParams in src/BaseTypes/EpgEventAndProviderParams.cs, BaseEngine.TimeShiftStatus in src/BaseEngine/BaseEngine.cs
	public class TimeShiftStatus
	{
		public DateTime			m_UtcRecordTime;
		public DateTime			m_UtcBeginTime;
		public DateTime			m_UtcEndTime;
		public DateTime			m_UtcViewTime;
		public DateTime			m_UtcStartRecordTime;
		public float			m_BufferUsedPercent;
		public DateTime			m_UtcEngineStartTime;
		public DateTime			m_UtcProviderStartTime;
		public EPlaybackType	m_Type;
		public Int32			m_Generation;

		/// <summary>
		/// The flag is not read; every DateTime starts at MinValue except the engine and provider
		/// start times, which keep the default value.
		/// </summary>
		public TimeShiftStatus(bool reset)
		{
			m_UtcRecordTime			= DateTime.MinValue;
			m_UtcBeginTime			= DateTime.MinValue;
			m_UtcEndTime			= DateTime.MinValue;
			m_UtcViewTime			= DateTime.MinValue;
			m_UtcStartRecordTime	= DateTime.MinValue;
			m_BufferUsedPercent		= 0;
			m_Type					= EPlaybackType.PT_Channel;
			m_Generation			= 0;
		}
	}
#endif

#if DUPLICATE // built from src/BaseEngine/BlindScannerParamsStoreIntImplement.cs
	public class BlindScannerStepParams
	{
		public ProviderParams	m_DiseqTreeItem;
		public Int32			m_Frequency;
		public bool				m_IsVerticalPolarisation;
		public Int32			m_MinSymbolRate;
		public Int32			m_Step;

		public Int32			m_ResultFrequency;
		/// <summary>
		/// Result of one scan step; m_ResultNextFrequency is kept next to the frequency that was
		/// found.
		/// </summary>
		public Int32			m_ResultNextFrequency;
		public Int32			m_ResultSymbolRate;

		public EModulationValues m_ResultModulation;
		public EFecValues		m_ResultFEC;
		public ERollOffValues	m_ResultRollOff;
		public EPilotValues		m_ResultPilot;
	}
#endif
}
