/*
 * Shows a programme guide as two side-by-side virtual list views. The left list holds channels.
 * The right list holds the selected channel's events, grouped under local-date header rows, with
 * the selected event's description in a panel below. Selecting a channel rebuilds the event list
 * from that channel's events and preselects the event running now. A 500 ms timer applies queued
 * data-change records incrementally and recolours rows for the running event and for overlapping
 * scheduler intervals. Both lists read rows straight from in-memory lists (ChannelList.Channels
 * and m_telecastItems), so any change to those lists must be followed by updating VirtualListSize.
 * Column widths are accumulated in each ColumnHeader's Tag while items are created and applied
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EPG.Data;
using BaseTypes;
using System.Threading;
using DaldeRix.Skins;

namespace EPG.UI
{
    /// <summary>
    /// Keyboard navigation through SendKey tracks which of the two lists is active in
    /// m_activeListView, and owner drawing uses that to colour the active list's selection
    /// differently from the inactive one.
    /// </summary>
    public class EventCaptionsListEpgRender : BaseEpgRender
    {
        /// <summary>
        /// Forwards the channel-row factory interface to the render's internal
        /// ICreateEPGDispChannelBase_Create, so the channel list helper can build rows without the
        /// control itself implementing the interface.
        /// </summary>
        private class CreateEPGDispChannelBaseHelper : ICreateEPGDispChannelBase<ListViewItemEx>
        {
            private EventCaptionsListEpgRender Render;

            public CreateEPGDispChannelBaseHelper(EventCaptionsListEpgRender p)
            {
                Render = p;
            }

            public ListViewItemEx ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param)
            {
                return Render.ICreateEPGDispChannelBase_Create(chData, header, param);
            }
        }
        /// <summary>
        /// Orders rows by time. Event rows use their UTC start and date headers use the local
        /// DateTime stored in Tag, converted to UTC.
        /// </summary>
        private class IItemTelecastComparer : IComparer<ListViewItemEx>
        {
            /// <summary>
            /// Example: in a UTC+2 zone, the header for 5 March has Tag 5 March 00:00 with Kind
            /// Unspecified, which ToUniversalTime treats as local. It compares as 4 March 22:00
            /// UTC, so it sorts before every event starting on that local day. Tags other than
            /// EpgEvent or DateTime would fail the cast.
            /// </summary>
            public int Compare(ListViewItemEx i1, ListViewItemEx i2)
            {
                DateTime t1 = i1.Tag is EpgEvent ? ((EpgEvent)i1.Tag).UtcTime : ((DateTime)i1.Tag).ToUniversalTime();
                DateTime t2 = i2.Tag is EpgEvent ? ((EpgEvent)i2.Tag).UtcTime : ((DateTime)i2.Tag).ToUniversalTime();
                return t1.CompareTo(t2);

            }
        }
        /// <summary>
        /// Owns the channel rows that channelListView displays in virtual mode; rows are created
        /// through m_CreateEPGDispChannelBaseHelper.
        /// </summary>
        private EpgChannelListHelper<ListViewItemEx> ChannelList;
        private CreateEPGDispChannelBaseHelper m_CreateEPGDispChannelBaseHelper;

        private System.ComponentModel.IContainer components;
        private SkinSpliter telecastSplitter;
        private ColumnHeader ChannelNameColumn;
        private ColumnHeader TelecastNameColumn;
        private ColumnHeader TelecastAgeColumn;
        private ColumnHeader TelecastContentColumn;
        public SkinTextBox DescriptionTextBox;
        private ColumnHeader TelecastEncryptedColumn;
        private SkinPanel telecastPanel;
        private SkinSpliter descriptionSplitter;
        public SkinPanel DescriptionPanel;
        private ListViewEx channelListView;
        private ListViewEx telecastList;
        private ImageList smallImages;
        private System.Windows.Forms.Timer curTimeTimer;

        protected Color m_headerColor = Color.FromArgb(240, 240, 240);
        protected Color m_telecastActiveBackColor = Color.FromArgb(192, 192, 255);
        protected Color m_telecastRecordBackColor = Color.FromArgb(255, 224, 224);
        protected Color m_telecastReminderBackColor = Color.FromArgb(224, 255, 224);
        protected Color m_telecastActiveRecordBackColor = Color.FromArgb(255, 192, 192);
        protected Color m_telecastActiveReminderBackColor = Color.FromArgb(192, 255, 192);
        protected Color m_listsSpaceColor = Color.OldLace;
        /// <summary>
        /// Each row-colour setter re-runs RefreshItemsColors at once, and any exception from that
        /// recolouring is swallowed, so setting a colour does not throw from that step.
        /// </summary>
        public Color HeaderColor { get { return m_headerColor; } set { m_headerColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        public Color TelecastRecordBackColor { get { return m_telecastRecordBackColor; } set { m_telecastRecordBackColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        public Color TelecastReminderBackColor { get { return m_telecastReminderBackColor; } set { m_telecastReminderBackColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        public Color TelecastActiveBackColor { get { return m_telecastActiveBackColor; } set { m_telecastActiveBackColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        public Color TelecastActiveReminderBackColor { get { return m_telecastActiveReminderBackColor; } set { m_telecastActiveReminderBackColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        public Color TelecastActiveRecordBackColor { get { return m_telecastActiveRecordBackColor; } set { m_telecastActiveRecordBackColor = value; try { RefreshItemsColors(); } catch (Exception) { } } }
        /// <summary>
        /// Unlike the row colours, this one paints the background of both lists directly and has no
        /// exception guard.
        /// </summary>
        public Color ListsSpaceColor { get { return m_listsSpaceColor; } set { m_listsSpaceColor = value; RefreshListsSpaceColor(); } }

        protected Color m_specialSelectionActiveBackColor = Color.FromArgb(128, 128, 255);
        protected Color m_specialSelectionActiveForeColor = Color.White;
        protected Color m_specialSelectionBackColor = Color.FromArgb(128, 128, 128);
        protected Color m_specialSelectionForeColor = Color.White;

        /// <summary>
        /// These take effect only on the next owner-drawn repaint in channelListView_DrawItem; the
        /// setters do not invalidate the lists.
        /// </summary>
        public Color SpecialActiveSelectionBackColor { get { return m_specialSelectionActiveBackColor; } set { m_specialSelectionActiveBackColor = value; } }
        public Color SpecialSelectionActiveForeColor { get { return m_specialSelectionActiveForeColor; } set { m_specialSelectionActiveForeColor = value; } }
        public Color SpecialSelectionBackColor { get { return m_specialSelectionBackColor; } set { m_specialSelectionBackColor = value; } }
        public Color SpecialSelectionForeColor { get { return m_specialSelectionForeColor; } set { m_specialSelectionForeColor = value; } }

        /// <summary>
        /// Read by RefreshChannels, which then sizes the channel list from its first column,
        /// between 150 pixels and half the control width.
        /// </summary>
        protected bool m_autoChannelListWidth;
        public bool AutoChannelListWidth { get { return m_autoChannelListWidth; } set { m_autoChannelListWidth = value; } }
        /// <summary>
        /// When set, event rows get three empty sub-items instead of content, encryption and age
        /// text, and SetColumnWidths caps each column at the list's client width minus 30.
        /// </summary>
        protected bool m_NoHScrollMode;
        public bool NoHScrollMode { get { return m_NoHScrollMode; } set { m_NoHScrollMode = value; } }

        /// <summary>
        /// Turns on owner drawing for both lists, so channelListView_DrawItem paints selected rows
        /// with the special colours.
        /// </summary>
        protected bool m_specialSelection;
        public bool SpecialSelection { get { return m_specialSelection; } set { m_specialSelection = value; RefreshSpecialSelection(); } }

        /// <summary>
        /// Event-list rows in display order: a date header row (Tag is a local DateTime, not
        /// selectable) followed by that day's event rows (Tag is EpgEvent). Null while no channel
        /// is selected.
        /// </summary>
        private List<ListViewItemEx> m_telecastItems;
        /// <summary>
        /// Set by CreateTelecastList to the row running now, possibly overwritten by
        /// RefreshItemsColors with the row active at m_curTime, and preselected when a channel is
        /// chosen.
        /// </summary>
        private ListViewItemEx m_curTelecastItem;
        /// <summary>
        /// When true, the next RefreshChannels rebuilds the whole channel list instead of applying
        /// queued updates; it starts true so the first refresh builds it.
        /// </summary>
        private bool m_bChannelListReset = true;

        protected EpgChannel m_selectedChannel;
        protected EpgEvent m_selectedTelecast;
        /// <summary>
        /// Reference time for highlighting the active event: Goto sets it to the requested time,
        /// and each timer tick resets it to the current UTC time.
        /// </summary>
        protected DateTime m_curTime = DateTime.UtcNow;

        /// <summary>
        /// The list that Up and Down move in, and whose selection gets the active special colours.
        /// </summary>
        protected ListView m_activeListView;
        /// <summary>
        /// Bold font for the current channel's row, created on first need and reused for every
        /// later row.
        /// </summary>
        private Font m_BoldFontForChannelList;
        protected override void OnSchedulerListChanged(object sender, EventArgs e)
        {
            // Rows are recoloured only while scheduler functions are enabled; otherwise a
            // scheduler change leaves the colours as they are.
            if (m_schedulerFunctions)
            {
                RefreshItemsColors();
            }
        }
        /// <summary>
        /// With HideSelection on, an unfocused list shows no system highlight, so the special
        /// colours set in channelListView_DrawItem mark its selection instead.
        /// </summary>
        protected void RefreshSpecialSelection()
        {
            channelListView.OwnerDraw = m_specialSelection;
            channelListView.HideSelection = m_specialSelection;
            telecastList.OwnerDraw = m_specialSelection;
            telecastList.HideSelection = m_specialSelection;
        }
        protected void RefreshListsSpaceColor()
        {
            channelListView.BackColor = m_listsSpaceColor;
            telecastList.BackColor = m_listsSpaceColor;
        }
        public int ChannelListWidth
        {
            get
            {
                return channelListView.Width;
            }
            set
            {
                channelListView.Width = value;
            }
        }
        public int DescriptionHeight
        {
            get
            {
                return DescriptionPanel.Height;
            }
            set
            {
                DescriptionPanel.Height = value;
            }
        }
        /// <summary>
        /// ChannelList is built around the helper so every channel row it makes comes back through
        /// CreateItem. When MyDesignMode is true, InitDemo runs and MyLoad is hooked to jump to the
        /// first channel.
        /// </summary>
        public EventCaptionsListEpgRender()
        {
            InitializeComponent();

            m_CreateEPGDispChannelBaseHelper = new CreateEPGDispChannelBaseHelper(this);
            ChannelList = new EpgChannelListHelper<ListViewItemEx>(m_CreateEPGDispChannelBaseHelper, true);
            if (MyDesignMode)
            {
                // to make the control visible in DesignMode
                InitDemo();
                this.Load += new EventHandler(MyLoad); 
            }
        }
        /// <summary>
        /// Assumes at least one channel row exists and that its Tag is an EpgChannel.
        /// </summary>
        private void MyLoad(object sender, EventArgs ar) { Goto(((EpgChannel)ChannelList.Channels[0].Tag).ChannelID, DateTime.UtcNow); }
        public override BaseEpgRender.ERender GetRenderType()
        {
            return ERender.EpgCaptionsList;
        }
        public override string GetSettingsKeyName()
        {
            return "EventCaptionsList";
        }
        /// <summary>
        /// Attaches the base class's event context menu to the event list and starts keyboard focus
        /// in the channel list.
        /// </summary>
        public override void Init(EPGChannelListHelperParams p, IEpgRenderBackAPI EpgRenderBack)
        {
            base.Init(p, EpgRenderBack);
            telecastList.ContextMenuStrip = EventContextMenu;

            channelListView.Focus();
            m_activeListView = channelListView;
        }
        /// <summary>
        /// The saved keys match the ones SetSettingForLoad recognises, which compares them
        /// case-insensitively.
        /// </summary>
        public override StringDictionary GetSettingsForSave()
        {
            StringDictionary sl = new StringDictionary();
            sl.Add("DescriptionPanel.Height", DescriptionPanel.Height.ToString());
            sl.Add("channelListView.Width", channelListView.Width.ToString());
            return sl;
        }
        /// <summary>
        /// Unknown keys are ignored. A value that fails to parse leaves 0, and any value below 1
        /// becomes 10, so a stored "abc" or "-5" gives a 10-pixel panel height or list width.
        /// </summary>
        public override void SetSettingForLoad(StringDictionary table)
        {
            int value;
            foreach (string w in table.Keys)
            {
                switch (w.ToLower())
                {
                    case "descriptionpanel.height":
                        int.TryParse(table[w], out value);
                        if (value < 1) value = 10;
                        DescriptionPanel.Height = value;
                        break;
                    case "channellistview.width":
                        int.TryParse(table[w], out value);
                        if (value < 1) value = 10;
                        channelListView.Width = value;
                        break;
                }
            }
        }
        public override void Goto(ChannelID id, DateTime time)
        {
            // Nothing changes for an empty ID or for a channel that is not in the current
            // (filtered) list.
            if (id.IsEmpty()) return;
            ListViewItemEx curChannel = ChannelList.GetByEpgChannelID(id);
            if (curChannel == null) return;
            // Clearing first drops the old selection, so the row added below is the only one
            // selected.
            channelListView.SelectedIndices.Clear();

            // Set before the row is selected: rebuilding the event list calls RefreshItemsColors,
            // which marks the event active at this time as the one to preselect. If no event
            // covers this time, the event running now stays preselected.
            m_curTime = time;
            int i = ChannelList.Channels.IndexOf(curChannel);
            channelListView.SelectedIndices.Add(i);
            ChannelList.Channels[i].Focused = true;
            MyEnsureVisible(channelListView, i);

            // Focus goes to the event list only if an event ended up selected after the channel
            // change; otherwise it goes to the channel list.
            if (m_selectedTelecast != null)
                telecastList.Focus();
            else
                channelListView.Focus();

            RaiseSelectionChangedEvent(GetCurrentEpgEvent());
        }
        public override void RefreshAfterLaguageChanged()
        {
            string nCont = "";
            EpgEvent nEvent;
            // The description is read under the EpgStorage lock, but the text box is only set
            // after the lock is released.
            lock (EpgStorage)
            {
                nEvent = GetCurrentEpgEvent();
                if (nEvent != null) nCont = nEvent.GetDefaultDescription();
            }
            DescriptionTextBox.Text = nCont;
            RefreshTelecastTexts();
        }
        /// <summary>
        /// Regenerates event captions in the current language and remeasures every column from
        /// zero, because new captions can be shorter or longer than the old ones. Header rows keep
        /// their existing text.
        /// </summary>
        private void RefreshTelecastTexts()
        {
            if (m_telecastItems != null)
            {
                using (Graphics g = CreateGraphics())
                {
                    ClearColumnWidts(telecastList);
                    foreach (ListViewItemEx item in m_telecastItems)
                    {
                        if (item.Tag is EpgEvent)
                            item.Text = GetTelecastCaption((EpgEvent)item.Tag);
                        CheckColumnWidths(item, telecastList, g);
                    }
                }
                SetColumnWidths(telecastList);
                telecastList.Invalidate();
                if (m_selectedTelecast != null)
                {
                    DescriptionTextBox.Text = m_selectedTelecast.GetDefaultDescription();
                    RefreshDescriptionScrollBar();
                }
            }
        }
        public override EpgChannel GetCurrentEpgChannel()
        {
            return m_selectedChannel;
        }
        public override EpgEvent GetCurrentEpgEvent()
        {
            return m_selectedTelecast;
        }
        public override void AfterSetFilter(EChannelsFilter cf)
        {
            // A changed channel filter needs the channel rows rebuilt, which RecreateAll does
            // while keeping the current channel and event time.
            base.AfterSetFilter(cf);
            RecreateAll();
        }
        public override void SendKey(Keys keyData, ref bool request_close)
        {
            // request_close is reset first and set to true only when Return is pressed with a
            // channel selected. Arrow keys move or switch the selection, and other keys are
            // ignored.
            request_close = false;
            switch (keyData)
            {
                case Keys.Return:
                    if (GetCurrentEpgChannel() != null)
                    {
                        Channel curChannel = EpgRenderBackAPI.IEpgRenderBackAPI_GetCurrentChannel();
                        // If the selected guide channel is already the current one, Return only
                        // closes; otherwise it switches to that channel and then closes.
                        if (curChannel != null && curChannel.m_ID.CompareID(GetCurrentEpgChannel().ChannelID) == 0)
                        {
                            request_close = true;
                        }
                        else
                        {
                            EpgRenderBackAPI.IEpgRenderBackAPI_SetCurrentChannel(GetCurrentEpgChannel().ChannelID);
                            request_close = true;
                        }

                    }
                    break;
                case Keys.Left:
                case Keys.Right:
                    // Left and Right both swap the active list. If the newly active list has no
                    // selection, its first selectable row is picked. Both lists are repainted so
                    // the special colours swap between active and inactive.
                    m_activeListView = (m_activeListView == channelListView) ? telecastList : channelListView;
                    if (m_activeListView.SelectedIndices.Count == 0)
                    {
                        MoveListViewSelection(m_activeListView, (m_activeListView == channelListView) ? ChannelList.Channels : m_telecastItems, false);
                    }
                    channelListView.Invalidate();
                    telecastList.Invalidate();
                    break;
                case Keys.Up:
                    MoveListViewSelection(m_activeListView, (m_activeListView == channelListView) ? ChannelList.Channels : m_telecastItems, false);
                    break;
                case Keys.Down:
                    MoveListViewSelection(m_activeListView, (m_activeListView == channelListView) ? ChannelList.Channels : m_telecastItems, true);
                    break;
            }
        }

        /// <summary>
        /// Steps from the first selected index to the next selectable row in the given direction,
        /// skipping header rows. With no selection it takes the first selectable row, whatever the
        /// direction. Example: rows [header, A, B, header, C] with B selected; forward skips index
        /// 3 and selects C at 4. At the last selectable row nothing changes. A null list, as for
        /// the event list with no channel, is ignored.
        /// </summary>
        private void MoveListViewSelection(ListView view, List<ListViewItemEx> items, bool forward)
        {
            if (view == null || items == null) return;

            if (view.SelectedIndices.Count > 0)
            {
                int cur = (int)view.SelectedIndices[0];
                if (forward)
                {
                    cur++;
                    while (cur < items.Count && !items[cur].Selectable) cur++;
                    if (cur < items.Count)
                    {
                        view.SelectedIndices.Add(cur);
                        MyEnsureVisible(view, cur);
                    }
                }
                else
                {
                    cur--;
                    while (cur >= 0 && !items[cur].Selectable) cur--;
                    if (cur >= 0)
                    {
                        view.SelectedIndices.Add(cur);
                        MyEnsureVisible(view, cur);
                    }
                }
            }
            else
            {
                int cur = 0;
                while (cur < items.Count && !items[cur].Selectable) cur++;
                if (cur < items.Count)
                {
                    view.SelectedIndices.Add(cur);
                    MyEnsureVisible(view, cur);
                }
            }
        }
        public override List<EpgChannel> GetEpgChannelList()
        {
            return ChannelList.GetChannelDataList();
        }
        public override bool FindText(string text, bool IgnoreCase, bool bNext)
        {
            DateTime foundDate;
            ChannelID foundID;
            // With bNext false the search starts from the beginning (no channel,
            // DateTime.MinValue). With bNext true it continues after the current channel and event
            // start time. A hit is shown through Goto.
            EpgEvent curEvent = bNext ? GetCurrentEpgEvent() : null;
            EpgChannel curChannel = bNext ? GetCurrentEpgChannel() : null;
            if (ChannelList.Find(text, IgnoreCase, curChannel, curEvent != null ? curEvent.UtcTime : DateTime.MinValue, out foundID, out foundDate))
            {
                Goto(foundID, foundDate);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Assigns the channel icons, builds the channel list and starts the refresh timer. Any
        /// exception is swallowed, which also leaves the timer stopped if it is thrown before
        /// Start.
        /// </summary>
        private void EventCaptionsListEpgRender_Load(object sender, EventArgs e)
        {
            try
            {
                channelListView.SmallImageList = ChannelTypesImageList;
                RefreshChannels();
                curTimeTimer.Start();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Captures the current channel and event time before clearing anything, forces a full
        /// channel rebuild, then restores the selection with Goto. If that channel is now filtered
        /// out, Goto leaves nothing selected.
        /// </summary>
        private void RecreateAll()
        {
            ChannelID prevSelected = CurrentChannelID;
            DateTime dt = CurrentEpgEventTime;
            m_bChannelListReset = true;
            CreateTelecastList(null);
            RefreshChannels();
            Goto(prevSelected, dt);
        }

        /// <summary>
        /// Resets the per-column width accumulator kept in each ColumnHeader.Tag. CheckColumnWidths
        /// raises it and SetColumnWidths applies it, so this must run before each remeasure.
        /// </summary>
        protected void ClearColumnWidts(ListView view)
        {
            foreach (ColumnHeader col in view.Columns)
                col.Tag = 0;
        }
        protected void RefreshDescriptionScrollBar()
        {
        }
        /// <summary>
        /// Needs ClearColumnWidts to have run on the view at least once, since Tag is cast to int.
        /// Example with no horizontal scrolling: an accumulated 500 with a client width of 330
        /// gives 300.
        /// </summary>
        protected void SetColumnWidths(ListView view)
        {
            foreach (ColumnHeader col in view.Columns)
            {
                if (!m_NoHScrollMode)
                    col.Width = (int)col.Tag;
                else
                    col.Width = Math.Min((int)col.Tag, view.ClientSize.Width - 30);
            }
        }
        /// <summary>
        /// Rebuilds m_telecastItems from the channel's events in their stored order, adding a date
        /// header whenever the local calendar day differs from the previous event's. A null channel
        /// clears the list and the description instead. Afterwards queued change records are
        /// dropped and rows are recoloured.
        /// </summary>
        protected void CreateTelecastList(EpgChannel chData)
        {
            telecastList.BeginUpdate();
            try
            {
                ClearColumnWidts(telecastList);
                m_curTelecastItem = null;
                telecastList.SelectedIndices.Clear();
                // VirtualListSize is zeroed before m_telecastItems is replaced, so the list does
                // not ask for rows while the backing list is being rebuilt.
                telecastList.VirtualListSize = 0;
                if (chData == null)
                {
                    telecastList.VirtualListSize = 0;
                    telecastList.Columns[0].Width = 0;
                    DescriptionTextBox.Text = "";
                    RefreshDescriptionScrollBar();
                    m_curTelecastItem = null;
                    m_telecastItems = null;
                    telecastList.EndUpdate();
                    return;
                }
                DateTime curTime = DateTime.UtcNow;
                m_telecastItems = new List<ListViewItemEx>();
                // Ticks zero (year 1) never matches a real event day, so the first event always
                // gets a header.
                DateTime prevDate = new DateTime(0);
                using (Graphics g = CreateGraphics())
                {
                    foreach (EpgEvent item in chData.EpgEvents)
                    {
                        DateTime localTime = item.UtcTime.ToLocalTime();
                        ListViewItemEx curItem = null;
                        // Dates are compared in local time, so events are grouped by the viewer's
                        // calendar day even though they are stored in UTC. Example: events at
                        // 22:30 and 00:10 local get a new header before the second one.
                        if (localTime.Day != prevDate.Day || localTime.Month != prevDate.Month || localTime.Year != prevDate.Year)
                            m_telecastItems.Add(CreateItem(new DateTime(localTime.Year, localTime.Month, localTime.Day), g));
                        curItem = CreateItem(item, g);
                        m_telecastItems.Add(curItem);
                        // Running now means start <= now < start + duration; RefreshItemsColors
                        // may later replace this with the row active at m_curTime.
                        if (item.UtcTime <= curTime && item.UtcTime + item.Duration > curTime)
                            m_curTelecastItem = curItem;
                        prevDate = localTime;
                    }
                }
                try
                {
                    telecastList.VirtualListSize = m_telecastItems.Count;
                }
                catch (Exception) { }
                SetColumnWidths(telecastList);
                // Queued change records are discarded, since the rebuilt list already comes from
                // the channel's current events.
                lock (m_UpdateList)
                {
                    m_UpdateList.Clear();
                }
                RefreshItemsColors();
                telecastList.EndUpdate();
            }
            finally
            {
            }
        }

        protected void CreateChannelList()
        {
            // The Graphics object reaches CreateItem through EPGChannelListHelperParams.Tag, which
            // ICreateEPGDispChannelBase_Create casts back, so channel rows are measured while the
            // list is built. It is disposed when the using block ends.
            if (EpgStorage == null)
            {
                return;
            }
            lock (EpgStorage)
            {
                try
                {
                    ClearColumnWidts(channelListView);
                    using (Graphics g = CreateGraphics())
                    {
                        this.EPGChannelListHelperParams.Tag = g;

                        ChannelList.CreateNewList(this.EPGChannelListHelperParams);
                    }
                    channelListView.VirtualListSize = ChannelList.Channels.Count;
                    SetColumnWidths(channelListView);
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// Does a full rebuild when flagged. Otherwise it applies each queued change record under
        /// the EpgStorage and m_UpdateList locks, tracks how the selected indices shift, and then
        /// resizes both virtual lists. With auto width on, a 120-pixel first column on a 250-pixel
        /// control gives min(max(130,150),125) = 125.
        /// </summary>
        protected void RefreshChannels()
        {
            if (m_bChannelListReset)
            {
                CreateChannelList();
                m_bChannelListReset = false;
            }
            else
            {
                // The original selected indices are kept for comparison; the copies below are
                // adjusted as records insert rows.
                var selChannelIndex = channelListView.SelectedIndices.Count > 0 ? (int)channelListView.SelectedIndices[0] : -1;
                var selTelecastIndex = telecastList.SelectedIndices.Count > 0 ? (int)telecastList.SelectedIndices[0] : -1;

                int chSelIndex = selChannelIndex;
                int tSelIndex = selTelecastIndex;

                lock (EpgStorage)
                {
                    lock (m_UpdateList)
                    {
                        try
                        {

                            if (m_UpdateList.Count > 0)
                            {

                                using (Graphics g = CreateGraphics())
                                {
                                    foreach (EpgDataChangedEventArgs e in m_UpdateList)
                                    {                                    
                                            RefreshChannels(e, g, ref chSelIndex, ref tSelIndex);                                       
                                    }
                                }
                            }
                            m_UpdateList.Clear();

                        }
                        catch
                        {
                        }
                    }
                }
                channelListView.VirtualListSize = ChannelList.Channels.Count;
                SetColumnWidths(channelListView);
                if (m_telecastItems != null)
                {
                    telecastList.VirtualListSize = m_telecastItems.Count;
                    SetColumnWidths(telecastList);
                }
                // Reselects only when a change record moved the selected row; a shifted channel
                // row takes precedence over a shifted event row.
                if (chSelIndex != selChannelIndex && chSelIndex >= 0)
                    channelListView.SelectedIndices.Add(chSelIndex);
                else if (tSelIndex != selTelecastIndex && tSelIndex >= 0)
                    telecastList.SelectedIndices.Add(tSelIndex);
            }
            if (m_autoChannelListWidth)
                channelListView.Width = Math.Min(Math.Max(channelListView.Columns[0].Width + 10, 150), ClientSize.Width / 2);
        }
        /// <summary>
        /// Applies one change record. Only records for the selected channel touch the event list.
        /// New events are inserted in time order, preceded by a date header when the previous row
        /// is on another local day. Existing events replace the row with the equal start time.
        /// tSelIndex moves past each inserted row at or before it.
        /// </summary>
        protected void RefreshChannels(EpgDataChangedEventArgs e, Graphics g, ref int chSelIndex, ref int tSelIndex)
        {
            // The selected row object is remembered so its index can be found again after
            // GetOrCreateItem, in case the channel list changes.
            ListViewItemEx chSelItem = chSelIndex >= 0 ? ChannelList.Channels[chSelIndex] : null;
            var proc_item = ChannelList.GetOrCreateItem(((ChannelID)e.ChannelID), g);
            if (chSelItem != null) chSelIndex = ChannelList.Channels.IndexOf(chSelItem);
            if (proc_item == null) return;
            
            if (chSelIndex >= 0)
            {
                int cSelIndex = chSelIndex;
                ListViewItemEx cSelItem = ChannelList.Channels[cSelIndex];
                if (proc_item == cSelItem)
                {
                    if (m_telecastItems != null)
                    {
                        ListViewItemEx nItem = CreateItem((EpgEvent)e.Event, g);
                        // Matching uses IItemTelecastComparer on start time only; a negative
                        // result is the bitwise complement of the insertion point.
                        int pos = m_telecastItems.BinarySearch(nItem, new IItemTelecastComparer());
                        if (e.bIsNewItem)
                        {
                            // Example: rows [H(5th), 10:00, 12:00] and a new 11:00 event give ~2,
                            // so pos is 2. The previous row, 10:00, is on the same day, so no
                            // header is added.
                            if (pos < 0)
                                pos = ~pos;
                            bool createDateHeader = true;
                            if (pos > 0)
                            {
                                ListViewItemEx prev = m_telecastItems[pos - 1];
                                DateTime prevDate = prev.Tag is EpgEvent ? ((EpgEvent)prev.Tag).UtcTime.ToLocalTime() : (DateTime)prev.Tag;
                                DateTime thisDate = ((EpgEvent)e.Event).UtcTime.ToLocalTime();
                                if (prevDate.Year == thisDate.Year && prevDate.Month == thisDate.Month && prevDate.Day == thisDate.Day)
                                    createDateHeader = false;
                            }
                            // The event goes in first and the header is then inserted at the same
                            // index, which pushes the event to just after its header.
                            m_telecastItems.Insert(pos, nItem);
                            if (tSelIndex >= pos) tSelIndex++;
                            if (createDateHeader)
                            {
                                // This header uses the local date, like the headers
                                // CreateTelecastList builds.
                                DateTime localDate = ((EpgEvent)e.Event).UtcTime.ToLocalTime();
                                m_telecastItems.Insert(pos, CreateItem(new DateTime(localDate.Year, localDate.Month, localDate.Day), g));
                                if (tSelIndex >= pos) tSelIndex++;
                            }
                        }
                        else if (pos >= 0)
                        {
                            // An equal start time can match a header row whose local midnight
                            // equals the event start, so the replacement moves on to the next row.
                            if (!m_telecastItems[pos].Selectable)
                                pos++;
                            m_telecastItems[pos] = nItem;
                            if (tSelIndex == pos)
                            {
                                DescriptionTextBox.Text = ((EpgEvent)e.Event).GetDefaultDescription();
                                RefreshDescriptionScrollBar();
                            }
                            telecastList.Invalidate();
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Scrolls so the row sits about a third of the way from the top. count rows fit, and the
        /// window starts count/3 rows above index. Scrolling to the window's last row before its
        /// first pins the window at the top. Example: a 200-pixel client with 20-pixel rows gives
        /// 10, and index 50 leaves rows 47 to 56 visible. Row height is taken from row 0.
        /// </summary>
        protected void MyEnsureVisible(ListView lv, int index)
        {
            // To ensure a centered selection.           
            if (lv.Items.Count < 1) return;
            Rectangle r = lv.GetItemRect(0, ItemBoundsPortion.Entire);
            int count = lv.ClientSize.Height / r.Height;
            int startPos = Math.Max(0, index - count / 3);
            startPos = Math.Min(lv.Items.Count - 1, startPos);
            lv.EnsureVisible(Math.Min(lv.Items.Count - 1, startPos + count - 1));
            lv.EnsureVisible(startPos);
        }
        /// <summary>
        /// Raises each column's accumulated width in Tag to fit this item. The width is the text
        /// measured with the event list's font plus 10; the first column adds one image width per
        /// indent level plus one. Example: 80-pixel text, 16-pixel images and indent 1 give 80 + 10
        /// + 32 = 122.
        /// </summary>
        protected void CheckColumnWidths(ListViewItem item, ListView view, Graphics g)
        {
            for (int i = 0; i < item.SubItems.Count + 1 && i < view.Columns.Count; i++)
            {
                SizeF sz = g.MeasureString(item.SubItems[i].Text, telecastList.Font);
                int width = (int)sz.Width + 10;

                if (i == 0)
                {
                    if (view == channelListView)
                    {
                        if (channelListView.SmallImageList != null)
                            width += channelListView.SmallImageList.ImageSize.Width * (item.IndentCount + 1);
                    }
                    else
                    {
                        width += smallImages.ImageSize.Width * (item.IndentCount + 1);
                    }
                }
                if (width > (int)view.Columns[i].Tag)
                    view.Columns[i].Tag = width;
            }
        }
        /// <summary>
        /// Header rows get the header colour. Event rows are coloured by whether they cover
        /// m_curTime and whether a scheduler interval for the selected channel overlaps them. One
        /// query spans the earliest start to the latest end, and the first overlapping interval
        /// decides between record and reminder. Also updates m_curTelecastItem and each row's icon.
        /// </summary>
        protected void RefreshItemsColors()
        {
            EpgChannel curChannel = null;
            if (ChannelList != null)
            {
                foreach (ListViewItemEx item in ChannelList.Channels)
                {
                    if (!item.Selectable)
                        item.BackColor = m_headerColor;
                }
            }
            if (channelListView.SelectedIndices.Count > 0)
            {
                curChannel = (EpgChannel)ChannelList.Channels[(int)channelListView.SelectedIndices[0]].Tag;
            }
            if (m_telecastItems != null)
            {
                List<ChannelID> chIDs = new List<ChannelID>();
                if (curChannel != null)
                    chIDs.Add(curChannel.ChannelID);
                DateTime start = DateTime.MaxValue, end = DateTime.MinValue;
                foreach (ListViewItemEx item in m_telecastItems)
                {
                    if (item.Selectable && item.Tag != null)
                    {
                        EpgEvent ev = (EpgEvent)item.Tag;
                        if (start > ev.UtcTime)
                            start = ev.UtcTime;
                        if (end < ev.UtcTime + ev.Duration)
                            end = ev.UtcTime + ev.Duration;
                    }
                }
                // With no selectable events there is no query, so no row gets scheduler colours or
                // icons.
                List<SchedulerTimeInterval> l = start != DateTime.MaxValue ? EpgRenderBackAPI.IEpgRenderBackAPI_GetSchedulerIntervals(chIDs, start, end) : null;
                foreach (ListViewItemEx item in m_telecastItems)
                {
                    if (!item.Selectable)
                    {
                        item.BackColor = m_headerColor;
                        continue;
                    }
                    EpgEvent ev = ((EpgEvent)item.Tag);
                    // Inclusive at both ends: an event from 20:00 to 21:00 counts as active at
                    // exactly 21:00.
                    bool active = ev.UtcTime <= m_curTime && ev.UtcTime + ev.Duration >= m_curTime;
                    bool rectype = false;
                    ESchedulerEventTypes sctype = ESchedulerEventTypes.Command;
                    if (l != null)
                    {
                        foreach (SchedulerTimeInterval entry in l)
                        {
                            // Intervals that only touch at an endpoint do not overlap: a
                            // 21:00-22:00 interval does not mark an event ending at 21:00.
                            if (entry.UtcStart < ev.UtcTime + ev.Duration && entry.UtcEnd > ev.UtcTime)
                            {
                                rectype = true;
                                sctype = entry.Type;
                                break;
                            }
                        }
                    }
                    if (active)
                        m_curTelecastItem = item;
                    Color col;
                    if (active)
                        if (rectype)
                            col = sctype == ESchedulerEventTypes.Command ? m_telecastActiveRecordBackColor : m_telecastActiveReminderBackColor;
                        else
                            col = m_telecastActiveBackColor;
                    else if (rectype)
                        col = sctype == ESchedulerEventTypes.Command ? m_telecastRecordBackColor : m_telecastReminderBackColor;
                    else
                        col = channelListView.BackColor;
                    // Resetting AltColorsInited makes channelListView_DrawItem save the new
                    // colours the next time this row is drawn selected.
                    if (item.BackColor != col)
                    {
                        item.BackColor = col;
                        item.ForeColor = telecastList.ForeColor;
                        item.AltColorsInited = false;
                    }
                    // Icon indexes match smallImages: 0 is empty, 1 is for a Command interval and
                    // 2 is for any other interval type.
                    int ii = rectype ? (sctype == ESchedulerEventTypes.Command ? 1 : 2) : 0;
                    if (item.ImageIndex != ii) item.ImageIndex = ii;
                }
            }
        }
        /// <summary>
        /// Example: caption "News" with number "5" gives "5: News"; an empty caption uses the
        /// localised unknown string instead.
        /// </summary>
        private string MakeChannelCaption(EpgChannel chData)
        {
            string channelName = chData.Caption;

            if (string.IsNullOrEmpty(channelName))
            {
                channelName = EpgRenderBackAPI.IEpgRenderBackAPI_GetString(ELocalStrings.EPG_unknown);
            }
            string numberOrPosition = ChannelList.GetChannelNumberOrPosition(chData);
            if (!string.IsNullOrEmpty(numberOrPosition))
            {
                channelName = numberOrPosition + ": " + channelName;
            }
            return channelName;
        }
        /// <summary>
        /// A non-empty Folder_Header makes a non-selectable header row at indent 0. Otherwise it
        /// makes a channel row at indent 1, using the channel-type image when that value is
        /// non-negative and the bold font for the storage's current channel. Widths are measured
        /// only when a Graphics is supplied.
        /// </summary>
        private ListViewItemEx CreateItem(EpgChannel chData, string Folder_Header, Graphics g)
        {
            bool isFolder = !string.IsNullOrEmpty(Folder_Header);
            ListViewItemEx newItem = new ListViewItemEx();
            if (isFolder)
                newItem.Text = Folder_Header;
            else
                newItem.Text = MakeChannelCaption(chData);
            newItem.Group = null;
            newItem.Selectable = !isFolder;
            newItem.IndentCount = isFolder ? 0 : 1;
            newItem.Tag = chData;
            if (isFolder) 
                newItem.ImageIndex = 0;
            else if ((int)chData.ChannelTypeImage >= 0)
            {
                newItem.StateImageIndex = newItem.ImageIndex = (int)chData.ChannelTypeImage; 
            }
            else 
                newItem.ImageIndex = -1;
            if (isFolder)
                newItem.BackColor = m_headerColor;
            else
            {
                EpgChannel curChannel = EpgStorage.CurrentEpgChannel;
                if (chData == curChannel)
                {
                    if (m_BoldFontForChannelList == null) m_BoldFontForChannelList = new Font(channelListView.Font, FontStyle.Bold);
                    newItem.Font = m_BoldFontForChannelList;
                }
            }
            if (g != null)
                CheckColumnWidths(newItem, channelListView, g);
            return newItem;
        }
        /// <summary>
        /// Example: an event starting at 20:05 local and lasting 1 h 30 min gives "20:05  (01:30)
        /// " followed by its caption.
        /// </summary>
        protected string GetTelecastCaption(EpgEvent tData)
        {
            DateTime localStart = tData.UtcTime.ToLocalTime();
            TimeSpan duration = tData.Duration;
            return string.Format("{0:d2}:{1:d2}  ({2:d2}:{3:d2})   {4}", localStart.Hour, localStart.Minute, duration.Hours, duration.Minutes, tData.GetDefaultCaption());
        }
        /// <summary>
        /// Sub-items follow the column order: content, encryption text, then age as "N+" for a
        /// positive value. With no horizontal scrolling, three empty sub-items keep the same count.
        /// </summary>
        private ListViewItemEx CreateItem(EpgEvent tData, Graphics g)
        {
            ListViewItemEx newItem = new ListViewItemEx();
            newItem.Text = GetTelecastCaption(tData);

            newItem.Group = null;
            newItem.Selectable = true;
            newItem.IndentCount = 1;
            newItem.Tag = tData;
            newItem.ImageIndex = 0;
            if (!m_NoHScrollMode)
            {
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.GetContentAsString()));
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.bCrypted ? EpgRenderBackAPI.IEpgRenderBackAPI_GetString(ELocalStrings.EPG_Encrypted) : ""));
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.ParentControl > 0 ? (tData.ParentControl.ToString() + "+") : ""));
            }
            else
                for (int i = 0; i < 3; i++) newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
            if (g != null)
                CheckColumnWidths(newItem, telecastList, g);
            return newItem;
        }
        /// <summary>
        /// Date header row: not selectable, in the header colour, with Tag holding the local date
        /// with Kind Unspecified, which IItemTelecastComparer converts back to UTC. The text is
        /// formatted with the current culture.
        /// </summary>
        private ListViewItemEx CreateItem(DateTime time, Graphics g)
        {
            ListViewItemEx newItem = new ListViewItemEx();
            newItem.Text = time.ToString("ddd, yyyy MMM d");
            newItem.Group = null;
            newItem.Selectable = false;
            newItem.IndentCount = 0;
            newItem.Tag = time;
            newItem.ImageIndex = 0;
            newItem.BackColor = m_headerColor;
            for (int i = 0; i < 3; i++) newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
            if (g != null)
                CheckColumnWidths(newItem, telecastList, g);
            return newItem;
        }

        /// <summary>
        /// param is the Graphics that CreateChannelList placed in EPGChannelListHelperParams.Tag; a
        /// null param skips measuring.
        /// </summary>
        internal ListViewItemEx ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param)
        {
            return CreateItem(chData, header, (Graphics)param);
        }

        /// <summary>
        /// Runs every 500 ms on the UI thread. RefreshChannels takes the EpgStorage lock again,
        /// which is allowed because Monitor locks are re-entrant for the thread that holds them.
        /// </summary>
        private void curTimeTimer_Tick(object sender, EventArgs e)
        {
            if (ChannelList != null && EpgStorage != null)
            {
                lock (EpgStorage)
                {
                    m_curTime = DateTime.UtcNow;
                    RefreshChannels();
                    RefreshItemsColors();
                }
            }
        }

        /// <summary>
        /// Virtual mode: rows come straight from the backing lists, so VirtualListSize must never
        /// exceed their count.
        /// </summary>
        private void channelListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            e.Item = ChannelList.Channels[e.ItemIndex];
        }
        private void telecastList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            e.Item = m_telecastItems[e.ItemIndex];
        }
        /// <summary>
        /// Shared by both lists and used only while OwnerDraw is on. The default renderer draws the
        /// row with the colours set here. A selected row has its colours saved into the Alt fields
        /// once and then swapped for the active or inactive special colours. Once it is no longer
        /// selected, the saved colours are restored.
        /// </summary>
        private void channelListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            ListViewItemEx item = (ListViewItemEx)e.Item;
            ListViewEx control = (ListViewEx)sender;
            if(item.Selectable)
            {
                if (control.SelectedIndices.Count > 0 &&
                    (int)control.SelectedIndices[0] == e.ItemIndex)
                {
                    if (!item.AltColorsInited)
                    {
                        item.AltBackColor = item.BackColor;
                        item.AltForeColor = item.ForeColor;
                        item.AltColorsInited = true;
                    }
                    if (control == m_activeListView)
                    {
                        item.BackColor = m_specialSelectionActiveBackColor;
                        item.ForeColor = m_specialSelectionActiveForeColor;
                    }else
                    {
                        item.BackColor = m_specialSelectionBackColor;
                        item.ForeColor = m_specialSelectionForeColor;
                    }
                }
                else
                {
                    if (item.AltColorsInited)
                    {
                        item.BackColor = item.AltBackColor;
                        item.ForeColor = item.AltForeColor;
                        item.AltColorsInited = false;
                    }
                }
                    
            }
        }

        /// <summary>
        /// With no selection, the event list is cleared and the event handler is called directly,
        /// so the description and selected event are cleared too. Otherwise the event list is
        /// rebuilt under the EpgStorage lock, and m_curTelecastItem, if any, is selected, focused
        /// and scrolled into view.
        /// </summary>
        private void channelListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (channelListView.SelectedIndices.Count == 0)
            {
                m_selectedChannel = null;
                CreateTelecastList(null);
                telecastList_ItemSelectionChanged(null,null);
            }
            else
            {
                lock (EpgStorage)
                {
                    int i = (int)channelListView.SelectedIndices[0];
                    ListViewItemEx item = ChannelList.Channels[i];
                    m_selectedChannel = (EpgChannel)item.Tag;
                    CreateTelecastList((EpgChannel)item.Tag);
                    if (m_curTelecastItem != null)
                    {
                        int i2 = m_telecastItems.IndexOf(m_curTelecastItem);
                        telecastList.SelectedIndices.Add(i2);
                        m_telecastItems[i2].Focused = true;
                        MyEnsureVisible(telecastList, i2);
                    }
                }
            }
            RaiseSelectionChangedEvent(GetCurrentEpgEvent());
        }
        /// <summary>
        /// Shows and reports the selected event; with no selection, both the event and the
        /// description are cleared. The channel handler also calls this with null arguments.
        /// </summary>
        private void telecastList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (telecastList.SelectedIndices.Count == 0)
            {
                m_selectedTelecast = null;
                DescriptionTextBox.Text = "";
                RefreshDescriptionScrollBar();
            }
            else
            {
                int i = (int)telecastList.SelectedIndices[0];
                ListViewItemEx item = m_telecastItems[i];
                m_selectedTelecast = (EpgEvent)item.Tag;
                DescriptionTextBox.Text = m_selectedTelecast.GetDefaultDescription();
                RefreshDescriptionScrollBar();
                
            }
            RaiseSelectionChangedEvent(m_selectedTelecast);
        }
        /// <summary>
        /// Only grows the description panel and never shrinks it; texts of 10 characters or fewer
        /// are ignored. The new height keeps the panel's extra height around the text box: panel
        /// 22, text area 20 and measured height 45 give 22 - 20 + 45 + 1 = 48.
        /// </summary>
        private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (DescriptionAutoSize)
            {
                if (DescriptionTextBox.Text.Length > 10)
                {
                    using (Graphics g = CreateGraphics())
                    {
                        SizeF sz = g.MeasureString(DescriptionTextBox.Text, DescriptionTextBox.Font, DescriptionTextBox.ClientSize.Width);
                        if (sz.Height > DescriptionTextBox.ClientSize.Height)
                        {
                            DescriptionPanel.Height = DescriptionPanel.Height - DescriptionTextBox.ClientSize.Height + (int)sz.Height + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the double-clicked channel, but only when scheduler functions are enabled;
        /// rows with no Tag are ignored.
        /// </summary>
        private void channelListView_DoubleClick(object sender, EventArgs e)
        {
            if (SchedulerFunctions)
            {
                if (channelListView.SelectedIndices.Count == 0)
                    return;
                ListViewItemEx item = ChannelList.Channels[(int)channelListView.SelectedIndices[0]];
                if (item.Tag == null)
                    return;
                EpgChannel ch = (EpgChannel)item.Tag;
                EpgRenderBackAPI.IEpgRenderBackAPI_SetCurrentChannel(ch.ChannelID);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The event list's columns run name, content, encrypted, age, which matches the sub-items
        /// CreateItem adds. Both lists run in virtual mode and share channelListView_DrawItem, and
        /// the timer interval is 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            SkinRegionCollection telecastSplitterRegions = new SkinRegionCollection(3, 372);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventCaptionsListEpgRender));
            SkinRegionCollection telecastPanelRegions = new SkinRegionCollection(346, 372);
            SkinRegionCollection descriptionSplitterRegions = new SkinRegionCollection(343, 3);
            SkinRegionCollection descriptionPanelRegions = new SkinRegionCollection(343, 22);
            this.telecastSplitter = new SkinSpliter();
            this.channelListView = new ListViewEx();
            this.ChannelNameColumn = new ColumnHeader();
            this.TelecastNameColumn = new ColumnHeader();
            this.TelecastAgeColumn = new ColumnHeader();
            this.TelecastContentColumn = new ColumnHeader();
            this.DescriptionTextBox = new SkinTextBox();
            this.TelecastEncryptedColumn = new ColumnHeader();
            this.telecastList = new ListViewEx();
            this.smallImages = new ImageList(this.components);
            this.telecastPanel = new SkinPanel();
            this.descriptionSplitter = new SkinSpliter();
            this.DescriptionPanel = new SkinPanel();
            this.curTimeTimer = new System.Windows.Forms.Timer(this.components);
            this.telecastPanel.SuspendLayout();
            this.DescriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // telecastSplitter
            // 
            this.telecastSplitter.ImeMode = ImeMode.NoControl;
            this.telecastSplitter.Location = new Point(96, 0);
            this.telecastSplitter.MinExtra = 150;
            this.telecastSplitter.MinSize = 100;
            this.telecastSplitter.Name = "telecastSplitter";
            this.telecastSplitter.Size = new Size(3, 372);
            this.telecastSplitter.SkinRegions = telecastSplitterRegions;
            this.telecastSplitter.TabIndex = 3;
            this.telecastSplitter.TabStop = false;
            // 
            // channelListView
            // 
            this.channelListView.BackColor = Color.OldLace;
            this.channelListView.Columns.AddRange(new ColumnHeader[] {
            this.ChannelNameColumn});
            this.channelListView.Dock = DockStyle.Left;
            this.channelListView.FullRowSelect = true;
            this.channelListView.HeaderStyle = ColumnHeaderStyle.None;
            this.channelListView.HideSelection = false;
            this.channelListView.LabelWrap = false;
            this.channelListView.Location = new Point(0, 0);
            this.channelListView.MultiSelect = false;
            this.channelListView.Name = "channelListView";
            this.channelListView.OwnerDraw = true;
            this.channelListView.Size = new Size(96, 372);
            this.channelListView.TabIndex = 4;
            this.channelListView.UseCompatibleStateImageBehavior = false;
            this.channelListView.View = View.Details;
            this.channelListView.VirtualMode = true;
            this.channelListView.DrawItem += new DrawListViewItemEventHandler(this.channelListView_DrawItem);
            this.channelListView.DoubleClick += new EventHandler(this.channelListView_DoubleClick);
            this.channelListView.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.channelListView_RetrieveVirtualItem);
            this.channelListView.SelectedIndexChanged += new EventHandler(this.channelListView_SelectedIndexChanged);
            // 
            // ChannelNameColumn
            // 
            this.ChannelNameColumn.Text = "Name";
            // 
            // TelecastNameColumn
            // 
            this.TelecastNameColumn.Text = "";
            this.TelecastNameColumn.Width = 0;
            // 
            // TelecastAgeColumn
            // 
            this.TelecastAgeColumn.Text = "";
            this.TelecastAgeColumn.Width = 0;
            // 
            // TelecastContentColumn
            // 
            this.TelecastContentColumn.Text = "";
            this.TelecastContentColumn.Width = 0;
            // 
            // DescriptionTextBox
            // 
            this.DescriptionTextBox.BackColor = Color.White;
            this.DescriptionTextBox.BorderStyle = BorderStyle.None;
            this.DescriptionTextBox.Dock = DockStyle.Fill;
            this.DescriptionTextBox.Location = new Point(0, 0);
            this.DescriptionTextBox.Multiline = true;
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.ReadOnly = true;
            this.DescriptionTextBox.Size = new Size(341, 20);
            this.DescriptionTextBox.TabIndex = 3;
            this.DescriptionTextBox.TextChanged += new EventHandler(this.DescriptionTextBox_TextChanged);
            // 
            // TelecastEncryptedColumn
            // 
            this.TelecastEncryptedColumn.Text = "";
            this.TelecastEncryptedColumn.Width = 0;
            // 
            // telecastList
            // 
            this.telecastList.BackColor = Color.OldLace;
            this.telecastList.Columns.AddRange(new ColumnHeader[] {
            this.TelecastNameColumn,
            this.TelecastContentColumn,
            this.TelecastEncryptedColumn,
            this.TelecastAgeColumn});
            this.telecastList.Dock = DockStyle.Fill;
            this.telecastList.FullRowSelect = true;
            this.telecastList.HeaderStyle = ColumnHeaderStyle.None;
            this.telecastList.HideSelection = false;
            this.telecastList.LabelWrap = false;
            this.telecastList.Location = new Point(3, 0);
            this.telecastList.MultiSelect = false;
            this.telecastList.Name = "telecastList";
            this.telecastList.Size = new Size(343, 347);
            this.telecastList.SmallImageList = this.smallImages;
            this.telecastList.TabIndex = 2;
            this.telecastList.UseCompatibleStateImageBehavior = false;
            this.telecastList.View = View.Details;
            this.telecastList.VirtualMode = true;
            this.telecastList.DrawItem += new DrawListViewItemEventHandler(this.channelListView_DrawItem);
            this.telecastList.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.telecastList_RetrieveVirtualItem);
            this.telecastList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.telecastList_ItemSelectionChanged);
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
            this.smallImages.TransparentColor = Color.Transparent;
            this.smallImages.Images.SetKeyName(0, "empty.png");
            this.smallImages.Images.SetKeyName(1, "rec.png");
            this.smallImages.Images.SetKeyName(2, "reminder.png");
            // 
            // telecastPanel
            // 
            this.telecastPanel.AutoScrollMargin = new Size(0, 0);
            this.telecastPanel.AutoScrollMinSize = new Size(0, 0);
            this.telecastPanel.Controls.Add(this.telecastList);
            this.telecastPanel.Controls.Add(this.descriptionSplitter);
            this.telecastPanel.Controls.Add(this.DescriptionPanel);
            this.telecastPanel.Dock = DockStyle.Fill;
            this.telecastPanel.Location = new Point(96, 0);
            this.telecastPanel.Name = "telecastPanel";
            this.telecastPanel.Padding = new Padding(3, 0, 0, 0);
            this.telecastPanel.Size = new Size(346, 372);
            this.telecastPanel.SkinRegions = telecastPanelRegions;
            this.telecastPanel.TabIndex = 2;
            // 
            // descriptionSplitter
            // 
            this.descriptionSplitter.Dock = DockStyle.Bottom;
            this.descriptionSplitter.ImeMode = ImeMode.NoControl;
            this.descriptionSplitter.Location = new Point(3, 347);
            this.descriptionSplitter.MinSize = 22;
            this.descriptionSplitter.Name = "descriptionSplitter";
            this.descriptionSplitter.Size = new Size(343, 3);
            this.descriptionSplitter.SkinRegions = descriptionSplitterRegions;
            this.descriptionSplitter.TabIndex = 4;
            this.descriptionSplitter.TabStop = false;
            // 
            // DescriptionPanel
            // 
            this.DescriptionPanel.AutoScrollMargin = new Size(0, 0);
            this.DescriptionPanel.AutoScrollMinSize = new Size(0, 0);
            this.DescriptionPanel.BackColor = Color.White;
            this.DescriptionPanel.BorderStyle = BorderStyle.FixedSingle;
            this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
            this.DescriptionPanel.Dock = DockStyle.Bottom;
            this.DescriptionPanel.Location = new Point(3, 350);
            this.DescriptionPanel.Name = "DescriptionPanel";
            this.DescriptionPanel.Size = new Size(343, 22);
            this.DescriptionPanel.SkinRegions = descriptionPanelRegions;
            this.DescriptionPanel.TabIndex = 3;
            // 
            // curTimeTimer
            // 
            this.curTimeTimer.Interval = 500;
            this.curTimeTimer.Tick += new EventHandler(this.curTimeTimer_Tick);
            // 
            // EventCaptionsListEpgRender
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.telecastSplitter);
            this.Controls.Add(this.telecastPanel);
            this.Controls.Add(this.channelListView);
            this.Name = "EventCaptionsListEpgRender";
            this.Size = new Size(442, 372);
            this.Load += new EventHandler(this.EventCaptionsListEpgRender_Load);
            this.telecastPanel.ResumeLayout(false);
            this.DescriptionPanel.ResumeLayout(false);
            this.DescriptionPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
