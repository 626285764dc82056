using System;
using System.Collections.Generic;
using BaseTypes;

namespace ChannelListLib
{
	/// <summary>One entry read from a playlist file, before it becomes a channel of the base.</summary>
	public class BaseImportedChannel
	{
		public string Name = "";
		public string Url = "";
		public BaseImportedGroup Group;
		public string IconUrl;
		public bool IsAdult;
		public bool IsTV = true;
		public int ChannelNumber;
		public Ratio Ratio;
		public ECatchupType CatchupType;
		public TimeSpan ArchiveRecordTime;
		/// <summary>Further entries with the same name, kept as extra links of this channel.</summary>
		public List<BaseImportedChannel> SameNameList;

		public virtual Channel GetAsEngineChannel(int index, ChannelID chID, ConvertParams p)
		{
			var ch = new Channel(chID);
			ch.m_Caption = Name;
			ch.m_Url = Url;
			ch.m_TunerType = ETunerTypes.IPTV;
			ch.m_IndexInSourceList = (ushort)index;
			ch.m_ChannelNumber = ChannelNumber;
			ch.m_OrigenalChannelNumber = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, ChannelNumber));
			ch.m_Ratio = Ratio;
			ch.m_CatchupType = CatchupType;
			if (ArchiveRecordTime > TimeSpan.Zero) ch.ArchiveRecordTime = ArchiveRecordTime;
			if (!string.IsNullOrEmpty(IconUrl)) ch.m__LogoUrl = IconUrl;
			if (Group != null && !string.IsNullOrEmpty(Group.ID)) ch.m_Genre = Group.ID;
			if (IsAdult) ch.m_Flags |= EChFlags.AdultChannel;
			ch.m_ImportTime = p.ImportTime;
			return ch;
		}
	}
}
