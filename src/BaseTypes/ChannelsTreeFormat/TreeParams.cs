/*
 * Holds the settings for one channel tree (file, caption, grouping, sorting, numbering, included
 * channel kinds, bitrate range, provider IDs), with a constructor that copies another instance
 * field by field.
 */
using System;

namespace BaseTypes.ChannelsTreeFormat
{
	public class TreeParams
	{
		public String m_FileName;
		public String m_Caption;
		
		public EGroupType m_GroupType;
		public ESortType m_SortType;
		public bool m_bIsPossibleChannelsInRootInGroupMode;

		public EChannelNumberMode m_ChannelNumberMode;
		public bool m_bLocalNumber;
		public bool m_bCompactStyle;
		
		public bool m_bTV;
		public bool m_bRadio;
		public bool m_bOther;

        public int m_MaxBitrate;
        public int m_MinBitrate;

		public ShortProviderID[] m_ShortProviderIDs;
		
		/// <summary>
		/// Leaves every field at its default: null strings and array, false flags, zero bitrates
		/// and zero-valued enums.
		/// </summary>
		public TreeParams()
		{
		}

		public TreeParams(TreeParams c)
		{
			m_FileName = c.m_FileName;
			m_Caption = c.m_Caption;

			m_GroupType = c.m_GroupType;
			m_SortType = c.m_SortType;
			m_bIsPossibleChannelsInRootInGroupMode = c.m_bIsPossibleChannelsInRootInGroupMode;
		
			m_ChannelNumberMode = c.m_ChannelNumberMode;
			m_bLocalNumber = c.m_bLocalNumber;

			m_bTV = c.m_bTV;
			m_bRadio = c.m_bRadio;
			m_bOther = c.m_bOther;
			m_bCompactStyle = c.m_bCompactStyle;

			m_MaxBitrate = c.m_MaxBitrate;
			m_MinBitrate = c.m_MinBitrate;

			// Only the array reference is copied, so both instances share one array and element
			// changes show in each.
			m_ShortProviderIDs = c.m_ShortProviderIDs;
		}
	}
}
