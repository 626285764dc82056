/*
 * Keeps a per-run history of watched channels and played files as a back list and a forward list.
 * In each list the last element is the item being played. OnChannelChange and OnFilePlayback build
 * a HistoryItem, store the playback time on the outgoing item, update the current and last-channel
 * references, then push the new item onto the back list. Back and Forward move entries from one
 * list to the other and replay the target through HistoryItem.SetChannel, which selects the stored
 * channel list and then a channel or file. OnStart must run first: it reads the uptime counters
 * from the ini file and the history file, and OnExit writes both back. OnMediaProperties looks up
 * a stored resume point when the current graph's media changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseTypes;
using BaseEngine;
using Tools;
using System.Globalization;

using ChList;

namespace CPC.Engines.Storage
{
	public class ChannelsHistory
	{
		#region Fields

		/// <summary>
		/// Field separator in a saved line: channel ID or file URI, then list ID, then an optional
		/// hex time.
		/// </summary>
		private const char DIV = '¦';

		/// <summary>
		/// Oldest entry at index 0, and the entry playing now at the end.
		/// </summary>
		private List<HistoryItem> _HistoryBack = new List<HistoryItem>();
		/// <summary>
		/// After a Back, the last entry here is also the entry now playing, which is why the
		/// forward menu and IsPossibleForward skip it.
		/// </summary>
		private List<HistoryItem> _HistoryForward = new List<HistoryItem>();
		/// <summary>
		/// Previous distinct item, replayed by DoLastChannel; it stays null until a second distinct
		/// item plays or PushToForward sets it.
		/// </summary>
		private HistoryItem m_LastChannelID;
		private HistoryItem m_CurrentChannelID;

		private DateTime m_StartTime = DateTime.Now;
		private DateTime m_FirstChannelSetTime = DateTime.MinValue;
		/// <summary>
		/// Counts this run; OnStart replaces it with the stored count plus one.
		/// </summary>
		private int m_StartCounter = 1;

		#endregion

		/// <summary>
		/// One history entry. It is either a channel, found by ID, or a file, when m_FileUri is
		/// non-empty. It also holds the channel list it came from and the last playback time.
		/// </summary>
		public class HistoryItem
		{
			public ChannelID m_ChannelID;
			public string m_FileUri; // not empty for file
			public string m_ListID;

			const int MAX_FILE_NAME_SIZE = 20;

			// second, time from start for File_Uri higtory item
			// used for local files & t2mi lives, call only when
			// (E.UtcEndTime - E.UtcViewTime).TotalSeconds > 60
			//		&& (E.UtcViewTime - E.UtcBeginTime).TotalSeconds > 60
			public int SecondFromStart
			{
				// For files the time field holds an offset from DateTime.MinValue, not a clock
				// time; setting 90 stores MinValue + 90 s, and reading gives 90 back.
				get { return (int)(m_UtcLastPlaybackTime - DateTime.MinValue).TotalSeconds; }
				set { m_UtcLastPlaybackTime = DateTime.MinValue + TimeSpan.FromSeconds(value); }
			}

			public string GetFileUriCaption()
			{
				// Names under 20 characters are shown whole. Longer ones show the part after the
				// last '/' or '\'. Without a separator they show ".." plus the last 20 characters,
				// so a 30-character name gives ".." plus characters 10 to 29.
				if (m_FileUri.Length < MAX_FILE_NAME_SIZE) return m_FileUri;
				int pos = Math.Max(m_FileUri.LastIndexOf('/'), m_FileUri.LastIndexOf('\\'));
				if (pos >= 0)
					return m_FileUri.Substring(pos+1);
				else
				{
					return ".." + m_FileUri.Substring(m_FileUri.Length - MAX_FILE_NAME_SIZE, MAX_FILE_NAME_SIZE);
				}
			}

			public DateTime m_UtcLastPlaybackTime = DateTime.MinValue;

			/// <summary> a menu line under the channel name: the file, or when it was last watched </summary>
			public string GetChannelDescription(Channel ch, DateTime today)
			{
				// A file shows its caption, a channel never timed shows nothing, and a channel
				// watched today shows only the time.
				if (!String.IsNullOrEmpty(m_FileUri)) return GetFileUriCaption();
				if (m_UtcLastPlaybackTime == DateTime.MinValue) return "";
				DateTime t = m_UtcLastPlaybackTime.ToLocalTime();
				return t.Date == today ? t.ToString("HH:mm") : t.ToString("dd.MM HH:mm");
			}

			#region Constructors

			public HistoryItem()
			{
				m_ListID = String.Empty;
			}

			public HistoryItem(string fname)
				:this()
			{
				m_FileUri = fname;
			}

			/// <summary>
			/// An empty list ID falls back to the file name of the current channel tree, so
			/// SetChannel can select that list again later.
			/// </summary>
			public HistoryItem(ChannelID chID, string listID)
			{
				m_ChannelID = chID;

				if (listID == null || listID.Length == 0)
				{
					ChannelTree tree = ChannelList._m.GetCurrentTree();
					if (tree != null && tree.m_Parameters != null)
						listID = tree.m_Parameters.m_FileName;
				}

				m_ListID = listID;
			}

			#endregion

			#region methods

			internal bool Same(HistoryItem i)
			{
				// Channels match by ID alone, whatever their list ID; files match by exact URI.
				if (String.IsNullOrEmpty(m_FileUri))
					return m_ChannelID.CompareIDes(i.m_ChannelID) == 0;

				return i.m_FileUri != null && i.m_FileUri == m_FileUri;
			}

			public string SetChannel()
			{
				// The stored list is selected before the current tree is read below.
				if (m_ListID != null && m_ListID.Length > 0)
					ChannelList._m.SelectList(m_ListID, false);

				if (m_FileUri != null && m_FileUri.Length > 0)
				{
					Main.SetCurrentChannel(SetChannelParams.PlaybackAnyUrl(m_FileUri));
				}
				else
				{
					Channel channel = ChannelList._m.FindChannel(m_ChannelID);
					if (channel == null)
						return "channel not founded";

					ChannelTree tree = ChannelList._m.GetCurrentTree();
					if (tree == null)
						return "no current tree";

					Node node = tree.FindChannel(channel);
					if (node != null)
					{
                        SetChannelParams p = new SetChannelParams(node, false);
                        // Passes the stored time so playback of the channel starts from it.
                        p.utcTime = m_UtcLastPlaybackTime;

						if (!Main.SetCurrentChannel(p).IsGood)
							return "HistoryOwner SetChannel Error ! by node.";
						else
							return "OK";
					}
				}

				return "Error";
			}

			/// <summary>
			/// Reverses GetLine. It returns null when a line has fewer than two fields or holds a
			/// channel ID that cannot be parsed. A missing or unparsable third field leaves the
			/// time at MinValue.
			/// </summary>
			static internal HistoryItem Load(string s)
			{
				HistoryItem hi = null;
				string[] ss = s.Split(DIV);
				if (ss.Length >= 2)
				{
					hi = new HistoryItem();

					// A first field not recognized as a channel ID is taken as a file URI.
					if (ChannelID.IsChannelID(ss[0]))
					{
						if (!hi.m_ChannelID.PutFromString(ss[0]))
						{
							return null;
						}
					}
					else
						hi.m_FileUri = ss[0];

					hi.m_ListID = ss[1];

					long bin;
					if (ss.Length > 2)
						if (long.TryParse(ss[2], NumberStyles.HexNumber, null, out bin))
							hi.m_UtcLastPlaybackTime = DateTime.FromBinary(bin); 
				}
				return hi;
			}
			public string GetLine()
			{
				StringBuilder sb = new StringBuilder();
				if (m_FileUri != null && m_FileUri.Length > 0)
					sb.Append(m_FileUri);
				else
					sb.Append(m_ChannelID.GetAsString());
				sb.Append(DIV);
				sb.Append(m_ListID);
				//  new 1.2.10.107
				if (m_UtcLastPlaybackTime != DateTime.MinValue)
				{
					sb.Append(DIV);
					sb.Append(m_UtcLastPlaybackTime.ToBinary().ToString("X"));
				}
				return sb.ToString();
			}



			#endregion
		}

		public static ChannelsHistory _m = new ChannelsHistory();

		#region Public

		/// <summary>
		/// Стираем всю историю
		/// </summary>
		public void Clear()
		{
			_HistoryBack.Clear();
			_HistoryForward.Clear();
		}
		#endregion

		#region Private

		HistoryItem FindByUri(string uri)
		{
			foreach (HistoryItem hi in _HistoryBack)
				if (hi.m_FileUri != null && hi.m_FileUri == uri) return hi;

			return null;
		}

		HistoryItem FindByChannelID(ChannelID id)
		{
			foreach (HistoryItem hi in _HistoryBack)
				if (hi.m_ChannelID.CompareIDes(id) == 0) return hi;

			return null;
		}

		public int GetHistorySize()
		{
			// Excludes the current item, so it returns -1 for an empty list.
			return (_HistoryBack.Count - 1);
		}


		/// <summary>
		/// returns a Back List 'Back' items
		/// that need to make a context menu
		/// </summary>
		/// <returns></returns>
		public List<HistoryItem> GetBackList()
		{
			List<HistoryItem> returnList = new List<HistoryItem>();

			// Starts at Count - 2 to skip the current item and lists the newest first; a back list
			// [A, B, C] gives [B, A].
			for (int i = _HistoryBack.Count - 2; i >= 0; i--)
			{
				returnList.Add(_HistoryBack[i]);
			}
			return returnList;
		}

		/// <summary>
		/// returns a Forward List 'Forward' items
		/// that need to make a context menu
		/// </summary>
		/// <returns></returns>
		public List<HistoryItem> GetForwardList()
		{
			List<HistoryItem> returnList = new List<HistoryItem>();

			for (int i = _HistoryForward.Count - 2; i >= 0; i--)
			{
				returnList.Add(_HistoryForward[i]);
			}
			return returnList;
		}

		/// <summary>
		/// Removes earlier entries matching the new item so each one appears once; for the platform
		/// value tested here, duplicates are kept.
		/// </summary>
		void CheckUniq(List<HistoryItem> list, HistoryItem new_id)
		{
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Windows_MeldaTra) return;

			if (String.IsNullOrEmpty(new_id.m_FileUri))
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Same(new_id))
						list.RemoveAt(i);
				}
			}
			else
			{
				//	in file mode due of seek, count more then others
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Same(new_id))
						list.RemoveAt(i);
					// Only entries for the same file are removed before it is added.
				}
			}
		}

		const int MaxHistorySize = 30;
		/// <summary>
		/// A file resume point is kept only when more than 120 s remain and more than 60 s have
		/// played.
		/// </summary>
		const int END_ACCURACY_FILE_SEC = 120;
		const int END_ACCURACY_CHANNEL_SEC = 180;
		const int BEGIN_ACCURACY_SEC = 60;
		private void PushToBack(HistoryItem id)
		{
			// With the history option off, the back list is never changed, while the forward list
			// still is.
			if (ChListOptions.bChannelsHistory)
			{
				// When the newest entry is the same item, that existing object becomes current
				// instead of a new one being added, so the playback time stored on it stays.
				if (_HistoryBack.Count > 0 && _HistoryBack[_HistoryBack.Count - 1].Same(id))
				{
					this.m_CurrentChannelID = _HistoryBack[_HistoryBack.Count - 1];
					return;
				}

				CheckUniq(_HistoryBack, id);
				// Drops the oldest entry when Count + 1 reaches 30, so the list holds at most 29.
				// At 29 entries it drops to 28 and adds to 29; at 28 it simply adds.
				if (_HistoryBack.Count + 1 >= MaxHistorySize)
				{
					_HistoryBack.RemoveAt(0);
				}

				_HistoryBack.Add(id);
			}

		}
		private void PushToForward(HistoryItem id)
		{
			if (_HistoryForward.Count > 0 && _HistoryForward[_HistoryForward.Count - 1].Same(id))
			{
				// A repeated item leaves the list unchanged but becomes the last-channel target.
				this.m_LastChannelID = _HistoryForward[_HistoryForward.Count - 1];

				return;
			}

			CheckUniq(_HistoryForward, id);
			if (_HistoryForward.Count + 1 >= MaxHistorySize)
			{
				_HistoryForward.RemoveAt(0);
			}

			_HistoryForward.Add(id);
		}
		#endregion


		public bool IsPossibleBack()
		{
			// Two entries are needed because the last one is the current item.
			return (_HistoryBack.Count > 1);
		}
		public bool IsPossibleForward()
		{
			return (_HistoryForward.Count > 1);
		}

		public bool Forward(int idx)
		{
			if (!IsPossibleForward()) return false;

			// Turns a menu position (from 1) into a list index: with 5 forward entries, idx 1 gives 3.
			idx = _HistoryForward.Count - idx - 1;
			// A menu position beyond the list goes to the oldest entry.
			if (idx <= 0)
				idx = 0;

			// move all other from Forward to Back
			for (int i = _HistoryForward.Count - 1; i >= idx; i--)
				PushToBack(_HistoryForward[i]);

			// remove from Forwards all choosen & moved items
			_HistoryForward.RemoveRange(idx + 1, _HistoryForward.Count - idx - 1);

			// The target stays as the last forward entry. The step counts as successful unless
			// SetChannel's text contains '!'.
			return (_HistoryForward[idx].SetChannel().IndexOf("!") < 0);
		}
		public bool Back(int idx)
		{
			if (!IsPossibleBack()) return false;

			// With 5 back entries, menu idx 1 (the previous item) gives index 3; the current item
			// at 4 goes to Forward.
			idx = _HistoryBack.Count - idx - 1;
			// A menu position beyond the list goes to the oldest entry.
			if (idx <= 0)
				idx = 0;

			// move all other from Back to Forward
			for (int i = _HistoryBack.Count - 1; i >= idx; i--)
				PushToForward(_HistoryBack[i]);

			// remove from Backs all choosen & moved items
			_HistoryBack.RemoveRange(idx + 1, _HistoryBack.Count - idx - 1);

			// The target stays last on the back list. The step counts as successful unless
			// SetChannel's text contains '!'.
			return (_HistoryBack[idx].SetChannel().IndexOf("!") < 0);
		}

		/// <summary> plays again the item played last (the newest back entry): the start restores it </summary>
		public string SetLastPlayedItem()
		{
			if (_HistoryBack.Count == 0)
				return "No history!";

			return _HistoryBack[_HistoryBack.Count - 1].SetChannel();
		}

		public string DoLastChannel()
		{
			if (m_LastChannelID == null)
				return "No LastChannelID!";

			return m_LastChannelID.SetChannel();
		}

		/// <summary>
		/// Stores where playback is now on the current item: a second offset for files, the UTC
		/// view time for channels. It does nothing while the view time is unset.
		/// </summary>
		private void UpdateLastTimeForCurrentItem()
		{
			if (m_CurrentChannelID != null)
			{
                // E.UtcViewTime because he know about GMT timzone offset
                //  and DVR time line always shows utc time in gmt lock mode
				DateTime dt = HybridTimeShift._m.UtcViewTime;
				if (dt != DateTime.MinValue)
				{
					if (!String.IsNullOrEmpty(m_CurrentChannelID.m_FileUri))
					{
						// d is the number of seconds left and s the number played. With begin 0,
						// view 600 and end 3600, d is 3000 and s is 600, so 600 is stored; at view
						// 30, s fails the check and 0 is stored.
						int d = (int)(HybridTimeShift._m.UtcEndTime - HybridTimeShift._m.UtcViewTime).TotalSeconds;
						int s = (int)(HybridTimeShift._m.UtcViewTime - HybridTimeShift._m.UtcBeginTime).TotalSeconds;
						// state, not do resume in files, need to activate mainly on t2mi file playback
						if (d > END_ACCURACY_FILE_SEC 
							&& s > BEGIN_ACCURACY_SEC)
						{
							m_CurrentChannelID.SecondFromStart = s;
						}
					else
						m_CurrentChannelID.SecondFromStart = 0;
					}
					else
						// new 1.2.10.107
						m_CurrentChannelID.m_UtcLastPlaybackTime = dt;
				}
			}
		}

		private void UpdateLastChannel(HistoryItem id)
		{
			// The outgoing item gets its playback time before it stops being current.
			UpdateLastTimeForCurrentItem();

			// A different item moves the current one into the last-channel slot; the same item
			// changes neither.
			if (m_CurrentChannelID == null || !id.Same(m_CurrentChannelID))
			{
				if (m_CurrentChannelID != null)
					m_LastChannelID = m_CurrentChannelID;

				m_CurrentChannelID = id;
			}

		}

		public void OnRefreshGraphInformation()
		{
			// Ignored until OnStart has run.
			if (!_bStarted) return;

			UpdateLastTimeForCurrentItem();

			SetChannelParams p = CurrentChannelStore.GetCurrentPlaybackParams();
		}

		// mainly for TVT
		private void OnMediaProperties(GraphID graphID, MediaProperties mp)
		{
            if (CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase == null)
            {
                return;
            }

            if (Main.IsClosing) return;

            // Only media changes on the current graph are handled.
            if (!CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase.CurrentGraph.Equals(graphID))
			{
				return;
			}
		
			SetChannelParams p = CurrentChannelStore.GetCurrentPlaybackParams();
			if (p == null)
				return;

			if (p.Opeation == SetChannelParams.EOpeation.FileSpeedTest)
				return;	// do not show on this modes as file hystoryli etc

			// занимается история каналов только интересующими нас каналами,
			// пропускаем таймшифтовую отматку и т.д.

			HybridTimeShift._m.Refresh();

			// in file uri PlaybackFileNameCombineBaseTimeForFile
			if (HybridTimeShift._m.IsLimitedDuration)
			{
				string fileUri = 
					CurrentChannelStore.GetPlaybackFileName();

                //maybe t2mi-lived channel with limited duration, now 60min
				if (!String.IsNullOrEmpty(fileUri))
				{
					HistoryItem hi = FindByUri(fileUri);
					if (hi == null)
						return;
					ShowDialog(Tools.TimeFormat.LongTimeStringLocal24(TimeSpan.FromSeconds(hi.SecondFromStart)));
					return;
				}// if path found
			} 
			else
			{
	            // в реальном канале
				HistoryItem hi = p.Channel != null ? FindByChannelID(p.Channel.m_ID) : null;
				if (hi == null) return;

                // A prompt appears only while the stored time is inside the channel's archive
                // window; with a 24 h archive, a time 3 h ago qualifies and one 30 h ago does not.
                if (hi.m_UtcLastPlaybackTime > DateTime.UtcNow - p.Channel.ArchiveRecordTime)
                {
                    ShowDialog(Tools.TimeFormat.ShortTimeStringUtc(hi.m_UtcLastPlaybackTime));
                }

            } // archive, not time shifting

        }
    
        private void ShowDialog(string time)
        {
        }

        public void InitEvents()
        {
            CPC.Engines.StaticEngineEvents.MediaPropertiesChanged_AddEvent(new CPC.Engines.StaticEngineEvents.OnMediaPropertiesHandler(OnMediaProperties));
        }
        public void DoneEvents()
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in InitEvents.
            CPC.Engines.StaticEngineEvents.MediaPropertiesChanged_RemoveEvent(new CPC.Engines.StaticEngineEvents.OnMediaPropertiesHandler(OnMediaProperties));
        }

        #region Statistic
        TimeSpan m__TotalUptime2 = TimeSpan.FromSeconds(0);

		/// <summary>
		/// Total from earlier runs plus the time since the first channel of this run was set.
		/// </summary>
		TimeSpan TotalUptime
		{
			get
			{
				TimeSpan span = m__TotalUptime2;
				if (m_FirstChannelSetTime != DateTime.MinValue)
					span += (DateTime.Now - m_FirstChannelSetTime);

				return span;
			}
			set
			{
				m__TotalUptime2 = value;
			}
		}
		int m_SetChannelCounter = 0;

		public void GetStatistic(out TimeSpan uptime, out TimeSpan totalUpTime, out int startCount, out int setchannels)
		{
			setchannels = m_SetChannelCounter;
			startCount = m_StartCounter;
			uptime = DateTime.Now - m_StartTime;
			totalUpTime = TotalUptime;
		}

		public void ResetStatistic()
		{
			m_SetChannelCounter = 0;
			// The reset sets the start count to 0, while a fresh run starts from 1.
			m_StartCounter = 0;
			m_StartTime = DateTime.Now;
			TotalUptime = TimeSpan.FromSeconds(0);
		}
		#endregion

        #region Start/Exit

        const string INI_KEY = "History";
        const string FileMARKER = "histroyA";
        // windows only
		NoPCL.PclFile GetFile()
		{
			return ChannelList.GetDefaultChannelsPath().OpenFileInfo(@"history.dat");
		}

        bool _bStarted = false;
        public void OnStart(Tools.NetIniFile ini)
        {
			try
			{
				this.TotalUptime = TimeSpan.FromSeconds(ini.ReadInt(INI_KEY, "TotalUptime", 0));
				m_SetChannelCounter = ini.ReadInt(INI_KEY, "SetChannelCounter", 0);
				// Adds one for the current start.
				m_StartCounter = ini.ReadInt(INI_KEY, "StartCounter", 0) + 1;

                _bStarted = true;
                
				// The counters are read even when history is off; only loading the history file
				// depends on the option.
				if (ChListOptions.bChannelsHistory)
				{
					try
					{
						string[] SavedLines = GetFile().ReadAllLines();
						// A header plus at least one item line is needed.
						if (SavedLines != null && SavedLines.Length > 1)
						{
							string[] ss = SavedLines[0].Split(DIV);
							// The header is the marker and the back count, joined by DIV.
							if (ss.Length == 2 && ss[0] == FileMARKER)
							{
								int backCount = MyStrings.SafeToInt(ss[1]);

								for (int i = 1; i < SavedLines.Length; i++)
								{
									string line = SavedLines[i];
									if (!String.IsNullOrEmpty(line))
									{
										List<HistoryItem> list = (i > backCount) ? _HistoryForward : _HistoryBack;
										HistoryItem hi = HistoryItem.Load(line);
										if (hi != null)
											list.Add(hi);
										else
										{
											// One unparsable line discards every entry loaded so
											// far.
											_HistoryForward.Clear();
											_HistoryBack.Clear();
											return;
										}
									}
								}//for

							}
						}
					}
					catch (Exception ex)
					{
					}
				}
			}
			catch (Exception ex)
			{
			}
        }

        public void OnExit(Tools.NetIniFile ini)
        {
			try
			{
				ini.BeginTransaction();
				ini.WriteInt(INI_KEY, "TotalUptime", (int)(this.TotalUptime.TotalSeconds));
				ini.WriteInt(INI_KEY, "SetChannelCounter", m_SetChannelCounter);
				ini.WriteInt(INI_KEY, "StartCounter", m_StartCounter);
				ini.EndTransaction();
				ini.Save();

				// 1.2.10.94 for track latest scroll position for file chunks (SeekTimeShiftCommand)
				// 1.2.10.98 also SaveToFile, in case of crash will be an option to update
				UpdateLastTimeForCurrentItem();

                try
                {
					List<string> mylines = new List<string>(_HistoryForward.Count + _HistoryBack.Count + 1);
					// The back count in the header tells OnStart where the back entries end.
					mylines.Add(FileMARKER + DIV + _HistoryBack.Count.ToString());
					for (int i = 0; i < _HistoryBack.Count; i++)
						mylines.Add(_HistoryBack[i].GetLine());
					// Back entries are written first, then forward, in the order OnStart reads
					// them.
					for (int i = 0; i < _HistoryForward.Count; i++)
						mylines.Add(_HistoryForward[i].GetLine());

					GetFile().WriteAllLinesDef(mylines.ToArray());
				}
				catch
				{
				}
			}
			catch (Exception)
			{
			}
		}
        #endregion
        
		public void OnFilePlayback(string fname)
        {
            if (!String.IsNullOrEmpty(fname))
            {
				HistoryItem id = new HistoryItem(fname);
                // The previous item's time is stored before the file item becomes current and is
                // pushed.
                UpdateLastChannel(id);
                PushToBack(id);
            }
        }

        public void OnChannelChange(ChannelID id)
        {
            if (!id.IsEmpty())
            {
                // The first channel set in a run starts the uptime added to the stored total.
                if (m_FirstChannelSetTime == DateTime.MinValue)
                    m_FirstChannelSetTime = DateTime.Now;

                m_SetChannelCounter++;

                // The empty list ID makes the constructor take the current tree's file name.
                HistoryItem hi_Back = new HistoryItem(id, "");
                UpdateLastChannel(hi_Back);
                PushToBack(hi_Back);
            }
        }
    }
}
