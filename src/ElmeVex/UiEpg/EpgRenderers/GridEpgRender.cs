/*
 * Hosts a grid-style programme guide in a user control: a GridEpgRenderPanel fills the area above
 * a bottom splitter and a bottom description panel that holds a read-only text box. Navigation,
 * search, zoom, arrow keys and current channel or event queries are passed to the grid panel. This
 * class owns the description area: on a selection or language change it builds the event text
 * under a lock on EpgStorage and shows it, and it can grow the panel to fit. Skin values go both
 * ways through GetParameters and SetParameters. The description height and auto-size flag persist
 * in one INI section.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using IxroTor;
using IxroTor.Tools;
using BaseTypes;
using System.Collections.Generic;
using CPC.Engines;
using CPC;
using EPG.Data;
using Tools;

namespace ElmeVex.UiEpg.EpgRenderers
{
	public class GridEpgRender : BaseEpgRender
	{
		/// <summary>
		/// Section name for both INI keys written by GetSettingsForSave and read by
		/// SetSettingForLoad; changing it orphans saved values.
		/// </summary>
		private const string KeyName = "Grid";

		#region skin region

		#region properties

		/// <summary>
		/// Each property in this region keeps no state of its own and reads or writes the matching
		/// member of GridPanel. Using one before InitializeComponent has created GridPanel throws a
		/// NullReferenceException.
		/// </summary>
		public bool bDoubleBufferRenderingMode
		{
			get { return GridPanel.m_bDoubleBufferRenderingMode; }
			set { GridPanel.m_bDoubleBufferRenderingMode = value; }
		}

		public Color TelecastContentBackColor
		{
			get { return GridPanel.TelecastContentBackColor; }
			set { GridPanel.TelecastContentBackColor = value; }
		}

		public Color TelecastContentTextColor
		{
			get { return GridPanel.TelecastContentTextColor; }
			set { GridPanel.TelecastContentTextColor = value; }
		}

		public Font TelecastFont
		{
			get { return GridPanel.TelecastFont; }
			set { GridPanel.TelecastFont = value; }
		}

		public Color TelecastBackColor
		{
			get { return GridPanel.TelecastBackColor; }
			set { GridPanel.TelecastBackColor = value; }
		}

		public Color TelecastForegroundColor
		{
			get { return GridPanel.TelecastForegroundColor; }
			set { GridPanel.TelecastForegroundColor = value; }
		}

		public Color TelecastActiveBackColor
		{
			get { return GridPanel.TelecastActiveBackColor; }
			set { GridPanel.TelecastActiveBackColor = value; }
		}

		public Color TelecastActiveForegroundColor
		{
			get { return GridPanel.TelecastActiveForegroundColor; }
			set { GridPanel.TelecastActiveForegroundColor = value; }
		}

		public Color TelecastRecordBackColor
		{
			get { return GridPanel.TelecastRecordBackColor; }
			set { GridPanel.TelecastRecordBackColor = value; }
		}

		public Color TelecastRecordForegroundColor
		{
			get { return GridPanel.TelecastRecordForegroundColor; }
			set { GridPanel.TelecastRecordForegroundColor = value; }
		}

		public Color TelecastActiveRecordBackColor
		{
			get { return GridPanel.TelecastActiveRecordBackColor; }
			set { GridPanel.TelecastActiveRecordBackColor = value; }
		}

		public Color TelecastActiveRecordForegroundColor
		{
			get { return GridPanel.TelecastActiveRecordForegroundColor; }
			set { GridPanel.TelecastActiveRecordForegroundColor = value; }
		}

		public Color TelecastReminderBackColor
		{
			get { return GridPanel.TelecastReminderBackColor; }
			set { GridPanel.TelecastReminderBackColor = value; }
		}

		public Color TelecastReminderForegroundColor
		{
			get { return GridPanel.TelecastReminderForegroundColor; }
			set { GridPanel.TelecastReminderForegroundColor = value; }
		}

		public Color TelecastActiveReminderBackColor
		{
			get { return GridPanel.TelecastActiveReminderBackColor; }
			set { GridPanel.TelecastActiveReminderBackColor = value; }
		}

		public Color TelecastActiveReminderForegroundColor
		{
			get { return GridPanel.TelecastActiveReminderForegroundColor; }
			set { GridPanel.TelecastActiveReminderForegroundColor = value; }
		}

		public Color TelecastSelectedBackColor
		{
			get { return GridPanel.TelecastSelectedBackColor; }
			set { GridPanel.TelecastSelectedBackColor = value; }
		}

		public Color TelecastSelectedForegroundColor
		{
			get { return GridPanel.TelecastSelectedForegroundColor; }
			set { GridPanel.TelecastSelectedForegroundColor = value; }
		}

		public Color TelecastSelectedRecordBackColor
		{
			get { return GridPanel.TelecastSelectedRecordBackColor; }
			set { GridPanel.TelecastSelectedRecordBackColor = value; }
		}

		public Color TelecastSelectedRecordForegroundColor
		{
			get { return GridPanel.TelecastSelectedRecordForegroundColor; }
			set { GridPanel.TelecastSelectedRecordForegroundColor = value; }
		}

		public Color TelecastSelectedReminderBackColor
		{
			get { return GridPanel.TelecastSelectedReminderBackColor; }
			set { GridPanel.TelecastSelectedReminderBackColor = value; }
		}

		public Color TelecastSelectedReminderForegroundColor
		{
			get { return GridPanel.TelecastSelectedReminderForegroundColor; }
			set { GridPanel.TelecastSelectedReminderForegroundColor = value; }
		}

		public Color TelecastSpaceColor
		{
			get { return GridPanel.TelecastSpaceColor; }
			set { GridPanel.TelecastSpaceColor = value; }
		}

		public Color TelecastLineColor
		{
			get { return GridPanel.TelecastLineColor; }
			set { GridPanel.TelecastLineColor = value; }
		}

		public int TimeScaleHeight
		{
			get { return GridPanel.TimeScaleHeight; }
			set { GridPanel.TimeScaleHeight = value; }
		}

		/// <summary>
		/// Forwarded to the panel as is; GetParameters and SetParameters do not carry this value,
		/// so only a direct assignment changes it.
		/// </summary>
		public int TimeScaleScale2
		{
			get { return GridPanel.TimeScaleScale2; }
			set { GridPanel.TimeScaleScale2 = value; }
		}

		public Font TimeScaleFont
		{
			get { return GridPanel.TimeScaleFont; }
			set { GridPanel.TimeScaleFont = value; }
		}

		public Font TimeScaleDateFont
		{
			get { return GridPanel.TimeScaleDateFont; }
			set { GridPanel.TimeScaleDateFont = value; }
		}

		public Color TimeScaleBackColor
		{
			get { return GridPanel.TimeScaleBackColor; }
			set { GridPanel.TimeScaleBackColor = value; }
		}

		public Color TimeScaleForegroundColor
		{
			get { return GridPanel.TimeScaleForegroundColor; }
			set { GridPanel.TimeScaleForegroundColor = value; }
		}

		public Color TimeScaleLineColor
		{
			get { return GridPanel.TimeScaleLineColor; }
			set { GridPanel.TimeScaleLineColor = value; }
		}

		public Color TimeScaleCurTimeLineColor
		{
			get { return GridPanel.TimeScaleCurTimeLineColor; }
			set { GridPanel.TimeScaleCurTimeLineColor = value; }
		}

		/// <summary>
		/// Init overwrites this with a scaled 150, so a value set earlier is lost when Init runs.
		/// </summary>
		public int ChNamesWidth
		{
			get { return GridPanel.ChNamesWidth; }
			set { GridPanel.ChNamesWidth = value; }
		}

		public Font ChNamesFont
		{
			get { return GridPanel.ChNamesFont; }
			set { GridPanel.ChNamesFont = value; }
		}

		public Color ChNamesBackColor
		{
			get { return GridPanel.ChNamesBackColor; }
			set { GridPanel.ChNamesBackColor = value; }
		}

		public Color ChNamesForegroundColor
		{
			get { return GridPanel.ChNamesForegroundColor; }
			set { GridPanel.ChNamesForegroundColor = value; }
		}

		public Color ChNamesCurrentBackColor
		{
			get { return GridPanel.ChNamesCurrentBackColor; }
			set { GridPanel.ChNamesCurrentBackColor = value; }
		}

		public Color ChNamesCurrentForegroundColor
		{
			get { return GridPanel.ChNamesCurrentForegroundColor; }
			set { GridPanel.ChNamesCurrentForegroundColor = value; }
		}
		#endregion

		/// <summary>
		/// Bottom-docked container for DescriptionTextBox; its Height is the value saved to and
		/// loaded from the INI section.
		/// </summary>
		public SkinPanel DescriptionPanel;
		public SkinTextBox DescriptionTextBox;
		/// <summary>
		/// Lets the user resize the description panel; moving it turns off automatic growth.
		/// </summary>
		private SkinSpliter descriptionSplitter;
		private delegate void ProcessChannelChangeDelegate();
		#endregion

		/// <summary>
		/// Created in InitializeComponent and docked to fill, so it takes whatever space the
		/// splitter and description panel leave.
		/// </summary>
		public GridEpgRenderPanel GridPanel;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent must come first, because each line after it, and every forwarding
		/// property, dereferences controls it creates.
		/// </summary>
		public GridEpgRender()
		{
			InitializeComponent();

			SelectionChanged += new SelectionChangedEvent(SelectionChangedProc);

			this.SizeChanged += new EventHandler(GridEpgRender_SizeChanged);
			// Called once by hand so the description panel's size cap exists before the first real
			// resize; the handler ignores its arguments, so nulls are fine.
			this.GridEpgRender_SizeChanged(null, null);
			descriptionSplitter.SplitterMoved += new SplitterEventHandler(DescriptionSplitter_SplitterMoved);
		}


		/// <summary>
		/// A manual resize means the user chose a height, so DescriptionTextBox_TextChanged stops
		/// enlarging the panel from then on.
		/// </summary>
		private void DescriptionSplitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			DescriptionAutoSize = false;
		}

		/// <summary>
		/// Caps the description panel at half the control's client height; the width cap of twice
		/// the client width leaves the docked width unlimited. For the designer size 397 x 353 the
		/// cap is 794 x 176, which also bounds the growth done in DescriptionTextBox_TextChanged.
		/// </summary>
		private void GridEpgRender_SizeChanged(object sender, EventArgs e)
		{

			DescriptionPanel.MaximumSize = new Size(ClientRectangle.Width * 2, ClientRectangle.Height / 2);
		}

		public override ERender GetRenderType()
		{
			return ERender.Grid;
		}

		/// <summary>
		/// base.Init runs before the panel is set up, so the panel's Init receives this renderer in
		/// its initialized state.
		/// </summary>
		public override void Init(EPGChannelListHelperParams p)
		{
			base.Init(p);
			// Scales the designer's 150-pixel channel-name column by the UI factor; a factor of
			// 1.5 gives 225.
			GridPanel.ChNamesWidth = UiScale.Round(150 * UiScale.NoSkinKoof);
			GridPanel.Init(this, p);
			GridPanel.ContextMenuStrip = EventContextMenu;
		}	   

		protected override void DestroyAllGdiResources()
		{
			GridPanel.DestroyAllGdiResources();			
		}

		/// <summary>
		/// Saves the description height and auto-size flag; SetSettingForLoad reads the same two
		/// keys back.
		/// </summary>
		public override void GetSettingsForSave(NetIniFile ini)
		{
			ini.WriteInt(KeyName, "DescriptionPanel.Height", DescriptionPanel.Height);
			ini.WriteBool(KeyName, "DescriptionPanel.AutoSize", DescriptionAutoSize);
		}

		public override void SetSettingForLoad(NetIniFile ini)
		{
			// With no saved value, auto-size defaults to on and the height stays at its current
			// value.
			DescriptionAutoSize = ini.ReadBool(KeyName, "DescriptionPanel.AutoSize", true);
			int h = ini.ReadInt(KeyName, "DescriptionPanel.Height", DescriptionPanel.Height);
			// A zero or negative saved height would hide the panel, so it is replaced by 10.
			if (h < 1) h = 10;
			DescriptionPanel.Height = h;
		}
	
		#region IEpgRender Members

		public override void Goto(ChannelID id, DateTime time)
		{
			GridPanel.Goto(id, time);
		}
	
		/// <summary>
		/// When bNext is true, the search passes the current channel and the current event's start
		/// time to GridPanel.Find; otherwise it passes null and DateTime.MinValue. A hit moves the
		/// grid to the found channel and time and returns true; no hit leaves the view unchanged
		/// and returns false.
		/// </summary>
		public override bool FindText(string text, bool IgnoreCase, bool bNext)
		{
			ChannelID chId;
			DateTime time;
			EpgEvent curEv = bNext ? GetCurrentEpgEvent() : null;
			EpgChannel curCh = bNext ? GetCurrentEpgChannel() : null;

			if (GridPanel.Find(text, IgnoreCase, curCh, curEv == null ? 
				DateTime.MinValue : curEv.UtcTimeAsDT, out chId, out time, 
				m_DefaultLanguageID))
			{
				Goto(chId, time);
				return true;
			}

			return false;
		}

		public override void SetDefaultLanguageID(LanguageID id)
        {
			// The base call runs first so m_DefaultLanguageID is updated before the panel
			// refreshes and the description text is rebuilt in the new language.
			base.SetDefaultLanguageID(id);
			GridPanel.RefreshAfterLanguageChanged(id);
			
			LanguageID lid = new LanguageID();
			string ss = "";

			// Reading the current event and its text holds the EpgStorage lock so the guide data
			// cannot change during the read; with no current event the text box is cleared.
			lock (EpgStorage)
			{
				EpgEvent ev = GetCurrentEpgEvent();
				if( ev != null )
				{
					ss = GetNotNullEventText(ev, false);
				}
			}

			SetDescriptionTextBoxText(ss, MyStrings.IsRTLPresent(ss, lid));
		}

		/// <summary>
		/// Sets the text and the reading direction together, so a right-to-left description never
		/// shows in the previous direction.
		/// </summary>
		private void SetDescriptionTextBoxText(string s, bool rtl)
        {
			DescriptionTextBox.Text = s;
			DescriptionTextBox.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
		}

		public override void SetZoom(int percent)
        {
			GridPanel.SetZoom(percent);
		}

		public override EpgChannel GetCurrentEpgChannel()
		{
			return GridPanel.GetCurrentEpgChannel();
		}

		public override EpgEvent GetCurrentEpgEvent()
		{
			return GridPanel.GetCurrentEpgEvent();
		}

		public override void UpdateChannelList(EPGChannelListHelperParams p)
		{
			base.UpdateChannelList(p);
			GridPanel.UpdateChannelList(p);
		}

		/// <summary>
		/// Return always ends with request_close set to true, and the arrow keys move the selection
		/// in the grid. Every other key is ignored and leaves request_close false.
		/// </summary>
		public override void SendKey(Keys keyData, ref bool request_close)
		{
			request_close = false;

			switch(keyData)
			{
				case( Keys.Return ):
					request_close = true;
					if( GetCurrentEpgChannel() != null )
					{
						DateTime dt = DateTime.MinValue;
						EpgEvent ev = GetCurrentEpgEvent();
						// Only an event that SchedulerEvents reports as archived supplies a start
						// time; otherwise dt stays DateTime.MinValue.
						if (ev != null && SchedulerEvents.IsInArchive(GetCurrentEpgChannel().OrigenalChannel, ev))
                        {
							dt = ev.UtcTimeAsDT;
						}

						// If nothing is archived and the selected channel is already the one
						// playing, the method exits without a channel switch.
						if (dt == DateTime.MinValue)
						{
							Channel cur_ch = CurrentChannelStore.UI_GetCurrent_Channel();
							if (cur_ch != null && cur_ch.m_ID.CompareIDes(GetCurrentEpgChannel().OrigenalChannel.m_ID) == 0)
							{
								request_close = true;
								break;
							}
						}						

						// Switches playback to CurrentChannelID at dt; dt is either an archived
						// event's start time or DateTime.MinValue.
						SchedulerEvents.IEpgRenderBackAPI_SetCurrentChannel(CurrentChannelID, dt);						
					}
					request_close = true;
				break;

				case( Keys.Up ):
				case( Keys.Left ):
				case( Keys.Right ):
				case( Keys.Down ):
					GridPanel.OnArrowKey(keyData);
				break;
			}
		}

		public override List<EpgChannel> GetEpgChannelList()
		{
			return GridPanel.GetEpgChannelList();
		}

		#endregion

		/// <summary>
		/// Reports each skin value under its RParams ID; SetParameters handles the same IDs, so the
		/// two lists should change together. The description colors come from the description
		/// controls, not from GridPanel. The time-scale height is reported as the panel holds it,
		/// after SetParameters has scaled it.
		/// </summary>
		public override void GetParameters(RParams p)
		{
			p.AddP(RParams.EID.Grid_ContentBackColor, RParams.EType.Color, GridPanel.TelecastContentBackColor);
			p.AddP(RParams.EID.Grid_ContentTextColor, RParams.EType.Color, GridPanel.TelecastContentTextColor);
			p.AddP(RParams.EID.Grid_Font, RParams.EType.Font, GridPanel.TelecastFont);
			p.AddP(RParams.EID.Grid_BackColor, RParams.EType.Color, GridPanel.TelecastBackColor);
			p.AddP(RParams.EID.Grid_ForegroundColor, RParams.EType.Color, GridPanel.TelecastForegroundColor);
			p.AddP(RParams.EID.Grid_ActiveBackColor, RParams.EType.Color, GridPanel.TelecastActiveBackColor);
			p.AddP(RParams.EID.Grid_ActiveForegroundColor, RParams.EType.Color, GridPanel.TelecastActiveForegroundColor);
			p.AddP(RParams.EID.Grid_RecordBackColor, RParams.EType.Color, GridPanel.TelecastRecordBackColor);
			p.AddP(RParams.EID.Grid_RecordForegroundColor, RParams.EType.Color, GridPanel.TelecastRecordForegroundColor);
			p.AddP(RParams.EID.Grid_ActiveRecordBackColor, RParams.EType.Color, GridPanel.TelecastActiveRecordBackColor);
			p.AddP(RParams.EID.Grid_ActiveRecordForegroundColor, RParams.EType.Color, GridPanel.TelecastActiveRecordForegroundColor);
			p.AddP(RParams.EID.Grid_ReminderBackColor, RParams.EType.Color, GridPanel.TelecastReminderBackColor);
			p.AddP(RParams.EID.Grid_ReminderForegroundColor, RParams.EType.Color, GridPanel.TelecastReminderForegroundColor);
			p.AddP(RParams.EID.Grid_ActiveReminderBackColor, RParams.EType.Color, GridPanel.TelecastActiveReminderBackColor);
			p.AddP(RParams.EID.Grid_ActiveReminderForegroundColor, RParams.EType.Color, GridPanel.TelecastActiveReminderForegroundColor);
			p.AddP(RParams.EID.Grid_SelectedBackColor, RParams.EType.Color, GridPanel.TelecastSelectedBackColor);
			p.AddP(RParams.EID.Grid_SelectedForegroundColor, RParams.EType.Color, GridPanel.TelecastSelectedForegroundColor);
			p.AddP(RParams.EID.Grid_SelectedRecordBackColor, RParams.EType.Color, GridPanel.TelecastSelectedRecordBackColor);
			p.AddP(RParams.EID.Grid_SelectedRecordForegroundColor, RParams.EType.Color, GridPanel.TelecastSelectedRecordForegroundColor);
			p.AddP(RParams.EID.Grid_SelectedReminderBackColor, RParams.EType.Color, GridPanel.TelecastSelectedReminderBackColor);
			p.AddP(RParams.EID.Grid_SelectedReminderForegroundColor, RParams.EType.Color, GridPanel.TelecastSelectedReminderForegroundColor);
			p.AddP(RParams.EID.Grid_SpaceColor, RParams.EType.Color, GridPanel.TelecastSpaceColor);
			p.AddP(RParams.EID.Grid_LineColor, RParams.EType.Color, GridPanel.TelecastLineColor);
			p.AddP(RParams.EID.ArchiveMarkLineWidth, RParams.EType.Int, GridPanel.ArchiveMarkLineWidth);
			p.AddP(RParams.EID.ArchiveMarkLineColor, RParams.EType.Color, GridPanel.ArchiveMarkLineColor);
			p.AddP(RParams.EID.Grid_DescriptionBackColor, RParams.EType.Color, this.DescriptionPanel.BackColor);
			p.AddP(RParams.EID.Grid_DescriptionTextColor, RParams.EType.Color, this.DescriptionTextBox.ForeColor);
			p.AddP(RParams.EID.Grid_TimeScaleHeight, RParams.EType.Int, GridPanel.TimeScaleHeight);
			p.AddP(RParams.EID.Grid_TimeScaleFont, RParams.EType.Font, GridPanel.TimeScaleFont);
			p.AddP(RParams.EID.Grid_TimeScaleDateFont, RParams.EType.Font, GridPanel.TimeScaleDateFont);
			p.AddP(RParams.EID.Grid_TimeScaleBackColor, RParams.EType.Color, GridPanel.TimeScaleBackColor);
			p.AddP(RParams.EID.Grid_TimeScaleForegroundColor, RParams.EType.Color, GridPanel.TimeScaleForegroundColor);
			p.AddP(RParams.EID.Grid_TimeScaleLineColor, RParams.EType.Color, GridPanel.TimeScaleLineColor);
			p.AddP(RParams.EID.Grid_TimeScaleCurTimeLineColor, RParams.EType.Color, GridPanel.TimeScaleCurTimeLineColor);
			p.AddP(RParams.EID.Grid_ChNamesFont, RParams.EType.Font, GridPanel.ChNamesFont);
			p.AddP(RParams.EID.Grid_ChNamesBackColor, RParams.EType.Color, GridPanel.ChNamesBackColor);
			p.AddP(RParams.EID.Grid_ChNamesForegroundColor, RParams.EType.Color, GridPanel.ChNamesForegroundColor);
			p.AddP(RParams.EID.Grid_ChNamesCurrentBackColor, RParams.EType.Color, GridPanel.ChNamesCurrentBackColor);
			p.AddP(RParams.EID.Grid_ChNamesCurrentForegroundColor, RParams.EType.Color, GridPanel.ChNamesCurrentForegroundColor);
		}

		public override void SetParameters(RParams parameters)
		{
			// Layout is suspended so that applying many values in a row lays the control out once,
			// at ResumeLayout.
			this.SuspendLayout();

			// Records whether a line color arrived, so the dark-theme fallback after the loop
			// applies only when none did.
			bool bLineColor = false;

			foreach( RParams.Parameter p in parameters.List )
			{
				// Each parameter is applied in its own try block. A value of the wrong type fails
				// its cast and is skipped, and the remaining parameters are still applied.
				try
				{
					switch(p.ID)
					{
						case RParams.EID.Grid_ContentBackColor:
							GridPanel.TelecastContentBackColor = (Color)p.Value;
						break;

						case RParams.EID.Grid_ContentTextColor:
							GridPanel.TelecastContentTextColor = (Color)p.Value;
						break;
	
						case RParams.EID.Grid_Font:
							GridPanel.TelecastFont = (Font)p.Value;
							break;					

						case RParams.EID.Grid_BackColor:
							GridPanel.TelecastBackColor = (Color)p.Value;
							break;
					
						case RParams.EID.Grid_ForegroundColor:
							GridPanel.TelecastForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveBackColor:
							GridPanel.TelecastActiveBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveForegroundColor:
							GridPanel.TelecastActiveForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_RecordBackColor:
							GridPanel.TelecastRecordBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_RecordForegroundColor:
							GridPanel.TelecastRecordForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveRecordBackColor:
							GridPanel.TelecastActiveRecordBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveRecordForegroundColor:
							GridPanel.TelecastActiveRecordForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ReminderBackColor:
							GridPanel.TelecastReminderBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ReminderForegroundColor:
							GridPanel.TelecastReminderForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveReminderBackColor:
							GridPanel.TelecastActiveReminderBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ActiveReminderForegroundColor:
							GridPanel.TelecastActiveReminderForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedBackColor:
							GridPanel.TelecastSelectedBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedForegroundColor:
							GridPanel.TelecastSelectedForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedRecordBackColor:
							GridPanel.TelecastSelectedRecordBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedRecordForegroundColor:
							GridPanel.TelecastSelectedRecordForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedReminderBackColor:
							GridPanel.TelecastSelectedReminderBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_SelectedReminderForegroundColor:
							GridPanel.TelecastSelectedReminderForegroundColor = (Color)p.Value;
							break;

						// The space color also becomes the panel's BackColor, so areas outside the
						// grid cells match the gaps between them.
						case RParams.EID.Grid_SpaceColor:
							GridPanel.TelecastSpaceColor = (Color)p.Value;
							GridPanel.BackColor = (Color)p.Value;
						break;

						case RParams.EID.Grid_LineColor:
							GridPanel.TelecastLineColor = (Color)p.Value;
							bLineColor = true;
							// With the dark theme the description border is dropped and the
							// splitter takes the line color. With a light theme the single border
							// is kept and the splitter color is left as is.
							if (IxroTor.NotMainBaseForm.IsDarkThemeActive)
							{
								this.DescriptionPanel.BorderStyle = BorderStyle.None;
								descriptionSplitter.BackColor = (Color)p.Value;
							}
							else
							{
								this.DescriptionPanel.BorderStyle = BorderStyle.FixedSingle;
							}
							break;

						case RParams.EID.ArchiveMarkLineWidth:
							GridPanel.ArchiveMarkLineWidth = (int)p.Value;
							break;

						case RParams.EID.ArchiveMarkLineColor:
							GridPanel.ArchiveMarkLineColor = (Color)p.Value;
							break;

						// One color is applied to the panel, the text box and the splitter. If a
						// line color comes later in the list under the dark theme, it overwrites
						// the splitter color, so list order decides the splitter color.
						case RParams.EID.Grid_DescriptionBackColor:
							Color c = (Color)p.Value;
							this.DescriptionPanel.BackColor = c;
							DescriptionTextBox.BackColor = c;
							descriptionSplitter.BackColor = c;
							break;

						case RParams.EID.Grid_DescriptionTextColor:
							this.DescriptionTextBox.ForeColor = (Color)p.Value;
							break;

						// The skin height is multiplied by the UI factor and truncated by the
						// cast: 40 with a factor of 1.5 gives 60, and 25 with 1.25 gives 31.
						case RParams.EID.Grid_TimeScaleHeight:
							GridPanel.TimeScaleHeight = (int)((int)p.Value * UiScale.NoSkinKoof);
							break;

						case RParams.EID.Grid_TimeScaleFont:
							GridPanel.TimeScaleFont = (Font)p.Value;
							break;
	
						case RParams.EID.Grid_TimeScaleDateFont:
							GridPanel.TimeScaleDateFont = (Font)p.Value;
							break;

						case RParams.EID.Grid_TimeScaleBackColor:
							GridPanel.TimeScaleBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_TimeScaleForegroundColor:
							GridPanel.TimeScaleForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_TimeScaleLineColor:
							GridPanel.TimeScaleLineColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_TimeScaleCurTimeLineColor:
							GridPanel.TimeScaleCurTimeLineColor = (Color)p.Value;
							break;
				
						case RParams.EID.Grid_ChNamesFont:
							GridPanel.ChNamesFont = (Font)p.Value;
							break;

						case RParams.EID.Grid_ChNamesBackColor:
							GridPanel.ChNamesBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ChNamesForegroundColor:
							GridPanel.ChNamesForegroundColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ChNamesCurrentBackColor:
							GridPanel.ChNamesCurrentBackColor = (Color)p.Value;
							break;

						case RParams.EID.Grid_ChNamesCurrentForegroundColor:
							GridPanel.ChNamesCurrentForegroundColor = (Color)p.Value;
							break;
					}				
				}
				catch
				{


				}
			}
			// Under the dark theme with no line color supplied, the description border is still
			// removed and the splitter is given a fixed color.
			if (!bLineColor && IxroTor.NotMainBaseForm.IsDarkThemeActive)
			{
				DescriptionPanel.BorderStyle = BorderStyle.None;
				descriptionSplitter.BackColor = Color.FromArgb(61, 61, 61);
			}
			this.ResumeLayout();
		}


		
		/// <summary>
		/// Channel changes in the storage are handled entirely by the grid panel.
		/// </summary>
		protected override void OnChannelChangedEvent( EpgDataStorage storage, EpgDataChangedEventArgs args )
		{
			GridPanel.ProcessChannelChange();
		}

		/// <summary>New guide data may bring a channel that had none, so the rows are rebuilt; nothing is queued.</summary>
		protected override void OnUpdateEpgEvent( EpgDataStorage storage, EpgDataChangedEventArgs e )
		{
			// BeginInvoke needs a window handle, so the update is skipped until one exists.
			// Otherwise the rebuild is posted to the UI thread and runs there later, not on the
			// calling thread.
			if( IsHandleCreated )
				BeginInvoke( (MethodInvoker)delegate { UpdateChannelList( EPGChannelListHelperParams ); } );
		}

		/// <summary>
		/// Scheduler list changes go to the grid panel.
		/// </summary>
		protected override void OnSchedulerListChanged( object sender, EventArgs e)
		{
			GridPanel.OnSchedulerListChanged(sender, e);
		}

		/// <summary>
		/// A null event yields empty text from GetNotNullEventText, which clears the description
		/// box.
		/// </summary>
		private void SelectionChangedProc(BaseEpgRender render, EpgEvent ev)
		{
			LanguageID lid = new LanguageID();
			string ss = GetNotNullEventText(ev, false);
			SetDescriptionTextBoxText(ss, MyStrings.IsRTLPresent(ss, lid));
		}

		/// <summary>
		/// Grows the description panel, never shrinks it, and only while auto-size is on and the
		/// text has more than 10 characters. The text is measured wrapped to the box width, and the
		/// panel grows by the overflow plus one pixel: a measured height of 60 in a box 37 pixels
		/// high adds 24. The size cap from GridEpgRender_SizeChanged limits the result.
		/// </summary>
		private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
		{
			if (DescriptionAutoSize && DescriptionTextBox.Text.Length > 10)
			{
				using (Graphics g = CreateGraphics())
				{
					SizeF size = g.MeasureString(DescriptionTextBox.Text, DescriptionTextBox.Font, DescriptionTextBox.ClientSize.Width);

					if (size.Height > DescriptionTextBox.ClientSize.Height)
					{
						DescriptionPanel.Height += (int)size.Height - DescriptionTextBox.ClientSize.Height + 1;
					}
				}
			}
		}

		/// <summary>
		/// Joins the title line and the body. If either is empty, the title is dropped and only the
		/// body is returned, so an event with a caption but no body text shows nothing. Nulls are
		/// returned as "".
		/// </summary>
		private string GetNotNullEventText(EpgEvent ev, bool forHint)
        {
			string tt;
			string ss = GetEventText(ev, out tt, forHint);

			if (ss == null)
				ss = "";

			if (tt == null)
				tt = "";

			if (ss != "" && tt != "")
				ss = tt + "\r\n" + ss;

			return ss;
		}

		/// <summary>
		/// Returns null with a null title when tData is null. Otherwise the title is the UTC start
		/// and end times plus the caption in the default language. The body holds a parental value
		/// as "N+", an encrypted marker, the description and the content type. The parts are joined
		/// by ", " and CRLFs.
		/// </summary>
		public string GetEventText(EpgEvent tData, out string title, bool forHint)
		{
			title = null;
			string ss = null;

			lock(EpgStorage)
			{
				if(tData != null)
				{
					EpgEventText Descr = tData.GetDefaultEpgText(m_DefaultLanguageID);
					// Gives, for example, start time + " - " + end time + three spaces + caption.
					title = TimeFormat.ShortTimeStringUtc(tData.UtcTimeAsDT) +" - "+
						TimeFormat.ShortTimeStringUtc(tData.UtcEndTimeAsDT) + "   " + Descr.Caption;
                    
					ss = "";
					// A parental value of 12 with an encrypted event gives "12+, " followed by the
					// localized encrypted text and a CRLF, before the description.
					if(tData.ParentControl > 0)
					{
						ss += tData.ParentControl.ToString() + "+";
					}

					if( tData.IsCrypted )
					{
						if( ss != "" )
						{
							ss += ", ";
						}

						ss+= CPC.Loc.g.GetString("Encrypted");
					}
            
					// A line break follows the marker line only when markers exist, so an event
					// without them starts directly with its description.
					if( ss != "" )
						ss += "\r\n";

					ss += Descr.Description;
					// Adds a line break after the text so far whenever it is non-empty, even if
					// the description is empty.
					if( ss != "" )
						ss += "\r\n";

					#region content type
					string s = tData.GetContentAsString(m_DefaultLanguageID);
					if (!string.IsNullOrEmpty(s))
					{
						ss += s + "\r\n";
					}
					#endregion

					// Tooltip formatting: text longer than 500 characters is cut to 500 plus
					// "...". It is then split on spaces and rebuilt with a CRLF after every tenth
					// word. Each word, including the last, is followed by a space.
					if (forHint)
					{
						if (ss.Length > 500)
						{
							ss = ss.Substring(0, 500) + "...";
						}

						string[] ws = ss.Split(' ');
						ss = "";
						for (int i = 0; i < ws.Length; i++)
						{
							ss += ws[i] + " ";

							if ((i + 1) % 10 == 0)
							{
								ss += "\r\n";
							}
						}
					}
				}
			}

			return ss;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs whether or not disposing is true, so the base class always frees its own
			// resources.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            DaldeRix.Skins.SkinRegionCollection descriptionPanelRegions = new DaldeRix.Skins.SkinRegionCollection(397, 39);
            DaldeRix.Skins.SkinRegionCollection descriptionSplitterRegions = new DaldeRix.Skins.SkinRegionCollection(397, 3);
            this.DescriptionPanel = new DaldeRix.Skins.SkinPanel();
            this.DescriptionTextBox = new DaldeRix.Skins.SkinTextBox();
            this.descriptionSplitter = new DaldeRix.Skins.SkinSpliter();
            this.GridPanel = new ElmeVex.UiEpg.EpgRenderers.GridEpgRenderPanel();
            this.DescriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DescriptionPanel
            // 
            this.DescriptionPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.DescriptionPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.DescriptionPanel.BackColor = System.Drawing.Color.White;
            this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
            this.DescriptionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DescriptionPanel.Location = new System.Drawing.Point(0, 314);
            this.DescriptionPanel.Name = "DescriptionPanel";
            this.DescriptionPanel.Size = new System.Drawing.Size(397, 39);
            this.DescriptionPanel.SkinRegions = descriptionPanelRegions;
            this.DescriptionPanel.TabIndex = 5;
            // 
            // DescriptionTextBox
            // 
            this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
            this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DescriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DescriptionTextBox.Location = new System.Drawing.Point(0, 0);
            this.DescriptionTextBox.Multiline = true;
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.ReadOnly = true;
            this.DescriptionTextBox.Size = new System.Drawing.Size(395, 37);
            this.DescriptionTextBox.TabIndex = 3;
            this.DescriptionTextBox.TabStop = false;
            this.DescriptionTextBox.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
            // 
            // descriptionSplitter
            // 
            this.descriptionSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.descriptionSplitter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.descriptionSplitter.Location = new System.Drawing.Point(0, 311);
            this.descriptionSplitter.MinSize = 22;
            this.descriptionSplitter.Name = "descriptionSplitter";
            this.descriptionSplitter.Size = new System.Drawing.Size(397, 3);
            this.descriptionSplitter.SkinRegions = descriptionSplitterRegions;
            this.descriptionSplitter.TabIndex = 6;
            this.descriptionSplitter.TabStop = false;
            // 
            // GridPanel
            // 
            this.GridPanel.BackColor = System.Drawing.Color.White;
            this.GridPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.GridPanel.ChNamesBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.GridPanel.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.GridPanel.ChNamesCurrentForegroundColor = System.Drawing.Color.Blue;
            this.GridPanel.ChNamesFont = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GridPanel.ChNamesForegroundColor = System.Drawing.Color.Black;
            this.GridPanel.ChNamesWidth = 150;
            this.GridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridPanel.Location = new System.Drawing.Point(0, 0);
            this.GridPanel.Name = "GridPanel";
            this.GridPanel.SelectedId = ((long)(-1));
            this.GridPanel.Size = new System.Drawing.Size(397, 311);
            this.GridPanel.TabIndex = 7;
            this.GridPanel.TelecastSpaceColor = System.Drawing.Color.OldLace;
            this.GridPanel.TimeScaleBackColor = System.Drawing.Color.White;
            this.GridPanel.TimeScaleCurTimeLineColor = System.Drawing.Color.Red;
            this.GridPanel.TimeScaleDateFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GridPanel.TimeScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.GridPanel.TimeScaleForegroundColor = System.Drawing.Color.Black;
            this.GridPanel.TimeScaleHeight = 40;
            this.GridPanel.TimeScaleLineColor = System.Drawing.Color.Silver;
            this.GridPanel.TimeScaleScale2 = 5;
            // 
            // GridEpgRender
            // 
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.descriptionSplitter);
            this.Controls.Add(this.DescriptionPanel);
            this.Name = "GridEpgRender";
            this.Size = new System.Drawing.Size(397, 353);
            this.DescriptionPanel.ResumeLayout(false);
            this.DescriptionPanel.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

	}
}
