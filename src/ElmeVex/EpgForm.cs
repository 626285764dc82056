/*
 * A program-guide dialog that hosts one guide render in EpgPlacePanel1 and lets the user switch
 * between grid and list views, zoom, filter channels, pick the event language, search, add
 * recordings or reminders, and import or export guide data. EpgForm_Load reads the view mode,
 * builds the render through OnViewModeChange, then LoadData applies the stored zoom and filter. It
 * also subscribes to the storage's change event. That event only bumps a counter, which
 * activityTimer (started in EpgForm_Shown) turns into an indicator frame and a new total count.
 * EpgRender, m_lastFilter and m_zoom are shared by almost every handler, and most handlers
 * dereference EpgRender, so they assume a render already exists. FormClosing unsubscribes and
 * writes the render and form settings back to the ini file.
 */
using System;
using BaseTypes;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex.UiEpg.EpgRenderers;
using EPG.Data;
using EPG.UIForms;
using ChList;
using ElmeVex.Actions;
using ElmeVex.bc;


namespace ElmeVex
{
	/// <summary>
	/// Program-guide window. It hosts one guide render at a time inside EpgPlacePanel1 and keeps
	/// view mode, zoom and filter in the ini file between sessions.
	/// </summary>
	public class EpgForm : Form
	{
		/// <summary>
		/// Besides layout, this wires the shared handlers. All five zoom items go to
		/// OnZoomItemClick and both filter items go to OnFilterChange. The four record and reminder
		/// items all go to recordButton_Click, which tells them apart by sender. The record button
		/// itself only opens AddcontextMenuStrip1 through AddButton_Click. The exit button carries
		/// DialogResult.OK.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EpgForm));
			this.exitButton = new System.Windows.Forms.Button();
			this.findNextButton = new System.Windows.Forms.Button();
			this.findButton = new System.Windows.Forms.Button();
			this.recordButton = new System.Windows.Forms.Button();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.statusInfoLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.activityIndicatorLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.spaceLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.ZoomDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.zoomItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.spaceLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.FilterDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.FilterCurrentPageItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FilterCurrentTreeFolderItem = new System.Windows.Forms.ToolStripMenuItem();
			this.spaceLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
			this.languageDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.buttonGroupBox = new System.Windows.Forms.GroupBox();
			this.importButton = new System.Windows.Forms.Button();
			this.ToSchedulerButton = new System.Windows.Forms.Button();
			this.TimeOffsetButton = new System.Windows.Forms.Button();
			this.ListViewButton = new System.Windows.Forms.RadioButton();
			this.GridViewButton = new System.Windows.Forms.RadioButton();
			this.ExportButton = new System.Windows.Forms.Button();
			this.NowButton = new System.Windows.Forms.Button();
			this.exportDialog = new System.Windows.Forms.SaveFileDialog();
			this.activityIndicatorImageList = new System.Windows.Forms.ImageList(this.components);
			this.activityTimer = new System.Windows.Forms.Timer(this.components);
			this.statusImageList = new System.Windows.Forms.ImageList(this.components);
			this.importDialog = new System.Windows.Forms.OpenFileDialog();
			this.AddcontextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.recordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reminderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EpgPlacePanel1 = new System.Windows.Forms.Panel();
			this.EventContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.FindToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.FindNexttoolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ChangeChannelToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.RecordtoolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.ReminderToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			this.statusBar.SuspendLayout();
			this.buttonGroupBox.SuspendLayout();
			this.AddcontextMenuStrip1.SuspendLayout();
			this.EventContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// exitButton
			// 
			resources.ApplyResources(this.exitButton, "exitButton");
			this.exitButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.exitButton.Name = "exitButton";
			this.exitButton.UseVisualStyleBackColor = true;
			this.exitButton.Click += new System.EventHandler(this.CancelButton1_Click);
			// 
			// findNextButton
			// 
			resources.ApplyResources(this.findNextButton, "findNextButton");
			this.findNextButton.Name = "findNextButton";
			this.findNextButton.UseVisualStyleBackColor = true;
			this.findNextButton.Click += new System.EventHandler(this.findNextButton_Click);
			// 
			// findButton
			// 
			resources.ApplyResources(this.findButton, "findButton");
			this.findButton.Name = "findButton";
			this.findButton.UseVisualStyleBackColor = true;
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// recordButton
			// 
			resources.ApplyResources(this.recordButton, "recordButton");
			this.recordButton.Name = "recordButton";
			this.recordButton.UseVisualStyleBackColor = true;
			this.recordButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// statusBar
			// 
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusInfoLabel,
            this.activityIndicatorLabel,
            this.spaceLabel2,
            this.ZoomDropDownButton,
            this.spaceLabel,
            this.FilterDropDownButton,
            this.spaceLabel3,
            this.languageDropDownButton});
			this.statusBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			this.statusBar.SizingGrip = false;
			// 
			// statusInfoLabel
			// 
			resources.ApplyResources(this.statusInfoLabel, "statusInfoLabel");
			this.statusInfoLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.statusInfoLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.statusInfoLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusInfoLabel.Name = "statusInfoLabel";
			// 
			// activityIndicatorLabel
			// 
			resources.ApplyResources(this.activityIndicatorLabel, "activityIndicatorLabel");
			this.activityIndicatorLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.activityIndicatorLabel.Name = "activityIndicatorLabel";
			// 
			// spaceLabel2
			// 
			resources.ApplyResources(this.spaceLabel2, "spaceLabel2");
			this.spaceLabel2.Name = "spaceLabel2";
			// 
			// ZoomDropDownButton
			// 
			this.ZoomDropDownButton.AutoToolTip = false;
			this.ZoomDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomItem1,
            this.zoomItem2,
            this.zoomItem3,
            this.zoomItem4,
            this.zoomItem5});
			resources.ApplyResources(this.ZoomDropDownButton, "ZoomDropDownButton");
			this.ZoomDropDownButton.Name = "ZoomDropDownButton";
			// 
			// zoomItem1
			// 
			resources.ApplyResources(this.zoomItem1, "zoomItem1");
			this.zoomItem1.Name = "zoomItem1";
			this.zoomItem1.Click += new System.EventHandler(this.OnZoomItemClick);
			// 
			// zoomItem2
			// 
			resources.ApplyResources(this.zoomItem2, "zoomItem2");
			this.zoomItem2.Name = "zoomItem2";
			this.zoomItem2.Click += new System.EventHandler(this.OnZoomItemClick);
			// 
			// zoomItem3
			// 
			resources.ApplyResources(this.zoomItem3, "zoomItem3");
			this.zoomItem3.Name = "zoomItem3";
			this.zoomItem3.Click += new System.EventHandler(this.OnZoomItemClick);
			// 
			// zoomItem4
			// 
			resources.ApplyResources(this.zoomItem4, "zoomItem4");
			this.zoomItem4.Name = "zoomItem4";
			this.zoomItem4.Click += new System.EventHandler(this.OnZoomItemClick);
			// 
			// zoomItem5
			// 
			resources.ApplyResources(this.zoomItem5, "zoomItem5");
			this.zoomItem5.Name = "zoomItem5";
			this.zoomItem5.Click += new System.EventHandler(this.OnZoomItemClick);
			// 
			// spaceLabel
			// 
			resources.ApplyResources(this.spaceLabel, "spaceLabel");
			this.spaceLabel.Name = "spaceLabel";
			// 
			// FilterDropDownButton
			// 
			this.FilterDropDownButton.AutoToolTip = false;
			resources.ApplyResources(this.FilterDropDownButton, "FilterDropDownButton");
			this.FilterDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.FilterDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FilterCurrentPageItem,
            this.FilterCurrentTreeFolderItem});
			this.FilterDropDownButton.Name = "FilterDropDownButton";
			// 
			// FilterCurrentPageItem
			// 
			this.FilterCurrentPageItem.Name = "FilterCurrentPageItem";
			resources.ApplyResources(this.FilterCurrentPageItem, "FilterCurrentPageItem");
			this.FilterCurrentPageItem.Click += new System.EventHandler(this.OnFilterChange);
			// 
			// FilterCurrentTreeFolderItem
			// 
			this.FilterCurrentTreeFolderItem.Name = "FilterCurrentTreeFolderItem";
			resources.ApplyResources(this.FilterCurrentTreeFolderItem, "FilterCurrentTreeFolderItem");
			this.FilterCurrentTreeFolderItem.Click += new System.EventHandler(this.OnFilterChange);
			// 
			// spaceLabel3
			// 
			resources.ApplyResources(this.spaceLabel3, "spaceLabel3");
			this.spaceLabel3.Name = "spaceLabel3";
			// 
			// languageDropDownButton
			// 
			this.languageDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.languageDropDownButton, "languageDropDownButton");
			this.languageDropDownButton.Name = "languageDropDownButton";
			// 
			// buttonGroupBox
			// 
			this.buttonGroupBox.Controls.Add(this.importButton);
			this.buttonGroupBox.Controls.Add(this.ToSchedulerButton);
			this.buttonGroupBox.Controls.Add(this.TimeOffsetButton);
			this.buttonGroupBox.Controls.Add(this.ListViewButton);
			this.buttonGroupBox.Controls.Add(this.GridViewButton);
			this.buttonGroupBox.Controls.Add(this.ExportButton);
			this.buttonGroupBox.Controls.Add(this.NowButton);
			this.buttonGroupBox.Controls.Add(this.exitButton);
			this.buttonGroupBox.Controls.Add(this.recordButton);
			this.buttonGroupBox.Controls.Add(this.findNextButton);
			this.buttonGroupBox.Controls.Add(this.findButton);
			resources.ApplyResources(this.buttonGroupBox, "buttonGroupBox");
			this.buttonGroupBox.Name = "buttonGroupBox";
			this.buttonGroupBox.TabStop = false;
			// 
			// importButton
			// 
			resources.ApplyResources(this.importButton, "importButton");
			this.importButton.Name = "importButton";
			this.importButton.UseVisualStyleBackColor = true;
			this.importButton.Click += new System.EventHandler(this.importButton_Click);
			// 
			// ToSchedulerButton
			// 
			resources.ApplyResources(this.ToSchedulerButton, "ToSchedulerButton");
			this.ToSchedulerButton.Name = "ToSchedulerButton";
			this.ToSchedulerButton.UseVisualStyleBackColor = true;
			this.ToSchedulerButton.Click += new System.EventHandler(this.ToSchedulerButton_Click);
			// 
			// TimeOffsetButton
			// 
			resources.ApplyResources(this.TimeOffsetButton, "TimeOffsetButton");
			this.TimeOffsetButton.Name = "TimeOffsetButton";
			this.TimeOffsetButton.UseVisualStyleBackColor = true;
			this.TimeOffsetButton.Click += new System.EventHandler(this.TimeOffsetButton_Click);
			// 
			// ListViewButton
			// 
			resources.ApplyResources(this.ListViewButton, "ListViewButton");
			this.ListViewButton.Checked = true;
			this.ListViewButton.Name = "ListViewButton";
			this.ListViewButton.TabStop = true;
			this.ListViewButton.UseVisualStyleBackColor = true;
			this.ListViewButton.Click += new System.EventHandler(this.OnViewModeChange);
			// 
			// GridViewButton
			// 
			resources.ApplyResources(this.GridViewButton, "GridViewButton");
			this.GridViewButton.Name = "GridViewButton";
			this.GridViewButton.UseVisualStyleBackColor = true;
			this.GridViewButton.Click += new System.EventHandler(this.OnViewModeChange);
			// 
			// ExportButton
			// 
			resources.ApplyResources(this.ExportButton, "ExportButton");
			this.ExportButton.Name = "ExportButton";
			this.ExportButton.UseVisualStyleBackColor = true;
			this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
			// 
			// NowButton
			// 
			resources.ApplyResources(this.NowButton, "NowButton");
			this.NowButton.Name = "NowButton";
			this.NowButton.UseVisualStyleBackColor = true;
			this.NowButton.Click += new System.EventHandler(this.NowButton_Click);
			// 
			// exportDialog
			// 
			resources.ApplyResources(this.exportDialog, "exportDialog");
			// 
			// activityIndicatorImageList
			// 
			this.activityIndicatorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("activityIndicatorImageList.ImageStream")));
			this.activityIndicatorImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.activityIndicatorImageList.Images.SetKeyName(0, "11.png");
			this.activityIndicatorImageList.Images.SetKeyName(1, "12.png");
			this.activityIndicatorImageList.Images.SetKeyName(2, "13.png");
			this.activityIndicatorImageList.Images.SetKeyName(3, "14.png");
			this.activityIndicatorImageList.Images.SetKeyName(4, "15.png");
			this.activityIndicatorImageList.Images.SetKeyName(5, "16.png");
			this.activityIndicatorImageList.Images.SetKeyName(6, "17.png");
			this.activityIndicatorImageList.Images.SetKeyName(7, "18.png");
			// 
			// activityTimer
			// 
			this.activityTimer.Tick += new System.EventHandler(this.activityTimer_Tick);
			// 
			// statusImageList
			// 
			this.statusImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("statusImageList.ImageStream")));
			this.statusImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.statusImageList.Images.SetKeyName(0, "dot.png");
			// 
			// importDialog
			// 
			this.importDialog.DefaultExt = "*.xml";
			resources.ApplyResources(this.importDialog, "importDialog");
			// 
			// AddcontextMenuStrip1
			// 
			this.AddcontextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recordingToolStripMenuItem,
            this.reminderToolStripMenuItem});
			this.AddcontextMenuStrip1.Name = "AddcontextMenuStrip1";
			resources.ApplyResources(this.AddcontextMenuStrip1, "AddcontextMenuStrip1");
			// 
			// recordingToolStripMenuItem
			// 
			this.recordingToolStripMenuItem.Name = "recordingToolStripMenuItem";
			resources.ApplyResources(this.recordingToolStripMenuItem, "recordingToolStripMenuItem");
			this.recordingToolStripMenuItem.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// reminderToolStripMenuItem
			// 
			this.reminderToolStripMenuItem.Name = "reminderToolStripMenuItem";
			resources.ApplyResources(this.reminderToolStripMenuItem, "reminderToolStripMenuItem");
			this.reminderToolStripMenuItem.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// EpgPlacePanel1
			// 
			resources.ApplyResources(this.EpgPlacePanel1, "EpgPlacePanel1");
			this.EpgPlacePanel1.Name = "EpgPlacePanel1";
			// 
			// EventContextMenu
			// 
			this.EventContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FindToolStripMenuItem3,
            this.FindNexttoolStripMenuItem4,
            this.toolStripSeparator2,
            this.ChangeChannelToolStripMenuItem5,
            this.toolStripSeparator3,
            this.RecordtoolStripMenuItem6,
            this.ReminderToolStripMenuItem7});
			this.EventContextMenu.Name = "contextMenu";
			this.EventContextMenu.ShowImageMargin = false;
			resources.ApplyResources(this.EventContextMenu, "EventContextMenu");
			this.EventContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.EventContextMenu_Opening);
			// 
			// FindToolStripMenuItem3
			// 
			this.FindToolStripMenuItem3.Name = "FindToolStripMenuItem3";
			resources.ApplyResources(this.FindToolStripMenuItem3, "FindToolStripMenuItem3");
			this.FindToolStripMenuItem3.Click += new System.EventHandler(this.findButton_Click);
			// 
			// FindNexttoolStripMenuItem4
			// 
			resources.ApplyResources(this.FindNexttoolStripMenuItem4, "FindNexttoolStripMenuItem4");
			this.FindNexttoolStripMenuItem4.Name = "FindNexttoolStripMenuItem4";
			this.FindNexttoolStripMenuItem4.Click += new System.EventHandler(this.findNextButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// ChangeChannelToolStripMenuItem5
			// 
			this.ChangeChannelToolStripMenuItem5.Name = "ChangeChannelToolStripMenuItem5";
			resources.ApplyResources(this.ChangeChannelToolStripMenuItem5, "ChangeChannelToolStripMenuItem5");
			this.ChangeChannelToolStripMenuItem5.Click += new System.EventHandler(this.ChangeChannelToolStripMenuItem5_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// RecordtoolStripMenuItem6
			// 
			this.RecordtoolStripMenuItem6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.RecordtoolStripMenuItem6.Name = "RecordtoolStripMenuItem6";
			resources.ApplyResources(this.RecordtoolStripMenuItem6, "RecordtoolStripMenuItem6");
			this.RecordtoolStripMenuItem6.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// ReminderToolStripMenuItem7
			// 
			this.ReminderToolStripMenuItem7.Name = "ReminderToolStripMenuItem7";
			resources.ApplyResources(this.ReminderToolStripMenuItem7, "ReminderToolStripMenuItem7");
			this.ReminderToolStripMenuItem7.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// EpgForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.EpgPlacePanel1);
			this.Controls.Add(this.buttonGroupBox);
			this.Controls.Add(this.statusBar);
			this.MinimizeBox = false;
			this.Name = "EpgForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.EpgForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpgForm_FormClosing);
			this.Resize += new System.EventHandler(this.EpgForm_Resize);
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.buttonGroupBox.ResumeLayout(false);
			this.AddcontextMenuStrip1.ResumeLayout(false);
			this.EventContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Only the parts built with this.components are added to it: the timer, both image lists
		/// and both context menus.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// components owns the timer, the image lists and the context menus. The child controls are
		/// disposed by the base call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region PrivateData
		/// <summary>
		/// Section of the ini file that holds the ViewMode, Zoom and Filter keys written by
		/// SaveData.
		/// </summary>
		public const string m_IniSection = "EPGFormParams";
		private System.Windows.Forms.Button recordButton;
		private System.Windows.Forms.Button findNextButton;
		private System.Windows.Forms.Button findButton;
		
		private System.Windows.Forms.Button exitButton;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.ToolStripDropDownButton ZoomDropDownButton;
		private System.Windows.Forms.ToolStripMenuItem zoomItem1;
		private System.Windows.Forms.ToolStripMenuItem zoomItem2;
		private System.Windows.Forms.ToolStripMenuItem zoomItem3;
		private System.Windows.Forms.ToolStripMenuItem zoomItem4;
		private System.Windows.Forms.ToolStripMenuItem zoomItem5;
		private System.Windows.Forms.GroupBox buttonGroupBox;
		private System.Windows.Forms.Button ExportButton;
		private System.Windows.Forms.Button NowButton;
		private System.Windows.Forms.SaveFileDialog exportDialog;
		private System.Windows.Forms.ToolStripDropDownButton FilterDropDownButton;
		private System.Windows.Forms.ToolStripMenuItem FilterCurrentPageItem;
		private System.Windows.Forms.ToolStripMenuItem FilterCurrentTreeFolderItem;
		private System.Windows.Forms.ToolStripStatusLabel spaceLabel;
		private System.Windows.Forms.RadioButton GridViewButton;
		private System.Windows.Forms.RadioButton ListViewButton;

		private System.Windows.Forms.ToolStripStatusLabel activityIndicatorLabel;
		private System.Windows.Forms.ToolStripStatusLabel statusInfoLabel;
		private System.Windows.Forms.ImageList activityIndicatorImageList;
		private System.Windows.Forms.Timer activityTimer;

		/// <summary>
		/// The active render. It is null until the first OnViewModeChange in EpgForm_Load, and it
		/// is disposed and replaced on every view rebuild.
		/// </summary>
		private BaseEpgRender EpgRender = null;
		protected long m_findResult = -1;
		/// <summary>
		/// Index 0..4 into the SetZoom table. The default 4 maps to 500, and SaveData writes this
		/// value back.
		/// </summary>
		protected int m_zoom = 4;
		/// <summary>
		/// Frame of activityIndicatorImageList now shown. It is advanced modulo the image count.
		/// </summary>
		protected int m_activityImage = 0;
		/// <summary>
		/// The change counter as last seen by the timer. The timer compares it to
		/// m_activityImageCurrent.
		/// </summary>
		protected int m_activityImageLast = 0;
		/// <summary>
		/// Incremented by each storage change in OnUpdateEpgEvent.
		/// </summary>
		protected int m_activityImageCurrent = 0;
		protected int m_activityImageSign = 1;
		private System.Windows.Forms.ToolStripStatusLabel spaceLabel2;
		private System.Windows.Forms.ToolStripStatusLabel spaceLabel3;
		private System.Windows.Forms.ToolStripDropDownButton languageDropDownButton;
		private System.Windows.Forms.ImageList statusImageList;
		
		/// <summary>
		/// Uses the same config file name that the render settings are saved to and loaded from.
		/// </summary>
		private IniFiles.CIniFile m_ini = new IniFiles.CIniFile( CMyOptions.GetConfigName() );
		private System.Windows.Forms.Button ToSchedulerButton;
		protected bool m_activated = false;

		/// <summary>
		/// When m_fromScheduler is true, ToSchedulerButton_Click sets m_toScheduler before showing
		/// the scheduler.
		/// </summary>
		public bool m_fromScheduler = false, m_toScheduler = false;

		/// <summary>
		/// Scheduler item to jump to when the form loads. SelectSchedulerEvent consumes it and sets
		/// it back to null.
		/// </summary>
		public Win.Scheduler.Item m_evScheduler = null;
		/// <summary>
		/// Copied into each new render. When false, recordButton_Click returns without creating
		/// anything.
		/// </summary>
		private bool m_schedulerFunctions = true;
		private System.Windows.Forms.Button TimeOffsetButton;
		private System.Windows.Forms.Button importButton;
		private System.Windows.Forms.OpenFileDialog importDialog;
		private System.Windows.Forms.ContextMenuStrip AddcontextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem recordingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reminderToolStripMenuItem;
	
		/// <summary>
		/// Filter reapplied to every newly built render and saved as its integer value.
		/// </summary>
		private EChannelsFilter m_lastFilter = EChannelsFilter.CurrentChannelList;
		private System.Windows.Forms.Panel EpgPlacePanel1;
		private System.Windows.Forms.ContextMenuStrip EventContextMenu;
		private System.Windows.Forms.ToolStripMenuItem FindToolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem FindNexttoolStripMenuItem4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem ChangeChannelToolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem RecordtoolStripMenuItem6;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem ReminderToolStripMenuItem7;
		#endregion

		#region NotmodalForm
		/// <summary>
		/// Host for the non-modal guide window. It ignores selection changes and rebuilds the
		/// render when the channel list changes.
		/// </summary>
		internal class NotModalForm : NotModalFormBase
		{
			protected override Form CreateForm()
			{
				// Each call yields a new EpgForm instance.
				return new EpgForm();
			}
			
			public override void OnChangeSelectedChannel( Node selected)
			{ }
			
			public override void OnChannelListChanged()
			{
				((EpgForm)m_Form).OnChannelListChanged();
			}
		}
		#endregion
		#region ILanguageComparer
		/// <summary>
		/// Sorts LanguageID objects by GetName using string CompareTo. Any other element type makes
		/// the cast throw.
		/// </summary>
		private class ILanguageComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((LanguageID)x).GetName().CompareTo(((LanguageID)y).GetName());
			}
		}
		#endregion
		
		public EpgForm()
		{
			// This must run first, because the lines below touch controls it creates.
			InitializeComponent();
			
			// The status label is the only left-aligned item, so RefreshTotalStatusLabelWidth
			// sizes it to fill the space the right-aligned items leave.
			languageDropDownButton.Alignment = ToolStripItemAlignment.Right;
			spaceLabel3.Alignment = ToolStripItemAlignment.Right;
			FilterDropDownButton.Alignment = ToolStripItemAlignment.Right;
			spaceLabel.Alignment = ToolStripItemAlignment.Right;
			ZoomDropDownButton.Alignment = ToolStripItemAlignment.Right;
			
			activityIndicatorLabel.Alignment = ToolStripItemAlignment.Right;
			spaceLabel2.Alignment = ToolStripItemAlignment.Right;
			// Frame 0 is shown until the first data change is counted.
			activityIndicatorLabel.Image = activityIndicatorImageList.Images[0];

			bc.DialogPositionStore.Registration( this );
			
			// The jump to now and the activity timer wait for Shown, so the timer does not tick
			// before the window is visible.
			Shown += new EventHandler( EpgForm_Shown );
		}
		
		protected void RefreshTotalStatusLabelWidth()
		{
			// Gives the status label whatever width is left, minus a 20 px margin. For example, a
			// 800 px bar with 400 px of right-aligned items leaves 380 px. Call it again whenever
			// any of those items changes text.
			statusInfoLabel.Width = statusBar.ClientSize.Width - (activityIndicatorLabel.Width + spaceLabel2.Width + ZoomDropDownButton.Width + spaceLabel.Width + FilterDropDownButton.Width + spaceLabel3.Width + languageDropDownButton.Width) - 20;
		}

		public void OnChannelListChanged()
		{
			// Passing a null sender forces the render to be rebuilt even when the view type is
			// unchanged.
			OnViewModeChange(null, null);
			// This runs after the rebuild, so it replaces the restored position with the current
			// engine channel at now.
			NowButton_Click(null, null);
		}
		
		/// <summary>
		/// The zoom button's text was already changed by OnZoomItemClick, so the width is
		/// recomputed. m_zoom is stored even with no render, so SaveData still writes it.
		/// </summary>
		protected void SetZoom( int zoomIndex )
		{
			if( EpgRender != null )
			{
				// Zoom index 0..4 maps to 60, 100, 200, 300 and 500. An index outside 0..4 throws,
				// so callers must keep it in that range.
				int[] arTime = new int[] { 60, 100, 200, 300, 500 };
				EpgRender.SetZoom( arTime[zoomIndex] );
			}
			
			m_zoom = zoomIndex;
			RefreshTotalStatusLabelWidth();
		}
		
		/// <summary>
		/// Languages come from the render's current channel list, so EpgRender must be set, and the
		/// menu changes with the filter. Each item carries its LanguageID in Tag for
		/// LanguageItem_Click.
		/// </summary>
		protected void CreateLanguagePopup()
		{
			System.Collections.Hashtable languages = EPG.EpgInstance.MainStorage.GetLanguageList( EpgRender.GetEpgChannelList() );
			System.Collections.ArrayList languages2 = new System.Collections.ArrayList();
			
			foreach( LanguageID id in languages.Keys )
			{
				languages2.Add( id );
			}
			
			// Hashtable key order is not defined, so the menu is sorted by display name.
			languages2.Sort( new ILanguageComparer() );
			languageDropDownButton.DropDownItems.Clear();
			LanguageID pid;
			
			foreach( object lang in languages2 )
			{
				pid = (LanguageID)lang;
				
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Text = pid.GetName();

				// Items with an empty name show the localized "unknown" string. The dropdown text
				// below uses a literal "[unknown]" instead.
				if( string.IsNullOrEmpty( item.Text ) )
					item.Text = PLoc.P.GetString("EPG_unknown");
				item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				item.Tag = pid;
				item.Click += new System.EventHandler(LanguageItem_Click);
				// The dot image marks the current default language.
				item.Image = pid.Equals( EpgEvent.DefaultLanguage ) ? statusImageList.Images[0] : null;
				languageDropDownButton.DropDownItems.Add( item );
			}
			
			// The button shows the default language even when that language is not among the
			// listed items.
			languageDropDownButton.Text = EpgEvent.DefaultLanguage.GetName();
			
			if( string.IsNullOrEmpty( languageDropDownButton.Text ) )
			{
				languageDropDownButton.Text = "[unknown]";
			}
		}
		
		/// <summary>
		/// Sets the shared EpgEvent.DefaultLanguage, which the HTML export and AddReminder also
		/// read. It then moves the dot to the clicked item and passes the new language to the
		/// render.
		/// </summary>
		private void LanguageItem_Click(object sender, EventArgs e)
		{
			EpgEvent.DefaultLanguage = (LanguageID)((ToolStripMenuItem)sender).Tag;
			languageDropDownButton.Text = ((ToolStripMenuItem)sender).Text;
			
			foreach( ToolStripMenuItem item2 in languageDropDownButton.DropDownItems )
			{
				item2.Image = item2 == sender ? statusImageList.Images[0] : null;
			}
			
			RefreshTotalStatusLabelWidth();
			
			if( EpgRender != null )
				EpgRender.SetDefaultLanguageID( EpgEvent.DefaultLanguage );
		}
		
		private void AddButton_Click(object sender, EventArgs e)
		{
			// The bottom-left corner of the button is in its parent's client coordinates, so it is
			// converted to screen coordinates and the menu opens just below the button.
			System.Drawing.Point pos = recordButton.Parent.PointToScreen(
				new System.Drawing.Point(recordButton.Bounds.Left, recordButton.Bounds.Bottom ));

			AddcontextMenuStrip1.Show(pos);
		}
		
		private void recordButton_Click(object sender, EventArgs e)
		{		
			if( EpgRender == null )
				return;

			// Both the selected channel and the selected event are required. A click with nothing
			// selected does nothing.
			EPG.Data.EpgChannel epg_channel = EpgRender.GetCurrentEpgChannel();
			EPG.Data.EpgEvent epg_event = EpgRender.GetCurrentEpgEvent();
			if( epg_channel == null || epg_event == null || !m_schedulerFunctions )
				return;

			// The scheduler task panels edit the task already covering the event, else a new one.
			var tasks = new UIC.RightSide.Scheduler.SchedulerTimeIntervals();
			// Record intervals are loaded only for the channel of the selected event.
			tasks.UpdateRecordIntervals( new List<BaseTypes.ChannelID> { epg_channel.OrigenalChannel.m_ID } );
			var w = UIC.AppWindows.AppWindowsManager.CurrentWindow;
			// Only the two reminder items create a reminder. Every other sender creates a recording.
			if(     sender == reminderToolStripMenuItem
			    ||  ReminderToolStripMenuItem7 == sender )  
				UIC.RightSide.UicEpg.EpgFunctions.AddReminder( tasks, epg_channel, epg_event, EPG.Data.EpgEvent.DefaultLanguage, w );
			else
				UIC.RightSide.UicEpg.EpgFunctions.AddRecordTask( tasks, epg_channel, epg_event, w );
		}
		
		/// <summary>
		/// The search text and case flag are static on FindDialog, so findNextButton_Click reuses
		/// them after this dialog closes. The two handlers differ only in the third FindText
		/// argument: false here, true for Find Next.
		/// </summary>
		private void findButton_Click(object sender, EventArgs e)
		{
			FindDialog form = new FindDialog();

			if( form.ShowDialog( this ) == DialogResult.OK )
			{
				if( !EpgRender.FindText( FindDialog.m_Text , FindDialog.m_IgnoreCase, false ) )
				{
					MessageBox.Show( this, "\"" + FindDialog.m_Text + "\" " + PLoc.P.GetString("EPG_not found"), PLoc.P.GetString("EPG_Find result"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
			}

			// Find Next stays enabled only while the render has a current event after the search.
			this.findNextButton.Enabled = (EpgRender.GetCurrentEpgEvent()!=null);;
		}

		private void findNextButton_Click(object sender, EventArgs e)
		{
			// Continues from the last search text. EpgRender must be set.
			if( !EpgRender.FindText( FindDialog.m_Text , FindDialog.m_IgnoreCase, true ) )
			{
				MessageBox.Show( this, "\"" + FindDialog.m_Text + "\" " + PLoc.P.GetString("EPG_not found"), PLoc.P.GetString("EPG_Find result"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}

			this.findNextButton.Enabled = (EpgRender.GetCurrentEpgEvent()!=null);;
		}
		
		/// <summary>
		/// The index is picked by comparing sender identity. A sender that matches none of the five
		/// items falls through to index 0. For example, zoomItem3 gives index 2, which SetZoom maps
		/// to 200.
		/// </summary>
		private void OnZoomItemClick(Object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			
			ZoomDropDownButton.Text = PLoc.P.GetString("EPG_Zoom") + " " + item.Text;
			ZoomDropDownButton.Image = item.Image;
			
			int zoom = 0;
			if( sender == zoomItem1 )
			{
				zoom = 0;
			}
			else if( sender == zoomItem2 )
			{
				zoom = 1;
			}
			else if( sender == zoomItem3 )
			{
				zoom = 2;
			}
			else if( sender == zoomItem4 )
			{
				zoom = 3;
			}
			else if( sender == zoomItem5 )
			{
				zoom = 4;
			}
			
			SetZoom( zoom );
		}

		private void NowButton_Click(object sender, EventArgs e)
		{
			// With no current engine channel, an empty ChannelID is passed and the render is told
			// to go to now in UTC.
			Channel cur = MinoBex.Engine.GetCurrentChannel();
			if (EpgRender != null)
				EpgRender.Goto(cur != null ? cur.m_ID : new ChannelID(), DateTime.UtcNow);
		}
		
		private void EpgForm_Load(object sender, System.EventArgs e)
		{
			// "0" means grid and anything else means list. The default "0" makes the grid view the
			// first-run mode, overriding the designer's list check.
			if( m_ini.ReadString( m_IniSection, "ViewMode", "0" ) == "0" )
			{
				GridViewButton.Checked = true;
			}
			else
			{
				ListViewButton.Checked = true;
			}
			
			// Building the render here comes before LoadData, because SetZoom and AfterSetFilter
			// apply their values through EpgRender.
			OnViewModeChange( this, new EventArgs() );
			
			// The zoom and filter restored here reach the render, because the render now exists.
			LoadData();
			UpdateTotalEventsText();
			
			RefreshTotalStatusLabelWidth();
			// This is added only after the data is loaded, and it is removed in
			// EpgForm_FormClosing.
			EPG.EpgInstance.MainStorage.DataChangedEvent += new EPG.Data.EpgDataChangedEvent( OnUpdateEpgEvent );
			// This runs last because it calls EpgRender.Goto to show the item handed over by the
			// scheduler.
			SelectSchedulerEvent();
		}

		private void UpdateTotalEventsText()
		{
			// The count comes from the whole main storage, not from the filtered channel list.
			statusInfoLabel.Text = PLoc.P.GetString("EPG_Total") + ": " + EPG.EpgInstance.MainStorage.TotalEventsCount;
		}
		
		private void ExportButton_Click(object sender, System.EventArgs e)
		{
			// Only the base name is preset. The extension comes from the dialog's filter settings.
			exportDialog.FileName = "epg";
			
			if( exportDialog.ShowDialog( this ) == DialogResult.OK )
			{
				int index = exportDialog.FilterIndex;
				
				// FilterIndex is 1-based. Index 1 exports XMLTV and any other index exports HTML.
				if( index == 1 ) // xml
				{
					EpgExport.ExportXmlTV(
						exportDialog.FileName,
						EpgRender.EpgStorage,
						EpgRender.GetEpgChannelList() );
				}
				else
				{
					// The HTML export writes events in the current default language. Both exports
					// use the render's filtered channel list.
					EpgExport.ExportToHTML(
						exportDialog.FileName,
						EpgRender.EpgStorage,
						EpgRender.GetEpgChannelList(),
						EpgEvent.DefaultLanguage );
				}
			}
		}

		private void OnFilterChange(object sender, EventArgs e)
		{
			// A null sender reapplies the last filter; any sender other than the two filter items selects CurrentPage.
			if( sender == null ) sender = m_lastFilter == EChannelsFilter.CurrentFolder ? FilterCurrentTreeFolderItem : FilterCurrentPageItem;
			EChannelsFilter ef = EChannelsFilter.CurrentChannelList;
			
			if( sender == FilterCurrentPageItem )
			{
				ef = EChannelsFilter.CurrentChannelList;
			}
			else if( sender == FilterCurrentTreeFolderItem )
			{
				ef = EChannelsFilter.CurrentFolder;
			}
			
			foreach( ToolStripMenuItem item in FilterDropDownButton.DropDownItems )
			{
				item.Image = item == sender ? statusImageList.Images[0] : null;
			}
			
			m_lastFilter = ef;
			// The render applies the filter itself. EpgRender must be set here.
			EpgRender.AfterSetFilter( ef );
			
			if( sender != null )
				FilterDropDownButton.Text = ((ToolStripMenuItem)sender).Text;
			
			RefreshTotalStatusLabelWidth();
			// The language list is rebuilt from the render's channel list, so it follows the
			// filter.
			CreateLanguagePopup();
		}
		
		/// <summary>
		/// Attached to each new render. It enables Record only while an event is selected.
		/// </summary>
		private void SelectionChangedProc( ElmeVex.UiEpg.EpgRenderers.BaseEpgRender render, EPG.Data.EpgEvent ev )
		{
			recordButton.Enabled = ( ev != null );
		}
		
		private void OnViewModeChange(object sender, System.EventArgs e)
		{
			// With no render yet, crt is the enum's default value.
			ERender crt = EpgRender == null ? default(ERender) : EpgRender.GetRenderType();
			ERender newRender = GridViewButton.Checked ? ERender.Grid : ERender.EpgCaptionsList;
			
			// A real click on the already active view does nothing.
			if( sender != null && newRender == crt )
				return;
			
			recordButton.Enabled = false;
			
			// The outgoing render's settings are saved so the new render can load them below.
			CommonFunctions.SaveRenderSettings( EpgRender, CMyOptions.GetConfigName() );
			
			DateTime dateTimeBack = DateTime.MinValue;
			ChannelID currentChannelID = new ChannelID();

			// Layout stays suspended until ResumeLayout below, while the old render is removed and
			// the new one is added.
			this.SuspendLayout();
			if( EpgRender != null )
			{
				// Channel and time are captured before disposal, so the new render reopens at the
				// same place. If no channel is known, it goes to now instead.
				currentChannelID = EpgRender.CurrentChannelID;
				dateTimeBack = EpgRender.CurrentEpgEventTime;
				EpgPlacePanel1.Controls.Remove( EpgRender );
				EpgRender.Dispose();
			}
			
			// Event, menu, image list and scheduler settings are set before Init, and the stored
			// settings are loaded only after the render is docked.
			EpgRender = BaseEpgRender.CreateByID( newRender );
			EPGChannelListHelperParams eparams = new ElmeVex.UiEpg.EpgFormChannelTree().MakeEPGChannelListHelperParams();
			EpgRender.SelectionChanged += new BaseEpgRender.SelectionChangedEvent( SelectionChangedProc );
			EpgRender.EventContextMenu = EventContextMenu;
			EpgRender.ChannelTypesImageList = GlobalResources.m_ChannelTreeImageList;
			EpgRender.SchedulerFunctions = m_schedulerFunctions;
			EpgRender.Init( eparams );
			EpgPlacePanel1.Controls.Add( EpgRender );
			EpgRender.Dock = DockStyle.Fill;
			
			CommonFunctions.LoadRenderSettings( EpgRender, CMyOptions.GetConfigName() );
			
			// A fresh render has no filter, so the last one is reapplied.
			EpgRender.AfterSetFilter( m_lastFilter );
			
			// Zoom applies only to the grid, so the button is disabled for the list view.
			if( newRender == ERender.Grid )
			{
				ZoomDropDownButton.Enabled = true;
			}
			else
			{
				ZoomDropDownButton.Enabled = false;
			}

			EpgRender.Focus();
			
			if (currentChannelID.IsEmpty())
			{
				this.NowButton_Click(null, null);
			}
			else
			{
				EpgRender.Goto(currentChannelID, dateTimeBack);
			}
			
			this.ResumeLayout();
			
			// The new render has no search position, so Find Next waits for a new search.
			findNextButton.Enabled = false;
		}
	
		/// <summary>
		/// Records that the form has been activated once. Later activations leave the flag
		/// unchanged.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			if( ! m_activated )
			{
				m_activated = true;
			}
		
			base.OnActivated( e );
		}
		
		protected void SaveData()
		{
			// These values must match the encodings read back in EpgForm_Load and LoadData.
			m_ini.WriteString( m_IniSection, "ViewMode", GridViewButton.Checked ? "0" : "1" );
			m_ini.WriteString( m_IniSection, "Zoom", m_zoom.ToString() );
			// The filter is stored as its integer enum value, which LoadData casts back.
			m_ini.WriteString( m_IniSection, "Filter", ((int)m_lastFilter).ToString() );
		}
		
		protected void LoadData()
		{
			try
			{	
				// A non-numeric value makes int.Parse throw, and the catch then skips zoom, filter
				// and centering. The range clamp below turns a stored 7 into 4 and a stored -2
				// into 0.
				m_zoom = int.Parse( m_ini.ReadString( m_IniSection, "Zoom", "4" ) );
				if( m_zoom < 0 ) m_zoom = 0;
				// This clamps to the five zoom items, which matches the five entries in the
				// SetZoom table.
				if( m_zoom >= ZoomDropDownButton.DropDownItems.Count ) m_zoom = ZoomDropDownButton.DropDownItems.Count - 1;
				
				object obj = null;
				switch( m_zoom )
				{
				case 0:
					obj = zoomItem1;
					break;
				case 1:
					obj = zoomItem2;
					break;
				case 2:
					obj = zoomItem3;
					break;
				case 3:
					obj = zoomItem4;
					break;
				case 4:
					obj = zoomItem5;
					break;
				}
				
				// Routing through the click handler updates the button text and image along with
				// SetZoom.
				OnZoomItemClick( obj, new EventArgs() );
				
				// Any parse failure skips the remaining steps, including centering, because of the
				// catch below.
				EChannelsFilter ef = (EChannelsFilter)int.Parse( m_ini.ReadString( m_IniSection, "Filter", "0" ) );
				
				// Stored filter values other than 0 and 1 fall back to the tree-folder filter.
				obj = FilterCurrentTreeFolderItem;
				switch( (int)ef )
				{
				case 0:
					obj = FilterCurrentPageItem;
					break;
				case 1:
					obj = FilterCurrentTreeFolderItem;
					break;
				}
				
				// This also rebuilds the language menu for the filtered channels.
				OnFilterChange( obj, new EventArgs() );
				
				CenterToParent();
			}
			catch( Exception )
			{
			}
		}

		private void EpgForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Delegates compare by target and method, so this removes the handler added in
			// EpgForm_Load.
			EPG.EpgInstance.MainStorage.DataChangedEvent -= new EPG.Data.EpgDataChangedEvent( OnUpdateEpgEvent );
			// This saves the render's own settings first, then the form's view mode, zoom and
			// filter.
			CommonFunctions.SaveRenderSettings( EpgRender, CMyOptions.GetConfigName() );
			SaveData();
		}

		private void activityTimer_Tick(object sender, System.EventArgs e)
		{
			if(m_activityImageLast != m_activityImageCurrent)
			{
				// The indicator advances one frame per tick, and only when data changed since the
				// last tick. With 8 images it cycles through frames 0 to 7. The test is for
				// inequality, so counter wrap-around does not stop it.
				m_activityImage = (m_activityImage + 1) % activityIndicatorImageList.Images.Count;
				
				activityIndicatorLabel.Image = activityIndicatorImageList.Images[m_activityImage];
				m_activityImageLast = m_activityImageCurrent;
				// The total is only recomputed on ticks after a change.
				UpdateTotalEventsText();
			}
		}
		
		private void OnUpdateEpgEvent(EPG.Data.EpgMagazine storage, EPG.Data.EpgDataChangedEventArgs e)
		{
			// This only bumps a counter. The timer does the UI work, so a burst of changes costs
			// one refresh per tick.
			m_activityImageCurrent++;
		}

		private void EpgForm_Resize(object sender, System.EventArgs e)
		{
			// The status bar width changes with the form, so the label width is recomputed.
			RefreshTotalStatusLabelWidth();
		}
		
		private void SelectSchedulerEvent()
		{
			// EpgRender must exist by now, because the Goto below dereferences it even when
			// nothing matched.
			if( m_evScheduler != null )
			{
				EPG.Data.EpgChannel ch = null;
				EPG.Data.EpgEvent ev = null;

				// The storage is locked while its event list is walked.
				lock( EPG.EpgInstance.MainStorage )
				{
					ch = EPG.EpgInstance.MainStorage.Find( m_evScheduler.m_ChannelID );

					if( ch != null )
					{
						foreach( EPG.Data.EpgEvent item in ch.Events )
						{
							// This picks the first event that overlaps the scheduled interval. For
							// a scheduled slot 20:00 to 21:00, an event from 19:30 to 20:15
							// matches, because 19:30 < 21:00 and 20:15 > 20:00.
							if( item.UtcTime < m_evScheduler.m_UtcStartTime + m_evScheduler.m_Duration
							    && item.UtcTime + item.Duration > m_evScheduler.m_UtcStartTime )
							{
								ev = item;
								break;
							}
						}
					}
				}
				
				// When no channel or event is found, it falls back to the scheduler item's own
				// channel and start time.
				this.EpgRender.Goto( ch == null ? m_evScheduler.m_ChannelID : ch.OrigenalChannel.m_ID,
				    ev == null ? m_evScheduler.m_UtcStartTime : ev.UtcTime );
				
				// The scheduler item is cleared so it is applied only once.
				m_evScheduler = null;
			}
		}

		private void TimeOffsetButton_Click(object sender, System.EventArgs e)
		{
			// The relations dialog opens with a new DeviceID. Its result is not inspected.
			using( ElmeVex.UiEpg.XmlTvChannelsRelationsForm form = new ElmeVex.UiEpg.XmlTvChannelsRelationsForm( ChannelList._m.m_EpgChannelsRelations, new DeviceID() ) )
			{
				if( form.ShowDialog(this) == DialogResult.OK )
				{
				}
			}
			
			// The filter is reapplied whatever the dialog returned.
			OnFilterChange( null, null );
		}

		private void ToSchedulerButton_Click(object sender, System.EventArgs e)
		{
			Win.Scheduler.STimeInterval ti = new Win.Scheduler.STimeInterval();
			EPG.Data.EpgEvent ev = EpgRender.GetCurrentEpgEvent();
			EPG.Data.EpgChannel ch = EpgRender.GetCurrentEpgChannel();

			if( ev != null && ev != null )
			{
				ti.m_ChannelID = ch.OrigenalChannel.m_ID ;
				ti.m_UtcStart = ev.UtcTime;
				ti.m_UtcEnd = ev.UtcTime + ev.Duration;
			}

			// Both branches show the scheduler with the form's owner. When the guide was opened
			// from the scheduler, m_toScheduler is set to true first.
			if( m_fromScheduler )
			{
				m_toScheduler = true;
				ElmeVex.NotModalForms.Scheduler.Show( this.Owner );
			}
			else
			{
				ElmeVex.NotModalForms.Scheduler.Show( this.Owner );
			}
		}

		private void importButton_Click(object sender, System.EventArgs e)
		{
			// The position is captured before the import so it can be restored afterwards. A
			// failed restore is ignored.
			ChannelID cid = EpgRender.CurrentChannelID;
			DateTime dt = EpgRender.CurrentEpgEventTime;

			if( importDialog.ShowDialog( this ) == DialogResult.OK )
			{
				bool bNeedForm = false;
				XmlTVProgressForm pf = null;
				ImportEpgChannelsList epgChannels = null;
				
				try
				{
					// The progress form is created with a maximum of 100, and the maximum is reset
					// to 3 just below.
					pf = XmlTVProgressForm.CreateAndShow( this, PLoc.P.GetString("EPG_Import_Importing_file"), 100 );
					Cursor = Cursors.WaitCursor;
					
					// The three steps are the file read (XMLTV, gz, zip or JTV), the relation
					// update and the storage import.
					pf.Max = 3;
					string error = "";
					// The reader may report a problem through error even when it returns channels.
					// The message below then shows that text.
					epgChannels = Import.ReadEpgFile( new NoPCLImp.PclFileImp( importDialog.FileName ), null, importDialog.FileName, null, ref error, ImportEpgChannelsList.RequestAllData() );
					pf.Progress++;
					
					if( epgChannels != null && epgChannels.Count > 0 )
					{
						// Maps the file's channels to channel IDs through the stored relations. It
						// sets bNeedForm when the relations dialog should be shown.
						List<EpgChannel> epgChannelsRo = ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList( epgChannels, importDialog.FileName, out bNeedForm );
						pf.Progress++;
						EPG.EpgInstance.MainStorage.ImportList( epgChannelsRo );
						pf.Progress++;
					}
					// nothing read (not a guide file, or an empty one) or the reader's own error
					if( epgChannels == null || epgChannels.Count == 0 || !string.IsNullOrEmpty( error ) )
					{
						pf.Close();
						MessageBox.Show( this, PLoc.P.GetString("EPG_Import_Error_during|_importing_file") + ( string.IsNullOrEmpty( error ) ? "" : "\n" + error ) );
					}
				}
				catch( Exception )
				{
					pf.Close();
					MessageBox.Show( this, PLoc.P.GetString("EPG_Import_Error_during|_importing_file") );
				}
				finally
				{
					pf.Close();
					// The wait cursor is restored whether the import succeeded or failed.
					Cursor = Cursors.Default;
				}
				
				// Unmapped channels open the relations dialog, and the data is re-imported only
				// when the mapping was actually updated.
				if( bNeedForm )
				{
					using( ElmeVex.UiEpg.XmlTvChannelsRelationsForm form = new ElmeVex.UiEpg.XmlTvChannelsRelationsForm( ChannelList._m.m_EpgChannelsRelations, new DeviceID() ) )
					{
						if( form.ShowDialog( this ) == DialogResult.OK )
						{
							if( form.IsUpdated )
							{
								// The same channel list read from the file is mapped again with
								// the updated relations, without reading the file a second time.
								List<EpgChannel> epgChannelsRo = ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList( epgChannels, importDialog.FileName, out bNeedForm );
								EPG.EpgInstance.MainStorage.ImportList( epgChannelsRo );
							}
						}
					}
				}
				
				try
				{
					// Returns to the channel and time captured before the import. Any exception is
					// swallowed.
					EpgRender.Goto( cid, dt );
				}
				catch
				{
				}
			}
			
			// This runs even when the open dialog was cancelled.
			UpdateTotalEventsText();
			// Reapplying the filter also rebuilds the language menu, which can gain languages from
			// imported data.
			OnFilterChange( null, null );
		}

		private void EpgForm_Shown(object sender, EventArgs e)
		{
		    NowButton_Click(null, null);
			activityTimer.Start();
		}

		private void CancelButton1_Click(object sender, EventArgs e)
		{
			// The exit button carries DialogResult.OK, so a modal caller sees OK when this closes
			// the form.
			Close();
		}

		private void EventContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Menu items mirror the current selection each time the menu opens.
			FindNexttoolStripMenuItem4.Enabled = this.findNextButton.Enabled;
			// EpgRender must exist when the menu opens. Change Channel needs only a channel, while
			// Record and Reminder need an event.
			ChangeChannelToolStripMenuItem5.Enabled = ( EpgRender.GetCurrentEpgChannel() != null );
			bool en = ( EpgRender.GetCurrentEpgEvent() != null );
			ReminderToolStripMenuItem7.Enabled = en;
			RecordtoolStripMenuItem6.Enabled = en;
		}

		private void ChangeChannelToolStripMenuItem5_Click(object sender, System.EventArgs e)
		{
			EPG.Data.EpgChannel ch = EpgRender.GetCurrentEpgChannel();
			if( ch != null )
			{
				// Switches to the selected channel's original ID through SchedulerEvents, passing
				// DateTime.MinValue as the time.
				SchedulerEvents.IEpgRenderBackAPI_SetCurrentChannel( ch.OrigenalChannel.m_ID, DateTime.MinValue );
			}
		}
	}

}
