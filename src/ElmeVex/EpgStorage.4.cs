/*
 * Keeps an in-memory electronic programme guide per channel and saves it to a binary file in the
 * application data folder. Channels sit in m_Channels sorted by channel ID, so lookups by ID are
 * binary searches; each channel's telecasts are kept in the order of the telecast comparer. Tuner
 * events arrive through the AddNewEvent callback registered in Init, and XMLTV imports go through
 * the same method. A one-second UI timer recomputes the active and next telecast of the shown
 * channel. Lock and UnLock serialise access around an auto-reset event, and Done unhooks the
 * callback and saves.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MinoBex;
using System.IO;
using System.Windows.Forms;
using IniFiles;
using System.Collections;
using System.Threading;
using ProgDvbEngine.Engine;

namespace ElmeVex
{
    public partial class EpgStorage: OsdManager.CExtensionOsdContainer
    {
        public partial class EpgDataChangedEventArgs
        {
            public EpgDataChangedEventArgs() { }
            /// <summary>
            /// Records which channel changed (its position in the channel list) and which telecast
            /// (its position in that channel's list), plus the kind of change and the objects
            /// themselves; DoCalcActiveNextTelecast passes -1 as the telecast index when none was
            /// found.
            /// </summary>
            public EpgDataChangedEventArgs(int ChannelIndex, int DataIndex, EpgDataChangeType Type, EpgChannelData ChannelData, EpgTelecastData TelecastData)
            {
                this.ChannelIndex = ChannelIndex;
                this.DataIndex = DataIndex;
                this.Type = Type;
                this.ChannelData = ChannelData;
                this.TelecastData = TelecastData;
            }
        }
        /// <summary>
        /// Raised synchronously from AddNewEvent while the storage lock is still held, so handlers
        /// run on the calling thread and must not call Lock themselves or they block.
        /// </summary>
        public event EpgDataChangedEvent DataChangedEvent;
        /// <summary>
        /// Raised directly from OnChangeChannel with the new channel index, which is negative when
        /// the channel has no EPG data; it can fire inside AddNewEvent while the lock is held.
        /// </summary>
        public event EpgChannelChangedEvent ChannelChangedEvent;
        /// <summary>
        /// This event and NextTelecastChanged are not called directly: DoCalcActiveNextTelecast
        /// hands them to the sync controller's BeginInvoke after releasing the lock, with the
        /// storage and an EpgDataChangedEventArgs as arguments.
        /// </summary>
        public event EpgActiveTelecastChanged ActiveTelecastChanged;
        public event EpgNextTelecastChanged NextTelecastChanged;

        /// <summary>
        /// Only the numeric value is stored, so the getter builds a fresh CLanguageID on each read
        /// and changing the returned object does not change the default.
        /// </summary>
        public CLanguageID DefaultLanguage
        {
            get { return new CLanguageID(m_defaultLanguage); }
            set { m_defaultLanguage = value.UIntValue; }
        }

        /// <summary>
        /// Ritorna l'indice del canale dato l'ID
        /// </summary>
        /// <remarks>
        /// La funzione assume che m_Channels sia ordinata in base a m_epgChannelComparerByID2
        /// </remarks>
        /// <param name="id">ID del canale da cercare</param>
        /// <returns>l'indice del canale, oppure -1 se non esiste</returns>
        public int GetChannelIndexByChannelID(CChannelID id)
        {
            // The search key is a throwaway channel carrying only the ID. A miss returns the
            // bitwise complement of the insertion position, so callers test for index >= 0, and
            // AddNewEvent reuses the same search to place new channels.
            EpgChannelData ecd = new EpgChannelData();
            ecd.m_ChannelID = id;
            int index = m_Channels.BinarySearch(ecd, m_epgChannelComparerByID2);
            return index; // può essere < 0
        }

        /// <summary>
        /// Blocca per l'accesso ai dati
        /// </summary>
        public void Lock()
        {
            // mentre l'EPG Screen sta facendo degli aggiornamenti autonomi aspetta che finisca
            m_dataChanged.WaitOne();

            // The thread owns the data only after WaitOne returns; the event is auto-reset and
            // starts signalled, so one caller passes at a time and a second Lock on the same
            // thread waits until another thread calls UnLock. The owner ID lets OnChangeChannel
            // avoid that self-wait.
            m_lockOwnerThreadId = Thread.CurrentThread.ManagedThreadId;
            m_locked = true;
        }

        /// <summary>
        /// Sblocca per l'accesso ai dati
        /// </summary>
        public void UnLock()
        {
            // The owner is cleared before Set releases the event, so a thread woken by Set cannot
            // have its own owner ID overwritten with 0 afterwards.
            m_lockOwnerThreadId = 0;
            m_dataChanged.Set();

            m_locked = false;
        }

        /// <summary>
        /// Reports the flag only; it does not say which thread holds the lock.
        /// </summary>
        public bool Locked { get { return m_locked; } }

        /// <summary>
        /// Managed thread ID of the lock holder, or 0 while unlocked; OnChangeChannel compares it
        /// with the current thread to decide whether DoCalcActiveNextTelecast must lock.
        /// </summary>
        private int m_lockOwnerThreadId;

        /// <summary>
        /// Salva l'EPG nel file
        /// </summary>
        public void Save()
        {
            FileStream fs = null;
            BinaryWriter bw = null;

            try
            {
                // FileMode.Create truncates any existing file. Layout: the ASCII signature bytes,
                // the channel count as a 32-bit integer, then each channel's own serialised block,
                // which Load reads back in the same order.
                string fileName = Utils.GetAppData() + EpgStorageFileName;
                fs = new FileStream(fileName, FileMode.Create);
                bw = new BinaryWriter(fs);

                ASCIIEncoding ascii = new ASCIIEncoding();
                bw.Write(ascii.GetBytes(EpgStorageSignature));

                // numero canali
                bw.Write(m_Channels.Count);

                foreach (EpgChannelData ecd in m_Channels)
                {
                    // Writing stops at the first channel whose Save returns false, leaving the
                    // remaining channels unwritten.
                    if (!ecd.Save(bw))
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The writer is closed first so its buffered data reaches the stream; closing the
                // stream again afterwards has no further effect.
                if(bw != null)
                    bw.Close();

                if(fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Carica l'EPG dal file
        /// </summary>
        public void Load()
        {
            // Both the channel list and the global time offset table are emptied before reading,
            // so a missing file or a wrong signature leaves the storage empty.
            m_Channels.Clear();
            TimeOffsetTable._m.Clear();

            FileStream fs = null;
            BinaryReader br = null;

            try
            {
                DateTime dateTimeNow = DateTime.UtcNow;
                // The UTC date with the time at midnight, handed to each channel's Load as the
                // reference day.
                DateTime dateNow = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day);
                string fileName = Utils.GetAppData() + EpgStorageFileName;
                if (File.Exists(fileName) == true)
                {
                    fs = new FileStream(fileName, FileMode.Open);
                    br = new BinaryReader(fs);

                    ASCIIEncoding ascii = new ASCIIEncoding();
                    // The signature is read as exactly as many bytes as it has characters, which
                    // matches because ASCII uses one byte per character; any other content skips
                    // the whole file.
                    string Signature = ascii.GetString(br.ReadBytes(EpgStorageSignature.Length));
                    if (Signature == EpgStorageSignature)
                    {
                        int channelsCount = br.ReadInt32(); // conta il numero di canali
                        for (int i = 0; i < channelsCount; i++)
                        {
                            EpgChannelData ecd = new EpgChannelData();
                            // A channel that fails to load ends the read; channels already read
                            // are kept and still sorted afterwards.
                            if (!ecd.Load(br, dateNow))
                                break;
                            foreach (EpgTelecastData etd in ecd.m_Telecasts)
                            {
                                // Languages is a hashtable used as a set, with the value true, of
                                // every text language met in the stored telecasts.
                                foreach (CLanguageID langID in etd.m_Text.Keys)
                                {
                                    if (!Languages.Contains(langID))
                                        Languages.Add(langID, true);
                                }
                            }
                            // Keeps TelecastCount in step with the telecasts added to the list.
                            m_telecastCount += ecd.m_Telecasts.Count;
                            m_Channels.Add(ecd);
                        }
                        // Sort sulla Lista dei Canali
                        m_Channels.Sort(m_epgChannelComparerByID2);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if(br != null)
                    br.Close();

                if(fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Inizializza l'EpgStorage
        /// </summary>
        /// <param name="SyncController">Controlla il contesto dell'insieme di tasks di scrittura EPG</param>
        /// <returns></returns>
        public bool Init(ISyncController SyncController)
        {
            // The sync controller carries the active/next telecast events, so it is set before the
            // timer that triggers them starts.
            m_SyncController = SyncController;

            // All-events mode follows Enabled, and AddNewEvent becomes the function through which
            // tuner EPG events reach the storage.
            EPGStreamManager.EnableAllEventsMode(Enabled);
            EPGStreamManager.SetCallbackFunc(AddNewEvent);

            Load();

            // The engine's EPG dialog request is routed to OnShowEpgDialog, which chooses the grid
            // or list view from the ini file.
            CEngine.manager.ShowEpgDialog += new CSimpleEvent(OnShowEpgDialog);

            // Il timer per aggiornare i programmi in corso
            m_activeTelecastTimer = new System.Windows.Forms.Timer();
            // A Windows Forms timer raises Tick on the UI thread, so the active/next recalculation
            // runs there once a second.
            m_activeTelecastTimer.Interval = 1000; // ogni secondo
            m_activeTelecastTimer.Tick += new EventHandler(m_activeTelecastTimer_Tick);
            m_activeTelecastTimer.Start();

            return true;
        }

        /// <summary>
        /// Termina l'EpgStorage (salva i dati)
        /// </summary>
        public void Done()
        {
            // The callback is cleared before Save so no new tuner events change the lists while
            // they are written.
            EPGStreamManager.EnableAllEventsMode(false);
            EPGStreamManager.SetCallbackFunc(null);

            Save();
        }

        /// <summary>
        /// Called when a new time offset table replaces an old one: each channel caches the new
        /// offset and all its telecasts move by the difference. Example: old offset +1:00 and new
        /// +2:00 give diffTime +1:00, so a telecast at 20:00 UTC becomes 21:00. Shifting every
        /// telecast of a channel equally keeps its list in order.
        /// </summary>
        internal void OnDateTimeDiff(TimeOffsetTable newPasrsedToa, TimeOffsetTable oldParsedToa)
        {
            // Correggiamo l'orario in base alle nuove TOT/TDT allo stesso modo
            // del timeshift degli EIT
            TimeSpan diffTime;

            foreach (EpgChannelData ecd in m_Channels)
            {
                // Ci memorizziamo i valori utilizzati per tutto lo sviluppo futuro
                // per evitare pesanti ed inutili ricerche nell'apposita lista nel
                // caso di TDT/TOT Engine.
                ecd.m_TimeOffsetCache = newPasrsedToa.GetTimeOffset(ecd.m_ChannelID);

                diffTime = ecd.m_TimeOffsetCache - oldParsedToa.GetTimeOffset(ecd.m_ChannelID);
                // A zero difference leaves the telecasts untouched, but the cached offset above is
                // still refreshed.
                if (diffTime.Ticks != 0)
                {
                    foreach (EpgTelecastData etd in ecd.m_Telecasts)
                    {
                        etd.m_UtcTime += diffTime;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the document's channels to engine channels, lets the user fix unmatched ones,
        /// stores the mapping globally, then feeds each programme through AddNewEvent. XMLTV data
        /// is therefore merged, offset, deduplicated and counted exactly like tuner events.
        /// </summary>
        public void AddXmlTV(IWin32Window parent, XmlTV xml, XmlTVProgressForm progress, int maxProgress, bool showRelationsDialog, bool ClearChannelBeforeImport)
        {
            XmlTVChannelRelations xmlTVChannelRelations = xml.GetChannelRelations();

            // Mappings already in the global table are merged into the document's own relations,
            // updating entries for channels it already has.
            xmlTVChannelRelations.Add(XmlTVChannelRelations._m, XmlTVChannelRelations.AddMode.UpdateExistingChannels);

            // Relations count as complete only when they hold as many keys as the document has
            // channels.
            bool relationsMatched = (xmlTVChannelRelations.Keys.Count == xml.m_Channels.Keys.Count);

            //
            // Display user to adjust the matching of channels
            //
            if (showRelationsDialog && !relationsMatched)
            {
                if (progress != null)
                    progress.Hide();

                ChannelRelationsForm channelRelationsDialog = new ChannelRelationsForm(xmlTVChannelRelations, xml.m_Channels);
                // Cancelling the dialog returns before the global relations or any telecasts are
                // touched.
                if (channelRelationsDialog.ShowDialog(parent) != DialogResult.OK)
                    return;

                if (progress != null)
                    progress.Show();
            }

            //
            // Add unknow channel to global channel relations and save it
            //
            XmlTVChannelRelations._m.Add(xmlTVChannelRelations, XmlTVChannelRelations.AddMode.AddAllData);
            // The relations, including any the user set in the dialog, are merged back into the
            // global table with all their data and saved before programmes are added.
            XmlTVChannelRelations._m.Save();

            //
            // Add programmes
            //
            int progressBase = progress != null ? progress.Progress : 0;
            int progressIncr = 0;
            bool save = false;
            foreach (XmlTVChannel channel in xml.m_Channels.Values)
            {
                if (!xmlTVChannelRelations.Contains((string)channel.m_DisplayName))
                {
                    // A display name with no relation is recorded as an unknown imported channel
                    // and its programmes are skipped; save makes sure these relations are written
                    // after the loop.
                    xmlTVChannelRelations.AddUnknowImportedChannel((string)channel.m_DisplayName);
                    save = true;
                }
                else
                {
                    // A relation may exist without an engine channel, in which case the programmes
                    // are skipped too.
                    CChannel foundChannel = xmlTVChannelRelations[(string)channel.m_DisplayName];
                    if (foundChannel != null)
                    {
                        if (ClearChannelBeforeImport && channel.m_Programmes.Count > 0)
                        {
                            // The clear takes and releases the lock on its own because AddNewEvent
                            // locks by itself; holding the lock across those calls would block
                            // this thread.
                            Lock();
                            int index = GetChannelIndexByChannelID(foundChannel.m_ID);
                            if (index >= 0)
                                m_Channels[index].m_Telecasts.Clear();
                            UnLock();
                        }

                        foreach (XmlTVProgramme programme in channel.m_Programmes)
                        {
                            // One event is built per title language with that language's title and
                            // description, so one programme may reach AddNewEvent several times,
                            // once per language.
                            foreach (string lang in programme.m_title.Keys)
                            {
                                CEPGEvent2 ev = new CEPGEvent2(programme.m_title.GetValue(lang), programme.m_description.GetValue(lang));
                                // Times are converted to UTC like tuner events; AddNewEvent then
                                // adds the channel's cached time offset.
                                ev.m_UtcTime = programme.m_start.ToUniversalTime();
                                ev.m_Duration = programme.m_stop - programme.m_start;
                                ev.m_LanguageID = new CLanguageID();
                                ev.m_LanguageID.SetLanguageID3(LanguageManager._m.XmlTVLanguage2Int(lang));
                                ev.m_Content = 0;
                                ev.m_bCrypted = false;
                                ev.m_ParentControl = 0;
                                // With TID and NID at -1, GetChannelById looks the channel up by
                                // ID alone.
                                ev.m_TID = -1;
                                ev.m_NID_SourceID = -1;
                                AddNewEvent(foundChannel.m_ID, ev);

                                ev.Dispose();
                            }
                        }
                    }
                }
                if (progress != null)
                {
                    progressIncr++;
                    // Progress climbs linearly from its starting value to maxProgress over the
                    // channels, using integer division. Example: base 20, max 100 and four
                    // channels give 40, 60, 80 and 100.
                    progress.Progress = progressBase + progressIncr * (maxProgress - progressBase) / xml.m_Channels.Values.Count;
                }
            }
            // The document's relations object is saved here, carrying the unknown channels added
            // in the loop.
            if (save)
                xmlTVChannelRelations.Save();

            // be sure the progress is at maximum
            if (progress != null)
                progress.Progress = maxProgress;
        }

        /// <summary>
        /// Builds a standalone storage straight from an XMLTV document, without engine lookup or
        /// AddNewEvent: each channel keeps only its display name, with an empty provider, image
        /// index -1 and no channel ID assigned here.
        /// </summary>
        public static EpgStorage FromXmlTV(XmlTV xml)
        {
            EpgStorage epg = new EpgStorage();
            foreach (XmlTVChannel channel in xml.m_Channels.Values)
            {
                EpgChannelData newEcd = new EpgChannelData();
                newEcd.m_Provider = "";
                newEcd.m_Caption = (string)channel.m_DisplayName;
                newEcd.m_ImageIndex = -1;
                epg.m_Channels.Add(newEcd);

                foreach (XmlTVProgramme programme in channel.m_Programmes)
                {
                    EpgTelecastData newEtd = new EpgTelecastData();
                    newEtd.m_UtcTime = programme.m_start.ToUniversalTime();
                    newEtd.m_Duration = programme.m_stop - programme.m_start;
                    newEtd.m_Content = 0;
                    newEtd.m_Crypted = false;
                    newEtd.m_ParentControl = 0;
                    foreach (string lang in programme.m_title.Keys)
                    {
                        CLanguageID langID = new CLanguageID();
                        langID.SetLanguageID3(LanguageManager._m.XmlTVLanguage2Int(lang));

                        EpgTelecastData.EpgTelecastText newEtt = new EpgTelecastData.EpgTelecastText();
                        newEtt.m_Caption = programme.m_title.GetValue(lang);
                        newEtt.m_Description = programme.m_description.GetValue(lang) ?? "";
                        newEtd.m_Text[langID] = newEtt;
                        if (!epg.Languages.Contains(langID))
                            epg.Languages.Add(langID, true);
                    }

                    // A miss returns the complement of the sorted position, so -3 inserts at index
                    // 2. A match under the telecast comparer overwrites that entry's time,
                    // duration and whole text table instead of adding a duplicate, and the count
                    // stays the same.
                    int index = newEcd.m_Telecasts.BinarySearch(newEtd, epg.m_epgTelecastDataComparer);
                    if (index < 0)
                    {
                        index = ~index;
                        newEcd.m_Telecasts.Insert(index, newEtd);
                        epg.m_telecastCount++;

                    }
                    else
                    {
                        EpgTelecastData existEtd = (EpgTelecastData)newEcd.m_Telecasts[index];
                        existEtd.m_UtcTime = newEtd.m_UtcTime;
                        existEtd.m_Duration = newEtd.m_Duration;
                        existEtd.m_Text = newEtd.m_Text;
                    }
                }

            }
            // Sort sulla Lista dei Canali
            epg.m_Channels.Sort(epg.m_epgChannelComparerByID2);

            return epg;
        }

        protected void OnShowEpgDialog()
        {
            IniFiles.CIniFile ini = new CIniFile(Utils.GetIniFile());
            try
            {
                // Any ini value other than Default opens the list view; if reading the ini throws,
                // the error is discarded and no dialog is shown.
                string EpgStyle = ini.ReadString(m_IniSection, "EpgStyle", "Default");
                if (EpgStyle == "Default")
                    CEngine.manager.osdEPGGrid.Show(null);
                else
                    CEngine.manager.osdEPGList.Show(null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Avvisa lo storage che viene mostrato un determinato canale
        /// </summary>
        /// <param name="channel">Canade mostrato</param>
        public void OnChangeChannel(CChannel channel)
        {
            OnChangeChannel(channel.m_ID);
        }
        public void OnChangeChannel(CChannelID channelID)
        {
            int oldIndex = m_CurrentChannelIndex;

            // The index is negative when the channel has no EPG data yet; AddNewEvent later shifts
            // it when channels are inserted before it.
            m_CurrentChannelIndex = GetChannelIndexByChannelID(channelID);

            m_CurrentChannelNotFound = (m_CurrentChannelIndex < 0);

            if (m_CurrentChannelNotFound)
            {
                // Inizializa un canale "fittizio" per evitare eccezioni
                m_NotFoundChannelData = new EpgChannelData();
                // The placeholder keeps the requested ID so CurrentChannel returns a non-null
                // channel and AddNewEvent can tell when data for this channel arrives.
                m_NotFoundChannelData.m_ChannelID = channelID;
            }

            // Nothing is raised or recalculated when the index has not changed.
            if (m_CurrentChannelIndex != oldIndex)
            {
                if (ChannelChangedEvent != null)
                    ChannelChangedEvent(this, m_CurrentChannelIndex);
            }
            if (m_CurrentChannelIndex != oldIndex)
            {
                // When this thread already holds the lock, locking again here
                // would wait forever.
                DoCalcActiveNextTelecast(m_lockOwnerThreadId != Thread.CurrentThread.ManagedThreadId);
            }
        }

        protected void m_activeTelecastTimer_Tick(object sender, EventArgs e)
        {
            // The timer ticks on the UI thread, where the lock is never already held by this code,
            // so the lock is always taken.
            DoCalcActiveNextTelecast(true);
        }

        /// <summary>
        /// Returns the telecast running now on the given channel, or null. The search begins one
        /// entry before the binary-search position, because a running telecast started before now.
        /// Example: starts at 10:00, 11:00 and 12:00 with now 11:30 give a complement of 2, backed
        /// up to 1, so 11:00 is returned if it lasts past 11:30.
        /// </summary>
        protected EpgTelecastData GetCurrentTelecast(EpgChannelData ecd)
        {
            EpgTelecastData activeTelecast;
            activeTelecast = null;

            // The caller must not already hold the lock on this thread, or this call blocks.
            Lock();

            DateTime now = DateTime.UtcNow;
            EpgTelecastData dummyProg = new EpgTelecastData();
            dummyProg.m_UtcTime = now;
            int i = ecd.m_Telecasts.BinarySearch(dummyProg, m_epgTelecastDataComparer);
            if (i < 0)
                i = ~i;

            if (i > 0) // Backup di un indice
                i--;

            // The scan stops at the first telecast covering now or the first starting after now,
            // so a gap between telecasts yields null.
            for (; i >= 0 && i < ecd.m_Telecasts.Count; i++)
            {
                EpgTelecastData prog = (EpgTelecastData)ecd.m_Telecasts[i];
                // Controlla se il programma attivo
                if (prog.m_UtcTime <= now && (prog.m_UtcTime + prog.m_Duration) > now)
                {
                    activeTelecast = prog;
                    break;
                }
                else if (prog.m_UtcTime > now) // Usciamo dal ciclo se il programma temporalmente è dopo 'now'
                    break;
            }

            UnLock();

            return activeTelecast;
        }

        /// <summary>
        /// Continua a controllare gli attivi e prossimi EpgTelecast
        /// </summary>
        protected void DoCalcActiveNextTelecast(bool lockNeeded)
        {
            // lockActual records whether this call holds the lock, so the finally block releases
            // it only then and never twice.
            bool lockActual = false;
            try
            {
                // With no current channel, or an index outside the list, the method returns before
                // taking the lock and raises nothing.
                if (m_CurrentChannelIndex < 0 || m_CurrentChannelIndex >= m_Channels.Count)
                    return;

                if (lockNeeded)
                {
                    Lock();
                    lockActual = true;
                }

                DateTime now = DateTime.UtcNow;
                EpgTelecastData dummyProg = new EpgTelecastData();
                dummyProg.m_UtcTime = now;
                // The index is copied so the events below report the channel that was examined.
                int currentIndex = m_CurrentChannelIndex;
                EpgChannelData ecd = m_Channels[currentIndex];
                // Same start-time search and one-step back-up as in GetCurrentTelecast.
                int i = ecd.m_Telecasts.BinarySearch(dummyProg, m_epgTelecastDataComparer);
                if (i < 0)
                    i = ~i;

                if (i > 0) // Backup di un indice
                    i--;

                // Cerca il programma attivo
                EpgTelecastData oldActiveTelecast = ecd.m_ActiveTelecast;
                // The previous results are kept so events fire only when the chosen object differs
                // by reference.
                ecd.m_ActiveTelecast = null;
                int activeIndex = -1;
                for (; i >= 0 && i < ecd.m_Telecasts.Count; i++)
                {
                    EpgTelecastData prog = (EpgTelecastData)ecd.m_Telecasts[i];
                    // Controlla se il programma attivo
                    if (prog.m_UtcTime <= now && (prog.m_UtcTime + prog.m_Duration) > now)
                    {
                        ecd.m_ActiveTelecast = prog;
                        activeIndex = i;
                        break;
                    }
                    else if (prog.m_UtcTime > now) // Usciamo dal ciclo se il programma temporalmente è dopo 'now'
                        break;
                }

                // Cerca i dati del prossimo programma
                EpgTelecastData oldNextTelecast = ecd.m_NextTelecast;
                ecd.m_NextTelecast = null;
                int nextTimeIndex = -1;
                // The next telecast must start at or after the end of the active one, or after now
                // when none is active, and at most two hours later. Example: active 20:00 for 60
                // minutes gives a window from 21:00 to 23:00; a telecast at 21:00 is chosen, while
                // one first starting at 23:30 leaves no next telecast.
                DateTime nextProgrammeStartTime = (ecd.m_ActiveTelecast != null) ? (ecd.m_ActiveTelecast.m_UtcTime + ecd.m_ActiveTelecast.m_Duration) : now;
                TimeSpan nextProgrammeOffset = new TimeSpan(2, 0, 0); // 2 ore massimo
                // The scan resumes at the index where the active search stopped instead of
                // restarting from the beginning.
                for (; i >= 0 && i < ecd.m_Telecasts.Count; i++)
                {
                    EpgTelecastData prog = (EpgTelecastData)ecd.m_Telecasts[i];
                    if ((prog.m_UtcTime >= nextProgrammeStartTime) && (prog.m_UtcTime <= (nextProgrammeStartTime + nextProgrammeOffset)))
                    {
                        ecd.m_NextTelecast = prog;
                        nextTimeIndex = i;
                        break;
                    }
                    else if (prog.m_UtcTime > (nextProgrammeStartTime + nextProgrammeOffset))
                        break;
                }

                if (lockActual)
                {
                    // The lock is released before the events are handed on, so their handlers are
                    // not started while this call holds the storage.
                    UnLock();
                    lockActual = false;
                }

                // Manda eventi
                if ((ActiveTelecastChanged != null) && (ecd.m_ActiveTelecast != oldActiveTelecast))
                {
                    EpgDataChangedEventArgs e;
                    e = new EpgDataChangedEventArgs(currentIndex, activeIndex, EpgDataChangeType.Update, ecd, ecd.m_ActiveTelecast);
                    // The handler is passed to the sync controller's BeginInvoke rather than
                    // called here.
                    m_SyncController.SyncController_BeginInvoke(ActiveTelecastChanged, new object[] { this, e });
                }

                if ((NextTelecastChanged != null) && (ecd.m_NextTelecast != oldNextTelecast))
                {
                    EpgDataChangedEventArgs e;
                    e = new EpgDataChangedEventArgs(currentIndex, nextTimeIndex, EpgDataChangeType.Update, ecd, ecd.m_NextTelecast);
                    m_SyncController.SyncController_BeginInvoke(NextTelecastChanged, new object[] { this, e });
                }
            }
            finally // Nel C# in questo modo il codice è sicuro
            {
                if (lockActual == true)
                    UnLock();
            }
        }
        /// <summary>
        /// Resolves an EPG channel ID to an engine channel and, when found, overwrites the caller's
        /// ID with the engine's own, so storage entries use the engine's ID. Internet-tuner IDs
        /// with this SID use the online lookup when a NID is given. Other IDs are looked up by ID
        /// first, then by NID/TID when TID is non-negative. Negative NID and TID mean they are not
        /// used.
        /// </summary>
        public static CChannel GetChannelById(ref CChannelID channel_id, int nid, int tid)
        {
            CChannel channel;
            if (channel_id.m_DevID.m_Type == ETunerTypes.tInternet && channel_id.m_SID == 0xFFFE)
            {
                if (nid >= 0)
                    channel = CChannels._m.FindOnlineChannel(channel_id, nid, tid);
                else
                    channel = CChannels._m.FindChannel(channel_id);
            }
            else
            {
                channel = CChannels._m.FindChannel(channel_id);
                if (channel == null && tid >= 0)
                    channel = CChannels._m.FindChannel(channel_id, nid, tid);
            }

            if (channel != null)
                channel_id = channel.m_ID;

            return channel;
        }

        /// <summary>
        /// Returns true with caption and description joined by a colon while a telecast runs on the
        /// channel; otherwise false, with an empty line and progress -1.
        /// </summary>
        public bool GetCurrentStateOfChannel(CChannelID id, out string line, out int progress)
        {
            int chanIndex = GetChannelIndexByChannelID(id);
            bool result = false;
            progress = -1;
            line = "";
            if (chanIndex >= 0)
            {
                EpgChannelData ecd = m_Channels[chanIndex];
                EpgTelecastData currentEtd = GetCurrentTelecast(ecd);
                if (currentEtd != null)
                {
                    line = currentEtd.Caption + ": " + currentEtd.Description;
                    if (currentEtd.m_UtcTime != DateTime.MinValue)
                    {
                        // Progress is the elapsed share of the duration in whole percent. Example:
                        // a 3600 s telecast started 900 s ago gives 900*100/3600 = 25; a duration
                        // under one second reports 100, and a start of DateTime.MinValue leaves
                        // progress at -1.
                        long durSecs = currentEtd.m_Duration.Ticks / TimeSpan.TicksPerSecond;
                        if (durSecs > 0)
                            durSecs = (DateTime.UtcNow - currentEtd.m_UtcTime).Ticks / TimeSpan.TicksPerSecond * 100 / durSecs;
                        else
                            durSecs = 100;

                        progress = (int)durSecs;
                    }
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// Callback da tuner API, aggiunge un nuovo evento in memoria, aggiorna le liste
        /// degli eventi per evitare doppioni ed aggiorna il numero totale di eventi
        /// </summary>
        public void AddNewEvent(CChannelID channel_id, CEPGEvent2 ev)
        {
            // Every early return below is inside the try, so the finally block always releases the
            // lock.
            try
            {
                Lock();

                // Events with zero duration are dropped before any channel is touched.
                if (ev.m_Duration.Ticks == 0)
                    return;

                bool hideTelecastWindow = false;

                // As the channel may have a different ID, get the correct one from the engine respecting the TID and NID if possible.
                CChannel ch = null;
                int chIndex = -1;
                // Clip events use the given ID directly and later replace all telecasts of their
                // channel. Ordinary events go through GetChannelById, which also rewrites
                // channel_id to the engine's ID used from here on.
                if (ev.m_bIsClip)
                {
                    chIndex = GetChannelIndexByChannelID(channel_id);
                }
                else
                {
                    ch = GetChannelById(ref channel_id, ev.m_NID_SourceID, ev.m_TID);
                    if (ch == null)
                        return; // No channel found for this EPG event, skip

                    chIndex = GetChannelIndexByChannelID(ch.m_ID);
                }

                EpgChannelData ecd;
                if (chIndex < 0)
                {
                    ecd = new EpgChannelData();
                    ecd.m_ChannelID = channel_id;
                    ecd.m_Provider = (ch != null) ? ch.m_NetworkName : "";
                    ecd.m_Caption = (ch != null) ? ch.m_Caption : "";
                    ecd.m_ImageIndex = (ch != null) ? (int)ch.GetImageIndex() : -1;
                    ecd.m_TimeOffsetCache = TimeOffsetTable._m.GetTimeOffset(channel_id);

                    // The new channel goes in at its sorted ID position so later binary searches
                    // keep finding channels.
                    int insertPosition = m_Channels.BinarySearch(ecd, m_epgChannelComparerByID2);
                    if (insertPosition < 0)
                        insertPosition = ~insertPosition;
                    // Inserting at or before the shown channel shifts it one place, so the current
                    // index is bumped to keep pointing at the same channel. Example: current 3,
                    // insert at 2, current becomes 4; a negative current index is never bumped.
                    m_Channels.Insert(insertPosition, ecd);
                    // Aggiorna l'indice del canale da mostrare
                    if (m_CurrentChannelIndex >= insertPosition)
                        m_CurrentChannelIndex++;

                    // When the shown channel had no data and this event creates it,
                    // OnChangeChannel below replaces the placeholder with the real index.
                    if (m_CurrentChannelNotFound && (m_NotFoundChannelData.m_ChannelID.CompareID(channel_id)==0))
                        hideTelecastWindow = true;
                }
                else
                {
                    ecd = m_Channels[chIndex];
                    // TimeSpan.MinValue marks an offset that has not been looked up yet.
                    if (ecd.m_TimeOffsetCache == TimeSpan.MinValue)
                        ecd.m_TimeOffsetCache = TimeOffsetTable._m.GetTimeOffset(channel_id);
                }

                // The event time is corrected by the channel's offset before searching, so both
                // the comparison and the stored time use the corrected value.
                ev.m_UtcTime += ecd.m_TimeOffsetCache;

                // Check for invalid date/times on badly timed online events
                if (channel_id.m_DevID.m_Type == ETunerTypes.tOnline)
                {
                    // A multi-day online event that starts before the currently active telecast is
                    // skipped this time; other long events are stored as usual.
                    if (ev.m_Duration.Days > 1)
                    {
                        // This probably is a channel link or a badly timed event (starts this week, lasts until next year)
                        if ((ecd.m_ActiveTelecast != null) && (ecd.m_ActiveTelecast.m_UtcTime > ev.m_UtcTime))
                        {
                            // The currently running event hasn't had yet a chance to be updated correctly so ignore it for this time
                            return;
                        }
                    }
                }

                int telecastIndex = -1;
                if (ev.m_bIsClip)
                {
                    // A clip wipes the channel's telecasts and, with telecastIndex -1, becomes a
                    // new entry at position ~(-1) = 0.
                    ecd.m_Telecasts.Clear();
                    telecastIndex = -1;
                    hideTelecastWindow = true;
                }
                else
                {
                    telecastIndex = ecd.m_Telecasts.BinarySearch(ev, m_epgTelecastDataComparer);
                }

                EpgDataChangeType type;
                EpgTelecastData etd;
                if (telecastIndex < 0)
                {
                    type = EpgDataChangeType.New;
                    etd = new EpgTelecastData();
                    telecastIndex = ~telecastIndex;
                    ecd.m_Telecasts.Insert(telecastIndex, etd);
                }
                else
                {
                    type = EpgDataChangeType.Update;
                    etd = ecd.m_Telecasts[telecastIndex] as EpgTelecastData;
                    // An update with the same time, duration, caption and description for the same
                    // language returns without changes or event.
                    if (etd.m_UtcTime == ev.m_UtcTime && etd.m_Duration == ev.m_Duration)
                    {
                        if (etd.m_Text.Contains(ev.m_LanguageID))
                        {
                            // Test if data has changed
                            EpgTelecastData.EpgTelecastText ett = (EpgTelecastData.EpgTelecastText)etd.m_Text[ev.m_LanguageID];
                            if (ett.m_Caption == ev.GetCaption() && ett.m_Description == ev.GetDescription())
                                return;
                        }
                    }
                }
                // Times, flags and the text for this event's language are overwritten; texts in
                // other languages already on the telecast stay.
                etd.m_UtcTime = ev.m_UtcTime;
                etd.m_Duration = ev.m_Duration;
                etd.m_Content = ev.m_Content;
                etd.m_Crypted = ev.m_bCrypted;
                etd.m_ParentControl = ev.m_ParentControl;
                EpgTelecastData.EpgTelecastText text = new EpgTelecastData.EpgTelecastText();
                text.m_Caption = ev.GetCaption();
                text.m_Description = ev.GetDescription();
                if (channel_id.m_DevID.m_Type == ETunerTypes.tOnline)
                {
                    // Fix string since from server they are HTML encoded
                    text.m_Caption = EpgStorage.FromOnlineTV(text.m_Caption);
                    text.m_Description = EpgStorage.FromOnlineTV(text.m_Description);
                }
                etd.m_Text[ev.m_LanguageID] = text;

                // Accorcia la durata dell'evento precedente se si sovrappone all'inizio di quello nuovo
                if (channel_id.m_DevID.m_Type == ETunerTypes.tOnline)
                {
                    // Only online channels trim overlaps: a previous telecast running past this
                    // one's start is cut to end there. Example: previous at 20:00 for 90 minutes
                    // and this one at 21:00, so the previous becomes 60 minutes.
                    if (telecastIndex > 0)
                    {
                        EpgTelecastData telePrevious = (EpgTelecastData)ecd.m_Telecasts[telecastIndex - 1];
                        EpgTelecastData teleNext = (EpgTelecastData)ecd.m_Telecasts[telecastIndex];
                        if (telePrevious.m_UtcTime <= teleNext.m_UtcTime && (telePrevious.m_UtcTime + telePrevious.m_Duration) > teleNext.m_UtcTime)
                        {
                            telePrevious.m_Duration = teleNext.m_UtcTime - telePrevious.m_UtcTime;
                        }
                    }
                }
                
                // Only new telecasts add to TelecastCount; updates leave it unchanged.
                if (type == EpgDataChangeType.New)
                    m_telecastCount++;

                if (!Languages.Contains(ev.m_LanguageID))
                    Languages.Add(ev.m_LanguageID, true);

                // OnChangeChannel runs while this thread holds the lock; it sees that through the
                // owner ID and recalculates without locking again.
                if (hideTelecastWindow)
                    OnChangeChannel(ecd.m_ChannelID);

                if (DataChangedEvent != null)
                    DataChangedEvent(this, new EpgDataChangedEventArgs(chIndex, telecastIndex, type, ecd, etd));
            }
            finally
            {
                UnLock();
            }
        }

        /// <summary>
        /// Switches all-events mode directly, without changing the Enabled flag.
        /// </summary>
        public void Enable(bool val)
        {
            EPGStreamManager.EnableAllEventsMode(val);
        }

        public static string ToWeb(string s)
        {
            // & is replaced first so the ampersands of the entities added afterwards are not
            // escaped again. Example: a<b&c becomes a&lt;b&amp;c.
            return s.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("'", "&apos;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        public static string FromWeb(string s)
        {
            // Maps the five entities written by ToWeb back to their characters.
            return s.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&amp;", "&").Replace("&gt;", ">");
        }

        public static string FromOnlineTV(string s)
        {
            // Same entity mapping as FromWeb; AddNewEvent applies it to the caption and
            // description of online-tuner events.
            return s.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&amp;", "&").Replace("&gt;", ">");
        }

        /// <summary>
        /// Esporta il l'EPG in formato XMLTV
        /// </summary>
        /// <param name="fileName">percorso completo del nome del file da creare</param>
        /// <param name="EpgChannelList">EpgChannelList</param>
        public void Export(string fileName, EpgChannelListHelper EpgChannelList)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                // The lock is held for the whole export so the channel data stay fixed while
                // written; the finally block calls UnLock before closing the writer and stream.
                Lock();

                fs = new FileStream(fileName, FileMode.Create);
                // Written in the system default encoding, whose web name is recorded in the
                // encoding element.
                sw = new StreamWriter(fs, Encoding.Default);

                string encodingName = Encoding.Default.WebName;

                sw.WriteLine("<xmltv generator=\"Prog DVB .NET Guide\">");
                sw.WriteLine("<encoding>" + encodingName + "</encoding>");
                sw.WriteLine("<tv generator-info-name=\"Prog DVB .NET Program Guide\" generator-info-url=\"http://www.tvguide-site.example/wiki\">");
                sw.WriteLine("<epg>");

                // Channels come from the helper's list, not m_Channels, so only channels in that
                // list are exported, in its order.
                List<EpgChannelData> curList = EpgChannelList.GetChannelDataList();
                foreach (EpgChannelData ecd in curList)
                {
                    sw.WriteLine("<channel>");
                    sw.WriteLine("<name>" + ToWeb(ecd.m_Caption != "" ? ecd.m_Caption : "Unknown") + "</name>");
                    foreach (EpgTelecastData etd in ecd.m_Telecasts)
                    {
                        sw.WriteLine("<programme>");
                        // Date and time are written as local time in the current culture's short
                        // date and long time formats, so the output depends on regional settings.
                        sw.WriteLine("<time date=\"" + etd.m_UtcTime.ToLocalTime().ToShortDateString() + "\" local=\"" + etd.m_UtcTime.ToLocalTime().ToLongTimeString() + "\"" + "/>");
                        // Duration uses TimeSpan's default text, for example 01:30:00 for ninety
                        // minutes.
                        sw.WriteLine("<duration>" + etd.m_Duration.ToString() + "</duration>");
                        sw.WriteLine("<text title=\"" + ToWeb(etd.Caption) + "\" description=\"" + ToWeb(etd.Description) + "\"/>");
                        sw.WriteLine("</programme>");
                    }
                    sw.WriteLine("</channel>");
                }

                sw.WriteLine("</epg>");
                sw.WriteLine("</tv>");
                sw.WriteLine("</xmltv>");

            }
            catch (Exception)
            {
            }
            finally
            {
                UnLock();
                if (sw != null)
                    sw.Close();

                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Esporta il l'EPG in formato XMLTV
        /// </summary>
        /// <param name="fileName">percorso completo del nome del file da creare</param>
        /// <param name="EpgChannelList">EpgChannelList</param>
        public void ExportXmlTV(string fileName, EpgChannelListHelper EpgChannelList)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                Lock();

                // new UTF8Encoding() writes no byte order mark, and the XML declaration names
                // UTF-8 to match.
                string encodingName = Encoding.UTF8.WebName;
                Encoding encoding = new UTF8Encoding();

                fs = new FileStream(fileName, FileMode.Create);
                sw = new StreamWriter(fs, encoding);

                sw.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\" ?>", encodingName);
                sw.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
                sw.WriteLine("");
                sw.WriteLine("<tv>");

                List<EpgChannelData> curList = EpgChannelList.GetChannelDataList();

                // Channel ids are positions in the helper's list, and channels without a caption
                // are skipped in both loops, so each programme refers to a written channel even
                // when ids have gaps. Example: captions A, empty, B give ids 0 and 2.
                for (int i = 0; i < curList.Count; i++)
                {
                    EpgChannelData ecd = curList[i];
                    if (ecd.m_Caption == "")
                        continue;

                    sw.WriteLine("  <channel id=\"{0}\">", i);
                    sw.WriteLine("    <display-name>{0}</display-name>", ToWeb(ecd.m_Caption));
                    sw.WriteLine("  </channel>");
                }
                sw.WriteLine("");

                for (int channelIndex = 0; channelIndex < curList.Count; channelIndex++)
                {
                    EpgChannelData ecd = curList[channelIndex];
                    if (ecd.m_Caption == "")
                        continue;

                    // Dump programme
                    foreach (EpgTelecastData etd in ecd.m_Telecasts)
                    {
                        // Start and stop are local times formatted by XmlTV.WriteTime; stop is
                        // start plus duration.
                        sw.WriteLine("  <programme start=\"{1}\" stop=\"{2}\" channel=\"{0}\">", channelIndex, XmlTV.WriteTime(etd.m_UtcTime.ToLocalTime()), XmlTV.WriteTime(etd.m_UtcTime.ToLocalTime() + etd.m_Duration));
                        // Each stored language gets its own title element and then its own desc
                        // element, with the numeric language ID mapped back to an XMLTV code.
                        foreach (CLanguageID langId in etd.m_Text.Keys)
                            sw.WriteLine("    <title lang=\"{0}\">{1}</title>", LanguageManager._m.Int2XmlTVLanguage(langId.GetLanguageID()), ToWeb(((EpgTelecastData.EpgTelecastText)etd.m_Text[langId]).m_Caption));
                        foreach (CLanguageID langId in etd.m_Text.Keys)
                            sw.WriteLine("    <desc lang=\"{0}\">{1}</desc>", LanguageManager._m.Int2XmlTVLanguage(langId.GetLanguageID()), ToWeb(((EpgTelecastData.EpgTelecastText)etd.m_Text[langId]).m_Description));
                        sw.WriteLine("  </programme>");
                    }
                }
                sw.WriteLine("</tv>");

            }
            catch (Exception)
            {
            }
            finally
            {
                UnLock();
                if (sw != null)
                    sw.Close();

                if (fs != null)
                    fs.Close();
            }
        }

        #region Proprietà
        public int Count { get { return m_Channels.Count; } }
        public int CurrentChannelIndex { get { return m_CurrentChannelIndex; } }
        /// <summary>
        /// Returns the placeholder when the shown channel has no data, and null otherwise when the
        /// index is out of range, as before any channel is shown.
        /// </summary>
        public EpgChannelData CurrentChannel
        {
            get
            {
                if (m_CurrentChannelIndex >= 0 && m_CurrentChannelIndex < m_Channels.Count)
                    return (EpgChannelData)m_Channels[m_CurrentChannelIndex];
                else if (m_CurrentChannelNotFound)
                    return m_NotFoundChannelData;
                return null;
            }
        }
        public int TelecastCount { get { return m_telecastCount; } }

        /// <summary>
        /// Indica se gli EPG sono abilitati
        /// </summary>
        public bool Enabled
        {
            // The global EPG cache setting makes Enabled read true whatever the local flag says.
            get { return Utils._m.m_bEnableEpgCache || m_enabled; }
            set
            {
                // All-events mode is switched only on a real change and only while the global
                // cache setting is off; the local flag is stored in every case.
                if ((m_enabled != value) && !Utils._m.m_bEnableEpgCache)
                    EPGStreamManager.EnableAllEventsMode(value);
                m_enabled = value;
            }
        }
        #endregion

        #region Costruttore -- Init -- Statics
        /// <summary>
        /// Costruttore, inizializza alcuni oggetti necessari
        /// </summary>
        public EpgStorage()
        {
            // -1 means no channel is shown yet.
            m_CurrentChannelIndex = -1;
            m_defaultLanguage = Utils._m.m_DefaultAudioLng1.UIntValue;
            Languages = new Hashtable();
            m_Channels = new List<EpgChannelData>();
            m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
            m_epgChannelComparerByID2 = new EpgChannelData.IEpgChannelComparerByID();
            // Created signalled so the first Lock passes at once.
            m_dataChanged = new AutoResetEvent(true);
        }
        #endregion

        /// <summary>
        /// Out-of-range reads return null and out-of-range writes are ignored; a replacement should
        /// carry the same channel ID as the entry it replaces, since ID lookups assume the list
        /// stays in ID order.
        /// </summary>
        public EpgChannelData this[int index]
        {
            get { return (index < 0 || index >= m_Channels.Count) ? null : (EpgChannelData)m_Channels[index]; }
            set { if (index >= 0 && index < m_Channels.Count) m_Channels[index] = value; }
        }
    } // class EpgStorage
} // namespace ProgDvbNet
