/*
 * Shows the programme guide as an on-screen grid dialog backed by the shared EpgStorage._m
 * instance. The constructor builds the controls, loads the saved channel filter and language, and
 * updates the description box when the selection changes. On Load, one stored size index sets the
 * fonts and time scale, the table jumps to the current UTC time and channel, and the form
 * subscribes to data changes. A change event only raises a flag, and a one-second timer redraws.
 * Closing unsubscribes and disables the storage.
 */
using DaldeRix.Skins;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ProgDvbNet.Win;
using ProgDvbNet.Common;

/// @cond doxygen_private_interface_of_library
namespace ElmeVex
{
	/// <summary>
	/// Форма отображения телепрограммы в виде таблицы
	/// </summary>
	public class OSDEpgGridForm : OSDBaseForm
	{
		/// <summary>
		/// Очистка ресурсов.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		private System.ComponentModel.IContainer components = null;
		private SkinLabel skinLabel1;
		private System.Windows.Forms.Timer refreshTimer;
		private SkinPanel EpgPanel;
		private System.Windows.Forms.Panel panel1;
		private EpgTable epgTable;
		private System.Windows.Forms.Panel DescriptionPanel;
		private System.Windows.Forms.TextBox DescriptionTextBox;


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgGridForm));
			SkinRegionCollection skinRegionCollection1 = new SkinRegionCollection(699, 530);
			this.skinLabel1 = new SkinLabel();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.EpgPanel = new SkinPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.epgTable = new EpgTable();
			this.DescriptionPanel = new System.Windows.Forms.Panel();
			this.DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.EpgPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.DescriptionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// refreshTimer
			// 
			this.refreshTimer.Interval = 1000;
			this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
			// 
			// EpgPanel
			// 
			resources.ApplyResources(this.EpgPanel, "EpgPanel");
			this.EpgPanel.Controls.Add(this.panel1);
			this.EpgPanel.Name = "EpgPanel";
			this.EpgPanel.SkinRegions = skinRegionCollection1;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.epgTable);
			this.panel1.Controls.Add(this.DescriptionPanel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// epgTable
			// 
			this.epgTable.BackColor = System.Drawing.Color.White;
			this.epgTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.epgTable.ChNamesBackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.epgTable.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.epgTable.ChNamesCurrentForegroundColor = System.Drawing.Color.Blue;
			this.epgTable.ChNamesFont = new System.Drawing.Font("FontFamily1", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.epgTable.ChNamesForegroundColor = System.Drawing.Color.Black;
			this.epgTable.ChNamesWidth = 100;
			resources.ApplyResources(this.epgTable, "epgTable");
			this.epgTable.Name = "epgTable";
			this.epgTable.SchedulerFuctions = true;
			this.epgTable.SelectedId = ((long)(-1));
			this.epgTable.SourceEpgStorage = null;
			this.epgTable.TelecastActiveBackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.epgTable.TelecastActiveForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(255, 192, 192);
			this.epgTable.TelecastActiveRecordForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastBackColor = System.Drawing.Color.FromArgb(224, 224, 255);
			this.epgTable.TelecastContentBackColor = System.Drawing.Color.AntiqueWhite;
			this.epgTable.TelecastContentTextColor = System.Drawing.Color.DodgerBlue;
			this.epgTable.TelecastFont = new System.Drawing.Font("FontFamily1", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.epgTable.TelecastForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastLineColor = System.Drawing.Color.FromArgb(255, 224, 192);
			this.epgTable.TelecastParentControlColor = System.Drawing.Color.MediumOrchid;
			this.epgTable.TelecastRecordBackColor = System.Drawing.Color.FromArgb(255, 224, 224);
			this.epgTable.TelecastRecordForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TelecastSelectedBackColor = System.Drawing.Color.FromArgb(128, 128, 255);
			this.epgTable.TelecastSelectedForegroundColor = System.Drawing.Color.White;
			this.epgTable.TelecastSelectedRecordBackColor = System.Drawing.Color.FromArgb(255, 128, 128);
			this.epgTable.TelecastSelectedRecordForegroundColor = System.Drawing.Color.White;
			this.epgTable.TelecastSpaceColor = System.Drawing.Color.OldLace;
			this.epgTable.TimeScaleBackColor = System.Drawing.Color.White;
			this.epgTable.TimeScaleCurTimeLineColor = System.Drawing.Color.Red;
			this.epgTable.TimeScaleDateFont = new System.Drawing.Font("FontFamily2", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.epgTable.TimeScaleFont = new System.Drawing.Font("FontFamily2", 8F);
			this.epgTable.TimeScaleForegroundColor = System.Drawing.Color.Black;
			this.epgTable.TimeScaleHeight = 40;
			this.epgTable.TimeScaleLineColor = System.Drawing.Color.Silver;
			this.epgTable.TimeScaleScale2 = 5;
			// 
			// DescriptionPanel
			// 
			this.DescriptionPanel.BackColor = System.Drawing.Color.White;
			this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
			resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
			this.DescriptionPanel.Name = "DescriptionPanel";
			// 
			// DescriptionTextBox
			// 
			resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
			this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
			this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DescriptionTextBox.Name = "DescriptionTextBox";
			this.DescriptionTextBox.ReadOnly = true;
			// 
			// OSDEpgGridForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.EpgPanel);
			this.Controls.Add(this.skinLabel1);
			this.Left = 10;
			this.Name = "OSDEpgGridForm";
			this.Top = 10;
			this.Load += new System.EventHandler(this.OSDEpgGridForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OSDEpgGridForm_FormClosing);
			this.EpgPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.DescriptionPanel.ResumeLayout(false);
			this.DescriptionPanel.PerformLayout();
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Конструктор
		/// </summary>
		public OSDEpgGridForm()
		{
			//
			// Требуется для поддержки конструктора форм Windows
			//
			InitializeComponent();

			// Init runs after InitializeComponent because it calls epgTable.AfterSetFilter, so the
			// table must already exist.
			Init();

			epgTable.SelectionChanged += new EpgTable.SelectionChangedEvent(delegate(EpgTable epgTable_)
			{
				// When nothing is selected the description box is cleared to an empty string.
				DescriptionTextBox.Text =
					((object)epgTable.GetSelectedTelecast() != null)
					? epgTable.GetSelectedTelecast().Description
					: "";
			});
		}


		public override bool	IsDialogWnd()		{ return true; }
		public override bool	IsAutoHideMode()	{ return false; }


		private void OSDEpgGridForm_Load(object sender, System.EventArgs e)
		{
			RegIni reg = new RegIni(AppRegistry.GetRootKey());

			// Defaults to index 2 when the key is absent, and the same index picks an entry from
			// both EpgTable.FontSizes and EpgTable.TimeRulerScales, so index 2 takes the third
			// entry of each.
			int	timeScaleSizeIndex = int.Parse(reg.IniReadValue(EpgStorage.m_IniSection, EpgStorage.m_IniKeyTimeScaleSizeIndex, "2"));

			// Keeps the family and style of the designer font but uses the stored size, and this
			// one font is shared by the table and the description box.
			Font font	 = new Font(epgTable.TelecastFont.FontFamily, EpgTable.FontSizes[timeScaleSizeIndex],	epgTable.TelecastFont.Style);
			epgTable.TelecastFont     = font;
			DescriptionTextBox.Font   = font;

			epgTable.TimeScaleFont     = font;
			epgTable.TimeScaleDateFont = font;
			epgTable.ChNamesFont       = font;
			epgTable.ChNamesFont       = font;
			epgTable.TimeScaleScale2   = EpgTable.TimeRulerScales[timeScaleSizeIndex];
			   
			epgTable.Init();
			epgTable.GoTo(DateTime.UtcNow,  EpgStorage._m.CurrentChannelIndex);

			RaiseDrawOSD();
			// The handler only raises a flag and the timer redraws once per second, so a burst of
			// changes becomes a single redraw.
			EpgStorage._m.DataChangedEvent += OSDEpgGridForm_EpgDataChanged;
			refreshTimer.Start();
		}


		protected void Init()
		{
			RegIni	reg = new RegIni(AppRegistry.GetRootKey());
			try
			{
				// Paired with disabling the storage in FormClosing.
				EpgStorage._m.Enabled = true;
			
				// The stored integer, default 0, is cast to the filter enum and kept in a static
				// field shared beyond this form.
				EpgChannelListHelper.m_channelFilter =  (EpgChannelListHelper.ChannelFilter)int.Parse(reg.IniReadValue(EpgStorage.m_IniSection, EpgStorage.m_IniKeyChannelFilter, "0"));
				epgTable.AfterSetFilter(EpgChannelListHelper.m_channelFilter);

				// The fallback is the current language's own code, so a missing key leaves the
				// language unchanged.
				EpgStorage._m.DefaultLanguage = new TracedTvLanguage(uint.Parse(reg.IniReadValue(EpgStorage.m_IniSection, EpgStorage.m_IniKeyLanguagePid, EpgStorage._m.DefaultLanguage.GetCode().ToString())));

			} catch (Exception)
			{
			}
		}


		bool m_bNewDataPressent = false;
		private void OSDEpgGridForm_EpgDataChanged(EpgStorage sender, EpgStorage.EpgDataChangedEventArgs e)
		{
			m_bNewDataPressent = true;

		}


		private void refreshTimer_Tick(object sender, EventArgs e)
		{
			if (m_bNewDataPressent)
			{
				// The designer sets SelectedId to -1, and new data lifts it to 0 so the table has
				// a selection.
				if (epgTable.SelectedId < 0)
				{
					epgTable.SelectedId = 0;
				}

				RaiseDrawOSD();

				m_bNewDataPressent = false;
			}
		}


		public override bool SendRcKey(RcKeyEventArgs.EKeys key)
		{
			// Any other key leaves bDone false, which reports it as unhandled.
			bool bDone = false;
			switch (key)
			{
				case RcKeyEventArgs.EKeys.RC_OK:
					epgTable.SendKey(Keys.Enter, out bDone);
					break;

				case RcKeyEventArgs.EKeys.RC_LEFT:
					epgTable.SendKey(Keys.Left, out bDone);
					break;

				case RcKeyEventArgs.EKeys.RC_RIGHT:
					epgTable.SendKey(Keys.Right, out bDone);
					break;

				case RcKeyEventArgs.EKeys.RC_UP:
					epgTable.SendKey(Keys.Up, out bDone);
					break;

				case RcKeyEventArgs.EKeys.RC_DOWN:
					epgTable.SendKey(Keys.Down, out bDone);
					break;
			}
			return bDone;
		}

		private void OSDEpgGridForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Removes this form from the shared instance's event so it is no longer called once
			// closed.
			EpgStorage._m.DataChangedEvent -= OSDEpgGridForm_EpgDataChanged;
			EpgStorage._m.Enabled = false;
		}
	}
}
/// @endcond
