/*
 * Carries the parameters for switching playback to a channel: either a channel ID or a URL with a
 * caption, plus a child-channel mode. The Node constructor copies whichever of these fields
 * matches the node's type, and the other node types leave both at their defaults.
 */
using System;
using ChId = ProgDvbEngine.BaseTypes.ChannelID;
using ElmeVex.ChList;
using MinoBex;

namespace ElmeVex.Actions
{
	public class CSetChannelParams
	{
		public CSetChannelParams(Node n)
		{
			m_Node = n;
			m_Mode = ESetChildChannelMode.StopStartOnlyOnFirst;
			switch (n.Type)
			{
				case Node.EType.Channel:
					m_ChannelID = m_Node.Channel.m_ID;
					break;
				case Node.EType.Url:
					this.m_Url = m_Node.Url;
					this.m_Caption = m_Node.Text;
					break;
				case Node.EType.Youtube:
					this.m_Url = m_Node.YouTube.m_Url;
					this.m_Caption = m_Node.YouTube.m_Name;
					break;
			}
		}

		public CSetChannelParams(ChId id, ESetChildChannelMode Mode)
		{
			m_ChannelID = id;
			m_Mode = Mode;
		}

		public CSetChannelParams(ChId id)
		{
			m_ChannelID = id;
			m_Mode = ESetChildChannelMode.StopStartOnlyOnFirst;
		}

		public CSetChannelParams(string url, string caption, ESetChildChannelMode Mode)
		{
			this.m_Url = url;
			this.m_Caption = caption;
			m_Mode = Mode;
		}



		public ChId m_ChannelID;
		public string m_Url;
		public string m_Caption;
		public ESetChildChannelMode m_Mode;
		public Node m_Node;
		/// <summary>
		/// No constructor sets this field or m_SubChannelID, so they stay false and 0 unless a
		/// caller assigns them.
		/// </summary>
		public bool m_bNeedSelectTreeList;
		public byte m_SubChannelID;
	}
}
