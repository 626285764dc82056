/*
 * Holds a time offset for each channel in one shared instance, _m. m_List is kept sorted by
 * channel ID, so Find and Set can locate entries by binary search with this class as comparer. A
 * zero offset means no entry: Set removes or skips such items and, when asked, calls Store after
 * any change.
 */
using System;
using System.Collections.Generic;

namespace ElmeVex
{
	partial class TimeOffsetTable : IComparer< TimeOffsetTable.Item >
	{
		public class Item
		{
			public Channel.ChannelID m_ChannelID;
			public TimeSpan m_Offset;
		};

		public static string StorageFileName = "ListTransponder.xml";
		public static string StorageSignature = "XX-TransponderInfo";

		public static TimeOffsetTable _m = new TimeOffsetTable( );
		/// <summary>
		/// A reused probe for Find and Set; only its channel ID is set.
		/// </summary>
		private static Item m_ItemForSearch = new Item( );

		public List< Item > m_List = new List< Item >( );

		public void Save( )
		{
			for( int i = 0; i < m_List.Count; i++ )
			{
				if( m_List [ i ].m_Offset.Ticks == 0 )
				{
					// Stepping i back keeps the item that shifts into this slot from being
					// skipped.
					m_List.RemoveAt( i-- );
				}
			}
		}

		public int Compare( Item it1, Item it2 )
		{
			return it1.m_ChannelID.CompareTo( it2.m_ChannelID );
		}

		public void Sort( )
		{
			// Binary search needs the list sorted first.
			m_List.Sort( this );
		}

		public TimeSpan Find( Channel.ChannelID v )
		{
			m_ItemForSearch.m_ChannelID = v;
			int i = m_List.BinarySearch( m_ItemForSearch, this );

			if( i >= 0 )
			{
				return m_List [ i ].m_Offset;
			}

			return TimeSpan.FromTicks( 0 );
		}

		public void Set( Channel.ChannelID v, TimeSpan ts, bool save )
		{
			m_ItemForSearch.m_ChannelID = v;

			int i = m_List.BinarySearch( m_ItemForSearch, this );

			bool resave = false;

			if( i < 0 )
			{
				if( ts.TotalMinutes != 0 )
				{
					Item it = new Item( );

					it.m_ChannelID = v;
					it.m_Offset = ts;
					// The complement gives the insertion point: a search result of -3 means insert
					// at index 2, which keeps the list sorted.
					i = ~i;
					m_List.Insert( i, it );
					resave = true;
				}
			}
			else
			{
				if( ts.TotalMinutes == 0 )
					m_List.RemoveAt( i );
				else
					m_List [ i ].m_Offset = ts;

				resave = true;
			}

			if( resave )
			{
				if( save )
					Store( );
			}
		}
	}
}
