/*
 * Builds and maintains a flat display list of items of type T from folders and channels taken from
 * an EPG storage, optionally placing a header item before each folder's first shown channel.
 * CreateNewList must run first: it stores the parameters, clears all state and fills the lists,
 * either from every storage channel sorted by caption or from the configured nodes filtered by the
 * current folder. The helper tracks every seen channel with its folder and visibility in
 * m_AllChannels, keeps a sorted ID-to-item map, and holds the shown channel data in
 * m_EpgChannelList. GetOrCreateItem later inserts a missing channel next to its visible
 * neighbours. Find and GetChannelNumberOrPosition read this state, and all storage access is
 * locked on the storage object.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG.Data;

namespace EPG.UI
{
	/// <summary>
	/// The class is also its own ChannelID comparer, so both sorted dictionaries order and match
	/// keys with CompareID instead of the default comparison.
	/// </summary>
	public class EpgChannelListHelper<T> : IComparer<ChannelID> where T : class
	{
		#region AllChannelsItem
		/// <summary>
		/// Records one channel from the configured nodes, with the folder caption it came from and
		/// whether it already has a display item.
		/// </summary>
		class AllChannelsItem
		{
			public Channel Channel;
			public string Folder;
			public bool InEpgList;

			public AllChannelsItem(Channel c, string f)
			{
				Channel = c;
				Folder = f;
			}
		}
		#endregion
		
		#region modules
		/// <summary>
		/// Returns the live list, so later calls to CreateNewList or GetOrCreateItem change what
		/// callers hold.
		/// </summary>
		public List<T> Channels { get { return m_Channels; } }
		#endregion 

		#region fields
		List<T> m_Channels                    = new List<T>();
		List<EpgChannel> m_EpgChannelList    = new List<EpgChannel>();
		List<AllChannelsItem> m_AllChannels = new List<AllChannelsItem>();
		IEpgChannelComparerByID m_pEpgChannelComparerByID = new IEpgChannelComparerByID();
		bool m_bCreateFolderItem;
		EPGChannelListHelperParams m_ListParams;

		/// <summary>
		/// Maps each shown channel ID to its channel item, never to a folder header item.
		/// </summary>
		SortedDictionary<ChannelID, T>   m_ChannelID2RenderData;
		/// <summary>
		/// Used as a set of IDs; when it is empty no folder filter applies.
		/// </summary>
		SortedDictionary<ChannelID, int> m_NodesInCurrentFolder;

        ICreateEPGDispChannelBase<T> m_pItemCreater;
		#endregion

		#region IComparer<ChannelID> Members

		public int Compare(ChannelID x, ChannelID y)
		{
			return x.CompareID(y);
		}

		#endregion

        public EpgChannelListHelper(ICreateEPGDispChannelBase<T> creater, bool bCreateFolderItem)
		{
			m_bCreateFolderItem = bCreateFolderItem;

			m_ChannelID2RenderData = new SortedDictionary<ChannelID, T>(this);
			
			m_NodesInCurrentFolder = new SortedDictionary<ChannelID, int>(this);

			m_pItemCreater = creater;
		}

		/// <summary>
		/// Every channel is logged in m_AllChannels before filtering, so GetOrCreateItem can later
		/// find its position and folder. is_folder_created tells whether the current group already
		/// has its header; a header item takes the folder name and the channel item then gets null.
		/// If header items are disabled, the first channel of a group keeps the folder name itself.
		/// </summary>
		void AddChannelToList(Channel channel, string folder_name, ref bool is_folder_created)
		{
			ChannelID id = channel.m_ID;

			// добавим в список всех каналов
			AllChannelsItem ci = new AllChannelsItem(channel, folder_name);
			m_AllChannels.Add(ci);

			// если нужно отображать только каналы из папки, а канала нет в папке - выход
			if (m_NodesInCurrentFolder.Count > 0 && !m_NodesInCurrentFolder.ContainsKey(id)) return;
			
			lock (m_ListParams.Storage)
			{
				EpgChannel ec = m_ListParams.Storage.Find(id);
				if (ec != null)
				{
					if (!is_folder_created)
					{
						// создаем папку
						if (m_bCreateFolderItem)
						{
							T item1 = m_pItemCreater.ICreateEPGDispChannelBase_Create(ec, folder_name, m_ListParams.Tag);
							m_Channels.Add(item1);
							folder_name = null;
						}
						is_folder_created = true;
					}
					else
						folder_name = null;

					// добавляем канал в список
					T item2 = m_pItemCreater.ICreateEPGDispChannelBase_Create(ec, folder_name, m_ListParams.Tag);
					m_Channels.Add(item2);

					m_ChannelID2RenderData[ec.ChannelID] = item2;
					m_EpgChannelList.Add(ec);
					ci.InEpgList = true;
				}
			}
		}

		int CompageNameOfChannels(EpgChannel x, EpgChannel y)
		{
			return x.Caption.CompareTo(y.Caption);
		}

		/// <summary>
		/// Ignores folders and filters; m_AllChannels gets a null entry per channel so that it
		/// stays the same length as m_Channels.
		/// </summary>
		void ImportAllEpgMagazine(EPGChannelListHelperParams _params)
		{
			lock (m_ListParams.Storage)
			{
				List<EpgChannel> l = new List<EpgChannel>();
				l.AddRange(_params.Storage.Channels);
				l.Sort(CompageNameOfChannels);
				foreach (EpgChannel ec in l)
				{
					m_AllChannels.Add(null);

					T item = m_pItemCreater.ICreateEPGDispChannelBase_Create(ec, null, m_ListParams.Tag);
					m_Channels.Add(item);
					
					m_ChannelID2RenderData[ec.ChannelID] = item;
					m_EpgChannelList.Add(ec);
				}
			}
		}

		/// <summary>
		/// Order follows insertion, not display: items added by GetOrCreateItem are appended at the
		/// end.
		/// </summary>
		public List<EpgChannel> GetChannelDataList()
		{
			return m_EpgChannelList;
		}

		public bool CreateNewList(EPGChannelListHelperParams _params)
		{
			m_ListParams = _params;

			m_Channels.Clear();
			m_AllChannels.Clear();
			// Starts as true so that top-level channels before any folder get no header. After a
			// folder's header is made it is reset to false, so the next top-level channel gets one
			// header with the name " ".
			bool is_folder_created = true;

			m_NodesInCurrentFolder.Clear();
			m_EpgChannelList.Clear();
			m_ChannelID2RenderData.Clear();

			if (_params.ChannelsFilter == EChannelsFilter.AllFromFromMgazine)
			{
				ImportAllEpgMagazine(_params);
			}
			else
			{
				if (_params.ChannelsFilter == EChannelsFilter.CurrentFolder)
				{
					foreach (ChannelID cid in _params.ChannelsInCurrentFolder)
					{
						if (!m_NodesInCurrentFolder.ContainsKey(cid))
						{
							m_NodesInCurrentFolder[cid] = 1;
						}
					}
				}

				int CntMoved = 0;

				// бежим по всем узлам
				for (int inodes = 0; inodes < _params.Nodes.Count; inodes++)
				{
					// если папка
					bool is_subfolder_created = false;
					if (_params.Nodes[inodes] is EPGChannelListHelperParams.Folder)
					{
						// получаем папку
						EPGChannelListHelperParams.Folder folder = (EPGChannelListHelperParams.Folder)_params.Nodes[inodes];

						// бежим по всем каналам этой папки
						for (int ichannels = 0; ichannels < folder.Channels.Count; ichannels++)
						{
							AddChannelToList(folder.Channels[ichannels],
											 folder.Caption,
											 ref is_subfolder_created);
							if (is_subfolder_created) is_folder_created = false;
							
							CntMoved++;
						}
					}
					else // нет - канал
					{
						AddChannelToList((Channel)_params.Nodes[inodes], " ", ref is_folder_created);
					}
				}
			}
			return true;
		}

		public T GetByEpgChannelID(ChannelID chID)
		{
			T iRet = default(T);
			m_ChannelID2RenderData.TryGetValue(chID, out iRet);
			return iRet;
		}

		/// <summary>
		/// Existing items are returned as they are. Otherwise the new item goes right after the
		/// nearest visible channel above it, or before the nearest visible channel below it in the
		/// same folder. A folder header is inserted first only when no visible channel of that
		/// folder sits next to it. Any exception yields default(T).
		/// </summary>
		public T GetOrCreateItem(ChannelID id, object param)
		{
			lock (m_ListParams.Storage)
			{
				try
				{
					// ищем в обработанных каналах
					T item = GetByEpgChannelID(id);
					if (item != null) return item;

					// может быть отфильтрованы данные 
					// (текущий режим - текущая папка и в текущей папке канала нет)
					if (m_NodesInCurrentFolder.Count > 0 && !m_NodesInCurrentFolder.ContainsKey(id)) return default(T);
										
					// находим позицию канала в общем списке
					int pos_in_all_channels = -1;
					for (int i = 0; i < m_AllChannels.Count; i++)
					{
						if (m_AllChannels[i].Channel.m_ID.CompareID(id) == 0)
						{
							pos_in_all_channels = i;
							break;
						}
					}
					if (pos_in_all_channels < 0) return default(T);


					// находим папку
					string folder = m_AllChannels[pos_in_all_channels].Folder; // текущая папка

					// ищем вверх с видимыми каналами
					int top = pos_in_all_channels - 1;
					// Index just after the closest visible channel above, in any folder; it stays
					// 0 when there is none, so insertion happens at the top.
					int TopItemIndex = 0;
					for (; top >= 0; top--)
					{
						if (m_AllChannels[top].InEpgList)
						{
							T _item = GetByEpgChannelID(m_AllChannels[top].Channel.m_ID);
							TopItemIndex = m_Channels.IndexOf(_item) + 1;
							break;
						}
					}

					// ищем вниз с видимыми каналами
					int bottom = pos_in_all_channels + 1;
					int BottomItemIndex = -1;
					// Looks downward only within the same folder, so a visible channel found below
					// always shares the folder and already has a header.
					for (; bottom < m_AllChannels.Count && m_AllChannels[bottom].Folder == folder; bottom++)
					{
						if (m_AllChannels[bottom].InEpgList)
						{
							T _item = GetByEpgChannelID(m_AllChannels[bottom].Channel.m_ID);
							BottomItemIndex = m_Channels.IndexOf(_item);
							break;
						}
					}

					bool create_folder = true;
					// если нет сверху и снизу, то вставляем в пустое место перед
					if (top < 0)
					{
						if (BottomItemIndex >= 0)
						{
							TopItemIndex = BottomItemIndex;
							// The bottom entry always has the same folder here, so this sets
							// false; with nothing visible above or below, the header is created at
							// index 0.
							create_folder = m_AllChannels[bottom].Folder != folder;
						}
					}
					else
					{
						create_folder = m_AllChannels[top].Folder != folder;

						// Example: m_Channels is [H1, A, H2, C] and B lies between A (folder f1)
						// and C (folder f2) in f2. Top gives index 2, bottom gives C at 3; the
						// folders differ but C shares f2, so B goes in at 3 without a header: [H1,
						// A, H2, B, C].
						if (create_folder && BottomItemIndex >= 0 &&
							m_AllChannels[bottom].Folder == folder)
						{
							TopItemIndex = BottomItemIndex;
							create_folder = false;
						}
					}

					EpgChannel ec = m_ListParams.Storage.Find(id);
					if (ec == null) return default(T);

					if (create_folder)
					{
						T item1 = m_pItemCreater.ICreateEPGDispChannelBase_Create(ec, folder, param);
						m_Channels.Insert(TopItemIndex, item1);
						TopItemIndex++;
					}

					item = m_pItemCreater.ICreateEPGDispChannelBase_Create(ec, null, param);
					m_Channels.Insert(TopItemIndex, item);

					m_ChannelID2RenderData[ec.ChannelID] = item;
					m_EpgChannelList.Add(ec);
					m_AllChannels[pos_in_all_channels].InEpgList = true;
					return item;
				}
				catch
				{
					return default(T);
				}
			}
		}

		public class IEpgChannelComparerByID : IComparer<EpgChannel>
		{
			public virtual int Compare(EpgChannel ch1, EpgChannel ch2)
			{
				return ch1.ChannelID.CompareID(ch2.ChannelID);
			}
		}

		/// <summary>
		/// Searches from the event after the one at utcLastTime on the given channel, then through
		/// every later channel from its first event. Returning the match's end time lets the next
		/// call continue after it. If the channel is null or not in the list, the search starts at
		/// the beginning.
		/// </summary>
		public bool Find(string text, bool ignoreCase, EpgChannel channel, 
						 DateTime utcLastTime, out ChannelID resultID, 
						 out DateTime resultTime, LanguageID lngID)
		{
			resultID = new ChannelID();
			resultTime = DateTime.MinValue;

			lock (m_ListParams.Storage)
			{
				int start_channel = 0;
				int start_event = 0;
				if (channel != null)
				{
					start_channel = m_EpgChannelList.IndexOf(channel);
					if (start_channel >= 0)
					{
						start_event = channel.FindEventForTime(utcLastTime);
						// FindEventForTime gives a negative result when no event matches; the
						// search then starts at event 0.
						if (start_event >= 0) start_event++;
						else start_event = 0;
					}
					else
						start_channel = 0;
				}

				StringComparison comp = ignoreCase ? StringComparison.InvariantCultureIgnoreCase :
															StringComparison.InvariantCulture;
				for (int ich = start_channel; ich < m_EpgChannelList.Count; ich++)
				{
					EpgChannel ec = m_EpgChannelList[ich];
					for (int ie = start_event; ie < ec.EpgEvents.Count; ie++)
					{
						EpgEventText text_info = ec.EpgEvents[ie].GetDefaultEpgText(lngID);
						if (text_info.Caption.IndexOf(text, comp) >= 0 ||
							text_info.Description.IndexOf(text, comp) >= 0)
						{
							resultTime = ec.EpgEvents[ie].UtcEndTime;
							resultID = ec.ChannelID;
							return true;
						}
					}

					start_event = 0;
				}
			}

			return false;
		}

		/// <summary>
		/// Number mode returns the channel number only when it is above 0. The position modes fold
		/// a value in 0..3600 at 1800 into an east or west figure, rounded by (tmp + 5) / 10. For
		/// example, 192 gives "19E" and 3550 gives 3600 - 3550 = 50, so "5W".
		/// </summary>
		internal string GetChannelNumberOrPosition(EpgChannel channel)
		{
			if (channel != null)
			{
				switch (m_ListParams.ShowChannelNumber)
				{
					case EShowChannelNumber.Number:
						if (channel.ChannelNumber > 0)
						{
							return String.Format("{0}", channel.ChannelNumber);
						}
						break;

					case EShowChannelNumber.SatPosition:
						{
							int pos = channel.ChannelID.GetPosition2();

							if (pos > 0)
							{
								int tmp = 0;
								if (pos > 1800)
									tmp = 3600 - pos;
								else
									tmp = pos;

								return String.Format("{0}{1}", ((tmp + 5) / 10), (pos > 1800) ? "W" : "E");
							}
						}
						break;

					// Prefers the position and falls back to the number, both followed by ": "; if
					// neither is positive, the result is empty.
					case EShowChannelNumber.NumberOrSatPosition:
						{
							int pos = channel.ChannelID.GetPosition2();
							if (pos > 0)
							{
								int tmp = 0;
								if (pos > 1800)
									tmp = 3600 - pos;
								else
									tmp = pos;

								return String.Format("{0}{1}: ", ((tmp + 5) / 10), (pos > 1800) ? "W" : "E");
							}
							else
							{
								if (channel.ChannelNumber > 0)
									return String.Format("{0}: ", channel.ChannelNumber);
							}
						}
						break;
				}
				return String.Empty;
			}
			else return String.Empty;
		}
	}
}
