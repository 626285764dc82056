/*
 * A Windows Forms control that paints a programme guide in two columns and tracks a single
 * selection. The left column is built from the guide storage, either as one list sorted by caption
 * or as folder caption rows followed by their channels. The right column shows the selected
 * channel's events under day headers, with marks for scheduled and archived events. Every
 * selection change goes through Select, which scrolls both columns, reloads scheduler intervals
 * when the channel changes, repaints and raises SelectionChanged. m_EvRects is rebuilt on each
 * paint, and both mouse hit-testing and Select's scroll-down step read it, so they depend on the
 * most recent paint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using CPC.Engines;
using EPG.Data;

namespace ElmeVex.UiEpg.EpgRenderers
{
	/// <summary>
	/// The guide as a magazine: channels (grouped by folder) on the left, the events of the
	/// selected channel on the right as time, caption and description, with day headers.
	/// Up/Down move through the events, Left/Right through the channels, Return plays.
	/// With bExternalDesctiptionMode the description goes to a box below the list.
	/// </summary>
	public class MagazineListEpgRender : BaseEpgRender
	{
		#region skin properties
		public bool bDoubleBufferRenderingMode { get { return DoubleBuffered; } set { DoubleBuffered = value; } }
		/// <summary>
		/// When on, the box under the list shows the selected event's text, ListHeight leaves room
		/// for it, and DrawEvents leaves descriptions out of the rows.
		/// </summary>
		public bool bExternalDesctiptionMode
		{
			get { return m_External; }
			set { m_External = value; m_DescBox.Visible = value; Invalidate(); }
		}
		/// <summary>
		/// When true, the channel column is as wide as its widest row text plus 50, capped at a
		/// third of the client width; when false it is the smaller of 150 and a third of the width.
		/// </summary>
		public bool bAutoChannelListWidth { get; set; } = true;
		public bool bShowProgramsDuration { get; set; } = true;
		/// <summary>
		/// Extra pixels added to the height of every event row.
		/// </summary>
		public int SpaceHeight { get; set; } = 3;
		/// <summary>
		/// Used instead of the base ChannelTypesImageList whenever it is set.
		/// </summary>
		public ImageList ChannelTypesImageList2 { get; set; }
		public Font FolderFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color FolderFontColor { get; set; } = Color.Black;
		/// <summary>
		/// Also fills the day header rows in the event column.
		/// </summary>
		public Color EventFolderBackgroundColor { get; set; } = Color.WhiteSmoke;
		public Font ChannelListFont { get; set; } = new Font("Arial", 8F);
		public Font ChannelListNumbersFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color ChannelFontColor { get; set; } = Color.Black;
		public Color EventBackgroundColor { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.Silver;
		public Color CurrentItemBackground { get; set; } = Color.Lavender;
		public Color CurrentItemBackgroundInFocus { get; set; } = Color.LightSteelBlue;
		public Font EventTimeFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color EventTimeFontColor { get; set; } = Color.DarkGreen;
		public Font EventCaptionFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color EventCaptionFontColor { get; set; } = Color.Black;
		public Font EventDesctiptionFont { get; set; } = new Font("Arial", 8F);
		public Color EventDesctiptionFontColor { get; set; } = Color.Black;
		public Font EventAdditionDesctiptionFont { get; set; } = new Font("Arial", 8F, FontStyle.Italic);
		/// <summary>
		/// Colour of descriptions for events flagged IsGeneratedForArchive; other descriptions use
		/// EventDesctiptionFontColor.
		/// </summary>
		public Color EventAdditionDescriptionFontColor { get; set; } = Color.DimGray;
		public int RecordMarkLineWidth { get; set; } = 2;
		public Color RecordMarkLineColor { get; set; } = Color.Red;
		public int ReminderMarkLineWidth { get; set; } = 2;
		public Color ReminderMarkLineColor { get; set; } = Color.YellowGreen;
		public int ArchiveMarkLineWidth { get; set; } = 2;
		public Color ArchiveMarkLineColor { get; set; } = Color.Blue;
		#endregion

		/// <summary>A row of the channel column: a folder caption (Channel null) or a channel.</summary>
		class Item
		{
			/// <summary>
			/// Set only on folder caption rows, which are drawn but can never be selected.
			/// </summary>
			public string Folder;
			public EpgChannel Channel;
		}

		bool m_External;
		/// <summary>
		/// Docked at the bottom of the client area; its text follows the selection through the
		/// SelectionChanged handler set in the constructor.
		/// </summary>
		readonly TextBox m_DescBox = new TextBox();
		/// <summary>
		/// Rows of the channel column in display order; each channel appears at most once.
		/// </summary>
		readonly List<Item> m_Items = new List<Item>();
		/// <summary>
		/// Index into m_Items of the selected row, or -1 when there is none.
		/// </summary>
		int m_ChItem = -1;
		/// <summary>
		/// Index into the selected channel's Events, or -1; an index can point at another event
		/// once the list changes, so m_SelEv keeps the event itself.
		/// </summary>
		int m_Ev = -1;
		EpgEvent m_SelEv;
		/// <summary>
		/// Index of the top visible channel row and of the top visible event.
		/// </summary>
		int m_FirstItem, m_FirstEv;
		/// <summary>
		/// Intervals for the selected channel only, taken from 14 days before now to 14 days after.
		/// </summary>
		List<SchedulerTimeInterval> m_Scheduler = new List<SchedulerTimeInterval>();
		/// <summary>
		/// Each event row drawn in the last paint, with its event index, in top-to-bottom order.
		/// </summary>
		readonly List<KeyValuePair<Rectangle, int>> m_EvRects = new List<KeyValuePair<Rectangle, int>>();

		public MagazineListEpgRender()
		{
			// Selectable lets the control take focus for arrow keys; ResizeRedraw repaints on
			// resize because both column widths depend on the client size.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			DoubleBuffered = true;
			m_DescBox.Multiline = true;
			m_DescBox.ReadOnly = true;
			m_DescBox.ScrollBars = ScrollBars.Vertical;
			m_DescBox.Dock = DockStyle.Bottom;
			m_DescBox.Height = 80;
			m_DescBox.Visible = false;
			m_DescBox.TabStop = false;
			Controls.Add(m_DescBox);
			// Select and SetDefaultLanguageID raise this; a null event empties the box, otherwise
			// it shows the caption, a line break and the description.
			SelectionChanged += (r, ev) => m_DescBox.Text = ev == null ? "" :
				ev.GetDefaultCaption(m_DefaultLanguageID) + "\r\n" + ev.GetDefaultEpgText(m_DefaultLanguageID).Description;
		}

		public override ERender GetRenderType()
		{
			return ERender.EpgMagazineList;
		}

		#region data
		/// <summary>Fills the list and selects what runs now on the playing channel.</summary>
		public override void Init(EPGChannelListHelperParams p)
		{
			// The base runs first so that the channel list and the language are set before the
			// list is built; then the playing channel is selected at its current event.
			base.Init(p);
			ContextMenuStrip = EventContextMenu;
			UpdateChannelList(p);
			Channel cur = CurrentChannelStore.UI_GetCurrent_Channel();
			if (cur != null) Goto(cur.m_ID, DateTime.UtcNow);
		}

		public override void UpdateChannelList(EPGChannelListHelperParams p)
		{
			base.UpdateChannelList(p);
			// Taken before m_Items is cleared so the same channel object can be selected again
			// after the rebuild.
			EpgChannel sel = GetCurrentEpgChannel();
			m_Items.Clear();
			if (p != null && p.Storage != null)
			{
				// The storage stays locked while the rows are read from it.
				lock (p.Storage)
				{
					if (p.ChannelsFilter == EChannelsFilter.AllFromFromMgazine)
					{
						var all = p.Storage.GetAllChannels();
						// No folder rows in this mode; channels are ordered by caption using the
						// current culture.
						all.Sort((a, b) => string.Compare(a.OrigenalChannel.m_Caption, b.OrigenalChannel.m_Caption, StringComparison.CurrentCulture));
						foreach (var c in all) m_Items.Add(new Item { Channel = c });
					}
					else
						foreach (object n in p.Nodes)
						{
							var folder = n as EPGChannelListHelperParams.Folder;
							if (folder != null)
							{
								// The caption is inserted only if the folder added a channel.
								// Example: with 5 rows and two new channels the count becomes 7,
								// the caption goes in at 5 and the channels move to 6 and 7.
								int at = m_Items.Count;
								foreach (Channel c in folder.Channels) AddChannel(p, c.m_ID);
								if (m_Items.Count > at) m_Items.Insert(at, new Item { Folder = folder.Caption });
							}
							else if (n is Channel)
								AddChannel(p, ((Channel)n).m_ID);
						}
				}
			}
			// Matched by reference, so the selection survives only if the storage still holds the
			// same object.
			m_ChItem = sel == null ? -1 : m_Items.FindIndex(i => i.Channel == sel);
			if (m_ChItem < 0)
			{
				// Falls back to the first channel row and clears the event, or to -1 when the list
				// has no channels.
				m_ChItem = m_Items.FindIndex(i => i.Channel != null);
				m_Ev = -1;
				m_FirstEv = 0;
			}
			else if (m_Ev >= 0 && m_SelEv != null)
				m_Ev = EventAt(sel, m_SelEv.UtcTime);
			// Keeps the top row in range; with no rows, Min gives -1 and Max turns it into 0.
			m_FirstItem = Math.Max(0, Math.Min(m_FirstItem, m_Items.Count - 1));
			// The selected channel may differ after the rebuild, so its intervals are fetched
			// again.
			LoadScheduler();
			Invalidate();
		}

		void AddChannel(EPGChannelListHelperParams p, ChannelID id)
		{
			// With the CurrentFolder filter, channels outside the current folder are skipped; a
			// channel already listed is skipped as well, so the first folder that holds it keeps
			// it.
			if (p.ChannelsFilter == EChannelsFilter.CurrentFolder && p.ChannelsInCurrentFolder.FindIndex(x => x.CompareIDes(id) == 0) < 0)
				return;
			EpgChannel ec = p.Storage.Find(id);
			if (ec != null && m_Items.FindIndex(i => i.Channel == ec) < 0)
				m_Items.Add(new Item { Channel = ec });
		}

		void LoadScheduler()
		{
			EpgChannel ec = GetCurrentEpgChannel();
			// Without a channel the list is emptied, so DrawMarks draws no bars.
			m_Scheduler = ec == null ? new List<SchedulerTimeInterval>() :
				SchedulerEvents.GetSchedulerIntervals(new List<ChannelID> { ec.OrigenalChannel.m_ID }, DateTime.UtcNow - TimeSpan.FromDays(14), DateTime.UtcNow + TimeSpan.FromDays(14));
		}

		public override List<EpgChannel> GetEpgChannelList()
		{
			// Folder rows are left out.
			var l = new List<EpgChannel>();
			foreach (var i in m_Items)
				if (i.Channel != null) l.Add(i.Channel);
			return l;
		}

		public override EpgChannel GetCurrentEpgChannel()
		{
			// Null when nothing is selected or the row is a folder caption.
			return m_ChItem >= 0 && m_ChItem < m_Items.Count ? m_Items[m_ChItem].Channel : null;
		}

		public override EpgEvent GetCurrentEpgEvent()
		{
			EpgChannel ec = GetCurrentEpgChannel();
			if (ec == null) return null;
			// The channel stays locked while its event list is read.
			lock (ec)
				return m_Ev >= 0 && m_Ev < ec.Events.Count ? ec.Events[m_Ev] : null;
		}

		/// <summary>New guide data may bring a channel that had none, so the list is rebuilt; nothing is queued.</summary>
		protected override void OnUpdateEpgEvent(EpgDataStorage storage, EpgDataChangedEventArgs e)
		{
			// Storage events can come from another thread, so the rebuild is posted to the UI
			// thread, and skipped when the control has no window handle yet.
			if (IsHandleCreated) BeginInvoke((MethodInvoker)delegate { UpdateChannelList(EPGChannelListHelperParams); });
		}

		protected override void OnChannelChangedEvent(EpgDataStorage storage, EpgDataChangedEventArgs args)
		{
			// Only a repaint is needed; the rows stay as they are.
			if (IsHandleCreated) BeginInvoke((MethodInvoker)Invalidate);
		}

		protected override void OnSchedulerListChanged(object sender, EventArgs e)
		{
			LoadScheduler();
			Invalidate();
		}

		public override void SetDefaultLanguageID(LanguageID id)
		{
			base.SetDefaultLanguageID(id);
			// Raised again so the description box shows the text in the new language.
			RaiseSelectionChangedEvent(GetCurrentEpgEvent());
			Invalidate();
		}

		/// <summary>Brings the selection into view once the OSD window has its final size.</summary>
		public void AdditionRefreshAfterInitForOSD()
		{
			// The channel is unchanged, so this only scrolls the channel column to the row using
			// the current ListHeight and repaints.
			Select(m_ChItem, m_Ev);
		}
		#endregion

		#region selection
		/// <summary>Selects the event running at time (or the next one) on the channel.</summary>
		public override void Goto(ChannelID id, DateTime time)
		{
			// Channels are matched by the ID of their original channel.
			int item = m_Items.FindIndex(i => i.Channel != null && i.Channel.OrigenalChannel.m_ID.CompareIDes(id) == 0);
			// An unknown channel keeps the current row and only moves to the event at that time;
			// with no selection nothing changes.
			if (item < 0) item = m_ChItem;
			if (item < 0) return;
			Select(item, EventAt(m_Items[item].Channel, time));
		}

		/// <summary>
		/// Returns the event running at the time; if there is none, the first event starting at or
		/// after it; otherwise the last event. An empty list gives -1. Example: events at 10:00,
		/// 11:00 and 12:00 with none running at 9:30 gives 0.
		/// </summary>
		static int EventAt(EpgChannel ec, DateTime time)
		{
			var evs = ec.Events;
			lock (ec)
			{
				int i = evs.unsafeFindEventForTime(time);
				if (i >= 0) return i;
				for (i = 0; i < evs.Count; i++)
					if (evs[i].UtcTime >= time) return i;
				return evs.Count - 1;
			}
		}

		void Select(int item, int ev)
		{
			// Worked out before m_ChItem is overwritten.
			bool chChanged = item != m_ChItem;
			m_ChItem = item;
			m_Ev = ev;
			if (item >= 0)
			{
				if (item < m_FirstItem) m_FirstItem = item;
				// At least one row, so a very short control still scrolls. Example: 210 pixels
				// with 20-pixel rows gives 10 rows.
				int rows = Math.Max(1, ListHeight / ChannelRowHeight);
				// Makes the item the bottom visible row. Example: with 10 rows, top row 0 and item
				// 12, the top row becomes 3.
				if (item >= m_FirstItem + rows) m_FirstItem = item - rows + 1;
			}
			if (chChanged) LoadScheduler();
			// A new channel, an event above the top row, or nothing painted yet puts the event on
			// the top row.
			if (chChanged || ev >= 0 && (ev < m_FirstEv || m_EvRects.Count == 0)) m_FirstEv = Math.Max(0, ev);
			else if (ev >= 0 && m_EvRects.Count > 0 && ev > m_EvRects[m_EvRects.Count - 1].Value - 1) m_FirstEv = Math.Max(0, ev - Math.Max(0, m_EvRects.Count - 2));
			Invalidate();
			// Kept so UpdateChannelList can find the event again after the events change.
			m_SelEv = GetCurrentEpgEvent();
			RaiseSelectionChangedEvent(m_SelEv);
		}

		void StepChannel(int d)
		{
			// The selected event's start time is carried to the new channel so the selection stays
			// near the same time.
			EpgEvent cur = GetCurrentEpgEvent();
			// Folder rows are skipped; at either end of the list nothing happens, there is no
			// wrap.
			for (int i = m_ChItem + d; i >= 0 && i < m_Items.Count; i += d)
				if (m_Items[i].Channel != null)
				{
					Select(i, EventAt(m_Items[i].Channel, cur != null ? cur.UtcTime : DateTime.UtcNow));
					return;
				}
		}

		void StepEvent(int d)
		{
			EpgChannel ec = GetCurrentEpgChannel();
			if (ec == null) return;
			int n;
			// The count is read under the lock; moves outside 0 to Count-1 are ignored, and from
			// -1 Down selects event 0.
			lock (ec) n = ec.Events.Count;
			int i = m_Ev + d;
			if (i >= 0 && i < n) Select(m_ChItem, i);
		}

		public override void SendKey(Keys keyData, ref bool request_close)
		{
			// Only Return asks to close the guide.
			request_close = false;
			switch (keyData)
			{
				case Keys.Return:
					EpgChannel ec = GetCurrentEpgChannel();
					if (ec != null)
					{
						EpgEvent ev = GetCurrentEpgEvent();
						// The event's start time is passed only for an archived event; otherwise
						// MinValue.
						DateTime dt = ev != null && SchedulerEvents.IsInArchive(ec.OrigenalChannel, ev) ? ev.UtcTimeAsDT : DateTime.MinValue;
						Channel cur = CurrentChannelStore.UI_GetCurrent_Channel();
						// Nothing is switched when the live selected channel is already playing;
						// Return still asks to close, even with no channel selected.
						if (dt != DateTime.MinValue || cur == null || cur.m_ID.CompareIDes(ec.OrigenalChannel.m_ID) != 0)
							SchedulerEvents.IEpgRenderBackAPI_SetCurrentChannel(ec.OrigenalChannel.m_ID, dt);
					}
					request_close = true;
					break;
				case Keys.Up: StepEvent(-1); break;
				case Keys.Down: StepEvent(1); break;
				case Keys.Left: StepChannel(-1); break;
				case Keys.Right: StepChannel(1); break;
			}
		}

		/// <summary>Next event (after the selected one with bNext) whose caption or description holds the text.</summary>
		public override bool FindText(string text, bool IgnoreCase, bool bNext)
		{
			StringComparison comp = IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
			// With bNext the search starts at the selected channel, otherwise at the first row; it
			// never goes back to earlier rows.
			int startItem = bNext && m_ChItem >= 0 ? m_ChItem : 0;
			for (int it = startItem; it < m_Items.Count; it++)
			{
				EpgChannel ec = m_Items[it].Channel;
				if (ec == null) continue;
				lock (ec)
				{
					var evs = ec.Events;
					// On the starting channel it begins after the selected event; when m_Ev is -1
					// that is event 0.
					for (int i = it == startItem && bNext ? m_Ev + 1 : 0; i < evs.Count; i++)
					{
						EpgEventText t = evs[i].GetDefaultEpgText(m_DefaultLanguageID);
						// A null caption or description counts as empty.
						if ((t.Caption ?? "").IndexOf(text, comp) >= 0 || (t.Description ?? "").IndexOf(text, comp) >= 0)
						{
							// Select locks ec again through GetCurrentEpgEvent; C# locks can be
							// taken again by the thread that holds them, so this does not block.
							Select(it, i);
							return true;
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region parameters
		public override void GetParameters(RParams p)
		{
			// Exports these values by ID and type; the width mode, the second image list, the
			// description box mode and double buffering are not among them.
			p.AddP(RParams.EID.FolderFont, RParams.EType.Font, FolderFont);
			p.AddP(RParams.EID.FolderColor, RParams.EType.Color, FolderFontColor);
			p.AddP(RParams.EID.FolderBackColor, RParams.EType.Color, EventFolderBackgroundColor);
			p.AddP(RParams.EID.ChannelFontColor, RParams.EType.Color, ChannelFontColor);
			p.AddP(RParams.EID.ChannelFont, RParams.EType.Font, ChannelListFont);
			p.AddP(RParams.EID.ChannelNumberFont, RParams.EType.Font, ChannelListNumbersFont);
			p.AddP(RParams.EID.SpaceHeight, RParams.EType.Int, SpaceHeight);
			p.AddP(RParams.EID.BackColor, RParams.EType.Color, EventBackgroundColor);
			p.AddP(RParams.EID.BorderColor, RParams.EType.Color, BorderColor);
			p.AddP(RParams.EID.CurrentEventBackColor, RParams.EType.Color, CurrentItemBackground);
			p.AddP(RParams.EID.CurrentEventInFocusBackColor, RParams.EType.Color, CurrentItemBackgroundInFocus);
			p.AddP(RParams.EID.TimeFont, RParams.EType.Font, EventTimeFont);
			p.AddP(RParams.EID.TimeColor, RParams.EType.Color, EventTimeFontColor);
			p.AddP(RParams.EID.CaptionFont, RParams.EType.Font, EventCaptionFont);
			p.AddP(RParams.EID.CaptionColor, RParams.EType.Color, EventCaptionFontColor);
			p.AddP(RParams.EID.DesctiptionFont, RParams.EType.Font, EventDesctiptionFont);
			p.AddP(RParams.EID.DescriptionColor, RParams.EType.Color, EventDesctiptionFontColor);
			p.AddP(RParams.EID.AdditionDesctiptionFont, RParams.EType.Font, EventAdditionDesctiptionFont);
			p.AddP(RParams.EID.AdditionDescriptionColor, RParams.EType.Color, EventAdditionDescriptionFontColor);
			p.AddP(RParams.EID.RecordMarkLineWidth, RParams.EType.Int, RecordMarkLineWidth);
			p.AddP(RParams.EID.RecordMarkLineColor, RParams.EType.Color, RecordMarkLineColor);
			p.AddP(RParams.EID.ReminderMarkLineWidth, RParams.EType.Int, ReminderMarkLineWidth);
			p.AddP(RParams.EID.ReminderMarkLineColor, RParams.EType.Color, ReminderMarkLineColor);
			p.AddP(RParams.EID.ArchiveMarkLineWidth, RParams.EType.Int, ArchiveMarkLineWidth);
			p.AddP(RParams.EID.ArchiveMarkLineColor, RParams.EType.Color, ArchiveMarkLineColor);
			p.AddP(RParams.EID.bShowProgramsDuration, RParams.EType.Bool, bShowProgramsDuration);
		}

		public override void SetParameters(RParams p)
		{
			// IDs not listed are ignored; a value whose type does not match its ID throws
			// InvalidCastException from the cast.
			foreach (RParams.Parameter x in p.List)
			{
				object v = x.Value;
				switch (x.ID)
				{
					case RParams.EID.FolderFont: FolderFont = (Font)v; break;
					case RParams.EID.FolderColor: FolderFontColor = (Color)v; break;
					case RParams.EID.FolderBackColor: EventFolderBackgroundColor = (Color)v; break;
					case RParams.EID.ChannelFontColor: ChannelFontColor = (Color)v; break;
					case RParams.EID.ChannelFont: ChannelListFont = (Font)v; break;
					case RParams.EID.ChannelNumberFont: ChannelListNumbersFont = (Font)v; break;
					case RParams.EID.SpaceHeight: SpaceHeight = (int)v; break;
					case RParams.EID.BackColor: EventBackgroundColor = (Color)v; break;
					case RParams.EID.BorderColor: BorderColor = (Color)v; break;
					case RParams.EID.CurrentEventBackColor: CurrentItemBackground = (Color)v; break;
					case RParams.EID.CurrentEventInFocusBackColor: CurrentItemBackgroundInFocus = (Color)v; break;
					case RParams.EID.TimeFont: EventTimeFont = (Font)v; break;
					case RParams.EID.TimeColor: EventTimeFontColor = (Color)v; break;
					case RParams.EID.CaptionFont: EventCaptionFont = (Font)v; break;
					case RParams.EID.CaptionColor: EventCaptionFontColor = (Color)v; break;
					case RParams.EID.DesctiptionFont: EventDesctiptionFont = (Font)v; break;
					case RParams.EID.DescriptionColor: EventDesctiptionFontColor = (Color)v; break;
					case RParams.EID.AdditionDesctiptionFont: EventAdditionDesctiptionFont = (Font)v; break;
					case RParams.EID.AdditionDescriptionColor: EventAdditionDescriptionFontColor = (Color)v; break;
					case RParams.EID.RecordMarkLineWidth: RecordMarkLineWidth = (int)v; break;
					case RParams.EID.RecordMarkLineColor: RecordMarkLineColor = (Color)v; break;
					case RParams.EID.ReminderMarkLineWidth: ReminderMarkLineWidth = (int)v; break;
					case RParams.EID.ReminderMarkLineColor: ReminderMarkLineColor = (Color)v; break;
					case RParams.EID.ArchiveMarkLineWidth: ArchiveMarkLineWidth = (int)v; break;
					case RParams.EID.ArchiveMarkLineColor: ArchiveMarkLineColor = (Color)v; break;
					case RParams.EID.bShowProgramsDuration: bShowProgramsDuration = (bool)v; break;
				}
			}
			// A single repaint after all the values are applied.
			Invalidate();
		}
		#endregion

		#region mouse and keys
		/// <summary>
		/// At least 16 pixels plus 4 for padding; a font 13 pixels high gives 20.
		/// </summary>
		int ChannelRowHeight { get { return Math.Max(ChannelListFont.Height, 16) + 4; } }
		/// <summary>
		/// The height of the list area, not counting the description box when it is shown.
		/// </summary>
		int ListHeight { get { return ClientSize.Height - (m_External ? m_DescBox.Height : 0); } }

		int ChannelColumnWidth
		{
			get
			{
				if (!bAutoChannelListWidth) return Math.Min(150, ClientSize.Width / 3);
				int w = 60;
				foreach (var i in m_Items)
					w = Math.Max(w, TextRenderer.MeasureText(i.Channel != null ? i.Channel.OrigenalChannel.m_Caption : i.Folder ?? "", i.Channel != null ? ChannelListFont : FolderFont).Width);
				return Math.Min(w + 50, ClientSize.Width / 3);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Focus allows arrow keys and switches the highlight to the focused colour.
			Focus();
			if (e.X < ChannelColumnWidth)
			{
				// The row comes from the click's Y position; clicks on folder rows or below the
				// last row do nothing.
				int item = m_FirstItem + e.Y / ChannelRowHeight;
				if (item < m_Items.Count && m_Items[item].Channel != null)
				{
					EpgEvent cur = GetCurrentEpgEvent();
					Select(item, EventAt(m_Items[item].Channel, cur != null ? cur.UtcTime : DateTime.UtcNow));
				}
				return;
			}
			// Hit-tested against the rows of the last paint.
			foreach (var r in m_EvRects)
				if (r.Key.Contains(e.Location)) { Select(m_ChItem, r.Value); break; }
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			bool close = false;
			// A double click in the event column plays the selected event as Return would; the
			// close request is dropped.
			if (e.X >= ChannelColumnWidth && GetCurrentEpgEvent() != null) SendKey(Keys.Return, ref close);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// 120 per wheel notch, so smaller deltas give 0. Channels scroll 3 rows per notch and
			// events one; a delta of -240 moves the top channel row down by 6. m_FirstEv has no
			// upper limit here; rows past the end are simply not drawn.
			int steps = e.Delta / 120;
			if (e.X < ChannelColumnWidth)
				m_FirstItem = Math.Max(0, Math.Min(m_Items.Count - 1, m_FirstItem - steps * 3));
			else
				m_FirstEv = Math.Max(0, m_FirstEv - steps);
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				// Arrow keys are marked as input so OnKeyDown receives them instead of focus
				// moving to another control.
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			bool close = false;
			// Only the arrows are handled here; Return comes in through SendKey from outside.
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				SendKey(e.KeyCode, ref close);
				e.Handled = true;
			}
		}

		/// <summary>
		/// The selected row colour depends on focus.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
		#endregion

		#region painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int cw = ChannelColumnWidth, h = ListHeight, rh = ChannelRowHeight;
			// Only the list area is filled; the description box covers the rest.
			using (var b = new SolidBrush(EventBackgroundColor)) g.FillRectangle(b, 0, 0, ClientSize.Width, h);
			Color sel = Focused ? CurrentItemBackgroundInFocus : CurrentItemBackground;
			ImageList images = ChannelTypesImageList2 ?? ChannelTypesImageList;
			// Numbers are drawn only when the number mode includes the Number flag.
			bool numbers = EPGChannelListHelperParams != null && (EPGChannelListHelperParams.ChannelNumberMode & EChannelNumberMode.Number) != 0;
			for (int i = m_FirstItem, y = 0; i < m_Items.Count && y < h; i++, y += rh)
			{
				Item it = m_Items[i];
				var r = new Rectangle(0, y, cw, rh);
				if (it.Channel == null)
				{
					using (var b = new SolidBrush(EventFolderBackgroundColor)) g.FillRectangle(b, r);
					TextRenderer.DrawText(g, it.Folder, FolderFont, Rectangle.Inflate(r, -3, 0), FolderFontColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
					continue;
				}
				Channel ch = it.Channel.OrigenalChannel;
				if (i == m_ChItem)
					using (var b = new SolidBrush(sel)) g.FillRectangle(b, r);
				int x = 3;
				// The image is drawn only when the channel's index is within the list's range.
				if (images != null && (int)ch.GetImageIndex() >= 0 && (int)ch.GetImageIndex() < images.Images.Count)
				{
					images.Draw(g, x, y + (rh - images.ImageSize.Height) / 2, (int)ch.GetImageIndex());
					x += images.ImageSize.Width + 2;
				}
				if (numbers)
				{
					string n = ch.m_ChannelNumber.ToString();
					TextRenderer.DrawText(g, n, ChannelListNumbersFont, new Rectangle(x, y, cw - x, rh), ChannelFontColor, TextFormatFlags.VerticalCenter);
					// The caption starts after the number.
					x += TextRenderer.MeasureText(n, ChannelListNumbersFont).Width;
				}
				TextRenderer.DrawText(g, ch.m_Caption, ChannelListFont, new Rectangle(x, y, cw - x, rh), ChannelFontColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			}
			using (var p = new Pen(BorderColor)) g.DrawLine(p, cw, 0, cw, h);
			// The event column starts one pixel right of the border.
			DrawEvents(g, new Rectangle(cw + 1, 0, ClientSize.Width - cw - 1, h), sel);
		}

		void DrawEvents(Graphics g, Rectangle area, Color sel)
		{
			// Cleared first so the rectangles always match this paint, even when there is no
			// channel.
			m_EvRects.Clear();
			EpgChannel ec = GetCurrentEpgChannel();
			if (ec == null) return;
			Channel ch = ec.OrigenalChannel;
			const TextFormatFlags wrap = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
			// The time column is as wide as "00:00 " plus 6 pixels.
			int tw = TextRenderer.MeasureText("00:00 ", EventTimeFont).Width + 6;
			int textW = Math.Max(10, area.Width - tw - 6);
			int y = area.Top;
			lock (ec)
			{
				var evs = ec.Events;
				// The day of the event above the top row, so no header is drawn when the top row
				// continues that day; from event 0 the first row always gets a header.
				DateTime lastDay = m_FirstEv > 0 && m_FirstEv - 1 < evs.Count ? evs[m_FirstEv - 1].UtcTime.ToLocalTime().Date : DateTime.MinValue;
				for (int i = m_FirstEv; i < evs.Count && y < area.Bottom; i++)
				{
					EpgEvent ev = evs[i];
					DateTime local = ev.UtcTime.ToLocalTime();
					// A header row comes before the first event of each local day.
					if (local.Date != lastDay)
					{
						lastDay = local.Date;
						var hr = new Rectangle(area.Left, y, area.Width, FolderFont.Height + 4);
						using (var b = new SolidBrush(EventFolderBackgroundColor)) g.FillRectangle(b, hr);
						TextRenderer.DrawText(g, local.ToLongDateString(), FolderFont, Rectangle.Inflate(hr, -3, 0), FolderFontColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
						y = hr.Bottom;
					}
					EpgEventText t = ev.GetDefaultEpgText(m_DefaultLanguageID);
					string caption = t.Caption ?? "";
					// Adds the length in whole minutes, for example " (90)"; events shorter than a
					// minute get none.
					if (bShowProgramsDuration && ev.Duration.TotalMinutes >= 1)
						caption += " (" + (int)ev.Duration.TotalMinutes + ")";
					// Height 0 in the proposed size lets the wrapped text grow as tall as it
					// needs.
					int capH = TextRenderer.MeasureText(g, caption, EventCaptionFont, new Size(textW, 0), wrap).Height;
					string desc = m_External ? "" : t.Description ?? "";
					int descH = desc.Length == 0 ? 0 : TextRenderer.MeasureText(g, desc, EventDesctiptionFont, new Size(textW, 0), wrap).Height;
					// Row height is the larger of the caption and time heights, plus the
					// description, SpaceHeight and 2 pixels.
					var r = new Rectangle(area.Left, y, area.Width, Math.Max(capH, EventTimeFont.Height) + descH + SpaceHeight + 2);
					if (i == m_Ev)
						using (var b = new SolidBrush(sel)) g.FillRectangle(b, r);
					TextRenderer.DrawText(g, local.ToShortTimeString(), EventTimeFont, new Point(r.Left + 4, y + 1), EventTimeFontColor);
					TextRenderer.DrawText(g, caption, EventCaptionFont, new Rectangle(r.Left + tw, y + 1, textW, capH), EventCaptionFontColor, wrap);
					if (descH > 0)
						TextRenderer.DrawText(g, desc, EventDesctiptionFont, new Rectangle(r.Left + tw, y + 1 + capH, textW, descH), ev.IsGeneratedForArchive ? EventAdditionDescriptionFontColor : EventDesctiptionFontColor, wrap);
					DrawMarks(g, ch, ev, r);
					using (var p = new Pen(BorderColor)) g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
					// Saved for mouse hit-testing and Select's scroll step.
					m_EvRects.Add(new KeyValuePair<Rectangle, int>(r, i));
					y = r.Bottom;
				}
			}
		}

		/// <summary>A bar on the left for a recording or reminder, a line under an event in the archive.</summary>
		void DrawMarks(Graphics g, Channel ch, EpgEvent ev, Rectangle r)
		{
			foreach (var s in m_Scheduler)
			{
				// Only intervals that overlap the event are used; Command intervals are skipped,
				// and any type other than Record gets the reminder style.
				if (s.UtcStart >= ev.UtcEndTime || s.UtcEnd <= ev.UtcTime || s.Type == ESchedulerEventTypes.Command) continue;
				bool rec = s.Type == ESchedulerEventTypes.Record;
				int w = rec ? RecordMarkLineWidth : ReminderMarkLineWidth;
				using (var b = new SolidBrush(rec ? RecordMarkLineColor : ReminderMarkLineColor)) g.FillRectangle(b, r.Left, r.Top, Math.Max(1, w), r.Height);
				// Only the first matching interval draws a bar.
				break;
			}
			// The archive line is drawn along the row's bottom edge, above its border.
			if (SchedulerEvents.IsInArchive(ch, ev))
				using (var p = new Pen(ArchiveMarkLineColor, ArchiveMarkLineWidth))
					g.DrawLine(p, r.Left, r.Bottom - ArchiveMarkLineWidth, r.Right, r.Bottom - ArchiveMarkLineWidth);
		}
		#endregion
	}
}
