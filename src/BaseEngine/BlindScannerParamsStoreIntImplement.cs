using System.Runtime.InteropServices;

using BaseTypes;

namespace BaseEngine
{
#if DUPLICATE // built from 006_BaseTypes
	/// <summary>
	/// Unnumbered members continue from PT_Clip: PT_ClipOverNetModule is 3 and
	/// PT_ChannelWithoutTimeShift is 4.
	/// </summary>
	public enum EPlaybackType { PT_File=1, PT_Channel=0, PT_Clip=2, PT_ClipOverNetModule, PT_ChannelWithoutTimeShift };
#endif

	/// <summary>
	/// Normal starts at 0 after None = -1, value 4 is skipped, and Background2 and
	/// ApplyDynamicUrlValue follow AddBlankGraph as 6 and 7.
	/// </summary>
	public enum ESetChildChannelMode { None = -1, Normal, OnlyTestForChild, Child, BackgroundRecord, AddBlankGraph = 5, Background2, ApplyDynamicUrlValue }

#if DUPLICATE // built from 006_BaseTypes
	public enum ERecordResult { AccessError = -2, Error = -1, OK = 0 }
#endif


	public class BlindScannerStepParams
	{
		public ProviderParams m_DiseqTreeItem = null;

		public int m_Frequency = 0;
		public bool m_IsVerticalPolarisation = false;
		public int m_MinSymbolRate = 0;

		/// <summary>
		/// The m_Result fields hold what the step found; m_ResultNextFrequency gives the frequency
		/// where the following step starts.
		/// </summary>
		public int m_Step;

		public int m_ResultFrequency;
		public int m_ResultNextFrequency;
		public int m_ResultSymbolRate; 
		public BaseTypes.EModulationValues m_ResultModulation;
		public EFecValues m_ResultFEC;
		public ERollOffValues m_ResultRollOff;
		public BaseTypes.EPilotValues m_ResultPilot;
	};

	public interface IAudioProcessorParams
	{
		void ApParams_SetBands(int master, int[] bands);
		void ApParams_SetSettings([MarshalAs(UnmanagedType.U1)]bool enabled, [MarshalAs(UnmanagedType.U1)] bool agcEnabled, int agcPeriudMS, [MarshalAs(UnmanagedType.U1)] bool agcFirstPeriud);
	}
}
