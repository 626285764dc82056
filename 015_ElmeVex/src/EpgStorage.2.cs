/*
 * Keeps an in-memory electronic programme guide as a list of channels sorted by channel ID, each
 * holding its telecasts, and persists it to a binary file under the application data path. Events
 * arrive from a stream callback registered in Init or from XMLTV imports and go through
 * AddNewEvent, which merges them under the storage lock and raises DataChangedEvent. A one-second
 * UI timer and channel switches call ProcessTelecastsEvents, which finds the active and next
 * telecast of the current channel and posts change events through the sync controller. Init must
 * run before events arrive, and Done unregisters the callback and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace ElmeVex
{
	/// <summary>
	/// Shared EPG store; _m is the instance the rest of the program uses, created when the type is
	/// first touched.
	/// </summary>
	public class EpgStorage:ElmeVex.ChList.ChannelList.IEpgChannelStateRequest
	{
		public static string m_IniSection = "EPG";
		public static EpgStorage _m = new EpgStorage();

		public static String EpgStorageFileName = "epg.dat";
		public static String EpgStorageSignature = "DVBEPGe";

		/// <summary>
		/// Receives the current channel's telecast list for timeshift; may be null, and every use
		/// checks for that.
		/// </summary>
		protected ITimeshiftEpgApi m_pTimeshiftEpgApi;
		private MinoBex.ISyncController m_SyncController;
		public interface ITimeshiftEpgApi
		{
			void ITimeshiftEpgApi_Clear();
			void ITimeshiftEpgApi_AddItem(DateTime time,String text);
		};
		public enum EpgDataChangeType
		{
			New,
			Update
		};

		/// <summary>
		/// Describes one changed telecast; DataIndex is its position in the channel's telecast
		/// list, or -1 when no telecast applies.
		/// </summary>
		public class EpgDataChangedEventArgs
		{
			public int				ChannelIndex;
			public int 				DataIndex;
			public EpgDataChangeType Type;
			public EpgChannelData	ChannelData;
			public EpgTelecastData	TelecastData;
			public EpgDataChangedEventArgs(){}
			public EpgDataChangedEventArgs(int ChannelIndex,
			                               int DataIndex,
			                               EpgDataChangeType Type,
			                               EpgChannelData ChannelData,
			                               EpgTelecastData TelecastData)
			{
				this.ChannelIndex	= ChannelIndex;
				this.DataIndex		= DataIndex;
				this.Type			= Type;
				this.ChannelData	= ChannelData;
				this.TelecastData	= TelecastData;
			}
		}

		public delegate void EpgDataChangedEvent(EpgStorage storage,EpgDataChangedEventArgs e);
		public delegate void EpgChannelChangedEvent(EpgStorage storage,int channelIndex);
		public delegate void EpgActiveTelecastChanged(EpgStorage storage,EpgDataChangedEventArgs e);
		public delegate void EpgNextTelecastChanged(EpgStorage storage,EpgDataChangedEventArgs e);

		public event EpgStorage.EpgDataChangedEvent DataChangedEvent;
		public event EpgStorage.EpgChannelChangedEvent	ChannelChangedEvent;

		public event EpgStorage.EpgActiveTelecastChanged ActiveTelecastChanged;
		public event EpgStorage.EpgNextTelecastChanged NextTelecastChanged;

		/// <summary>
		/// Set when the current channel has no EPG entry; CurrentChannel then returns
		/// m_NotFoundChannelData instead of null.
		/// </summary>
		protected bool						m_CurrentChannelNotFound = false;
		/// <summary>
		/// Index into m_Channels; AddNewEvent shifts it when a channel is inserted at or before it,
		/// so it keeps pointing at the same channel.
		/// </summary>
		protected int						m_CurrentChannelIndex = -1;
		protected EpgChannelData			m_NotFoundChannelData = null;
		private List<EpgChannelData>		m_Channels = new List<EpgChannelData>();
		/// <summary>
		/// Running total of telecasts, raised on load and on each new insertion.
		/// </summary>
		protected int						m_telecastCount = 0;
		protected uint 						m_defaultLanguage = ElmeVex.CMyOptions._m.m_DefaultAudioLng1.UIntValue;
		public Hashtable					Languages = new Hashtable();

		protected EpgTelecastData.IEpgTelecastDataComparer	m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
		public EpgChannelData.IEpgChannelComparerByID		m_epgChannelComparerByID2 = new EpgChannelData.IEpgChannelComparerByID();

		protected bool	m_locked = false;
		private volatile int	m_lockOwner;
		protected bool	m_enabled = false;
		protected System.Windows.Forms.Timer	m_activeTelecastTimer;
		/// <summary>
		/// Acts as the storage lock: created signalled, so the first WaitOne passes and resets it
		/// until Set. The lock is not re-entrant, so a thread that holds it blocks if it calls Lock
		/// again.
		/// </summary>
		protected System.Threading.AutoResetEvent m_dataChanged = new System.Threading.AutoResetEvent(true);

		public MinoBex.CLanguageID DefaultLanguage
		{
			get{return new MinoBex.CLanguageID(this.m_defaultLanguage);}
			set{this.m_defaultLanguage=value.UIntValue;}
		}

		/// <summary>
		/// Binary search on m_Channels, so the list must stay sorted by the same comparer. A miss
		/// returns a negative value, the complement of the insertion point.
		/// </summary>
		public int GetChannelIndexByChannelID(MinoBex.CChannelID id)
		{
			EpgChannelData ch = new EpgChannelData();
			ch.m_ChannelID = id;
			int index = this.m_Channels.BinarySearch(ch,this.m_epgChannelComparerByID2);
			return index;
		}

		/// <summary>
		/// Blocks until the event is signalled, then records the owning thread so OnChangeChannel
		/// can tell whether it already runs under the lock.
		/// </summary>
		public void Lock()
		{
			this.m_dataChanged.WaitOne();
			this.m_lockOwner = Thread.CurrentThread.ManagedThreadId;
			this.m_locked = true;
		}
		public void UnLock()
		{
			this.m_lockOwner = 0;
			this.m_dataChanged.Set();
			this.m_locked = false;
		}
		public bool Locked
		{
			get{return this.m_locked;}
		}

		/// <summary>
		/// Copies the current file to the backup folder, overwriting any earlier copy, then writes
		/// a store with zero channels.
		/// </summary>
		public void ResetBase()
		{
			System.IO.Directory.CreateDirectory(MyDebug.GetBackupPath());
			System.IO.File.Copy(CMyOptions.GetApplicationDataPath()+EpgStorageFileName,MyDebug.GetBackupPath()+"\\"+EpgStorageFileName,true);
			this.m_Channels.Clear();
			this.Save();
		}
		/// <summary>
		/// File layout is the ASCII signature, an Int32 channel count, then each channel's own
		/// record. The loop stops at the first channel whose Save returns false. Any exception ends
		/// the write silently, and the finally block still closes the writer and then the stream.
		/// </summary>
		public void Save()
		{
			System.IO.FileStream stream = null;
			System.IO.BinaryWriter writer = null;
			try
			{
				string fName = ElmeVex.CMyOptions.GetApplicationDataPath()+EpgStorageFileName;
				stream = new FileStream(fName, FileMode.Create);
				writer = new BinaryWriter(stream);
				System.Text.ASCIIEncoding str = new ASCIIEncoding();
				writer.Write(str.GetBytes(EpgStorageSignature));
				writer.Write((int)this.m_Channels.Count);
				foreach(EpgChannelData ch in this.m_Channels)
				{
					if (!ch.Save(writer)) break;
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				if (writer!=null) writer.Close();
				if (stream!=null) stream.Close();
			}
		}
		/// <summary>
		/// Loads from midnight UTC of the current day, passed to each channel's Load as its
		/// starting time.
		/// </summary>
		public void Load()
		{
			DateTime utc	= DateTime.UtcNow;
			DateTime start	= new DateTime(utc.Year,utc.Month,utc.Day);
			this.LoadEx(start);
		}
		public void LoadEx(DateTime fromTime)
		{
			// The channel list is emptied first, so a missing file or a wrong signature leaves an
			// empty store.
			this.m_Channels.Clear();
			EpgImportChannelRelations._m.Load();

			System.IO.FileStream stream = null;
			System.IO.BinaryReader reader = null;
			try
			{
				string fName = ElmeVex.CMyOptions.GetApplicationDataPath()+EpgStorageFileName;
				if (System.IO.File.Exists(fName))
				{
					stream = new FileStream(fName, FileMode.Open);
					reader = new System.IO.BinaryReader(stream);
					System.Text.ASCIIEncoding str = new ASCIIEncoding();
					string sign = str.GetString(reader.ReadBytes(EpgStorageSignature.Length));
					if (sign == EpgStorageSignature)
					{
						int ch_count = reader.ReadInt32();
						for(int i=0;i<ch_count;i++)
						{
							EpgChannelData chData = new EpgChannelData();
							// Reading stops at the first channel that fails to load; channels read
							// before it are kept.
							if (!chData.Load(reader,fromTime)) break;
							foreach(EpgTelecastData tlc in chData.m_Telecasts)
							{
								foreach(MinoBex.CLanguageID key in tlc.m_Text.Keys)
								{
									if (!this.Languages.Contains(key))
									{
										this.Languages.Add(key,true);
									}
								}
							}
							this.m_telecastCount += chData.m_Telecasts.Count;
							this.m_Channels.Add(chData);
						}
						// Sorting restores the ID order that GetChannelIndexByChannelID's binary
						// search depends on.
						this.m_Channels.Sort(this.m_epgChannelComparerByID2);
					}
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				if (reader!=null) reader.Close();
				if (stream!=null) stream.Close();
			}
		}

		/// <summary>
		/// Fills the LCD fields from the current channel's active telecast; returns false when
		/// there is no current channel or nothing is on air.
		/// </summary>
		private bool OnRequsetLcdInfo(MinoBex.CGraph id,MinoBex.LcdSomeFields lcd)
		{
			EpgChannelData chData = this.CurrentChannel;
			if (chData==null) return false;
			EpgTelecastData eventData = chData.m_ActiveTelecast;
			if (eventData==null) return false;
			lcd.m_Text			= eventData.Caption + " " + eventData.Description;
			lcd.m_UtcTime		= eventData.m_UtcTime;
			lcd.m_Duration		= eventData.m_Duration;
			return true;
		}

		/// <summary>
		/// Registers the stream callback and the LCD hook before loading the file, then starts a
		/// one-second Windows Forms timer that refreshes the active and next telecast on the UI
		/// thread. Always returns true.
		/// </summary>
		public bool Init(MinoBex.ISyncController SyncController,EpgStorage.ITimeshiftEpgApi pTimeshiftEpgApi)
		{
			this.m_pTimeshiftEpgApi = pTimeshiftEpgApi;
			this.m_SyncController = SyncController;

			MinoBex.EPGStreamManager.SetCallbackFunc(new MinoBex.EPGStreamManager.COnEpgRecordUpdate(this.AddNewEvent));
			MinoBex.Engine.OnRequstLcdInfo += this.OnRequsetLcdInfo;

			this.Load();

			ElmeVex.COSDManager.manager.ShowEpgDialog += this.ShowOsdDialog;

			this.m_activeTelecastTimer = new System.Windows.Forms.Timer();
			this.m_activeTelecastTimer.Interval = 1000;
			this.m_activeTelecastTimer.Tick += new EventHandler(this.ActiveTelecastTimer_Tick);
			this.m_activeTelecastTimer.Start();
			return true;
		}
		public void Done()
		{
			MinoBex.EPGStreamManager.SetCallbackFunc(null);
			this.Save();
		}

		/// <summary>
		/// Moves every telecast of each known channel by the difference between the new EPG shift
		/// and the cached one. Example: cache 1 h and new shift 3 h give a delta of 2 h added to
		/// each start time. The cache is updated even when the delta is zero.
		/// </summary>
		internal void ApplayTimeOffsetChanges(System.Collections.Generic.List<MinoBex.CChannel> updated_channels)
		{
			foreach(MinoBex.CChannel change in updated_channels)
			{
				int epg_index = this.GetChannelIndexByChannelID(change.m_ID);
				if (epg_index<0) continue;
				EpgChannelData epg_ch = this.m_Channels[epg_index];
				TimeSpan delta_shift = change.m_EpgShift-epg_ch.m_TimeOffsetCache;
				this.m_Channels[epg_index].m_TimeOffsetCache = change.m_EpgShift;
				if (delta_shift == TimeSpan.Zero) continue;
				foreach(EpgTelecastData epg_event in epg_ch.m_Telecasts)
				{
					epg_event.m_UtcTime += delta_shift;
				}
			}
		}

		/// <summary>
		/// The relations dialog is shown only when asked for and the imported relation count
		/// differs from the global one. Cancelling it aborts the whole import. Accepting replaces
		/// the global relations.
		/// </summary>
		public void AddXmlTV(System.Windows.Forms.IWin32Window parent,XmlTV xml,XmlTVProgressForm progress,int maxProgress,bool showRelationsDialog,bool ClearChannelBeforeImport)
		{
			EpgImportChannelRelations.XmlID id = new EpgImportChannelRelations.XmlID(xml.FileName);
			EpgImportChannelRelations relations = xml.GetChannelRelations(xml.FileName);

			bool info_complete = relations.Count == EpgImportChannelRelations._m.Count;

			if (showRelationsDialog && !info_complete)
			{
				if (progress!=null) progress.Hide();
				using(XmlTvChannelsRelationsForm dg = new XmlTvChannelsRelationsForm(relations))
				{
					if (dg.ShowDialog(parent)!=System.Windows.Forms.DialogResult.OK) return;
					EpgImportChannelRelations._m = relations;
				}
				if (progress!=null) progress.Show();
			}

			int startProgress = (progress!=null)?progress.Progress:0;
			int index = 0;
			bool bIsChanged = false;
			foreach(XmlTVChannel channel in xml.m_Channels.Values)
			{
				string chName = channel.m_DisplayName;
				int altNumber = int.MinValue;
				MinoBex.CChannel resolvered_channel = relations.GetChannelForAlies(id,channel.m_DisplayName,ref altNumber);
				// Acts as an if: an unresolved display name is recorded once, and the relations
				// are saved at the end.
				while(resolvered_channel==null)
				{
					relations.AddUnknowImportedChannelIfNeed(id,channel.m_DisplayName);
					bIsChanged = true;
					break;
				}
				// GetChannelForAlies is called again with altNumber passed by ref, so one XMLTV
				// channel can feed several mapped channels until it returns null.
				while(resolvered_channel!=null)
				{
					if(ClearChannelBeforeImport && channel.m_Programmes.Count > 0) {
						this.Lock();
						int iEpgChannel = this.GetChannelIndexByChannelID(resolvered_channel.m_ID);
						if (iEpgChannel >= 0) {
							this.m_Channels[iEpgChannel].m_Telecasts.Clear();
						}
						this.UnLock();
					}
					foreach(XmlTVProgramme prg in channel.m_Programmes)
					{
						foreach(string key in prg.m_title.Keys)
						{
							// Each title language becomes its own event, so a programme with two
							// languages is added twice and merged per language by AddNewEvent.
							MinoBex.CEPGEvent2 xEvt = new MinoBex.CEPGEvent2(prg.m_title.GetValue(key),prg.m_description.GetValue(key));
							xEvt.m_UtcTime = prg.m_start.ToUniversalTime();
							xEvt.m_Duration = prg.m_stop - prg.m_start;
							xEvt.m_LanguageID = new MinoBex.CLanguageID();
							xEvt.m_LanguageID.SetLanguageID3(ElmeVex.bc.MyLanguageList._m.ConvertTo3(key));
							xEvt.m_Content = 0;
							xEvt.m_bCrypted = false;
							xEvt.m_ParentControl = 0;
							xEvt.m_TID = -1;
							xEvt.m_NID_SourceID = -1;
							this.AddNewEvent(resolvered_channel.m_ID,xEvt);
							xEvt.Dispose();
						}
					}
					resolvered_channel = relations.GetChannelForAlies(id,channel.m_DisplayName,ref altNumber);
				}
				if (progress!=null)
				{
					index++;
					// Example: startProgress 20, maxProgress 100 and 4 channels give 40 after the
					// first channel and 100 after the last.
					progress.Progress = startProgress + index*(maxProgress-startProgress)/xml.m_Channels.Values.Count;
				}
			}
			if (bIsChanged)
			{
				relations.Save();
			}
			if (progress!=null) progress.Progress = maxProgress;
		}
		/// <summary>
		/// Builds a standalone store from XMLTV data without mapping to tuned channels. The
		/// channels get no channel ID, and a programme that matches an existing one by comparer
		/// gets that telecast's time, duration and text replaced.
		/// </summary>
		public static EpgStorage FromXmlTV(XmlTV xml)
		{
			ElmeVex.EpgStorage storage = new ElmeVex.EpgStorage();
			foreach(XmlTVChannel channel in xml.m_Channels.Values)
			{
				ElmeVex.EpgChannelData ch = new ElmeVex.EpgChannelData();
				ch.m_Provider	= "";
				ch.m_Caption	= channel.m_DisplayName;
				ch.m_ImageIndex	= -1;
				storage.m_Channels.Add(ch);
				foreach(XmlTVProgramme progData in channel.m_Programmes)
				{
					ElmeVex.EpgTelecastData tlcData = new EpgTelecastData();
					tlcData.m_UtcTime		= progData.m_start.ToUniversalTime();
					tlcData.m_Duration		= progData.m_stop - progData.m_start;
					tlcData.m_Content		= 0;
					tlcData.m_Crypted		= false;
					tlcData.m_ParentControl	= 0;
					foreach(string key in progData.m_title.Keys)
					{
						MinoBex.CLanguageID lang = new MinoBex.CLanguageID();
						lang.SetLanguageID3(ElmeVex.bc.MyLanguageList._m.ConvertTo3(key));

						EpgTelecastData.EpgTelecastText s = new EpgTelecastData.EpgTelecastText();
						s.m_Caption			= progData.m_title.GetValue(key);
						s.m_Description		= progData.m_description.GetValue(key)??"";

						tlcData.m_Text[lang]= s;
						if (!storage.Languages.Contains(lang))
						{
							storage.Languages.Add(lang,true);
						}
					}
					int _index = ch.m_Telecasts.BinarySearch(tlcData,storage.m_epgTelecastDataComparer);
					if (_index<0)
					{
						_index = ~_index;
						ch.m_Telecasts.Insert(_index,tlcData);
						storage.m_telecastCount++;
					}
					else
					{
						EpgTelecastData dst = ch.m_Telecasts[_index] as EpgTelecastData;
						dst.m_UtcTime		= tlcData.m_UtcTime;
						dst.m_Duration		= tlcData.m_Duration;
						dst.m_Text			= tlcData.m_Text;
					}
				}
			}
			storage.m_Channels.Sort(storage.m_epgChannelComparerByID2);
			return storage;
		}

		/// <summary>
		/// ViewMode "0", which is also the default, opens the grid view; any other value opens the
		/// list view.
		/// </summary>
		protected void ShowOsdDialog()
		{
			IniFiles.CIniFile iFile = new IniFiles.CIniFile(ElmeVex.CMyOptions.GetConfigName());
			try
			{
				string viewmode = iFile.ReadString(m_IniSection,"ViewMode","0");
				if (viewmode=="0")
				{
					ElmeVex.COSDManager.manager.osdEPGGrid.Show(null);
				}
				else
				{
					ElmeVex.COSDManager.manager.osdEPGList.Show(null);
				}
			}
			catch(Exception)
			{
			}
		}

		public void OnChangeChannel(MinoBex.CChannel channel)
		{
			this.OnChangeChannel(channel.m_ID);
		}
		/// <summary>
		/// Clears the timeshift list, looks up the new channel and refills the list with all its
		/// telecasts. For an unknown channel it keeps a placeholder with only the ID set. Listeners
		/// and ProcessTelecastsEvents run only when the index actually changes.
		/// </summary>
		public void OnChangeChannel(MinoBex.CChannelID channelID)
		{
			if (this.m_pTimeshiftEpgApi!=null)
			{
				this.m_pTimeshiftEpgApi.ITimeshiftEpgApi_Clear();
			}
			int oldx = this.m_CurrentChannelIndex;
			this.m_CurrentChannelIndex = this.GetChannelIndexByChannelID(channelID);
			this.m_CurrentChannelNotFound = (this.m_CurrentChannelIndex<0);
			if (this.m_CurrentChannelNotFound)
			{
				this.m_NotFoundChannelData = new EpgChannelData();
				this.m_NotFoundChannelData.m_ChannelID = channelID;
			}
			else
			{
				if (this.m_pTimeshiftEpgApi!=null)
				{
					EpgChannelData cd = this.m_Channels[this.m_CurrentChannelIndex];
					foreach(EpgTelecastData td in cd.m_Telecasts)
					{
						this.m_pTimeshiftEpgApi.ITimeshiftEpgApi_AddItem(td.m_UtcTime,td.Caption + " " + td.Description);
					}
				}
			}

			if (this.m_CurrentChannelIndex!=oldx && this.ChannelChangedEvent!=null)
			{
				this.ChannelChangedEvent(this,this.m_CurrentChannelIndex);
			}
			if (this.m_CurrentChannelIndex!=oldx)
			{
				// When this runs from AddNewEvent this thread already holds the lock, so it must
				// not take the lock again or the thread would block on itself.
				this.ProcessTelecastsEvents(m_lockOwner != Thread.CurrentThread.ManagedThreadId);
			}
		}

		protected void ActiveTelecastTimer_Tick(object sender, System.EventArgs e)
		{
			this.ProcessTelecastsEvents(true);
		}

		/// <summary>
		/// Takes the storage lock itself, so callers must not hold it.
		/// </summary>
		protected EpgTelecastData GetActiveTelecast(EpgChannelData chData,DateTime utctime)
		{
			EpgTelecastData ret = null;

			this.Lock();
			EpgTelecastData td = new EpgTelecastData();
			td.m_UtcTime = utctime;
			// With telecasts starting 10:00 for 60 min and 11:00, a search for 10:20 misses; ~i
			// gives 1, the step back gives 0, and 10:00 covers 10:20, so it is returned. The scan
			// stops at the first telecast starting after the time.
			int i=chData.m_Telecasts.BinarySearch(td,this.m_epgTelecastDataComparer);
			if(i<0)
			{
				i = ~i;
			}
			if (i>0) --i;
			while(i>=0 && i<chData.m_Telecasts.Count)
			{
				EpgTelecastData td2 = (EpgTelecastData)chData.m_Telecasts[i];
				if (td2.m_UtcTime<=utctime && td2.m_UtcTime+td2.m_Duration>utctime)
				{
					ret = td2;
					break;
				}
				if (td2.m_UtcTime>utctime) break;
				++i;
			}
			this.UnLock();
			return ret;
		}

		/// <summary>
		/// lockStorage is false only when the caller already holds the lock.
		/// </summary>
		protected void ProcessTelecastsEvents(bool lockStorage)
		{
			bool bLock = false;
			try
			{
				if (this.m_CurrentChannelIndex<0 || this.m_CurrentChannelIndex>=this.m_Channels.Count) return;

				if (lockStorage)
				{
					this.Lock();
					bLock = true;
				}
				DateTime utctime = DateTime.UtcNow;

				EpgTelecastData pattern = new EpgTelecastData();
				pattern.m_UtcTime = utctime;

				#region		ищем активную передачу
				int chIndex = this.m_CurrentChannelIndex;
				EpgChannelData chData = this.m_Channels[chIndex];
				int actIndex = chData.m_Telecasts.BinarySearch(pattern,this.m_epgTelecastDataComparer);
				if(actIndex<0)
				{
					actIndex = ~actIndex;
				}
				if (actIndex>0) --actIndex;

				EpgTelecastData oldActiveTelecast = chData.m_ActiveTelecast;
				chData.m_ActiveTelecast=null;
				int actTlcIndex = -1;
				while(actIndex>=0 && actIndex<chData.m_Telecasts.Count)
				{
					EpgTelecastData td = (EpgTelecastData)chData.m_Telecasts[actIndex];
					if (td.m_UtcTime<=utctime && td.m_UtcTime+td.m_Duration>utctime)
					{
						chData.m_ActiveTelecast = td;
						actTlcIndex = actIndex;
						break;
					}
					if (td.m_UtcTime>utctime) break;
					++actIndex;
				}
				#endregion

				#region		ищем следующую передачу
				EpgTelecastData oldNextTelecast = chData.m_NextTelecast;
				//пробуем найти следующую ближайшую к текущей
				chData.m_NextTelecast=null;
				int nextTlcIndex = -1;
				// The next telecast must start within two hours after the active one ends, or
				// after now when nothing is on air. The scan continues from where the active
				// search stopped.
				DateTime nextStart = (chData.m_ActiveTelecast==null)?utctime:(chData.m_ActiveTelecast.m_UtcTime+chData.m_ActiveTelecast.m_Duration);
				//ограничем период жизни анонса двумя часами
				TimeSpan span = new TimeSpan(2,0,0);
				while(actIndex>=0 && actIndex<chData.m_Telecasts.Count)
				{
					EpgTelecastData td = (EpgTelecastData)chData.m_Telecasts[actIndex];
					if (td.m_UtcTime>=nextStart && td.m_UtcTime<=nextStart+span)
					{
						chData.m_NextTelecast = td;
						nextTlcIndex = actIndex;
						break;
					}
					if (td.m_UtcTime > nextStart + span) break;
					++actIndex;
				}
				#endregion

				// The lock is released before events are posted, so handlers can read the storage.
				// The finally block unlocks only if this step was skipped by an exception.
				if (bLock)
				{
					this.UnLock();
					bLock = false;
				}
				// Telecasts are compared by reference, so only a different object, or a change to
				// or from null, counts as a change.
				if (this.ActiveTelecastChanged!=null && chData.m_ActiveTelecast!=oldActiveTelecast)
				{
					EpgDataChangedEventArgs ep = new EpgDataChangedEventArgs(chIndex,actTlcIndex,EpgDataChangeType.Update,chData,chData.m_ActiveTelecast);
					this.m_SyncController.SyncController_BeginInvoke(this.ActiveTelecastChanged,new object[]{this,ep});
				}
				if (this.NextTelecastChanged!=null && chData.m_NextTelecast!=oldNextTelecast)
				{
					EpgDataChangedEventArgs ep = new EpgDataChangedEventArgs(chIndex,nextTlcIndex,EpgDataChangeType.Update,chData,chData.m_NextTelecast);
					this.m_SyncController.SyncController_BeginInvoke(this.NextTelecastChanged,new object[]{this,ep});
				}
			}
			finally
			{
				if (bLock) this.UnLock();
			}
		}

		/// <summary>
		/// Resolves an event's channel and, when found, rewrites channel_id through ref to the
		/// found channel's ID. For analog tuners with SID 0xFFFE, the ATSC lookup is used when nid
		/// is non-negative. For other tuners, the lookup without frequency is tried only after an
		/// exact lookup fails and when tid is non-negative.
		/// </summary>
		public static MinoBex.CChannel GetChannelById(ref MinoBex.CChannelID channel_id,int nid,int tid)
		{
			MinoBex.CChannel ch;
			if (channel_id.m_DevID.m_Type == MinoBex.ETunerTypes.AnalogTV && channel_id.m_SID == 0xFFFE)
			{
				if (nid>=0)
				{
					ch = ElmeVex.ChList.ChannelList._m.FindChannelWithoutFreqForAtscEpg(channel_id,nid,tid);
				}
				else
				{
					ch = ElmeVex.ChList.ChannelList._m.FindChannel(channel_id);
				}
			}
			else
			{
				ch = ElmeVex.ChList.ChannelList._m.FindChannel(channel_id);
				if (ch==null && tid>=0) ch = ElmeVex.ChList.ChannelList._m.FindChannelWithoutFreq(channel_id,nid,tid);
			}
			if (ch!=null) channel_id = ch.m_ID;
			return ch;
		}

		public RecordFileNameGenerator.EpgParams GetEpgItemForRecord(MinoBex.CChannelID chID,DateTime utctime)
		{
			int index = this.GetChannelIndexByChannelID(chID);
			RecordFileNameGenerator.EpgParams ret = null;
			if (index>=0)
			{
				EpgChannelData chData = this.m_Channels[index];
				EpgTelecastData tlcData = this.GetActiveTelecast(chData,utctime);
				if (tlcData!=null)
				{
					ret = new RecordFileNameGenerator.EpgParams();
					ret.Caption = tlcData.Caption;
					ret.Description = tlcData.Description;
				}
			}
			return ret;
		}

		/// <summary>Метод используемый для получения текущего состояния передачи для указанного канала. Используется для анонсов на проигрываемом канале</summary>
		public bool GetCurrentStateOfChannel(MinoBex.CChannelID id,out string line,out int progress)
		{
			int index=this.GetChannelIndexByChannelID(id);
			bool ret = false;
			progress = -1;
			line = "";
			if (index>=0)
			{
				EpgChannelData chData = this.m_Channels[index];
				EpgTelecastData tlcData = this.GetActiveTelecast(chData,DateTime.UtcNow);
				if (tlcData!=null)
				{
					line = tlcData.Caption+" "+tlcData.Description;
					if (tlcData.m_UtcTime!=DateTime.MinValue)
					{
						Int64 prc = tlcData.m_Duration.Ticks/10000000;
						if (prc>0)
						{
							prc = (DateTime.UtcNow-tlcData.m_UtcTime).Ticks/10000000*100/prc;
						}
						else
						{
							prc=100;
						}
						progress = (int)prc;
					}
					return true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Zero-length events are dropped before locking. Every later return still reaches the
		/// finally block and unlocks. Exceptions are swallowed.
		/// </summary>
		public void AddNewEvent(MinoBex.CChannelID channel_id,MinoBex.CEPGEvent2 ev)
		{
			if (ev.m_Duration.Ticks == 0) {
				return;
			}
			try
			{
				Lock();

				bool bClipUpdated = false;
				MinoBex.CChannel ch = null;
				int chIndex = -1;
				// Clip events skip channel resolution and use the given ID directly; other events
				// are dropped when no tuned channel matches.
				if (ev.m_bIsClip) {
					chIndex = this.GetChannelIndexByChannelID(channel_id);
				} else {
					ch = GetChannelById(ref channel_id,ev.m_NID_SourceID,ev.m_TID);
					if (ch == null)
						return;
					chIndex = this.GetChannelIndexByChannelID(ch.m_ID);
				}
				bool isCurrentChannel = false;
				EpgChannelData chData;
				if (chIndex<0)
				{
					//add new channel
					chData = new EpgChannelData();
					chData.m_ChannelID	= channel_id;
					chData.m_Provider	= (ch!=null)?ch.m_NetworkName:"";
					chData.m_Caption	= (ch!=null)?ch.m_Caption:"";
					chData.m_ImageIndex	= (ch!=null)?ch.GetImageIndex():-1;
					// TimeSpan.MinValue marks an unknown EPG shift and is filled in the first time
					// a matching channel is seen.
					chData.m_TimeOffsetCache = (ch!=null)?ch.m_EpgShift:TimeSpan.MinValue;

					int index = this.m_Channels.BinarySearch(chData,this.m_epgChannelComparerByID2);
					if(index<0)
					{
						index = ~index;
					}
					this.m_Channels.Insert(index,chData);
					// Example: with the current index 3 and an insertion at 2, the current index
					// becomes 4.
					if (this.m_CurrentChannelIndex>=index) this.m_CurrentChannelIndex++;

					if (this.m_CurrentChannelNotFound && m_NotFoundChannelData.m_ChannelID.CompareID(channel_id)==0)
					{
						bClipUpdated=true;
						isCurrentChannel = true;
					}
				}
				else
				{
					isCurrentChannel = chIndex==this.m_CurrentChannelIndex;
					chData = this.m_Channels[chIndex];
					if (chData.m_TimeOffsetCache == TimeSpan.MinValue) {
						chData.m_TimeOffsetCache = (ch!=null)?ch.m_EpgShift:TimeSpan.MinValue;
					}
				}
				// The cached shift moves the event before it is matched, so stored times already
				// include it.
				if (chData.m_TimeOffsetCache != TimeSpan.MinValue) ev.m_UtcTime += chData.m_TimeOffsetCache;
				if(channel_id.m_DevID.m_Type == MinoBex.ETunerTypes.OnlineTV)
				{
					// For online TV, an event over a day long that starts before the active
					// telecast is ignored.
					if(ev.m_Duration.Days > 1 && chData.m_ActiveTelecast!=null && chData.m_ActiveTelecast.m_UtcTime > ev.m_UtcTime){
					    return;
					}
				}

				EpgDataChangeType chDataType;
				int chDataIndex = -1;

				// A clip replaces the channel's whole schedule. bClipUpdated then makes
				// OnChangeChannel re-resolve the current channel and refill the timeshift list.
				if (ev.m_bIsClip)
				{
					//need clear all
					for(int k=chData.m_Telecasts.Count-1;k>=0;--k)
					{
						chData.m_Telecasts.RemoveAt(k);
					}
					chDataIndex=-1;
					bClipUpdated=true;
				}
				//search for exist event
				chDataIndex = chData.m_Telecasts.BinarySearch(ev,this.m_epgTelecastDataComparer);

				EpgTelecastData chDataItem;
				if(chDataIndex<0)
				{
					chDataType = EpgDataChangeType.New;
					chDataItem = new EpgTelecastData();
					chDataIndex = ~chDataIndex;
					chData.m_Telecasts.Insert(chDataIndex,chDataItem);
				}
				else
				{
					chDataType = EpgDataChangeType.Update;
					chDataItem = chData.m_Telecasts[chDataIndex] as EpgTelecastData;
					// An exact repeat, with the same time, duration and text in the same language,
					// returns without counting or raising events.
					if (chDataItem.m_UtcTime==ev.m_UtcTime && chDataItem.m_Duration==ev.m_Duration && chDataItem.m_Text.Contains(ev.m_LanguageID))
					{
						EpgTelecastData.EpgTelecastText txt = (EpgTelecastData.EpgTelecastText)chDataItem.m_Text[ev.m_LanguageID];
						if (txt.m_Caption==ev.GetCaption() && txt.m_Description==ev.GetDescription())
						{
							return;
						}
					}
				}

				#region		apply changes to exist chDataItem
				chDataItem.m_UtcTime	= ev.m_UtcTime;
				chDataItem.m_Duration	= ev.m_Duration;
				chDataItem.m_Content	= ev.m_Content;
				chDataItem.m_Crypted	= ev.m_bCrypted;
				chDataItem.m_ParentControl	= ev.m_ParentControl;
				MinoBex.CLanguageID id = ev.m_LanguageID;
				EpgTelecastData.EpgTelecastText text = new EpgTelecastData.EpgTelecastText();
				text.m_Caption = ev.GetCaption();
				text.m_Description = ev.GetDescription();
				if(channel_id.m_DevID.m_Type == MinoBex.ETunerTypes.OnlineTV){
					text.m_Caption = ElmeVex.EpgStorage.FromOnlineTV(text.m_Caption);
					text.m_Description = ElmeVex.EpgStorage.FromOnlineTV(text.m_Description);
				}
				// Text is stored per language, so updates in other languages leave existing text
				// in place.
				chDataItem.m_Text[id] = text;
				#endregion

				#region		корректировка длительности предыдущей передачи
				// For online TV, an overlapping previous telecast is cut to end at the new start.
				// Example: 10:00 for 90 min followed by 11:00 becomes 60 min.
				if(channel_id.m_DevID.m_Type == MinoBex.ETunerTypes.OnlineTV && chDataIndex>0){
					EpgTelecastData prevTlcData = (EpgTelecastData)chData.m_Telecasts[chDataIndex-1];
					EpgTelecastData curTlcData = (EpgTelecastData)chData.m_Telecasts[chDataIndex];
					if(prevTlcData.m_UtcTime <= curTlcData.m_UtcTime && prevTlcData.m_UtcTime + prevTlcData.m_Duration > curTlcData.m_UtcTime){
						prevTlcData.m_Duration = curTlcData.m_UtcTime - prevTlcData.m_UtcTime;
					}
				}
				#endregion

				if (chDataType==EpgDataChangeType.New) this.m_telecastCount++;
				if (!this.Languages.Contains(ev.m_LanguageID))
				{
					this.Languages.Add(ev.m_LanguageID,true);
				}
				if (bClipUpdated)
				{
					this.OnChangeChannel(chData.m_ChannelID);
				}
				if (isCurrentChannel && this.m_pTimeshiftEpgApi!=null)
				{
					this.m_pTimeshiftEpgApi.ITimeshiftEpgApi_AddItem(chDataItem.m_UtcTime,chDataItem.Caption + " " + chDataItem.Description);
				}

				// Raised on the calling thread while the lock is still held, unlike the active and
				// next events, which are posted.
				if (this.DataChangedEvent!=null)
					this.DataChangedEvent(this,new EpgDataChangedEventArgs(chIndex,chDataIndex,chDataType,chData,chDataItem));
			}
			catch {}
			finally
			{
				UnLock();
			}
		}
		/// <summary>
		/// "&amp;" is escaped first so the entities added afterwards are not escaped again.
		/// Example: "a&lt;b" becomes "a&amp;lt;b".
		/// </summary>
		public static string ToWeb(string s)
		{
			s = s.Replace("&","&amp;");
			s = s.Replace("<","&lt;");
			s = s.Replace(">","&gt;");
			s = s.Replace("\"","&quot;");
			s = s.Replace("'","&apos;");
			return s;
		}
		public static string FromWeb(String s)
		{
			s = s.Replace("&lt;","<");
			s = s.Replace("&gt;",">");
			// &amp; is decoded after &lt; and &gt;, so "&amp;lt;" becomes "&lt;", not "<".
			s = s.Replace("&amp;","&");
			s = s.Replace("&quot;","\"");
			s = s.Replace("&apos;","'");
			return s;
		}

		/// <summary>
		/// Decodes in the same order as FromWeb and is applied to online TV captions and
		/// descriptions in AddNewEvent.
		/// </summary>
		public static string FromOnlineTV(string s)
		{
			s = s.Replace("&lt;","<");
			s = s.Replace("&gt;",">");
			s = s.Replace("&amp;","&");
			s = s.Replace("&quot;","\"");
			s = s.Replace("&apos;","'");
			return s;
		}
		/// <summary>
		/// Writes an HTML table with one row per channel and one cell per telecast, with times in
		/// local time. The lock is held for the whole write and released in finally even when
		/// writing fails.
		/// </summary>
		public void Export(string fileName,EpgChannelListHelper EpgChannelList)
		{
			System.IO.FileStream stream = null;
			System.IO.StreamWriter writer = null;
			try
			{
				this.Lock();
				stream = new FileStream(fileName,FileMode.Create);
				writer = new StreamWriter(stream,Encoding.Default);
				string web_charset = Encoding.Default.WebName;
				writer.WriteLine("<HTML>");
				writer.WriteLine("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=" + web_charset + "\">");
				writer.WriteLine("<BODY>");
				writer.WriteLine("<TABLE BORDER=1 CELLSPACING=0 CELLPADDING=1 WIDTH=\"100%\">");
				List<EpgChannelData> channels = EpgChannelList.GetChannelDataList();
				foreach(EpgChannelData ch in channels)
				{
					writer.WriteLine(" <TR>");
					writer.WriteLine("  <TD><B>" + ToWeb(ch.m_Caption!=""?ch.m_Caption:"Unknown channel") + "</B></TD>");
					foreach(EpgTelecastData tlc in ch.m_Telecasts)
					{
						writer.WriteLine("  <TD VALIGN=TOP>");
						writer.WriteLine("   <NOBR><B>" + tlc.m_UtcTime.ToLocalTime().ToShortDateString() + "   " + tlc.m_UtcTime.ToLocalTime().ToLongTimeString() + "</NOBR></B><BR>");
						writer.WriteLine("   <B>" + tlc.m_Duration.ToString() + "</B><BR><BR>");
						writer.WriteLine("   " + ToWeb(tlc.Caption) + "<BR><BR>&nbsp;" + ToWeb(tlc.Description));
						writer.WriteLine("  </TD>\n");
					}
					writer.WriteLine(" </TR>");
				}
				writer.WriteLine("</TABLE>");
				writer.WriteLine("</HTML>");
				writer.WriteLine("</BODY>");
			}
			catch(Exception)
			{
			}
			finally
			{
				this.UnLock();
				if (writer!=null) writer.Close();
				if (stream!=null) stream.Close();
			}
		}

		/// <summary>
		/// Channel ids in the output are list positions. Channels with an empty caption are skipped
		/// in both passes, so every programme refers to a channel that was written. Language keys
		/// are converted from three-letter to two-letter codes.
		/// </summary>
		public void ExportXmlTV(string fileName,EpgChannelListHelper EpgChannelList)
		{
			System.IO.FileStream stream = null;
			System.IO.StreamWriter writer = null;
			try
			{
				this.Lock();
				string web_charset = Encoding.UTF8.WebName;
				System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
				stream = new FileStream(fileName,FileMode.Create);
				writer = new StreamWriter(stream,enc);

				writer.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\"?>",web_charset);
				writer.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
				writer.WriteLine("");

				writer.WriteLine("<tv generator-info-name=\"ProgDVB\">");
				List<EpgChannelData> channels = EpgChannelList.GetChannelDataList();

				//exporting channels
				for(int i=0;i<channels.Count;++i)
				{
					EpgChannelData ch	= channels[i];
					if (ch.m_Caption=="") continue;
					writer.WriteLine("  <channel id=\"{0}\">",i);
					writer.WriteLine("    <display-name lang=\"en\">{0}</display-name>",ElmeVex.EpgStorage.ToWeb(ch.m_Caption));
					writer.WriteLine("  </channel>");
				}
				writer.WriteLine("");

				//exporting programmes
				for(int i=0;i<channels.Count;++i)
				{
					EpgChannelData ch	= channels[i];
					if (ch.m_Caption=="") continue;
					foreach(EpgTelecastData tlc in ch.m_Telecasts)
					{
						writer.WriteLine("  <programme channel=\"{0}\" start=\"{1}\" stop=\"{2}\">",
						                 i,
						                 ElmeVex.XmlTV.WriteTime(tlc.m_UtcTime.ToLocalTime()),
						                 ElmeVex.XmlTV.WriteTime(tlc.m_UtcTime.ToLocalTime()+tlc.m_Duration));

						foreach(MinoBex.CLanguageID key in tlc.m_Text.Keys)
						{
							writer.WriteLine("    <title lang=\"{0}\">{1}</title>",
							                 ElmeVex.bc.MyLanguageList._m.Convert3to2(key.GetLanguageID()),
							                 EpgStorage.ToWeb(((EpgTelecastData.EpgTelecastText)tlc.m_Text[key]).m_Caption));
						}
						foreach(MinoBex.CLanguageID key in tlc.m_Text.Keys)
						{
							writer.WriteLine("    <desc lang=\"{0}\">\n      {1}\n    </desc>",
							                 ElmeVex.bc.MyLanguageList._m.Convert3to2(key.GetLanguageID()),
							                 EpgStorage.ToWeb(((EpgTelecastData.EpgTelecastText)tlc.m_Text[key]).m_Description));
						}
						writer.WriteLine("  </programme>");
					}
				}
				writer.WriteLine("</tv>");
			}
			catch(Exception)
			{
			}
			finally
			{
				this.UnLock();
				if (writer!=null) writer.Close();
				if (stream!=null) stream.Close();
			}
		}

		public int Count
		{
			get{return this.m_Channels.Count;}
		}
		public int CurrentChannelIndex
		{
			get{return this.m_CurrentChannelIndex;}
		}
		/// <summary>
		/// Returns the placeholder for a channel with no EPG data, and null before any channel has
		/// been selected.
		/// </summary>
		public EpgChannelData CurrentChannel
		{
			get
			{
				if (this.m_CurrentChannelIndex>=0 && this.m_CurrentChannelIndex<this.m_Channels.Count)
					return this.m_Channels[this.m_CurrentChannelIndex];
				else
				{
					if (this.m_CurrentChannelNotFound)
						return this.m_NotFoundChannelData;
				}
				return null;
			}
		}
		public int TelecastCount
		{
			get{return this.m_telecastCount;}
		}
		public bool Enabled
		{
			get{return m_enabled;}
			set{m_enabled = value;}
		}

		/// <summary>
		/// Out-of-range reads return null and out-of-range writes are ignored. A set does not
		/// re-sort the list.
		/// </summary>
		public EpgChannelData this[int index]
		{
			get
			{
				if (index<0 || index>=this.m_Channels.Count) return null;
				return this.m_Channels[index];
			}
			set
			{
				if (index>=0 && index<this.m_Channels.Count) this.m_Channels[index] = value;
			}
		}
	}
}
