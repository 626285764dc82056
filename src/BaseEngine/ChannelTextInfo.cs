/*
 * Carries text and stream details for one channel as public fields; the graph ID starts invalid
 * and the channel null until a caller sets them.
 */
using System;
using System.Runtime.InteropServices;

using BaseTypes;

namespace BaseEngine
{
	public class ChannelTextInfo
	{
		public string m_Name;
		public string m_Genre;
		public string m_WebSite;
		public string m_Description;

		public int m_BitrateBPS;
		public bool m_bAudioPresent;
		public bool m_bVideoPresent;
		public bool m_bFirstMarkOnChannel;
		public bool m_bTimeShiftOverNetModule;
		
		public long m_ContentSize = 0;
		public TimeSpan m_ContentDuration = TimeSpan.Zero;

		public bool m_bIsHtmlLink = false;
		public bool m_bNotHttpRedirect = false;
		public bool m_bIsTsTransport = false;

		public GraphID m_GraphID = GraphID.Invalid();
		public Channel m_Channel = null;

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsClip()
		{
			// A nonzero size or duration marks a clip; both zero means a live channel.
			return (m_ContentSize != 0) || (m_ContentDuration != TimeSpan.Zero);
		}
	};
}
