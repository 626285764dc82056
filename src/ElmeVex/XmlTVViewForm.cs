/*
 * Shows an XMLTV file's program guide in a modal window so the user can browse it before importing
 * it. The static Show reads the file behind a progress form with nine steps. The constructor turns
 * the data into an EpgStorage, merges channel relations and shifts telecast times. The Load
 * handler sizes the views, restores INI settings, builds the language menu, picks the view and
 * closes the progress form. Buttons switch between the grid (epgTable) and the list (epgList),
 * search, jump to now, zoom, edit channel relations or import into the global EpgStorage. Closing
 * the form writes the settings back to the INI file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#region -=[ INI ключи ]=--------------------------------------------------------
// Вид отображения программы: 0 - стоками, 1 - таблицей.
// "Visible=0 | 1"

// Ширина и высота окна.
// "Width=WWW", "Height=HHH"

// Ширина скрола с названиями каналов.
// "ChannelListWidth=WWW"

// Высота скрола с описанием.
// "DescriptionHeight=LLL"

// Высота панели с описанием передачи.
// "DescriptionPanelHeight=HHH"

// Язык по умолчанию.
// "EpgDefaultLanguage=CULTURE_ID"
#endregion ----------------------------------------------------------------------

namespace ElmeVex
{

    // -----------------------------------------------------------------------------

    public partial class XmlTVViewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Orders Language objects for the language menu by the name GetLocalizedName returns when
        /// given an empty string. Both arguments are cast to Language, so any other element type
        /// throws InvalidCastException during Sort.
        /// </summary>
        private class ILanguageComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                Language lx = (Language)x;
                Language ly = (Language)y;

                return lx.GetLocalizedName("").CompareTo(ly.GetLocalizedName(""));
            }
        }

        /// <summary>
        /// Container that owns the non-control components, here statusImageList; Dispose releases
        /// it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private EpgList epgList;
        private System.Windows.Forms.GroupBox buttonGroupBox;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.RadioButton ListViewButton;
        private System.Windows.Forms.RadioButton GridViewButton;
        private System.Windows.Forms.Button NowButton;
        private System.Windows.Forms.Button exitButton;
        private System.Windows.Forms.Button settingsButton;
        private System.Windows.Forms.Button findNextButton;
        private System.Windows.Forms.Button findButton;
        private System.Windows.Forms.Panel epgPanel;
        private EpgTable epgTable;
        private System.Windows.Forms.Splitter epgSplitter;
        private System.Windows.Forms.Panel DescriptionPanel;
        private System.Windows.Forms.TextBox DescriptionTextBox;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripDropDownButton ZoomDropDownButton;
                /// <summary>
                /// Disposes the component container only when called with disposing true, then lets
                /// the base class release the controls.
                /// </summary>
                protected override void Dispose( bool disposing )
                {
                        if( disposing && (components is System.ComponentModel.IContainer) )
                        {
                                components.Dispose();
                        }
                        base.Dispose( disposing );
                }
        #region -=[ Windows Form Designer generated code ]=-----------------------
        /// <summary>
        /// Parsed file the form was opened for; the settings dialog reads its channels and the
        /// import button adds it to the global storage.
        /// </summary>
        protected XmlTV m_xmlTV;
        /// <summary>
        /// Progress form created by Show; the constructor moves it to steps 6 and 7, and the Load
        /// handler moves it to 8 and 9 before closing it.
        /// </summary>
        protected XmlTVProgressForm m_xmlProgress;
        /// <summary>
        /// Starts as the file's own relations with the global relations merged in. The settings
        /// dialog edits it, and the import merges it back into the global instance.
        /// </summary>
        protected XmlTVChannelRelations m_chRel; // Отношения каналов.
        /// <summary>
        /// Minutes of shift already applied to each channel, indexed like m_epgStorage.
        /// ApplyChannelTimeShifts moves telecasts only by the difference from this value, so it can
        /// run repeatedly without adding shifts twice.
        /// </summary>
        protected ArrayList m_channelDeltas; // Сдвиг телепередач по каналам.
        /// <summary>
        /// Index of the selected zoom item, kept in the range 0 to 4 by LoadSettings and written to
        /// the INI file by SaveSettings.
        /// </summary>
        protected int m_zoom = 1;
        private ToolStripMenuItem zoomItem1;
        private ToolStripMenuItem zoomItem2;
        private ToolStripMenuItem zoomItem3;
        private ToolStripMenuItem zoomItem4;
        private ToolStripMenuItem zoomItem5;
        private ToolStripStatusLabel spaceLabel;
        private ToolStripDropDownButton languageDropDownButton;
        private ImageList statusImageList;

        /// <summary>
        /// The view switch reaches ViewButton_Click in two ways: through the list button's
        /// CheckedChanged, which fires on both checking and unchecking, and through the grid
        /// button's Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(XmlTVViewForm));
            this.buttonGroupBox = new System.Windows.Forms.GroupBox();
            this.importButton = new System.Windows.Forms.Button();
            this.ListViewButton = new System.Windows.Forms.RadioButton();
            this.GridViewButton = new System.Windows.Forms.RadioButton();
            this.NowButton = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            this.settingsButton = new System.Windows.Forms.Button();
            this.findNextButton = new System.Windows.Forms.Button();
            this.findButton = new System.Windows.Forms.Button();
            this.epgPanel = new System.Windows.Forms.Panel();
            this.epgSplitter = new System.Windows.Forms.Splitter();
            this.DescriptionPanel = new System.Windows.Forms.Panel();
            this.DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.epgList = new ElmeVex.EpgList();
            this.epgTable = new ElmeVex.EpgTable();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.ZoomDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.zoomItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.spaceLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.languageDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.statusImageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonGroupBox.SuspendLayout();
            this.epgPanel.SuspendLayout();
            this.DescriptionPanel.SuspendLayout();
            this.statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonGroupBox
            // 
            resources.ApplyResources(this.buttonGroupBox, "buttonGroupBox");
            this.buttonGroupBox.Controls.Add(this.importButton);
            this.buttonGroupBox.Controls.Add(this.ListViewButton);
            this.buttonGroupBox.Controls.Add(this.GridViewButton);
            this.buttonGroupBox.Controls.Add(this.NowButton);
            this.buttonGroupBox.Controls.Add(this.exitButton);
            this.buttonGroupBox.Controls.Add(this.settingsButton);
            this.buttonGroupBox.Controls.Add(this.findNextButton);
            this.buttonGroupBox.Controls.Add(this.findButton);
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
            // ListViewButton
            // 
            resources.ApplyResources(this.ListViewButton, "ListViewButton");
            this.ListViewButton.Name = "ListViewButton";
            this.ListViewButton.UseVisualStyleBackColor = true;
            this.ListViewButton.CheckedChanged += new System.EventHandler(this.ViewButton_Click);
            // 
            // GridViewButton
            // 
            resources.ApplyResources(this.GridViewButton, "GridViewButton");
            this.GridViewButton.Checked = true;
            this.GridViewButton.Name = "GridViewButton";
            this.GridViewButton.TabStop = true;
            this.GridViewButton.UseVisualStyleBackColor = true;
            this.GridViewButton.Click += new System.EventHandler(this.ViewButton_Click);
            // 
            // NowButton
            // 
            resources.ApplyResources(this.NowButton, "NowButton");
            this.NowButton.Name = "NowButton";
            this.NowButton.UseVisualStyleBackColor = true;
            this.NowButton.Click += new System.EventHandler(this.NowButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;
            // 
            // settingsButton
            // 
            resources.ApplyResources(this.settingsButton, "settingsButton");
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.UseVisualStyleBackColor = true;
            this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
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
            // epgPanel
            // 
            resources.ApplyResources(this.epgPanel, "epgPanel");
            this.epgPanel.Controls.Add(this.epgTable);
            this.epgPanel.Controls.Add(this.epgSplitter);
            this.epgPanel.Controls.Add(this.DescriptionPanel);
            this.epgPanel.Name = "epgPanel";
            // 
            // epgSplitter
            // 
            resources.ApplyResources(this.epgSplitter, "epgSplitter");
            this.epgSplitter.Name = "epgSplitter";
            this.epgSplitter.TabStop = false;
            // 
            // DescriptionPanel
            // 
            this.DescriptionPanel.BackColor = System.Drawing.Color.White;
            this.DescriptionPanel.BorderStyle = BorderStyle.Fixed3D;
            this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
            resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
            this.DescriptionPanel.Name = "DescriptionPanel";
            // 
            // DescriptionTextBox
            // 
            resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
            this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
            this.DescriptionTextBox.BorderStyle = BorderStyle.None;
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.ReadOnly = true;
            this.DescriptionTextBox.Resize += new System.EventHandler(this.DescriptionTextBox_Resize);
            // 
            // epgList
            // 
            resources.ApplyResources(this.epgList, "epgList");
            this.epgList.AutoChannelListWidth = false;
            this.epgList.ChannelListWidth = 87;
            this.epgList.DescriptionHeight = 22;
            this.epgList.Filter = ChannelTreeProcessing.ChannelFilter.ShowAll;
            this.epgList.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.epgList.ListsSpaceColor = System.Drawing.Color.OldLace;
            this.epgList.Name = "epgList";
            this.epgList.NoHScrollMode = false;
            this.epgList.SchedulerFunctions = false;
            this.epgList.SourceEpgStorage = null;
            this.epgList.SpecialActiveSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.epgList.SpecialSelection = false;
            this.epgList.SpecialSelectionActiveForeColor = System.Drawing.Color.White;
            this.epgList.SpecialSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.epgList.SpecialSelectionForeColor = System.Drawing.Color.White;
            this.epgList.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.epgList.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.epgList.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            // 
            // epgTable
            // 
            this.epgTable.BackColor = System.Drawing.Color.White;
            this.epgTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.epgTable.ChNamesBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.epgTable.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.epgTable.ChNamesCurrentForegroundColor = System.Drawing.Color.Blue;
            this.epgTable.ChNamesFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.epgTable.ChNamesForegroundColor = System.Drawing.Color.Black;
            this.epgTable.ChNamesWidth = 100;
            resources.ApplyResources(this.epgTable, "epgTable");
            this.epgTable.Filter = ChannelTreeProcessing.ChannelFilter.ShowAll;
            this.epgTable.Name = "epgTable";
            this.epgTable.SchedulerFuctions = false;
            this.epgTable.SelectedId = ((long)(-1));
            this.epgTable.SourceEpgStorage = null;
            this.epgTable.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.epgTable.TelecastActiveForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.epgTable.TelecastActiveRecordForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.epgTable.TelecastContentBackColor = System.Drawing.Color.AntiqueWhite;
            this.epgTable.TelecastContentTextColor = System.Drawing.Color.DodgerBlue;
            this.epgTable.TelecastFont = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.epgTable.TelecastForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.epgTable.TelecastParentControlColor = System.Drawing.Color.MediumOrchid;
            this.epgTable.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.epgTable.TelecastRecordForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastSelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.epgTable.TelecastSelectedForegroundColor = System.Drawing.Color.White;
            this.epgTable.TelecastSelectedRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.epgTable.TelecastSelectedRecordForegroundColor = System.Drawing.Color.White;
            this.epgTable.TelecastSpaceColor = System.Drawing.Color.OldLace;
            this.epgTable.TimeScaleBackColor = System.Drawing.Color.White;
            this.epgTable.TimeScaleCurTimeLineColor = System.Drawing.Color.Red;
            this.epgTable.TimeScaleDateFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.epgTable.TimeScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.epgTable.TimeScaleForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TimeScaleHeight = 40;
            this.epgTable.TimeScaleLineColor = System.Drawing.Color.Silver;
            this.epgTable.TimeScaleScale = 5;
            this.epgTable.SelectionChanged += new ElmeVex.EpgTable.SelectionChangedEvent(this.EpgTable_SelectionChanged);
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new ToolStripItem[] {
            this.ZoomDropDownButton,
            this.spaceLabel,
            this.languageDropDownButton});
            this.statusBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            this.statusBar.SizingGrip = false;
            // 
            // ZoomDropDownButton
            // 
            this.ZoomDropDownButton.AutoToolTip = false;
            this.ZoomDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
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
            this.zoomItem1.Click += new System.EventHandler(this.ZoomChanged_Click);
            // 
            // zoomItem2
            // 
            resources.ApplyResources(this.zoomItem2, "zoomItem2");
            this.zoomItem2.Name = "zoomItem2";
            this.zoomItem2.Click += new System.EventHandler(this.ZoomChanged_Click);
            // 
            // zoomItem3
            // 
            resources.ApplyResources(this.zoomItem3, "zoomItem3");
            this.zoomItem3.Name = "zoomItem3";
            this.zoomItem3.Click += new System.EventHandler(this.ZoomChanged_Click);
            // 
            // zoomItem4
            // 
            resources.ApplyResources(this.zoomItem4, "zoomItem4");
            this.zoomItem4.Name = "zoomItem4";
            this.zoomItem4.Click += new System.EventHandler(this.ZoomChanged_Click);
            // 
            // zoomItem5
            // 
            resources.ApplyResources(this.zoomItem5, "zoomItem5");
            this.zoomItem5.Name = "zoomItem5";
            this.zoomItem5.Click += new System.EventHandler(this.ZoomChanged_Click);
            // 
            // spaceLabel
            // 
            resources.ApplyResources(this.spaceLabel, "spaceLabel");
            this.spaceLabel.Name = "spaceLabel";
            // 
            // languageDropDownButton
            // 
            this.languageDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.languageDropDownButton, "languageDropDownButton");
            this.languageDropDownButton.Name = "languageDropDownButton";
            // 
            // statusImageList
            // 
            this.statusImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("statusImageList.ImageStream")));
            this.statusImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.statusImageList.Images.SetKeyName(0, "languageBullet.ico");
            // 
            // XmlTVViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.epgList);
            this.Controls.Add(this.buttonGroupBox);
            this.Controls.Add(this.epgPanel);
            this.MinimizeBox = false;
            this.Name = "XmlTVViewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.XmlTVViewForm_FormClosing);
            this.Load += new System.EventHandler(this.XmlTVViewForm_Load);
            this.buttonGroupBox.ResumeLayout(false);
            this.epgPanel.ResumeLayout(false);
            this.DescriptionPanel.ResumeLayout(false);
            this.DescriptionPanel.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion -=[ Windows Form Designer generated code ]=----------------------

        /// <summary>
        /// Builds the viewing model from an already valid XmlTV. The fields are set before
        /// InitializeComponent so later steps can use them. Any exception inside the try block is
        /// swallowed, which leaves the progress form at its last step and the form still opens.
        /// </summary>
        public XmlTVViewForm(XmlTV xml, XmlTVProgressForm xmlProgress)
        {
            // Установка параметров.
            m_xmlTV = xml;
            m_xmlProgress = xmlProgress;

            // Инициализация окна.
            InitializeComponent();

            // Right-aligned items stack from the right edge, so adding them in the order language,
            // space, zoom puts zoom leftmost.
            this.languageDropDownButton.Alignment = ToolStripItemAlignment.Right;
            this.spaceLabel.Alignment = ToolStripItemAlignment.Right;
            this.ZoomDropDownButton.Alignment = ToolStripItemAlignment.Right;

            try
            {
                // Получение данных программы передач.
                m_epgStorage = EpgStorage.FromXmlTV(m_xmlTV);
                // Both views share one storage, so time shifts applied to it show up in the grid
                // and the list alike.
                epgTable.SourceEpgStorage = m_epgStorage;
                epgList.SourceEpgStorage = m_epgStorage;

                // Step 6 of the 9 that Show gave the progress form.
                m_xmlProgress.Progress = 6;

                // Получены отношения каналов и смещения времени.
                m_chRel = m_xmlTV.GetChannelRelations();
                // Merges the global relations instance into the file's relations in
                // UpdateExistingChannels mode.
                m_chRel.Add(XmlTVChannelRelations.Instance, XmlTVChannelRelations.AddMode.UpdateExistingChannels);

                // One zero per channel, so the first ApplyChannelTimeShifts call moves each
                // channel by its full configured shift.
                m_channelDeltas = new ArrayList();
                for (int i = 0; i < m_epgStorage.Count; i++)
                {
                    m_channelDeltas.Add(0);
                }

                // Преобразование времени.
                ApplyChannelTimeShifts();

                // Step 7 is reached only if every step above succeeded.
                m_xmlProgress.Progress = 7;

            }
            catch (Exception)
            {
            }

            
        }

        /// <summary>Показывает этот диалог для файлы и отображает прогресс.</summary>
        public static void Show(Form parent, string xmlTVFileName)
        {
            // Stays null unless the file loads and reports itself valid; null selects the error
            // branch below.
            XmlTV xml = null;

            // The maximum of 9 covers the whole opening: reading the file up to step 5, the
            // constructor to 7 and the Load handler to 9.
            XmlTVProgressForm xmlProgress =
                            XmlTVProgressForm.CreateAndShow(parent,
                                                "m_xmlTVImport", 9);

            // Открытие файла; блокируется на время выполнения.
            try
            {
                // An invalid result and an exception both end with xml null, so both lead to the
                // same error message.
                xml = XmlTV.FromFile(xmlTVFileName, xmlProgress, 5);
                if (xml.IsValid == false)
                {
                    xml = null;
                }
            }
            catch (Exception)
            {
            }

            // Set to 5 whatever FromFile reached, so the constructor always continues from the
            // same point.
            xmlProgress.Progress = 5;

            // On failure the progress form is closed before the message box and no view form is
            // created.
            if (xml == null)
            {
                xmlProgress.Close();
                MessageBox.Show("m_errXmltvInvalid", xmlTVFileName);
                return;
            }

            // The wait cursor covers the constructor, which builds the storage and shifts times,
            // and is restored before the modal ShowDialog.
            Cursor oldCursor = parent.Cursor;
            parent.Cursor = Cursors.WaitCursor;

            // Создание окна.
            #region -=[ Описание ]=-------------------------------------------------
            // Создание окна для просмотра.
            // В этом конструкторе при успешном выполнении выводится прогресс.
            #endregion ----------------------------------------------------------------
            XmlTVViewForm viewForm = new XmlTVViewForm(xml, xmlProgress);
            // The window title shows the path of the file being viewed.
            viewForm.Text = xmlTVFileName;

            parent.Cursor = oldCursor;

            // Показ окна.
            viewForm.ShowDialog(parent);
        }

        /// <summary>
        /// Moves telecast times to the shift configured in m_chRel for each channel. For example,
        /// with 120 configured and 0 recorded, the delta is 120, every telecast moves +2 h and 120
        /// is recorded. If the setting later becomes 60, the delta is -60 and telecasts move back 1
        /// h. A channel missing from the relations targets 0, which undoes any earlier shift.
        /// </summary>
        protected void ApplyChannelTimeShifts()
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Применяет настроенные смещения времени.
            // Для каналов с измененным смещением сдвигается время начала и конца.
            #endregion ----------------------------------------------------------------
            for (int i = 0; i < m_epgStorage.Count; i++)
            {
                // Index i addresses both the storage and m_channelDeltas, so both must hold the
                // same number of entries, as the constructor ensures.
                EpgChannelData channel = m_epgStorage[i];
                int timeShiftMinutes
                        = m_chRel.Contains(channel.m_Caption) ? m_chRel.GetTimeShift(channel.m_Caption) : 0;
                // Target minus already applied; zero means nothing changed for this channel and it
                // is skipped.
                int deltaMinutes = timeShiftMinutes - (int)m_channelDeltas[i];

                if (deltaMinutes != 0)
                {
                    // Records the new total before moving the telecasts, so the next call computes
                    // its delta from this value.
                    m_channelDeltas[i] = timeShiftMinutes;

                    // Применяется смещение.
                    foreach (EpgTelecastData telecast in channel.m_Telecasts)
                    {
                        // Minutes are converted to fractional hours; for example 90 becomes
                        // AddHours(1.5). Only m_Time is moved.
                        telecast.m_Time = telecast.m_Time.AddHours((double)deltaMinutes / 60.0);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the language drop-down from the languages found in the guide plus the global
        /// default language and the app's first audio language. Items are appended to the existing
        /// drop-down items.
        /// </summary>
        protected void BuildLanguageMenu()
        {
             #region -=[ Описание ]=-------------------------------------------------
            // Заполняет выпадающий список языков программы передач.
            #endregion ----------------------------------------------------------------
            Hashtable allLanguages = (Hashtable)m_epgStorage.Languages.Clone();

            // Contains and Equals on Language keys decide duplicates, so a language already in the
            // guide is not added twice.
            if (!allLanguages.Contains(EpgStorage.Instance.DefaultLanguage))
            {
                allLanguages.Add(EpgStorage.Instance.DefaultLanguage, true);
            }

            if (!allLanguages.Contains(AppConfig.Instance.m_DefaultAudioLng1))
            {
                allLanguages.Add(AppConfig.Instance.m_DefaultAudioLng1, true);
            }

            // Создается упорядоченный массив языков для выпадающего списка.
            ArrayList sortedLanguages = new ArrayList();

            // Only the keys matter here; the true values exist just to fill the table.
            foreach (Language lang in allLanguages.Keys)
            {
                sortedLanguages.Add(lang);
            }

            sortedLanguages.Sort(new ILanguageComparer());

            // Добавляются в выпадающий список.

            foreach (Language lng in sortedLanguages)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                // The localized "m_noInfo" string is passed to GetLocalizedName along with the
                // language.
                item.Text = lng.GetLocalizedName(Localization.Strings.GetString("m_noInfo"));
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                item.Tag = lng;
                item.Click += new EventHandler(languageItem_Click);

                // The bullet image (statusImageList index 0) marks the current default language;
                // languageItem_Click later moves it.
                item.Image =
                    lng.Equals(EpgStorage.Instance.DefaultLanguage) ?
                        this.statusImageList.Images[0] : null;
                
                this.languageDropDownButton.DropDownItems.Add(item);
            }
            // The button caption comes from the default language's localized name, called with
            // "m_titleStatusLanguage".
            this.languageDropDownButton.Text =
                EpgStorage.Instance.DefaultLanguage.GetLocalizedName(
                    "m_titleStatusLanguage");
        }

        /// <summary>
        /// Shows either the grid panel or the list, depending on GridViewButton, and hides the
        /// other. The shown view is placed at the top left and stretched to 4 px short of the
        /// button group. The selection is copied from the view being hidden, so the same telecast
        /// stays selected. Load also calls this to apply the restored view.
        /// </summary>
        private void ViewButton_Click(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Меняет вид отображения программ: списком или таблицей.
            #endregion ----------------------------------------------------------------
            if (GridViewButton.Checked == true)
            {
                // Выбран вид в виде таблицы.
                epgList.Visible = false;

                epgPanel.Visible = true;
                epgPanel.Location = new Point(0, 0);
                epgPanel.Width = buttonGroupBox.Left - 4;

                // Zoom changes only the grid's time scale and font, so it is enabled only in grid
                // view.
                this.ZoomDropDownButton.Enabled = true;
                
                epgTable.SetSelection(
                    epgList.GetSelectedChannel(),
                    epgList.GetSelectedTelecast());

                epgTable.Focus();
            }
            else
            {
                // Выбран вид в виде списка.
                epgPanel.Visible = false;

                epgList.Visible = true;
                epgList.Location = new Point(0, 0);
                epgList.Width = buttonGroupBox.Left - 4;

                this.ZoomDropDownButton.Enabled = false;
                
                epgList.SetSelection(
                    epgTable.GetSelectedChannel(),
                    epgTable.GetSelectedTelecast());

                epgList.Focus();
            }

            // Search state belongs to the view that was active before, so Find next stays off
            // until a new Find in the current view.
            findNextButton.Enabled = false;
        }

        /// <summary>
        /// Runs when the form is first shown and finishes the setup the constructor began.
        /// LoadSettings runs before BuildLanguageMenu so that the bullet marks the restored default
        /// language. It also runs before ViewButton_Click so that the restored view choice is
        /// applied.
        /// </summary>
        private void XmlTVViewForm_Load(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Выполняется после отрисовки окна.
            #endregion ----------------------------------------------------------------
            m_xmlProgress.Progress = 8;

            // Вид окна после конструктора меняется, поэтому задается закладка.
            epgPanel.Height = ClientSize.Height - 1;
            // Both views fill the client height less 1 px; the list's channel column starts at
            // half the width left of the button group.
            epgList.Height = ClientSize.Height - 1;
            epgList.channelList.Width = (buttonGroupBox.Left - 4) / 2;
 
            // Загружаются установки окна.
            try
            {
                // Exceptions from creating the INI file are caught here; LoadSettings catches its
                // own parsing errors.
                LoadSettings();
            }
            catch (Exception)
            {
            }

            // Заполняется выпадающий список языков и задается вид.
            BuildLanguageMenu();

            // Applies the view chosen by the radio buttons as LoadSettings left them.
            ViewButton_Click(this, new EventArgs());

            m_xmlProgress.Progress = 9;

            // Closing the progress form at step 9 ends the sequence that Show started.
            m_xmlProgress.Close();
        }

        /// <summary>
        /// Win32 call that returns the window's show state and restore rectangle; the struct's
        /// length field must be set before the call.
        /// </summary>
        [DllImport("user32")]
        private static extern bool GetWindowPlacement(IntPtr hwnd, ref WindowPlacement lpwndpl);

        /// <summary>
        /// Writes the window size, splitter sizes, view, zoom and default language to the EPG
        /// section of the app's INI file. Called on every close. The restore rectangle is used so
        /// that a maximized window saves its normal size rather than the screen size.
        /// </summary>
        protected void SaveSettings()
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Сохраняет установки окна: толщина и высота описания и каналов.
            #endregion ----------------------------------------------------------------
            int width, height;

            // Определение сохраняемых размеров окна.
            WindowPlacement placement = new WindowPlacement();
            // Win32 requires the struct's size in the length field for GetWindowPlacement to
            // succeed.
            placement.length = (uint)Marshal.SizeOf(placement);
            bool result = GetWindowPlacement(this.Handle, ref placement);

            if (result == true)
            {
                // Rectangle edges are converted to a size; left 100 and right 900 give a width of
                // 800.
                width = placement.normalPosition.right - placement.normalPosition.left;
                height = placement.normalPosition.bottom - placement.normalPosition.top;
            }
            else
            {
                // If the call fails, the current size is saved instead, even when maximized.
                width = this.Width;
                height = this.Height;
            }  

            // Запись в ini-файл.
            IniFile file = new IniFile(AppConfig.GetFileName());

            file.WriteString(EpgStorage.m_IniSection, "Width", width.ToString());
            file.WriteString(EpgStorage.m_IniSection, "Height", height.ToString());
            file.WriteString(EpgStorage.m_IniSection, "DescriptionPanelHeight", DescriptionPanel.Height.ToString());
            file.WriteString(EpgStorage.m_IniSection, "ChannelListWidth", epgList.ChannelListWidth.ToString());
            file.WriteString(EpgStorage.m_IniSection, "DescriptionHeight", epgList.DescriptionHeight.ToString());
            // "1" records the grid view and "0" the list view; LoadSettings reads them back the
            // same way.
            file.WriteString(EpgStorage.m_IniSection, "Visible",
                                GridViewButton.Checked ? "1" : "0");
            file.WriteString(EpgStorage.m_IniSection, "Zoom",
                                m_zoom.ToString());
            // Stored as the numeric culture ID, which LoadSettings parses with uint.Parse.
            file.WriteString(EpgStorage.m_IniSection, "EpgDefaultLanguage", 
                                EpgStorage.Instance.DefaultLanguage.GetCultureID().ToString());
        
        }

        /// <summary>
        /// Restores what SaveSettings wrote, each value with a default for a missing key. A
        /// malformed number throws in int.Parse or uint.Parse and is caught at the end. That skips
        /// every later step, so those settings keep their designer values and the window is not
        /// centered.
        /// </summary>
        protected void LoadSettings()
        {

            #region -=[ Описание ]=-------------------------------------------------
            // Загружает толщину и высоту описания и каналов.
            #endregion ----------------------------------------------------------------
            IniFile file = new IniFile(AppConfig.GetFileName());

            try
            {
                //{{ Установка загруженных размеров окна.
                this.Width =
                    int.Parse(file.ReadString(EpgStorage.m_IniSection, "Width", "800"));

                this.Height =
                    int.Parse(file.ReadString(EpgStorage.m_IniSection, "Height", "600"));

                DescriptionPanel.Height =
                    int.Parse(file.ReadString(EpgStorage.m_IniSection, "DescriptionPanelHeight", "22"));

                epgList.ChannelListWidth =
                    int.Parse(file.ReadString(EpgStorage.m_IniSection, "ChannelListWidth", "96"));

                epgList.DescriptionHeight =
                    int.Parse(file.ReadString(EpgStorage.m_IniSection, "DescriptionHeight", "22"));
                //}}

                string visible = file.ReadString(EpgStorage.m_IniSection, "Visible", "1");

                // Any value other than "1", including an empty one, selects the list view.
                if (visible == "1")
                {
                    GridViewButton.Checked = true;
                }
                else
                {
                    ListViewButton.Checked = true;
                }
                
                //{{ Установка масштаба гриди.
                this.m_zoom = int.Parse(
                        file.ReadString(EpgStorage.m_IniSection, "Zoom", "0"));

                // Clamps the stored index to the menu's range; with five items, 7 becomes 4 and -2
                // becomes 0.
                if (this.m_zoom < 0)
                {
                    this.m_zoom = 0;
                }

                if (this.m_zoom >= this.ZoomDropDownButton.DropDownItems.Count)
                {
                    this.m_zoom = this.ZoomDropDownButton.DropDownItems.Count - 1;
                }

                object zoomItem = null;

                // After clamping, the index is 0 to 4, so one of the five items is always chosen.
                switch (this.m_zoom)
                {
                    case 0:
                        zoomItem = this.zoomItem1;
                        break;
                    case 1:
                        zoomItem = this.zoomItem2;
                        break;
                    case 2:
                        zoomItem = this.zoomItem3;
                        break;
                    case 3:
                        zoomItem = this.zoomItem4;
                        break;
                    case 4:
                        zoomItem = this.zoomItem5;
                        break;
                }

                // Calls the click handler directly, so the button caption, image and grid scale
                // are updated the same way as for a user click.
                this.ZoomChanged_Click(zoomItem, new EventArgs());
                //}}

                //{{ Установка языка
                Language language = new Language(

                    uint.Parse(file.ReadString(EpgStorage.m_IniSection, "EpgDefaultLanguage",
                            EpgStorage.Instance.DefaultLanguage.GetCultureID().ToString()))

                    );
                // Sets the global storage's default language, which then applies beyond this
                // window.
                EpgStorage.Instance.DefaultLanguage = language;
                //}}


                this.ApplySizeToTableAndDescription();

                // Centering comes after the size change so the new size is centered.
                this.CenterToParent();

            }
            catch (Exception)
            {
            }
        }

    
        /// <summary>
        /// Repaints the grid and reloads the description of the grid's selected telecast, even in
        /// list view, then recomputes the scroll bars and list texts. Used after settings load and
        /// after a language change.
        /// </summary>
        private void ApplySizeToTableAndDescription()
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Устанавливает новый размер для отображения информации.
            #endregion ----------------------------------------------------------------
            epgTable.Refresh();

            DescriptionTextBox.Text =
                (epgTable.GetSelectedTelecast() != null) ? epgTable.GetSelectedTelecast().Description : "";

            UpdateDescriptionScrollBars();
            epgList.RefreshTelecastTexts();
        }

        /// <summary>
        /// Applies zoom step index by picking the time-scale value and font size from EpgTable's
        /// static tables at that index, so index must be within both. The new font keeps the old
        /// family and style. EnsureVisible scrolls the selected telecast back into view after
        /// rescaling.
        /// </summary>
        protected void SetZoomLevel(int index)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Изменяет масштаб грида.
            #endregion ----------------------------------------------------------------
            epgTable.TimeScaleScale = EpgTable.TimeRulerScales[index];

            Font font = new Font(epgTable.TelecastFont.FontFamily,
                                    EpgTable.FontSizes[index],
                                    epgTable.TelecastFont.Style);

            epgTable.TelecastFont = font;
            epgTable.Refresh();
            epgTable.EnsureVisible(epgTable.SelectedId);
            this.m_zoom = index;

        }

        /// <summary>
        /// Runs on every close, whether from Exit or from the import setting DialogResult.
        /// </summary>
        private void XmlTVViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Закрывается форма окна информации - сохраняются настройки.
            #endregion ----------------------------------------------------------------
            SaveSettings();
        }

        /// <summary>
        /// Jumps the active view to the current time on the storage's current channel index.
        /// </summary>
        private void NowButton_Click(object sender, System.EventArgs e)
        {
            if (GridViewButton.Checked == true)
            {
                epgTable.GoTo(DateTime.Now, m_epgStorage.CurrentChannelIndex);
            }
            else
            {
                epgList.GoTo(DateTime.Now, m_epgStorage.CurrentChannelIndex);
            }
        }

        /// <summary>
        /// Whether Find next is enabled depends on the view: in the grid, FindResult of 0 or more
        /// means a match; in the list, a selected telecast means one.
        /// </summary>
        private void findButton_Click(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Нажатие поиска.
            #endregion ----------------------------------------------------------------
            // Диалог поиска.
            if (GridViewButton.Checked == true)
            {
                epgTable.Find();
                findNextButton.Enabled = (epgTable.FindResult >= 0);
            }
            else
            {
                epgList.Find();
                findNextButton.Enabled = (epgList.GetSelectedTelecast() != null);
            }
        }

        /// <summary>
        /// Same rule as Find; it disables the button once no further match is found.
        /// </summary>
        private void findNextButton_Click(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Нажатие искать далее.
            #endregion ----------------------------------------------------------------
            if (GridViewButton.Checked == true)
            {
                epgTable.FindNext();
                findNextButton.Enabled = (epgTable.FindResult >= 0);
            }
            else
            {
                epgList.FindNext();
                findNextButton.Enabled = (epgList.GetSelectedTelecast() != null);
            }
        }

        /// <summary>
        /// Writes the edited relations into the global instance with AddAllData, then adds this
        /// file to the global EPG behind a progress form with 50 steps. The finally block closes
        /// the progress form even when the import throws; the exception then propagates and
        /// DialogResult stays unset. Setting DialogResult to OK closes the modal form, which saves
        /// settings.
        /// </summary>
        private void importButton_Click(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Импортирует программу передач, применяя настройки соотношений каналов
            // и смещений времени.
            #endregion ----------------------------------------------------------------
            XmlTVProgressForm progress = XmlTVProgressForm.CreateAndShow(this, "m_xmlTVImport", 50);

            try
            {
                XmlTVChannelRelations.Instance.Add(m_chRel, XmlTVChannelRelations.AddMode.AddAllData);
                EpgStorage.Instance.AddXmlTV(this, m_xmlTV, progress, 50, false, false);
            }
            finally
            {
                progress.Close();
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Lets the user edit m_chRel against the file's channels. Afterwards, whatever the dialog
        /// result, shifts are reapplied by their difference, the grid is repainted and the list is
        /// rebuilt to show the new times.
        /// </summary>
        private void settingsButton_Click(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Открывает окно управления соответствиями для обновлением имен каналов
            // электронной программы передач и каналов из файла импорта.
            #endregion ----------------------------------------------------------------

            ChannelRelationsForm relForm = new ChannelRelationsForm(m_chRel, m_xmlTV.m_Channels);

            relForm.ShowDialog(this);

            ApplyChannelTimeShifts();
            
            epgTable.Refresh();
            epgList.RecreateAll();
        }

        /// <summary>
        /// Shows a vertical scroll bar only when the description text is taller than the box. The
        /// text is measured in pixels with a wrap width of the box width plus 35. For example, a 22
        /// px box with text measuring 45 px tall gets a scroll bar, and 18 px text gets none.
        /// </summary>
        protected void UpdateDescriptionScrollBars()
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Меняет размер описания: если все не помещается - нужны полосы прокрутки.
            #endregion ----------------------------------------------------------------
            // Определение, нужна ли полоса прокрутки.
            Graphics gr = DescriptionTextBox.CreateGraphics();
            gr.PageUnit = GraphicsUnit.Pixel;

            SizeF textBoxStringSize =
					gr.MeasureString(DescriptionTextBox.Text,
					DescriptionTextBox.Font,
					DescriptionTextBox.Width + 35);

			// The Graphics from CreateGraphics is disposed right after measuring.
			gr.Dispose();

            DescriptionTextBox.ScrollBars =
				(textBoxStringSize.Height > DescriptionTextBox.Height) ?
					ScrollBars.Vertical : ScrollBars.None;
        }


        /// <summary>
        /// In list view this handler leaves the description alone; it updates it only while the
        /// grid is shown.
        /// </summary>
        private void EpgTable_SelectionChanged(EpgTable sender)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Выбор элемента изменяется - обновляется его описание.
            #endregion ----------------------------------------------------------------
            if (GridViewButton.Checked == true)
            {
                DescriptionTextBox.Text =
                    (epgTable.GetSelectedTelecast() != null) ? epgTable.GetSelectedTelecast().Description : "";

                UpdateDescriptionScrollBars();
            }
        }

        /// <summary>
        /// A new size changes the wrapping, so the scroll bar need is recomputed.
        /// </summary>
        private void DescriptionTextBox_Resize(object sender, System.EventArgs e)
        {
            #region -=[ Описание ]=-------------------------------------------------
            // Размер панели для экрана описания был изменен.
            #endregion ----------------------------------------------------------------
            UpdateDescriptionScrollBars();
        }

        /// <summary>
        /// Makes the clicked item's Language the global default, copies its text to the button and
        /// moves the bullet image to it alone. The sender must be a ToolStripMenuItem whose Tag
        /// holds a Language.
        /// </summary>
        private void languageItem_Click(object sender, EventArgs e)
        {
            EpgStorage.Instance.DefaultLanguage = (Language)((ToolStripMenuItem)sender).Tag;
            this.languageDropDownButton.Text = ((ToolStripMenuItem)sender).Text;

            foreach (ToolStripMenuItem menuItem in this.languageDropDownButton.DropDownItems)
            {
                menuItem.Image = ((object)menuItem == sender) ? this.statusImageList.Images[0] : null;
            }

            // Redraws the views and description so texts appear in the newly chosen language.
            this.ApplySizeToTableAndDescription();
      }

        /// <summary>
        /// Handles both user clicks and the direct call from LoadSettings; the sender must be a
        /// ToolStripMenuItem or the cast throws. The caption becomes the localized "m_menuZoomLong"
        /// string plus the item text. The index comes from which of the five items sent the event,
        /// and any other item falls back to index 0.
        /// </summary>
        private void ZoomChanged_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;

            this.ZoomDropDownButton.Text =
                Localization.Strings.GetString("m_menuZoomLong") + " " + item.Text;

            this.ZoomDropDownButton.Image = item.Image;

            int index = 0;

            if (sender == this.zoomItem1)
            {
                index = 0;
            }
            else if (sender == this.zoomItem2)
            {
                index = 1;
            }
            else if (sender == this.zoomItem3)
            {
                index = 2;
            }
            else if (sender == this.zoomItem4)
            {
                index = 3;
            }
            else if (sender == this.zoomItem5)
            {
                index = 4;
            }
            
            this.SetZoomLevel(index);

        }

    }
}
