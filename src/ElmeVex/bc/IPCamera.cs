/*
 * Builds new IP-camera channels and recognises them. NewChannel fills in fixed names, one audio
 * stream and a transponder value from the current time. It marks the device ID with the IP-camera
 * DLL ID, which IsIpCamera checks together with the NP_YouTube tuner type.
 */
using System;
using System.Linq;
using ElmeVex.ChList;
using ElmeVex.Providers;

namespace ElmeVex.bc
{
	public class IPCamera
	{
		public static BaseTypes.Channel NewChannel()
		{
			// The caption number is one more than the IP-camera channels already listed, so with
			// two present it reads "IP-Camera #3".
			var c = new BaseTypes.Channel
				        {
					        m_ID = {m_SID = 1, m_TransponderIDHi = 0, m_TransponderIDLow = (ulong) DateTime.Now.ToFileTime()},
					        m_Caption = string.Format("IP-Camera #{0}", ChannelList._m.m_Channels.Count(ch => IsIpCamera(ch.m_ID.m_DevID)) + 1),
					        m_NetworkName = "IP-Cameras",
					        m_ProviderName = "IP-Cameras",
					        m_Url = "",
					        m_LngStreams = new BaseTypes.ChannelLngStream[1],
					        m_VideoPID = 100,
							m_VideoFormat = BaseTypes.EVideoFormatType.VF_MP4,
					    };
			c.m_ID.m_DevID = VirtualDevID.g_BaseInternetTVDeviceID;
			c.m_ID.m_DevID.m_DllID = IPCameraDeviceDllID;

			c.m_LngStreams[0].m_StreamType = BaseTypes.EStreamTypes.ST_AUDIO;
			c.m_LngStreams[0].m_SubType = 3;
			c.m_LngStreams[0].m_Pid = 101;
			c.SetAudioIndex(0);
			return c;
		}

		public static bool IsIpCamera(BaseTypes.DeviceID id)
		{
			return id.m_Type == BaseTypes.ETunerTypes.NP_YouTube && id.m_DllID == IPCameraDeviceDllID;
		}

		public static ulong IPCameraDeviceDllID = 0x123456CA;
	}
}
