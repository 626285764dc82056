/*
 * Keeps an in-memory programme guide made of channels, each holding a list of telecasts kept in
 * search order. Live EPG events arrive through AddNewEvent, which the stream manager calls back,
 * and XMLTV imports are routed through the same method. Init loads the store from a binary file in
 * the application data folder and Done writes it back. Each channel object sits in two lists:
 * m_Channels2 in display order, whose indices appear in events and CurrentChannelIndex, and
 * m_ChannelsByID in ID order for lookups. A one-second UI timer recomputes the current channel's
 * active and next telecast and posts change events to the UI thread. Lock and UnLock guard the
 * lists across threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using MinoBex;
using ProgDvbEngine.EPG;
using ProgDvbEngine.Engine;
using ElmeVex;
using ProgDvbNet.Dialogs;
using ProgDvbNet.OSD;
using ProgDvbNet.OSD.List;
using ProgDvbNet.Win;
using IniFiles;

namespace ElmeVex
{
  public partial class EpgStorage : DisposableObject
  {
    
    #region Declarations

    #region Delegates
    public partial class EpgDataChangedEventArgs
    {
      public EpgDataChangedEventArgs()
      {
      }

      /// <summary>
      /// Carries the channel's index in m_Channels2 and the telecast's index inside that channel's
      /// list, together with the changed objects themselves.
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

    public delegate void EpgDataChangedEvent(object sender, EpgDataChangedEventArgs e);

    public delegate void EpgChannelChangedEvent(object sender, int CurrentChannelIndex);

    public delegate void EpgActiveTelecastChanged(object sender, EpgDataChangedEventArgs e);

    public delegate void EpgNextTelecastChanged(object sender, EpgDataChangedEventArgs e);
    #endregion

    #region Events
    /// <summary>
    /// INI section that OnShowProgram reads from.
    /// </summary>
    static protected string m_IniSection = "EPG";
    protected event EpgDataChangedEvent m_DataChangedEvent;
    /// <summary>
    /// The accessors are Synchronized, so adding and removing handlers take the instance's monitor;
    /// that monitor is separate from the Lock/UnLock gate used for the data.
    /// </summary>
    public event EpgDataChangedEvent DataChangedEvent
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_DataChangedEvent += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_DataChangedEvent -= value;
      }
    }

    protected event EpgChannelChangedEvent m_ChannelChangedEvent;
    public event EpgChannelChangedEvent ChannelChangedEvent
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_ChannelChangedEvent += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_ChannelChangedEvent -= value;
      }
    }

    protected event EpgActiveTelecastChanged m_ActiveTelecastChanged;
    public event EpgActiveTelecastChanged ActiveTelecastChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_ActiveTelecastChanged += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_ActiveTelecastChanged -= value;
      }
    }

    protected event EpgNextTelecastChanged m_NextTelecastChanged;
    public event EpgNextTelecastChanged NextTelecastChanged
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_NextTelecastChanged += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_NextTelecastChanged -= value;
      }
    }
    #endregion

    #region Instances

    // Class instance
    public static EpgStorage _m = new EpgStorage();

    MScheduler m_MsScheduler;

    uint m_defaultLanguage;       // Language for display
    /// <summary>
    /// The language is held as a raw uint, so the getter builds a new CLanguageID each time and
    /// changing the returned object does not change the stored value.
    /// </summary>
    public CLanguageID DefaultLanguage
    {
      get { return new CLanguageID(m_defaultLanguage);}
      set { m_defaultLanguage = value.UIntValue; }
    }

    /// <summary>
    /// Index into m_Channels2, not m_ChannelsByID. It is -1 before any channel change and can be
    /// any negative value after a lookup miss.
    /// </summary>
    public int CurrentChannelIndex
    {
      get { return m_CurrentChannelIndex; }
    }

    public EpgChannelData CurrentChannel
    {
      get
      {
        // Falls back to a placeholder holding only the tuned channel's ID when that channel has no
        // EPG data yet, and to null when no channel has been selected.
        return ((m_CurrentChannelIndex >= 0) && (m_CurrentChannelIndex < m_Channels2.Count)) ? m_Channels2[m_CurrentChannelIndex] : (m_CurrentChannelNotFound) ? m_NotFoundChannelData : null;
      }
    }

    protected int m_CurrentChannelIndex;

    /// <summary>
    /// True while the tuned channel has no entry in the store; AddNewEvent uses it to retry the
    /// channel change once a matching channel is created.
    /// </summary>
    protected bool m_CurrentChannelNotFound;

    /// <summary>
    /// Placeholder returned by CurrentChannel while the tuned channel is missing; only its
    /// m_ChannelID is set.
    /// </summary>
    protected EpgChannelData m_NotFoundChannelData;

    #endregion

    #endregion

    #region Contents

    /// <summary>
    /// Channels in the order given by m_epgChannelComparer. Its indices are the ones reported in
    /// events and held in m_CurrentChannelIndex.
    /// </summary>
    protected List<EpgChannelData> m_Channels2;

    /// <summary>
    /// The same channel objects sorted by m_epgChannelComparerByID so GetChannelIndexByChannelID
    /// can binary-search them. Every channel added to one list must be inserted into the other as
    /// well.
    /// </summary>
    protected List<EpgChannelData> m_ChannelsByID;

    // ProgramDataComparer for data-search and data-update
    protected EpgTelecastData.IEpgTelecastDataComparer m_epgTelecastDataComparer;

    // ChannelDataComparer2 for data-search and data-update
    protected EpgChannelData.IEpgChannelComparer m_epgChannelComparer;
    protected EpgChannelData.IEpgChannelComparerByID m_epgChannelComparerByID;

    /// <summary>
    /// Running total of telecasts, raised by Load, FromXmlTV and AddNewEvent whenever a new
    /// telecast is inserted.
    /// </summary>
    protected int m_telecastCount;
    public int TelecastCount
    {
      get { return m_telecastCount; }
    }

    // EPG enabling (overriding user settings)
    protected Boolean m_enabled;
    public Boolean Enabled
    {
      // The global EPG cache setting forces this to true whatever the local flag holds.
      get { return ((CSetting._m.m_bEnableEpgCache) || (m_enabled)); }
      set
      {
        // The stream manager is only switched when the value really changes and the cache setting
        // is not already keeping all events on.
        if ((m_enabled != value) && (!CSetting._m.m_bEnableEpgCache))
          EPGStreamManager.EnableAllEventsMode(value);
        m_enabled = value;
      }
    }

    public int Count
    {
      get { return m_Channels2.Count; }
    }

    public EpgChannelData this[int index]
    {
      get
      {
        // Out-of-range indices give null instead of throwing; the setter below ignores them.
        return ((index >= 0) && (index < m_Channels2.Count)) ? m_Channels2[index] : null;
      }
      set
      {
        if ((index >= 0) && (index < m_Channels2.Count))
          m_Channels2[index] = value;
      }
    }
    #endregion

    #region Locks
    /// <summary>
    /// Informational flag. Lock and UnLock do the actual exclusion through m_dataChanged.
    /// </summary>
    Boolean m_locked = false;
    public Boolean Locked
    {
      get { return m_locked; }
    }

    // Lock & Unlock for thread-safe work
    System.Threading.AutoResetEvent m_dataChanged = new System.Threading.AutoResetEvent(true);
    // Managed thread ID of the thread that holds the lock, or 0 when it is free.
    volatile int m_lockOwner = 0;
    /// <summary>
    /// The AutoResetEvent starts signalled, so the first WaitOne passes and resets it, and later
    /// callers block until UnLock sets it again. It is not reentrant: a thread that already holds
    /// the lock and calls Lock again blocks forever, which is why m_lockOwner records the holder.
    /// </summary>
    public void Lock()
    {
      m_dataChanged.WaitOne();
      m_lockOwner = System.Threading.Thread.CurrentThread.ManagedThreadId;
      m_locked = true;
    }

    public void UnLock()
    {
      // The owner is cleared before Set, so a thread that takes the lock right after Set does not
      // have its ID overwritten with 0.
      m_lockOwner = 0;
      m_dataChanged.Set();
      m_locked = false;
    }

    /// <summary>
    /// Builds a probe that carries only the ID and binary-searches m_ChannelsByID. The result
    /// indexes m_ChannelsByID and must be translated before it is used with m_Channels2. A miss
    /// returns the bitwise complement of the insertion point, which is always negative.
    /// </summary>
    public int GetChannelIndexByChannelID(CChannelID id)
    {
      EpgChannelData ecd = new EpgChannelData();
      ecd.m_ChannelID = id;
      int res = m_ChannelsByID.BinarySearch(ecd, m_epgChannelComparerByID);
      return res;
    }

    #endregion

    #region Saving

    /// <summary>
    /// Writes the signature bytes, the channel count and then each channel's own record.
    /// FileMode.Create truncates any existing file, and any exception is swallowed, which can leave
    /// a partial file.
    /// </summary>
    public void Save()
    {
      // Storing data
      FileStream file = null;
      BinaryWriter sw = null;
      try
      {
        string fileName = CSetting.AppDataFolder() + EpgStorageFileName;
        file = new FileStream(fileName, System.IO.FileMode.Create);
        sw = new BinaryWriter(file);

        ASCIIEncoding ae = new ASCIIEncoding();
        sw.Write(ae.GetBytes(EpgStorageSignature));

        sw.Write(m_Channels2.Count);
        foreach (EpgChannelData ecd in m_Channels2)
        {
          // Writing stops at the first channel whose Save fails. The header count then exceeds the
          // records written, and Load copes by stopping at the first channel that fails to load.
          if (!ecd.Save(sw))
            break;
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        if (sw != null) sw.Close();
        if (file != null) file.Close();
      }
    }

    #endregion

    #region Loading

    static protected string EpgStorageFileName = "Epg.dat";
    /// <summary>
    /// Written as raw ASCII bytes with no length prefix, so Load reads back exactly this many bytes
    /// to check it.
    /// </summary>
    static protected string EpgStorageSignature = "EPGSTORAGE";

    /// <summary>
    /// A missing file makes FileMode.Open throw, and a wrong signature skips the data; in both
    /// cases the exception or mismatch is ignored and no channels are loaded.
    /// </summary>
    public void Load()
    {
      m_Channels2.Clear();
      FileStream file = null;
      BinaryReader br = null;
      try
      {
        DateTime dtNow = DateTime.Now;
        // Midnight of the current day, passed to every channel's Load.
        DateTime dtStart = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day);

        string fileName = CSetting.AppDataFolder() + EpgStorageFileName;
        file = new FileStream(fileName, System.IO.FileMode.Open);
        br = new BinaryReader(file);

        ASCIIEncoding ae = new ASCIIEncoding();
        string signature = ae.GetString(br.ReadBytes(EpgStorageSignature.Length));
        if (signature == EpgStorageSignature)
        {
          int count = br.ReadInt32();
          for (int i = 0; i < count; i++)
          {
            EpgChannelData ecd = new EpgChannelData();
            if (!ecd.Load(br, dtStart))
              break;
            // Every language found in the loaded telecast texts is registered in the Languages
            // table, just as live events do.
            foreach (EpgTelecastData etd in ecd.m_Telecasts)
            {
              foreach (CLanguageID lang_id in etd.m_Text.Keys)
              {
                if (!Languages.Contains(lang_id))
                  Languages.Add(lang_id, true);
              }
            }
            m_telecastCount += ecd.m_Telecasts.Count;
            // Channels are appended in file order. Save writes m_Channels2 in its current order,
            // so that order comes back, while m_ChannelsByID has to be re-sorted below.
            m_Channels2.Add(ecd);
            m_ChannelsByID.Add(ecd);
          }
          m_ChannelsByID.Sort(m_epgChannelComparerByID);
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        if (br != null) br.Close();
        if (file != null) file.Close();
      }
    }
    
    #endregion

    #region Initialization/Cleaning
    public EpgStorage()
    {
      // -1 means no channel has been selected yet.
      m_CurrentChannelIndex = -1;
      m_MsScheduler = new MScheduler(Application.ExecutablePath);
      m_defaultLanguage = CSetting._m.m_DefaultAudioLng1.UIntValue;

      Languages = new Hashtable();
      m_Channels2 = new List<EpgChannelData>();
      m_ChannelsByID = new List<EpgChannelData>();

      m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
      m_epgChannelComparer = new EpgChannelData.IEpgChannelComparer();
      m_epgChannelComparerByID = new EpgChannelData.IEpgChannelComparerByID();
    }

    /// <summary>
    /// Runs in this order: set the stream manager's event mode, register AddNewEvent as its
    /// callback, load the saved store, hook the OSD EPG dialog, and start the timer. It always
    /// returns true.
    /// </summary>
    public Boolean Init()
    {
      EPGStreamManager.EnableAllEventsMode(this.Enabled);
      EPGStreamManager.SetCallbackFunc(AddNewEvent);
      Load();

      // Displaying program
      OsdManager manager = OsdManager.manager;
      manager.ShowEpgDialog += new CSimpleEvent(OnShowProgram);

      // A WinForms timer, so OnActiveTimer runs on the UI thread once a second and locks the data
      // itself.
      m_activeTelecastTimer = new Timer();
      m_activeTelecastTimer.Interval = 1000; // TimerTick
      m_activeTelecastTimer.Tick += new EventHandler(this.OnActiveTimer);
      m_activeTelecastTimer.Start();

      return true;
    }

    /// <summary>
    /// Turns off all-events mode, removes the stream callback, then writes the store to disk.
    /// </summary>
    public void Done()
    {
      EPGStreamManager.EnableAllEventsMode(false);
      EPGStreamManager.SetCallbackFunc(null);

      Save();
    }

    /// <summary>
    /// Imports an XMLTV document into the live store. Each mapped channel's programmes are turned
    /// into CEPGEvent2 objects and passed through AddNewEvent, so imported data gets the same
    /// insert, update and duplicate handling as broadcast data.
    /// </summary>
    public void AddXmlTV(IWin32Window parent, XmlTV xml, XmlTVProgressForm progress, int maxProgress, Boolean showRelationsDialog, Boolean ClearChannelBeforeImport)
    {
      XmlTVChannelRelations ch_rel = xml.GetChannelRelations();
      // Relations already saved globally fill in the file's relations for channels both of them
      // know about.
      ch_rel.Add(XmlTVChannelRelations._m, XmlTVChannelRelations.AddMode.UpdateExistingChannels);
      // Only the counts are compared: the dialog is skipped when every XMLTV channel has a
      // relation entry.
      Boolean allMapped = (ch_rel.Keys.Count == xml.m_Channels.Keys.Count);
      if ((showRelationsDialog) && (!allMapped))
      {
        // The progress window is hidden while the modal relations dialog is open and shown again
        // afterwards.
        if (progress != null)
          progress.Hide();
        ChannelRelationsForm rel_form = new ChannelRelationsForm(ch_rel, xml.m_Channels);
        rel_form.ShowDialog(parent);
        if (progress != null)
          progress.Show();
      }
      // Whatever the user mapped is merged back into the global relations and saved before any
      // programme data is added.
      XmlTVChannelRelations._m.Add(ch_rel, XmlTVChannelRelations.AddMode.AddAllData);
      XmlTVChannelRelations._m.Save();

      int startProgress = (progress != null) ? progress.Progress : 0;
      int count = 0;
      foreach (XmlTVChannel ch in xml.m_Channels.Values)
      {
        if (ch_rel.Contains(ch.m_DisplayName))
        {
          CChannel chan = ch_rel[ch.m_DisplayName];
          // Applies the per-channel time shift from the relations to all of the channel's
          // programmes before they are converted.
          ch.ShiftProgrammesTimes(ch_rel.GetTimeShift(ch.m_DisplayName));
          if (chan != null)
          {
            if ((ClearChannelBeforeImport) && (ch.m_Programmes.Count > 0))
            {
              // Clearing happens under the lock because the stream callback may be adding to the
              // same telecast list. The lock is released before AddNewEvent, which takes it again.
              Lock();
              int index = GetChannelIndexByChannelID(chan.m_ID);
              if (index >= 0)
              {
                EpgChannelData ecd = m_ChannelsByID[index];
                ecd.m_Telecasts.Clear();
              }
              UnLock();
            }
            foreach (XmlTVProgramme prog in ch.m_Programmes)
            {
              // One event is sent per title language. When the telecast comparer matches the
              // existing entry, later languages update that entry and add their own text next to
              // the earlier ones.
              foreach (String lang_key in prog.m_title.Keys)
              {
                CEPGEvent2 evt = new CEPGEvent2(prog.m_title.GetValue(lang_key), prog.m_description.GetValue(lang_key));
                evt.m_Time = prog.m_start;
                evt.m_Duration = prog.m_stop - prog.m_start;
                evt.m_LanguageID = new CLanguageID();
                evt.m_LanguageID.SetLanguageID3(LanguageISO639._m.GetLanguageID(lang_key));
                evt.m_Content = 0;
                evt.m_bCrypted = false;
                evt.m_ParentControl = 0;
                AddNewEvent(chan.m_ID, evt);
                evt.Dispose();
              }
            }
          }
        }
        if (progress != null)
        {
          count++;
          // Progress moves linearly from the starting value to maxProgress. For example, start 20,
          // max 80 and 3 channels gives 20 + 1*60/3 = 40 after the first channel.
          progress.Progress = startProgress + (count * (maxProgress - startProgress)) / xml.m_Channels.Values.Count;
        }
      }
      if (progress != null)
        progress.Progress = maxProgress;
    }

    /// <summary>
    /// Builds a separate store from an XMLTV document without touching the live one. Channels get
    /// only a caption taken from the display name; no channel ID is set.
    /// </summary>
    public static EpgStorage FromXmlTV(XmlTV xml)
    {
      EpgStorage storage = new EpgStorage();
      foreach (XmlTVChannel ch in xml.m_Channels.Values)
      {
        EpgChannelData ecd = new EpgChannelData();

        ecd.m_Provider = "";
        ecd.m_Caption = ch.m_DisplayName;
        ecd.m_ImageIndex = -1;
        storage.m_Channels2.Add(ecd);
        storage.m_ChannelsByID.Add(ecd);

        foreach (XmlTVProgramme prog in ch.m_Programmes)
        {
          EpgTelecastData etd = new EpgTelecastData();
          etd.m_Time = prog.m_start;
          etd.m_Duration = prog.m_stop - prog.m_start;
          etd.m_Content = 0;
          etd.m_Crypted = false;
          etd.m_ParentControl = 0;

          foreach (String lang_key in prog.m_title.Keys)
          {
            CLanguageID lang_id = new CLanguageID();
            lang_id.SetLanguageID3(LanguageISO639._m.GetLanguageID(lang_key));
            EpgTelecastData.EpgTelecastText ett = new EpgTelecastData.EpgTelecastText();
            ett.m_Caption = prog.m_title.GetValue(lang_key);
            // Missing descriptions become empty strings, so the text entries never carry null.
            ett.m_Description = prog.m_description.GetValue(lang_key) ?? "";

            etd.m_Text[lang_id] = ett;
            if (!storage.Languages.Contains(lang_id))
              storage.Languages.Add(lang_id, true);
          }

          // Keeps each channel's telecasts in comparer order by inserting at the complemented
          // insertion point.
          int index = ecd.m_Telecasts.BinarySearch(etd, storage.m_epgTelecastDataComparer);
          if (index < 0)
          {
            index = ~index;
            ecd.m_Telecasts.Insert(index, etd);
            storage.m_telecastCount++;
          }
          else
          {
            EpgTelecastData etdExisting = (EpgTelecastData)ecd.m_Telecasts[index];
            etdExisting.m_Time = etd.m_Time;
            etdExisting.m_Duration = etd.m_Duration;
            // On a match the whole text table is replaced, so languages from the earlier programme
            // that the new one lacks are dropped.
            etdExisting.m_Text = etd.m_Text;
          }
        }
      }
      // m_Channels2 keeps XMLTV order; only the ID list is sorted.
      storage.m_ChannelsByID.Sort(storage.m_epgChannelComparerByID);
      return storage;
    }
    #endregion

    #region Program list managing

    // Program list Showing
    protected void OnShowProgram()
    {
      CIniFile iniFile = new CIniFile(CSetting.IniFileName());
      try
      {
        // Any exception from the INI read or from showing the OSD EPG list is swallowed.
        iniFile.ReadString(m_IniSection, "EPGList_Collection", "");
        OsdManager.manager.osdEPGList.Show(null);
      }
      catch (System.Exception)
      {
      }
    }

    #endregion

    #region Online Events
    public void OnChangeChannel(CChannel channel)
    {
      OnChangeChannel(channel.m_ID);
    }

    /// <summary>
    /// Finds the channel by ID and converts that position into an index in m_Channels2. On a miss
    /// the negative lookup result stays in m_CurrentChannelIndex and a placeholder channel is
    /// created. Because that result is the complement of an insertion point, two different missing
    /// channels can give different negative values and still raise the change event.
    /// </summary>
    public void OnChangeChannel(CChannelID channelID)
    {
      int oldIndex = m_CurrentChannelIndex;
      m_CurrentChannelIndex = GetChannelIndexByChannelID(channelID);
      m_CurrentChannelNotFound = (m_CurrentChannelIndex < 0);
      if (m_CurrentChannelNotFound)
      {
        m_NotFoundChannelData = new EpgChannelData();
        m_NotFoundChannelData.m_ChannelID = channelID;
      }
      else
      {
        // Searches for the same object in m_Channels2 using its own comparer, so m_Channels2 has
        // to stay sorted by m_epgChannelComparer for this to find it.
        m_CurrentChannelIndex = m_Channels2.BinarySearch(m_ChannelsByID[m_CurrentChannelIndex], m_epgChannelComparer);
      }

      if (m_CurrentChannelIndex != oldIndex)
      {
        // Raising Channel Changing Event
        if (m_ChannelChangedEvent != null)
        {
          // Raised synchronously on the caller's thread, which for AddNewEvent is the stream
          // callback thread while the lock is held.
          m_ChannelChangedEvent(this, m_CurrentChannelIndex);
        }
      }

      // Locks only if the calling thread is not already the lock owner. AddNewEvent calls this
      // method while holding the non-reentrant lock, and locking again there would deadlock.
      if (m_CurrentChannelIndex != oldIndex)
        OnActiveTimer(m_lockOwner != System.Threading.Thread.CurrentThread.ManagedThreadId);
    }

    // Called each OnTimerActiveProgram
    protected void OnActiveTimer(object Sender, EventArgs e)
    {
      // need for automatic updating of ActiveTelecast property
      OnActiveTimer(true);
    }

    // Finding and storing ActiveProgram
    protected EpgTelecastData GetActiveTelecast(EpgChannelData ecd)
    {
      // Takes the lock itself, so it must not be called by a thread that already holds it.
      EpgTelecastData res = null;
      Lock();
      DateTime dtNow = DateTime.Now;
      EpgTelecastData etd = new EpgTelecastData();
      etd.m_Time = dtNow;
      // The probe carries only the current time. The scan below assumes the list ascends by start
      // time.
      int indx = ecd.m_Telecasts.BinarySearch(etd, m_epgTelecastDataComparer);
      if (indx < 0)
        indx = ~indx;
      // Steps back one place because a telecast that is running now started before now, so it sits
      // just before the insertion point. Example: entries at 10:00, 11:00 and 12:00 with now 11:30
      // give insertion point 2, which becomes 1 and matches the 11:00 entry.
      if (indx > 0)
        indx--;
      while ((indx >= 0) && (indx < ecd.m_Telecasts.Count))
      {
        EpgTelecastData etd2 = (EpgTelecastData)ecd.m_Telecasts[indx];
        if ((etd2.m_Time <= dtNow) && ((etd2.m_Time + etd2.m_Duration) > dtNow))
        {
          res = etd2;
          break;
        }
        if (etd2.m_Time > dtNow)
          break;
        indx++;
      }
      UnLock();
      return res;
    }

    // Finding and storing ActiveProgram + Timer Processing
    protected void OnActiveTimer(Boolean LockChannels)
    {
      Boolean bLocked = false;
      try
      {
        // This returns before any locking, so bLocked stays false and the finally block does not
        // unlock.
        if ((m_CurrentChannelIndex < 0) || (m_CurrentChannelIndex >= m_Channels2.Count))
          return;

        if (LockChannels)
        {
          Lock();
          bLocked = true;
        }

        DateTime dtNow = DateTime.Now;
        EpgTelecastData etd = new EpgTelecastData();
        etd.m_Time = dtNow;
        int channelIdx = m_CurrentChannelIndex;
        EpgChannelData ecd = m_Channels2[channelIdx];
        // Uses the same search as GetActiveTelecast, but stores the result on the channel and
        // keeps its index for the events.
        int indx = ecd.m_Telecasts.BinarySearch(etd, m_epgTelecastDataComparer);
        if (indx < 0)
          indx = ~indx;
        if (indx > 0)
          indx--;

        EpgTelecastData oldActiveTelecast = ecd.m_ActiveTelecast;
        ecd.m_ActiveTelecast = null;
        int nActiveTelecastIndex = -1;
        while ((indx >= 0) && (indx < ecd.m_Telecasts.Count))
        {
          EpgTelecastData etd2 = (EpgTelecastData)ecd.m_Telecasts[indx];
          if ((etd2.m_Time <= dtNow) && ((etd2.m_Time + etd2.m_Duration) > dtNow))
          {
            ecd.m_ActiveTelecast = etd2;
            nActiveTelecastIndex = indx;
            break;
          }
          if (etd2.m_Time > dtNow)
            break;
          indx++;
        }

        EpgTelecastData oldNextTelecast = ecd.m_NextTelecast;
        ecd.m_NextTelecast = null;
        int nNextTelecastIndex = -1;
        // The next telecast is looked for from the end of the active one, or from now if nothing
        // is running.
        DateTime dtNextTelecastTime = (ecd.m_ActiveTelecast == null) ? dtNow : ecd.m_ActiveTelecast.m_Time + ecd.m_ActiveTelecast.m_Duration;
        TimeSpan ts = new TimeSpan(2, 0, 0);
        // The scan resumes where the active search stopped and takes the first telecast starting
        // within two hours of that point. Example: active 11:00–12:00 accepts starts from 12:00 to
        // 14:00, so a gap until 14:30 leaves no next telecast.
        while ((indx >= 0) && (indx < ecd.m_Telecasts.Count))
        {
          EpgTelecastData etd2 = (EpgTelecastData)ecd.m_Telecasts[indx];
          if ((etd2.m_Time >= dtNextTelecastTime) && (etd2.m_Time <= dtNextTelecastTime + ts))
          {
            ecd.m_NextTelecast = etd2;
            nNextTelecastIndex = indx;
            break;
          }
          if (etd2.m_Time > dtNextTelecastTime + ts)
            break;
          indx++;
        }

        // The lock is released before the events are raised so that handlers never run while it is
        // held.
        if (bLocked)
        {
          UnLock();
          bLocked = false;
        }

        // Compares references only, so a telecast whose fields were updated in place raises no
        // event.
        if ((m_ActiveTelecastChanged != null) && (ecd.m_ActiveTelecast != oldActiveTelecast))
        {
          EpgDataChangedEventArgs e1 = new EpgDataChangedEventArgs(channelIdx, nActiveTelecastIndex, EpgDataChangeType.Update, ecd, ecd.m_ActiveTelecast);
          // Posted with BeginInvoke on the first open form, so handlers run later on the UI
          // thread. With no open forms nothing is raised, yet the new value is already stored, so
          // later ticks will not report that change.
          if (Application.OpenForms.Count > 0)
            Application.OpenForms[0].BeginInvoke(m_ActiveTelecastChanged, new object[] { this, e1 });
        }

        if ((m_NextTelecastChanged != null) && (ecd.m_NextTelecast != oldNextTelecast))
        {
          EpgDataChangedEventArgs e1 = new EpgDataChangedEventArgs(channelIdx, nNextTelecastIndex, EpgDataChangeType.Update, ecd, ecd.m_NextTelecast);
          if (Application.OpenForms.Count > 0)
            Application.OpenForms[0].BeginInvoke(m_NextTelecastChanged, new object[] { this, e1 });
        }
      }
      finally
      {
        if (bLocked)
          UnLock();
      }
    }

    /// <summary>
    /// Resolves a channel ID against the engine's tuning space. IDs of type
    /// TUNTYPE_MSCHEDULER_DIRECT with that SID value use the extra search; all other IDs try the
    /// general lookup first and the ATSC RF satellite lookup after it.
    /// </summary>
    public static CChannel GetChannelById(ref CChannelID channel_id)
    {
      CChannel res;
      if ((channel_id.m_DevID.m_Type == ETunerTypes.TUNTYPE_MSCHEDULER_DIRECT) && (channel_id.m_SID == 65534))
      {
        braTuningSpace tmpCast = (braTuningSpace)TuningSpaceManager._m;
        res = tmpCast.FindChannelByIDForExtraSearch(channel_id); //TSid,TypeAndNID
      }
      else
      {
        // first MSchedulerRF, BDA,SAT,Cable,GA,AA
        res = ((braTuningSpace)TuningSpaceManager._m).GetChannelByID(channel_id);
        if (res == null)
          // then ATSC's RFSatellite
          res = ((braTuningSpace)TuningSpaceManager._m).GetChannelByIDAtscRfSatellite(channel_id);
      }
      if (res != null)
        channel_id = res.m_ID;
      return res;
    }

    /// <summary>
    /// Returns the active telecast's "caption-description" line and the elapsed share as a
    /// percentage. Example: a 3600 s telecast that started 900 s ago gives 900*100/3600 = 25. When
    /// no telecast is running it returns false with an empty line and progress -1.
    /// </summary>
    public Boolean GetCurrentStateOfChannel(CChannelID id, out String line, out int progress)
    {
      int channelIdx = GetChannelIndexByChannelID(id);
      Boolean bActive = false;
      progress = -1;
      line = "";
      if (channelIdx >= 0)
      {
        // The index came from the ID lookup, so it is used with m_ChannelsByID, not m_Channels2.
        EpgChannelData ecd = m_ChannelsByID[channelIdx];
        EpgTelecastData etd = GetActiveTelecast(ecd);
        if (etd != null)
        {
          line = etd.Caption + "-" + etd.Description;
          if (etd.m_Time != DateTime.MinValue)
          {
            long d = etd.m_Duration.Ticks / TimeSpan.TicksPerSecond;
            if (d > 0)
              d = (((DateTime.Now - etd.m_Time).Ticks) / TimeSpan.TicksPerSecond * 100) / d;
            else
              d = 100;
            progress = (int)d;
          }
          return true;
        }
      }
      return bActive;
    }
    #endregion

    #region Data Interface
    /// <summary>
    /// Adds or updates one telecast, all under the lock; the finally block releases it on every
    /// early return as well. It is called on the stream manager's callback thread and also by
    /// AddXmlTV.
    /// </summary>
    public void AddNewEvent(CChannelID channel_id, CEPGEvent2 ev)
    {
      try
      {
        Lock();

        // Events with zero duration are dropped without a change event.
        if (ev.m_Duration.Ticks == 0)
          return;

        int index = GetChannelIndexByChannelID(channel_id);

        EpgChannelData ecd;
        if (index < 0)
        {
          // Find in whole channel list in engine
          CChannel chan = GetChannelById(ref channel_id);
          if (chan == null)
            return;
          index = GetChannelIndexByChannelID(channel_id);
          if (index < 0)
          {
            ecd = new EpgChannelData();
            ecd.m_ChannelID = channel_id;
            ecd.m_Provider = (chan != null) ? chan.m_NetworkName : "";
            ecd.m_Caption = (chan != null) ? chan.m_Caption : "";
            ecd.m_ImageIndex = (chan != null) ? chan.GetImageIndex() : -1;
            index = m_Channels2.BinarySearch(ecd, m_epgChannelComparer);
            if (index < 0)
              index = ~index;
            // The new channel is inserted at its sorted position in both lists, which keeps the
            // binary searches valid.
            m_Channels2.Insert(index, ecd);

            int indexByID = m_ChannelsByID.BinarySearch(ecd, m_epgChannelComparerByID);
            if (indexByID < 0)
              indexByID = ~indexByID;
            m_ChannelsByID.Insert(indexByID, ecd);
            // Keeps the current index pointing at the same channel. Example: current 3 with an
            // insert at 2 becomes 4. Negative, not-found values are left alone.
            if (m_CurrentChannelIndex >= index)
              m_CurrentChannelIndex++;
            // The new channel may be the tuned one that was missing. The retry runs while this
            // thread holds the lock, so OnChangeChannel will not lock again.
            if (m_CurrentChannelNotFound)
              OnChangeChannel(m_NotFoundChannelData.m_ChannelID);
          }
          else
          {
            ecd = (EpgChannelData)m_ChannelsByID[index];
          }
        }
        else
        {
          ecd = (EpgChannelData)m_ChannelsByID[index];
        }

        // For online data - don't update more than one day and only event with bigger start time
        if ((channel_id.m_DevID.m_Type == ETunerTypes.TUNTYPE_MSCHEDULER_DVB_IP) && (ev.m_Duration.Days > 1) && (ecd.m_ActiveTelecast != null) && (ecd.m_ActiveTelecast.m_Time > ev.m_Time))
          return;
        EpgTelecastData etd;
        EpgDataChangeType type;
        // A match means the event updates an existing telecast; otherwise an empty telecast is
        // inserted at the insertion point and filled in below.
        int dataIndex = ecd.m_Telecasts.BinarySearch(ev, m_epgTelecastDataComparer);
        if (dataIndex < 0)
        {
          type = EpgDataChangeType.New;
          etd = new EpgTelecastData();
          dataIndex = ~dataIndex;
          ecd.m_Telecasts.Insert(dataIndex, etd);
        }
        else
        {
          type = EpgDataChangeType.Update;
          etd = ecd.m_Telecasts[dataIndex] as EpgTelecastData;
          if ((etd.m_Time == ev.m_Time) && (etd.m_Duration == ev.m_Duration) && (etd.m_Text.Contains(ev.m_LanguageID)))
          {
            EpgTelecastData.EpgTelecastText ett = (EpgTelecastData.EpgTelecastText)etd.m_Text[ev.m_LanguageID];
            // Same time, duration and text for this language: nothing changed, so no event is
            // raised.
            if ((ett.m_Caption == ev.GetCaption()) && (ett.m_Description == ev.GetDescription()))
              return;
          }
        }
        etd.m_Time = ev.m_Time;
        etd.m_Duration = ev.m_Duration;
        etd.m_Content = ev.m_Content;
        etd.m_Crypted = ev.m_bCrypted;
        etd.m_ParentControl = ev.m_ParentControl;
        EpgTelecastData.EpgTelecastText element = new EpgTelecastData.EpgTelecastText();
        element.m_Caption = ev.GetCaption();
        element.m_Description = ev.GetDescription();
        // Only this language's text is replaced; text in other languages is kept.
        etd.m_Text[ev.m_LanguageID] = element;

        // set valid duration to online data
        if ((channel_id.m_DevID.m_Type == ETunerTypes.TUNTYPE_MSCHEDULER_DVB_IP) && (dataIndex > 0))
        {
          EpgTelecastData etdLast = (EpgTelecastData)ecd.m_Telecasts[dataIndex - 1];
          EpgTelecastData etdNew = (EpgTelecastData)ecd.m_Telecasts[dataIndex];
          // A previous telecast that overlaps the new start is cut back to end there. Example:
          // 10:00 lasting 90 minutes, followed by a new entry at 11:00, becomes 60 minutes.
          if ((etdLast.m_Time <= etdNew.m_Time) && ((etdLast.m_Time + etdLast.m_Duration) > etdNew.m_Time))
          {
            etdLast.m_Duration = etdNew.m_Time - etdLast.m_Time;
          }
        }

        if (type == EpgDataChangeType.New)
          m_telecastCount++;

        if (!Languages.Contains(ev.m_LanguageID))
          Languages.Add(ev.m_LanguageID, true);

        // Raising event about adding new program
        if (m_DataChangedEvent != null)
        {
          // Raised synchronously with the lock still held. Handlers must not call Lock or anything
          // that takes it, such as GetActiveTelecast or Export, or they will deadlock. The channel
          // index is its position in m_Channels2.
          m_DataChangedEvent(this, new EpgDataChangedEventArgs(m_Channels2.IndexOf(ecd), dataIndex, type, ecd, etd));
        }
      }
      finally
      {
        UnLock();
      }
    }
    #endregion

    public void Enable(Boolean val)
    {
      // Switches the stream manager directly, without checking the cache setting or updating
      // m_enabled as the Enabled setter does.
      EPGStreamManager.EnableAllEventsMode(val);
    }

    #region Export to text file
    public static string ToWeb(string s)
    {
      // '&' is escaped first so the entities added afterwards are not escaped a second time.
      // Example: "a<b" becomes "a&lt;b".
      return s.Replace("&", "&amp;")
              .Replace("\"", "&quot;")
              .Replace("<", "&lt;")
              .Replace(">", "&gt;")
              .Replace("\r\n", "<br />");
    }
    public static string FromWeb(string s)
    {
      // Reverses ToWeb's replacements, including turning <br /> back into CRLF.
      return s.Replace("&amp;", "&")
              .Replace("&quot;", "\"")
              .Replace("&lt;", "<")
              .Replace("<br />", "\r\n")
              .Replace("&gt;", ">");
    }

    /// <summary>
    /// Writes a simple &lt;Channels&gt;/&lt;Channel&gt;/&lt;Program&gt; XML file in the system
    /// default encoding while holding the lock. Only channels accepted by treeProcessing are
    /// written, and channels with an empty caption get a placeholder name.
    /// </summary>
    public void Export(string fileName, ChannelTreeProcessing treeProcessing)
    {
      FileStream fs = null;
      StreamWriter sw = null;
      try
      {
        Lock();
        fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
        sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
        string enc = System.Text.Encoding.Default.WebName;

        sw.WriteLine("<?xml version=\"1.0\"");
        sw.WriteLine("  encoding=\"" + enc + "\"?>");
        sw.WriteLine("<Channels>");
        sw.WriteLine("  <!-- Free Channels from http://www.eti.org.ua/English/Free_Channels.htm -->");

        foreach (EpgChannelData ecd in m_Channels2)
        {
          if (treeProcessing.ValidateChannel(ecd))
          {
            sw.WriteLine("  <Channel>");
            sw.WriteLine("    <Name>"+ ToWeb((ecd.m_Caption != "") ? ecd.m_Caption : "EPG Channel") + "</Name>");

            foreach (EpgTelecastData etd in ecd.m_Telecasts)
            {
              sw.WriteLine("    <Program>");
              // Date and time use the current culture's short date and long time formats joined by
              // "T", so the output depends on the culture.
              sw.WriteLine("      <Date>" + etd.m_Time.ToShortDateString() + "T" + etd.m_Time.ToLongTimeString() + "</Date>");
              sw.WriteLine("      <Duration>" + etd.m_Duration.ToString() + "</Duration>");
              // Caption and description share one element, separated by '|'.
              sw.WriteLine("      <Description>" + ToWeb(etd.Caption) + "|" + ToWeb(etd.Description) + "</Description>");
              sw.WriteLine("    </Program>");
            }

            sw.WriteLine("  </Channel>");
          }
        }
        sw.WriteLine("</Channels>");
        sw.WriteLine("<!-- Thank you for using the www.vinchin.ru proga12export.exe tool to create this file. -->");
        sw.WriteLine("<!-- Приносим также огромную благодарность Андрею Валентину - perfecttv@narod.ru -->");
      }
      catch (Exception ex)
      {
        // The exception is rethrown after the finally block has released the lock and closed the
        // streams.
        throw;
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
    /// Writes an XMLTV document in UTF-8 while holding the lock: first the channel list, then the
    /// programmes for those channels. Stop times are computed as start plus duration.
    /// </summary>
    public void ExportXmlTV(string fileName, ChannelTreeProcessing treeProcessing)
    {
      FileStream fs = null;
      StreamWriter sw = null;
      try
      {
        Lock();
        string enc = Encoding.UTF8.WebName;
        // The parameterless UTF8Encoding writes no byte-order mark.
        Encoding utf = new UTF8Encoding();
        fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
        sw = new System.IO.StreamWriter(fs, utf);

        sw.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\"?>", enc);
        sw.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
        sw.WriteLine("");
        sw.WriteLine("<tv>");

        // Write channels section
        for (int idC = 0; idC < m_Channels2.Count; idC++)
        {
          EpgChannelData ecd = m_Channels2[idC];
          if ((treeProcessing.ValidateChannel(ecd)) && (ecd.m_Caption != ""))
          {
            // The channel's position in m_Channels2 serves as its XMLTV id. Both loops apply the
            // same filter, so every programme's channel attribute refers to a channel that was
            // written.
            sw.WriteLine("  <channel id=\"{0}\">", idC);
            sw.WriteLine("    <display-name>{0}</display-name>", ToWeb(ecd.m_Caption));
            sw.WriteLine("  </channel>");
          }
        }
        sw.WriteLine("");

        for (int idC = 0; idC < m_Channels2.Count; idC++)
        {
          EpgChannelData ecd = m_Channels2[idC];
          if ((treeProcessing.ValidateChannel(ecd)) && (ecd.m_Caption != ""))
          {
            foreach (EpgTelecastData etd in ecd.m_Telecasts)
            {
              sw.WriteLine("  <programme start=\"{1}\" stop=\"{2}\" channel=\"{0}\">", idC, XmlTV.WriteTime(etd.m_Time), XmlTV.WriteTime(etd.m_Time + etd.m_Duration));
              // One title and one desc element are written per stored language, with the language
              // given as its ISO 639 code.
              foreach (CLanguageID dk in etd.m_Text.Keys)
                sw.WriteLine("    <title lang=\"{0}\">{1}</title>", LanguageISO639._m.GetLanguageID(dk.GetLanguageID()), ToWeb(((EpgTelecastData.EpgTelecastText)etd.m_Text[dk]).m_Caption));
              foreach (CLanguageID dk in etd.m_Text.Keys)
                sw.WriteLine("    <desc lang=\"{0}\">{1}</desc>", LanguageISO639._m.GetLanguageID(dk.GetLanguageID()), ToWeb(((EpgTelecastData.EpgTelecastText)etd.m_Text[dk]).m_Description));
              sw.WriteLine("  </programme>");
            }
          }
        }
        sw.WriteLine("</tv>");
      }
      catch (Exception ex)
      {
        throw;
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

    #endregion
  }
}
