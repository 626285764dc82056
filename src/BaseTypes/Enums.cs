using System;

namespace BaseTypes
{
#if DUPLICATE // built from 006_BaseTypes
	[Flags]
	public enum EUserChangedFlags
	{
		NoFlags = 0,
		Audio = 0x00000001,
		Subtitles = 0x00000002,
		Caption = 0x00000004,
		Video3D = 0x00000010,
		/// <summary>
		/// Number takes bit 0x08 and Video3D 0x10, so the order of declaration does not follow the
		/// bit order.
		/// </summary>
		Number = 0x00000008,
		/// <summary>
		/// A two-bit field (0x20|0x40) holding the logo source, not a single flag.
		/// </summary>
		LogoSourceMask = 0x00000060,
		/// <summary>
		/// A two-bit field (0x80|0x100) holding the EPG alias source.
		/// </summary>
		EpgAliasSourceMask = 0x00000180,
		EpgShift = 0x00000200,
		/// <summary>
		/// All covers the low 16 bits, which includes both source fields.
		/// </summary>
		All = 0x0000FFFF,
		/// <summary>
		/// Default equals NoFlags.
		/// </summary>
		Default = 0x00000000
	};
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum E3DFormat { m2D = 0, m3D_LR, m3D_RL, None = 255 };
#endif

	public enum EAudioSubTypes {	Unknown = 0,
									MPEG = 1,
									AC3_Unknow = 2,
									AAC_Unknow = 3,
									WMA = 4,
									Vorbis = 5,
									MP3 = 6,
									WMA9Voice = 7,
									FLV = 8,
									AAC_ADTS = 9,
									AC3_Plus = 12,
									AAC_RAW = 13,
									PCM = 14,
									ADPCM = 15,
									NELLParameterRate = 16,
									AAC_Plus = 17,
									AAC_LATM = 10,
									AES3 = 11
	 };

	public enum ESubtitleSubTypes {	Unknown = 0, Teletext=1, Bitmap=2, ClosedCaptioning=3, Arib=4 };
#if DUPLICATE // built from 006_BaseTypes
	[Flags]
	public enum EChFlags
	{
		NoFlags					 = 0x00000000,
		Scrambled                = 0x00000001,
		LostedExtFieldsInEngine  = 0x00000002,
		IsDynamicEpg             = 0x00000004,
		AdultChannel             = 0x00000010,
		LoginPassword            = 0x00000020,
		Favorite                 = 0x00000040,
		WebChannel               = 0x00000080,

		/// <summary>
		/// Mask 0x50 picks out AdultChannel and Favorite as the flags the user sets by hand.
		/// </summary>
		ManualFlagsMask          = 0x00000050
	};
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EChangesSourceType
	{
		None = 0,
		Automatic = 1,
		/// <summary>
		/// Guide shares value 1 with Automatic, so the two cannot be told apart at runtime.
		/// </summary>
		Guide = 1,
		ChannelList = 2,
		Manual = 3,
	}
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum ELnbTypes { KuUniversal, KuCircular, CBand, StackedCBand }
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EDiseqTypes { DT_NONE = 0, DT_TONE_BUST, DT_10, DT_22KHZ, DT_11, DT_MutltiSwitch = 5, DT_Positioner = 16 }
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EDvbEpgParseMode { Disabled = 0, Enabled, Auto };
#endif
	public enum ECatchupType { None = 0, Default, Shift, Flussonic, Flussonic_TS, Planeta_tc, TIMESHIFT_TOKEN, CLUBTV, XTREAMCODES, DefaultAppend }

#if DUPLICATE // built from 006_BaseTypes
	public enum ETunerTypes { TUNER_ERROR = 0, UNKNOW = 1, DVB_S = 2, DVB_C = 3, DVB_T = 4, IPTV = 5, MPEG2 = 6, ATSC = 7, AnalogTV = 8, OnlineTV = 9, ISDB_T = 10  };
#endif

#if DUPLICATE // built from 006_BaseTypes
	/// <summary>
	/// Values jump at mQPSK (20), m8VSB (23) and m16APSK (29), so the members do not form one
	/// continuous range.
	/// </summary>
	public enum EModulationValues { NotDefined, m32QAM, m64QAM, m128QAM, m256QAM, m16QAM, mQPSK = 20, mBPSK, mOQPSK, m8VSB = 23, m16VSB, m16APSK = 29, m32APSK, mNBC_QPSK, mNBC_8PSK };
#endif
#if DUPLICATE // built from 006_BaseTypes
	public enum EFecValues { FEC_AUTO = 0, FEC_1_2, FEC_2_3, FEC_3_4, FEC_3_5, FEC_4_5, FEC_5_6, FEC_5_11, FEC_7_8, FEC_8_9, FEC_9_10, FEC_1_4, FEC_1_3, FEC_2_5 };
#endif
#if DUPLICATE // built from 006_BaseTypes
	public enum ERollOffValues {NotDefined, r20, r25, r35};
#endif
#if DUPLICATE // built from 006_BaseTypes
	public enum EPilotValues { NotDefined = 0, Off, On };
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EChannelType { Tv, Radio, Other };
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EImageIndex { Node = 0, VideoFree, VideoScrambled, RadioFree, RadioScrambled, OtherFree, OtherScrambled };
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum ELetterBox { LBM_NONE, LBM_4_3, LBM_16_9, LBM_16_10, LBM_SuperZoom, LBM_AutoCut };
#endif

	public enum EBandwidthAlias { Unknown = 0, Small = 1, Medium = 5, HD720 = 10, HD1080 = 11 }

#if DUPLICATE // built from 006_BaseTypes
	public enum EPhysycalLayerScramblingType { Root = 0, Gold = 1, Combo = 2 }
#endif

#if DUPLICATE // built from 006_BaseTypes
	public interface ISyncController
	{
		void SyncController_BeginInvoke(Delegate method, object[] args);
		void SyncController_Invoke(Delegate method, object[] args);
		object SyncController_Invoke2(Delegate method, object[] args);
	}
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EIptvRtpMode { Disabled = 0, Auto, Enabled };
#endif

#if DUPLICATE // built from 006_BaseTypes
	public enum EOttIdType { Channel = 0, Film, File };
#endif
}
