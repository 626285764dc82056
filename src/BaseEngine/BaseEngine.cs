/** \file
* Contains all data and classes that BaseEngine uses.
*/

using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BaseEngine
{
    /// <summary>
    /// Class holds proxy settings.
    /// </summary>
    public class ProxyParams
	{
		/// <summary>
		/// Host, port and credentials are only meaningful while this is true; the same holds for
		/// Login and Password with m_bAuthenticationEnabled.
		/// </summary>
		public bool m_bEnabled;
		public string m_Host;
		public int m_Port;
		public bool m_bAuthenticationEnabled;
		public string m_Login;
		public string m_Password;
	}
}

namespace BaseEngine
{
    /// <summary>
    /// Class holds time shift status for given graph.
    /// </summary>
	public class TimeShiftStatus
	{
		/// <summary> time shifting buffer limits </summary>
		public System.DateTime m_UtcBeginTime;
		/// <summary>
		/// MinValue marks a time that has not been set; the constructor starts all these buffer
		/// times that way.
		/// </summary>
		public System.DateTime m_UtcEndTime;
		public System.DateTime m_UtcViewTime;
		public System.DateTime m_UtcRecordTime;
		public System.DateTime m_UtcStartRecordTime;
		/// <summary> the percent of the buffer currently filed with data</summary>
		public float m_BufferUsedPercent;

		/** \brief The time when the BDA engine has been started.
		 *
		 *   \see m_UtcProviderStartTime
		 */
		public System.DateTime m_UtcEngineStartTime;
	
		/** \brief The time when the current tunner has been selected.
		 *
		 *   \see m_UtcEngineStartTime
		 */
		public System.DateTime m_UtcProviderStartTime;

		/// <summary>
		/// Starts as PT_Channel, and m_Generation starts at 0.
		/// </summary>
		public EPlaybackType m_Type;
		public int m_Generation;

		/// <summary>
		/// The reset argument is not read; every instance starts from the same defaults. It is
		/// marshalled as a one-byte bool.
		/// </summary>
		public TimeShiftStatus([MarshalAs(UnmanagedType.U1)] bool reset)
		{
			m_UtcRecordTime			= System.DateTime.MinValue;
			m_UtcBeginTime			= System.DateTime.MinValue;
			m_UtcEndTime			= System.DateTime.MinValue;
			m_UtcViewTime			= System.DateTime.MinValue;
			m_UtcStartRecordTime	= System.DateTime.MinValue;
			m_BufferUsedPercent			= 0;
			m_Type						= EPlaybackType.PT_Channel;
			m_Generation			= 0;
		}
	}

	/// <summary>
    /// Class holds url of tuner that support multiplexed streams like DTS-HD.
    /// </summary>
    public class AdditionStreamUrl 
    {
        /// <summary> internal ID </summary>
		public ushort m_ID;
        /// <summary> m_Caption it is empty if current sub channel isn't customisable </summary>
        public string m_Caption;
        /// <summary> url of the sunchannel </summary>
		public string m_Url;

        /// <summary> Playback in this configuration is supported </summary>
        public bool m_IsSupportedForPlayback;

        /// <summary> Record in this configuration is supported </summary>
        public bool m_IsRecordPossible;

        /// <summary> Download in this configuration is supported </summary>
        public bool m_IsDownloadPossible;

        /// <summary> we know that current sub channel use 3D format </summary>
        public bool m_Is3D;

        /// <summary> the sub channel is a radio stream </summary>
        public bool m_IsRadio;

        /// <summary> Tuner can say what suchannel is default and we want use this. </summary>
        public bool m_bIsDefault;


        /// <summary> Currently used bitrate </summary>
        public int m_BitrateBPS;

        /// <summary> Currently used VideoWidth </summary>
        public int m_VideoWidth;

        /// <summary> Currently used VideoHeight </summary>
        public int m_VideoHeight;

        /// <summary> Enumerator of VideoWidth, VideoHeight, audio track count, LAV cache time estimation </summary>
        public BaseTypes.EBandwidthAlias m_BandwidthAlias;

        /// <summary> What container format is for given stream</summary>
        public string m_TransportFormat;

        /// <summary> suffix for record file, i.e. DLNA </summary>
        public string m_RecordExt;


		// Constructing to tree - NET tuner only && filling M3U list only
		// The root (owner) level is -1  implicitly.
		// If you don't fill the M3U list, keep this null
		// Not root items don't use the following fields:
		// 1) m_Url.
		// 2) m_IsSupportedForPlayback. This field must be  set for last item only
		// 3) m_AudioTrack
		// 4) AdditionalUrl. 
		//
		// if you don't use the tree, desirable fill preceding chars of the name caption by spaces
		/// <summary> the desendanat level, NET tuner && M3U only</summary>
		public int m_Level;

		/// <summary> type of sub link, NET tuner && M3U only</summary>
		public EAdditionStreamUrlType m_LinkType;

		/// <summary> list of subchannel descendants, NET tuner && M3U only</summary>
		public List<AdditionStreamUrl> m_Childs;

        /// <summary> the ownrer (parent) object. NULL is the root item, NET tuner && M3U only </summary>
        public AdditionStreamUrl m_Owner;

        /// <summary> store additional gui link (i.e. Bounded array organisation of GUI items). Not use Plugin. </summary>
		public int m_GuiTag;

		// url of additional links, NET tuner && M3U only
		// i.e. for PLS it is url of file
		// EXTIMF: url of the image
		// EXTVLCOPT: the string that will passed to libVLC
		// EXTADDURL: the additional url
		public BaseTypes.AdditionLink m_AdditionLink;
	}

}
