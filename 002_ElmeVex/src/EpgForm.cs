/*
 * Shows the EPG in a modal dialog with two views that can be swapped: a timeline grid (epgTable
 * inside epgPanel) and a channel/telecast list (epgList). The GridViewButton and ListViewButton
 * radio buttons choose between them. Most button handlers test GridViewButton.Checked and pass the
 * action to whichever view is active. The status bar drop-downs set the zoom, the channel filter
 * and the default language, which lives on the shared EpgStorage._m object. On load the form
 * restores its layout and choices from an INI section, enables the storage and subscribes to its
 * data-change event; on closing it unsubscribes, writes the settings back and disables the
 * storage. A SchedulerRecordEvent carries the selected telecast between this form and
 * SchedulerForm in both directions.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ElmeVex
{
	/// <summary>
	/// Formulář pro EPG
	/// </summary>
	public class EpgForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 call used by StoreDefaults; the WindowPlacement passed in must have its length
		/// field set before the call.
		/// </summary>
		[DllImport("user32", EntryPoint = "GetWindowPlacement")]
		private static extern bool GetWindowPlacement(IntPtr hWnd, ref WindowPlacement lpwndpl);

		/// <summary>
		/// Funkce zobrazí EPG formulář
		/// </summary>
		/// <param name="owner">vlastník (pro modální režim)</param>
		public static void Show(IWin32Window owner)
		{
			
			// Each call builds a new form, so no state survives from an earlier showing except
			// what LoadDefaults reads back from the INI file.
			EpgForm EPG = new EpgForm();
			
			// Blocks until the dialog closes; owner is the window the dialog stays in front of.
			EPG.ShowDialog(owner);
		}

		/// <summary>
		/// Konstruktor formuláře
		/// </summary>
		public EpgForm()
		{
			// -1 means no search result, matching the >= 0 test the find handlers apply to the
			// table's FindResult.
			m_findResult = -1;

			// Index 1 is the second of the five zoom items; it holds until LoadDefaults or
			// ItemZoom_Click replaces it, and the table keeps its designer scale until SetZoom
			// runs.
			m_zoom = 1;

			m_activityImageSign = 1;

			// Must run before any control is touched, because the fields below are created there.
			InitializeComponent();

			// Every status bar item except statusInfoLabel is pushed to the right edge, which
			// leaves statusInfoLabel alone on the left; SpaceForStatusInfoLabel later stretches it
			// over whatever width is left.
			languageDropDownButton.Alignment = ToolStripItemAlignment.Right;
			spaceLabel3.Alignment = ToolStripItemAlignment.Right;
			FilterDropDownButton.Alignment = ToolStripItemAlignment.Right;
			spaceLabel.Alignment = ToolStripItemAlignment.Right;
			ZoomDropDownButton.Alignment = ToolStripItemAlignment.Right;
			activityIndicatorLabel.Alignment = ToolStripItemAlignment.Right;
			spaceLabel2.Alignment = ToolStripItemAlignment.Right;

			// dáme na první místo indikaci žádné aktivity
			activityIndicatorLabel.Image = activityIndicatorImageList.Images[0];

			// Cached so that OnEpgStorageDataChanged can queue StartActivTimer through BeginInvoke
			// onto the thread that owns the form handle, without building a new delegate for each
			// change.
			m_startTimerDelegate = new StartTimerDelegate(StartActivTimer);

			// Runs after InitializeComponent so that every control it localizes already exists.
			FormLocalizer.Localize(this);
		}

		/// <summary>
		/// Informace o posledním výsledku hledání
		/// </summary>
		protected long m_findResult;

		/// <summary>
		/// Úroveň zvětšení tabulky
		/// </summary>
		protected int m_zoom;

		protected int m_activityImageSign;

		/// <summary>
		/// Aktuální obrázek indikátoru aktivity
		/// </summary>
		protected int m_activityImage;

        /// <summary>
        /// Využijeme "přebytek" na liště pro nastavení bližší formě užití
        /// </summary>
        protected void SpaceForStatusInfoLabel()
        {
            // Client width minus every right-aligned item and a 20-pixel margin; e.g. an 800-pixel
            // strip whose other items total 500 pixels leaves 800 - 500 - 20 = 280 for the label.
            // It is recomputed whenever one of those items changes its text, or the form resizes.
            statusInfoLabel.Width = statusBar.ClientSize.Width
                - activityIndicatorLabel.Width
                - spaceLabel2.Width
                - ZoomDropDownButton.Width
                - spaceLabel.Width
                - FilterDropDownButton.Width
                - spaceLabel3.Width
                - languageDropDownButton.Width
                - 20;
        }

        /// <summary>
        /// Nastavuje hodnotu zvětšení v plátně tabulky
        /// </summary>
        /// <param name="i">0-4 hodnota zvětšení</param>
        protected void SetZoom(int i)
        {
            // i indexes the arrays EpgTable.TimeRulerScales and EpgTable.FontSizes in parallel;
            // callers pass 0 to 4, one value per zoom menu item, and an index outside those arrays
            // throws.
            this.epgTable.TimeScaleScale = EpgTable.TimeRulerScales[i];

            // The new font keeps the current family and style; only the size follows the zoom
            // level.
            Font f = new Font(this.epgTable.TelecastFont.FontFamily,
                EpgTable.FontSizes[i],
                this.epgTable.TelecastFont.Style);

            this.epgTable.TelecastFont = f;

            // Repaint first, then scroll, because the new scale moves every telecast, and the
            // selected one could otherwise end up off screen.
            this.epgTable.Refresh();

            this.epgTable.EnsureVisible(this.epgTable.SelectedId);

            // Recorded so that StoreDefaults can save the level under GridView.ZoomLevel.
            m_zoom = i;

            // ItemZoom_Click changes the zoom button's caption before calling here, so the label
            // width is worked out again against the new caption width.
            this.SpaceForStatusInfoLabel();
        }

        /// <summary>
        /// Nastavuje nabídku jazyků a volí počáteční nastavení (default)
        /// </summary>
        protected void SetupLanguageDropDownButton()
        {
            // nastavíme nabídku jazyků
            // nastavíme i default, není-li v seznamu
            Hashtable languages = (Hashtable)EpgStorage._m.Languages.Clone();

            // The clone is the only table changed here, so adding keys leaves the storage's own
            // language table as it was; the value true is a filler and only the keys are read.
            if (!languages.Contains(EpgStorage._m.DefaultLanguage))
            {
                languages.Add(EpgStorage._m.DefaultLanguage, true);
            }

            // doplňíme i výchozí jazyk zvuku z nastavení
            if (!languages.Contains(ProgramSettings._m.m_DefaultAudioLng1))
            {
                // The program's default audio language is always offered, even when no EPG data
                // uses it yet.
                languages.Add(ProgramSettings._m.m_DefaultAudioLng1, true);
            }

            // Hashtable key order is not defined, so the keys are copied out and sorted by label
            // to give a stable menu order.
            ArrayList keyList = new ArrayList();

            foreach (EpgLanguage l in languages.Keys)
            {
                keyList.Add(l);
            }

            keyList.Sort(new ILanguageComparer());

            foreach (EpgLanguage l in keyList)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();

                // The localized string is the label used when the language has no name of its own.
                item.Text = l.Label(SelreVex.Strings.GetString("str_emptyLanguage"));
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                // Tag carries the EpgLanguage back to languageDropDownButton_Click, which reads it
                // instead of parsing the text.
                item.Tag = l;

                item.Click += new System.EventHandler(languageDropDownButton_Click);

                // The first statusImageList image is the check mark; it goes only on the item that
                // equals the current default.
                item.Image = l.Equals(EpgStorage._m.DefaultLanguage) ? statusImageList.Images[0] : null;

                // Items are appended to whatever is already there; EpgForm_Load calls this once,
                // and a second call would add a second set of items.
                languageDropDownButton.DropDownItems.Add(item);
            }

            languageDropDownButton.Text = EpgStorage._m.DefaultLanguage.Label("str_defaultLanguage");
        }

        /// <summary>
        /// Nastavuje výchozí jazyk a s tím související indikaci a vykreslení
        /// </summary>
        /// <param name="sender">nabídka Item</param>
        /// <param name="e">nepoužito</param>
        private void languageDropDownButton_Click(object sender, EventArgs e)
        {
            // The storage default is changed before RefreshView so that the repaint already uses
            // the new language.
            EpgStorage._m.DefaultLanguage = (EpgLanguage)(((ToolStripMenuItem)sender).Tag);
            languageDropDownButton.Text = ((ToolStripMenuItem)sender).Text;

            foreach (ToolStripMenuItem item in languageDropDownButton.DropDownItems)
            {
                // Moves the check mark so exactly one item, the clicked one, carries it.
                item.Image = (item == sender) ? statusImageList.Images[0] : null;
            }

            // The caption has just changed length, so the status label width is recalculated.
            SpaceForStatusInfoLabel();
            RefreshView();
        }

        /// <summary>
        /// Překreslení seznamu nebo tabulky
        /// </summary>
        private void RefreshView()
        {
            // Both views are refreshed whichever one is visible, so switching views after a
            // language change shows current texts; the description text always comes from the
            // table's selection.
            this.epgTable.Refresh();

            // doplňíme text v poli popisu
            this.DescriptionTextBox.Text =
                this.epgTable.GetSelectedTelecast() != null
                ? this.epgTable.GetSelectedTelecast().Description
                : "";

            // rozhodneme se, je-li vertikální posun
            DescriptionTextBox_Resize();

            this.epgList.RefreshTelecastTexts();

        }

        /// <summary>
        /// Rozhoduje, zda zobrazit svislý posuvník popisu
        /// </summary>
        protected void DescriptionTextBox_Resize()
        {
            // Measures the description wrapped at the box width plus 35 pixels and shows a
            // vertical scrollbar only when the wrapped text is taller than the box; e.g. a
            // 100-pixel-high box whose text measures 140 pixels gets ScrollBars.Vertical, and 80
            // pixels gives none.
            Graphics gr = this.DescriptionTextBox.CreateGraphics();

            gr.PageUnit = GraphicsUnit.Pixel;

            SizeF k =
                gr.MeasureString(
                this.DescriptionTextBox.Text,
                this.DescriptionTextBox.Font,
                this.DescriptionTextBox.Width + 35);

            // The Graphics from CreateGraphics is released as soon as the measurement is taken.
            gr.Dispose();

            DescriptionTextBox.ScrollBars = k.Height > DescriptionTextBox.Height
                ? ScrollBars.Vertical : ScrollBars.None;
        }

        /// <summary>
        /// Označuje vybranou položku k zapamatování nebo ke smazání
        /// </summary>
        /// <param name="sender">odesílatel</param>
        /// <param name="e">nepoužito</param>
        private void recordButton_Click(object sender, System.EventArgs e)
        {
            // The table marks by its selected id, while the list uses its own current selection,
            // so the active view decides which telecast is marked.
            if (this.GridViewButton.Checked)
            {
                this.epgTable.MarkForRecord(this.epgTable.SelectedId);
            }
            else
            {
                this.epgList.MarkForRecord();
            }
        }

        /// <summary>
        /// Reaguje na změnu selekce
        /// </summary>
        /// <param name="sender">odesílatel - EPG tabulka</param>
        private void epgTable_OnSelectionChanged(EpgTable sender)
        {
            // Table events are ignored while the list view is active, so a selection pushed into
            // the hidden table does not overwrite the record button or the description.
            if (GridViewButton.Checked)
            {
                // A SelectedId below 0 means nothing is selected, which disables recording.
                recordButton.Enabled = epgTable.SelectedId >= 0;

                // doplňíme text v poli popisu
                DescriptionTextBox.Text = epgTable.GetSelectedTelecast() != null
                    ? epgTable.GetSelectedTelecast().Description : "";

                DescriptionTextBox_Resize();
            }
        }

        /// <summary>
        /// Reaguje na změnu selekce
        /// </summary>
        /// <param name="sender">odesílatel - ListView </param>
        private void epgList_OnSelectionChanged(EpgList sender)
        {
            // Only the record button follows the list selection here; the description box in
            // epgPanel belongs to the grid view.
            if (ListViewButton.Checked)
            {
                recordButton.Enabled = (epgList.GetSelectedTelecast() != null);
            }
        }

        /// <summary>
        /// Metoda pro hledání
        /// </summary>
        /// <param name="sender">odesílatel - tlačítko hledat</param>
        /// <param name="e">nepoužito</param>
        private void findButton_Click(object sender, System.EventArgs e)
        {
            // The table reports success through FindResult (>= 0 on a hit), and the list through
            // its selected telecast, so Find next is enabled only after a search that found
            // something.
            if (this.GridViewButton.Checked)
            {
                this.epgTable.Find();

                this.findNextButton.Enabled = this.epgTable.FindResult >= 0;
            }
            else
            {
                this.epgList.Find();

                this.findNextButton.Enabled = epgList.GetSelectedTelecast() != null;
            }
        }

        /// <summary>
        /// Metoda pro hledání
        /// </summary>
        /// <param name="sender">odesílatel</param>
        /// <param name="e">nepoužito</param>
        private void findNextButton_Click(object sender, System.EventArgs e)
        {
            if (this.GridViewButton.Checked)
            {
                // Find next leaves the button enabled only while matches keep turning up; a miss
                // disables it.
                this.epgTable.FindNext();

                this.findNextButton.Enabled = this.epgTable.FindResult >= 0;
            }
            else
            {
                this.epgList.FindNext();

                this.findNextButton.Enabled = epgList.GetSelectedTelecast() != null;
            }
        }

        /// <summary>
        /// Reaguje na volbu hodnoty zoom
        /// </summary>
        /// <param name="sender">odesílatel - nabídka</param>
        /// <param name="e">nepoužito</param>
        private void ItemZoom_Click(object sender, System.EventArgs e)
        {
            // nastavíme text nabídky
            ToolStripMenuItem item =
                (ToolStripMenuItem)sender;

            // The caption becomes the localized scale prefix, ": " and the chosen item's text,
            // together with the item's image.
            ZoomDropDownButton.Text =
                 SelreVex.Strings.GetString("str_epgScale")
                 + ": " + item.Text;

            ZoomDropDownButton.Image = item.Image;

            // Any sender other than the five zoom items falls back to level 0.
            int i = 0;

            if (sender == zoomItem1)
            {
                i = 0;
            }
            else if (sender == zoomItem2)
            {
                i = 1;
            }
            else if (sender == zoomItem3)
            {
                i = 2;
            }
            else if (sender == zoomItem4)
            {
                i = 3;
            }
            else if (sender == zoomItem5)
            {
                i = 4;
            }

            SetZoom(i);
        }

        /// <summary>
        /// Metoda ukáže kanály v aktuálním čase na aktuálním kanálu
        /// </summary>
        /// <param name="sender">odesílatel - tlačítko</param>
        /// <param name="e">nepoužito</param>
        private void nowButton_Click(object sender, System.EventArgs e)
        {
            if (this.GridViewButton.Checked)
            {
                // Both views jump to the current time on the channel the storage marks as current.
                this.epgTable.GoTo(DateTime.Now, EpgStorage._m.CurrentChannelIndex);
            }
            else
            {
                this.epgList.GoTo(DateTime.Now, EpgStorage._m.CurrentChannelIndex);
            }
        }

        /// <summary>
        /// Inicializace formuláře
        /// </summary>
        /// <param name="sender">odesílatel</param>
        /// <param name="e">nepoužito</param>
        private void EpgForm_Load(object sender, System.EventArgs e)
        {

            // Both views fill the client height above the status bar, less one pixel, and the
            // list's channel column takes half the width left of the button group.
            this.epgPanel.Height = this.ClientSize.Height - this.statusBar.Height - 1;
            this.epgList.Height = this.ClientSize.Height - this.statusBar.Height - 1;
            this.epgList.channelList.Width = (this.buttonGroupBox.Left - 4) / 2;

            try
            {
                // If reading the INI file fails outside LoadDefaults' own catch, the storage is
                // not enabled and the exception is discarded.
                this.LoadDefaults();

                EpgStorage._m.Enabled = true;
            }
            catch (Exception)
            {
            }

            // Built after LoadDefaults so the check mark and the caption show the default language
            // restored from the INI file.
            this.SetupLanguageDropDownButton();

            // The radio buttons are wired to Click rather than CheckedChanged, so the Checked
            // value LoadDefaults set has not yet switched views; calling the handler directly
            // applies it.
            ListViewButton_CheckedChanged(this, new System.EventArgs());

            buttonGroupBox.Height = this.ClientSize.Height - this.statusBar.Height - 6;

            // Opens on the current time and channel; a pending scheduler event below then
            // overrides this position.
            nowButton_Click(this, new System.EventArgs());

            statusInfoLabel.Text = SelreVex.Strings.GetString("str_storageInfo") +
                                   "str_telecasts" + EpgStorage._m.TelecastCount;

            SpaceForStatusInfoLabel();

            // Subscribed only after the initial setup, so the activity indicator blinks for data
            // changes that arrive later.
            EpgStorage._m.DataChangedEvent += 
                new EpgStorage.EpgDataChangedEvent(OnEpgStorageDataChanged);

            // Consumes an event handed in by SchedulerForm before the dialog is shown.
            SetEvent_ProgramInfoProcessorScheduler();
        }

        /// <summary>
        /// Metoda exportuje kanály a pořady do souboru
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportButton_Click(object sender, System.EventArgs e)
        {
            // The file name is preset before the dialog opens.
            exportDialog.FileName = "str_exportFileName";

            if (exportDialog.ShowDialog(this) == DialogResult.OK)
            {
                // FilterIndex is 1-based: index 1 writes the XMLTV format, and any other index
                // writes through Export; both receive the TreeProcessing of the active view.
                int i = exportDialog.FilterIndex;

                if (i != 1) // xml formát 
                {
                    EpgStorage._m.Export(exportDialog.FileName,
                        this.GridViewButton.Checked
                        ? this.epgTable.TreeProcessing : this.epgList.TreeProcessing);
                }
                else // xmltv formát 
                {
                    EpgStorage._m.ExportXmlTV(exportDialog.FileName,
                        this.GridViewButton.Checked
                        ? this.epgTable.TreeProcessing : this.epgList.TreeProcessing);
                }
            }
        }

        private void Filter_Click(object sender, System.EventArgs e)
        {
            // Maps the clicked menu item to a filter value; a sender not in the menu keeps
            // ShowAll.
            ChannelTreeProcessing.ChannelFilter f
                = ChannelTreeProcessing.ChannelFilter.ShowAll;

            if (sender == FilterAllItem)
            {
                f = ChannelTreeProcessing.ChannelFilter.ShowAll;
            }
            else if (sender == FilterCurrentProviderItem)
            {
                f = ChannelTreeProcessing.ChannelFilter.CurrentProvider;
            }
            else if (sender == FilterCurrentPageItem)
            {
                f = ChannelTreeProcessing.ChannelFilter.CurrentPage;
            }
            else if (sender == FilterCurrentTreeFolderItem)
            {
                f = ChannelTreeProcessing.ChannelFilter.CurrentTreeFolder;
            }

            foreach (ToolStripMenuItem item in FilterDropDownButton.DropDownItems)
            {
                // Only the clicked item keeps the check-mark image.
                item.Image = (item == sender) ? statusImageList.Images[0] : null;
            }

            // Both views get the same filter, so switching views keeps the same channel set.
            epgTable.Filter = f;
            epgList.Filter = f;
            FilterDropDownButton.Text = ((ToolStripMenuItem)sender).Text;

            SpaceForStatusInfoLabel();
        }

        /// <summary>
        /// Wired to the Click of both radio buttons. It shows one view, hides the other and places
        /// the shown view at the top left, as wide as the space before the button group. Zoom is
        /// enabled only for the grid, and the selection is copied from the view being left, so the
        /// same channel and telecast stay selected.
        /// </summary>
        private void ListViewButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.GridViewButton.Checked)
            {
                this.epgList.Visible = false;
                this.epgPanel.Visible = true;

                this.epgPanel.Location = new Point(0, 0);
                this.epgPanel.Width = this.buttonGroupBox.Left - 4;
                this.ZoomDropDownButton.Enabled = true;
                this.epgTable.SetSelection(this.epgList.GetSelectedChannel(), this.epgList.GetSelectedTelecast());
                this.recordButton.Enabled = this.epgTable.GetSelectedTelecast() != null;
                this.epgTable.Focus();
            }
            else
            {
                this.epgPanel.Visible = false;
                this.epgList.Visible = true;

                this.epgList.Location = new Point(0, 0);
                this.epgList.Width = this.buttonGroupBox.Left - 4;
                this.ZoomDropDownButton.Enabled = false;
                this.epgList.SetSelection(this.epgTable.GetSelectedChannel(), this.epgTable.GetSelectedTelecast());
                this.recordButton.Enabled = this.epgTable.GetSelectedTelecast() != null;
                this.epgList.Focus();
            }

            // Search state belongs to the view just left, so Find next waits for a fresh search.
            this.findNextButton.Enabled = false;
        }

        /// <summary>
        /// Keeps the initial focus logic in OnActivated to the first activation only; later
        /// activations keep whatever focus the user left.
        /// </summary>
        protected bool m_activated = false;

        protected override void OnActivated(EventArgs e)
        {
            if (!m_activated)
            {
                m_activated = true;

                // In list view, focus goes to the telecast list when a telecast is selected, and
                // to the channel list otherwise.
                if (epgList.Visible)
                {
                    if (epgList.GetSelectedTelecast() != null)
                    {
                        epgList.FocusTelecastList();
                    }
                    else
                    {
                        epgList.FocusChannelList();
                    }
                }
            }

            base.OnActivated (e);
        }

        /// <summary>
        /// Zajišťuje uchování informací o výchozím nastavení
        /// </summary>
        protected void StoreDefaults()
        {
            WindowPlacement wp = new WindowPlacement();

            // GetWindowPlacement expects length to hold the struct size in bytes before it fills
            // the structure.
            wp.length = (uint)Marshal.SizeOf(wp);

            EpgForm.GetWindowPlacement(this.Handle, ref wp);

            // Every key written here is read back by LoadDefaults from the same section; the
            // filter is stored as its integer enum value and the language as its numeric id.
            IniFileOperation ini = new IniFileOperation(ProgramSettings.GetIniFileName());
            ini.StoreSetting(EpgStorage.m_IniSection, "DescriptionPanel.Height", this.DescriptionPanel.Height.ToString());
            ini.StoreSetting(EpgStorage.m_IniSection, "ListView.ChannelListWidth", this.epgList.ChannelListWidth.ToString());
            ini.StoreSetting(EpgStorage.m_IniSection, "ListView.DescriptionHeight", this.epgList.DescriptionHeight.ToString());
            ini.StoreSetting(EpgStorage.m_IniSection, "ViewMode", this.GridViewButton.Checked ? "GridView" : "ListView");
            ini.StoreSetting(EpgStorage.m_IniSection, "GridView.ZoomLevel", this.m_zoom.ToString());
            ini.StoreSetting(EpgStorage.m_IniSection, "Filter", ((int)this.epgTable.Filter).ToString());
            ini.StoreSetting(EpgStorage.m_IniSection, "DefaultLanguage", EpgStorage._m.DefaultLanguage.GetId().ToString());
        }

        /// <summary>
        /// Funkce načte dříve uložené nastavení
        /// </summary>
        protected void LoadDefaults()
        {
            // Values are read in order, and int.Parse throws on an empty or non-numeric value. The
            // catch at the end then skips every step after the failing one, so those settings keep
            // their designer or constructor values.
            IniFileOperation ini = new IniFileOperation(ProgramSettings.GetIniFileName());

            try
            {
                DescriptionPanel.Height = int.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "DescriptionPanel.Height", ""));
                epgList.ChannelListWidth = int.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "ListView.ChannelListWidth", ""));
                epgList.DescriptionHeight = int.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "ListView.DescriptionHeight", ""));

                // Setting Checked does not run the view-switch handler, because it is wired to
                // Click; EpgForm_Load applies the choice afterwards.
                if (ini.ReadSetting(EpgStorage.m_IniSection, "ViewMode", "GridView") == "GridView")
                    GridViewButton.Checked = true;
                else
                    ListViewButton.Checked = true;

                m_zoom = int.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "GridView.ZoomLevel", "ListView"));

                // Clamps the stored level into the menu range; with five items a stored 7 becomes
                // 4 and -2 becomes 0.
                if (m_zoom < 0)
                {
                    m_zoom = 0;
                }

                if (m_zoom >= ZoomDropDownButton.DropDownItems.Count)
                {
                    m_zoom = ZoomDropDownButton.DropDownItems.Count - 1;
                }
                object o = null;

                // Converts the level back to its menu item so that ItemZoom_Click updates the
                // caption, image, scale and m_zoom together.
                switch (m_zoom)
                {
                    case 0:
                        o = this.zoomItem1;
                        break;

                    case 1:
                        o = this.zoomItem2;
                        break;

                    case 2:
                        o = this.zoomItem3;
                        break;

                    case 3:
                        o = this.zoomItem4;
                        break;

                    case 4:
                        o = this.zoomItem5;
                        break;
                }

                ItemZoom_Click(o, new System.EventArgs());

                ChannelTreeProcessing.ChannelFilter f;
                // The stored integer is cast to the enum without a range check.
                f = (ChannelTreeProcessing.ChannelFilter)int.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "Filter", "GridView"));

                o = null;

                // A value matching none of the four filters leaves o null.
                switch (f)
                {
                    case ChannelTreeProcessing.ChannelFilter.ShowAll:
                        o = this.FilterAllItem;
                        break;

                    case ChannelTreeProcessing.ChannelFilter.CurrentProvider:
                        o = this.FilterCurrentProviderItem;
                        break;

                    case ChannelTreeProcessing.ChannelFilter.CurrentPage:
                        o = this.FilterCurrentPageItem;
                        break;

                    case ChannelTreeProcessing.ChannelFilter.CurrentTreeFolder:
                        o = this.FilterCurrentTreeFolderItem;
                        break;
                }

                this.Filter_Click(o, new System.EventArgs());

                // If DefaultLanguage is missing, the current default's id is the fallback, so the
                // language stays as it was; a non-numeric id throws into the catch below.
                EpgLanguage defaultLanguage = new EpgLanguage(uint.Parse(ini.ReadSetting(EpgStorage.m_IniSection, "DefaultLanguage",
                    EpgStorage._m.DefaultLanguage.GetId().ToString())));

                EpgStorage._m.DefaultLanguage = defaultLanguage;

                // Redraws both views and the description with the restored language.
                RefreshView();

                CenterToParent();
            }
            catch (Exception)
            {
            }
        }

        private void EpgForm_Closing(object sender, FormClosingEventArgs e)
        {
            // Removing a new delegate instance works because delegate equality compares the target
            // object and the method.
            EpgStorage._m.DataChangedEvent -=
                new EpgStorage.EpgDataChangedEvent(OnEpgStorageDataChanged);

            // Settings are saved while the controls still hold their final sizes and choices.
            this.StoreDefaults();

            // Pairs with the Enabled = true set in EpgForm_Load.
            EpgStorage._m.Enabled = false;
        }

        /// <summary>
        /// <para>
        /// Metoda reaguje na Timer.Tick a blikáním indikátoru
        /// </para>
        /// <para>
        /// indikuje timerem probíhající aktivitu.
        /// </para>
        /// </summary>
        /// <param name="sender">odesílatel - timer</param>
        /// <param name="e">nepoužito</param>
        private void ActivityTimer_Tick(object sender, System.EventArgs e)
        {
            // Steps to the next indicator image and wraps to index 0 after the last image in the
            // list.
            m_activityImage = (m_activityImage + 1) % activityIndicatorImageList.Images.Count;

            activityIndicatorLabel.Image = activityIndicatorImageList.Images[m_activityImage];

            // Each tick also refreshes the telecast count, so the status text follows an import
            // while it runs.
            statusInfoLabel.Text =
                SelreVex.Strings.GetString("str_storageInfo") +
                "str_telecasts" + EpgStorage._m.TelecastCount;

            // Counts down from 5: the values go 5, 4, 3, 2, 1, 0, -1, so the timer stops after six
            // ticks with no new data change.
            m_activityImageCount--;

            if (m_activityImageCount < 0)
            {
                activityTimer.Stop();

                // Clearing the flag lets the next data change start the timer again.
                m_activityImageTimer = false;
            }
        }

        private delegate void StartTimerDelegate();

        private StartTimerDelegate m_startTimerDelegate;

        /// <summary>
        /// Startuje timer
        /// </summary>
        private void StartActivTimer()
        {
            // Resets the countdown so each start gives a full six-tick blink.
            m_activityImageCount = 5;
            activityTimer.Start();
        }

        /// <summary>
        /// Remaining ticks before the indicator stops; each data change resets it to 5.
        /// </summary>
        protected int m_activityImageCount;

        /// <summary>
        /// True from the moment a timer start is queued until the countdown stops it; it keeps a
        /// second start from being queued.
        /// </summary>
        protected bool m_activityImageTimer;

        /// <summary>
        /// Reaguje na změnu dat v EPG úložišti
        /// </summary>
        /// <param name="sender">nepoužito</param>
        /// <param name="e">nepoužito</param>
        private void OnEpgStorageDataChanged(
            EpgStorage sender,
            EpgStorage.EpgDataChangedEventArgs e)
        {
            // Resetting the count while the timer is already running extends the current blink
            // instead of starting another one.
            m_activityImageCount = 5;

            if (!m_activityImageTimer)
            {
                m_activityImageTimer = true;

                // BeginInvoke returns at once and runs the start on the form's UI thread, where
                // the Windows Forms timer must be started.
                base.BeginInvoke(m_startTimerDelegate);
            }
        }

        /// <summary>
        /// Řešení resize panelu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EpgForm_Resize(object sender, EventArgs e)
        {
            this.SpaceForStatusInfoLabel();
        }

        /// <summary>
        /// Zajišťuje funkci, je-li zavolána s parametrem "from scheduler"
        /// </summary>
        private void SetEvent_ProgramInfoProcessorScheduler()
        {
            // Acts only when a SchedulerRecordEvent is pending, and clears it at the end, so each
            // event is applied once.
            if (m_evScheduler != null)
            {
                EpgStorage stor = EpgStorage._m;

                EpgChannelData channel = null;
                EpgTelecastData telec = null;

                int iIndex = -1;

                // The storage stays locked while channels and telecasts are scanned, and is
                // unlocked before any view is touched.
                stor.Lock();
                for (int i = 0; i < stor.Count; ++i)
                {
                    // Channels are matched by the label of their channel ID against the event's
                    // channel name; the first match wins.
                    if (stor[i].m_ChannelID.GetLabel() == m_evScheduler.m_ChannelName)
                    {
                        iIndex = i;
                        channel = stor[i];

                        foreach (EpgTelecastData tel in channel.m_Telecasts)
                        {
                            // Picks the first telecast that overlaps the event's time span. A
                            // telecast is skipped only if it starts at or after the finish time or
                            // ends at or before the start time. E.g. for an event from 20:00 to
                            // 21:00, a telecast from 19:30 lasting 45 minutes ends at 20:15 and is
                            // chosen, while one starting at 21:00 is not.
                            if (!(tel.m_Time >= m_evScheduler.m_FinishTime ||
                                     tel.m_Time + tel.m_Duration <= m_evScheduler.m_StartTime))
                            {
                                telec = tel;
                                break;
                            }

                        }

                        break;
                    }
                }
                stor.UnLock();

                // With an overlapping telecast the active view selects it; otherwise it jumps to
                // the event's start time on the matched channel index, which stays -1 when no
                // channel label matched.
                if (GridViewButton.Checked)
                {
                    if (telec != null)
                    {
                        epgTable.SetSelection(channel, telec);
                    }
                    else
                    {
                        epgTable.GoTo(m_evScheduler.m_StartTime, iIndex);
                    }
                }
                else
                {
                    if (telec != null)
                    {
                        epgList.SetSelection(channel, telec);
                    }
                    else
                    {
                        epgList.GoTo(m_evScheduler.m_StartTime, iIndex);
                    }
                }

                m_evScheduler = null;
            }
        }

        /// <summary>
        /// Set by whoever opens this form from SchedulerForm; it makes the scheduler button return
        /// an event instead of opening a new scheduler.
        /// </summary>
        public bool m_fromScheduler = false;

        /// <summary>
        /// Set when this form closes to hand an event back to its owning SchedulerForm.
        /// </summary>
        public bool m_toScheduler = false;

        /// <summary>
        /// Pending event to apply to the views; SetEvent_ProgramInfoProcessorScheduler consumes it
        /// and resets it to null.
        /// </summary>
        public SchedulerRecordEvent m_evScheduler;


        /// <summary>
        /// Přes schedulerbutton volá SchedulerForm funkcí přes tento formulář
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScheduleButton_Click(object sender, EventArgs e)
        {
            // Stays null when no telecast is selected; otherwise it spans the telecast from its
            // start to start plus duration and, if a channel is selected, carries that channel's
            // label.
            SchedulerRecordEvent evCurEPG = null;

            EpgTelecastData t =
                this.GridViewButton.Checked
                ? this.epgTable.GetSelectedTelecast() : this.epgList.GetSelectedTelecast();

            if (t != null)
            {
                evCurEPG = new SchedulerRecordEvent();

                evCurEPG.m_StartTime = t.m_Time;
                evCurEPG.m_FinishTime = t.m_Time + t.m_Duration;

                EpgChannelData c =
                    this.GridViewButton.Checked
                    ? this.epgTable.GetSelectedChannel() : this.epgList.GetSelectedChannel();

                if (c != null)
                {
                    evCurEPG.m_ChannelName = c.m_ChannelID.GetLabel();
                }
            }

            // otevřeno z plánovače - předáme událost a zavřeme se

            if (m_fromScheduler)
            {
                m_toScheduler = true;

                // In this mode the owner must be a SchedulerForm, or the cast throws.
                SchedulerForm editor = (SchedulerForm)Owner;

                editor.m_evEPG = evCurEPG;

                Close();
            }
            else // jinak otevřeme plánovač
            {
                // Otherwise a new scheduler opens modally while this form is hidden. If it comes
                // back with m_toEPG set, this form reappears and applies any pending
                // m_evScheduler; if not, this form closes too.
                SchedulerForm editor = new SchedulerForm();

                editor.m_fromEPG = true;
                editor.m_evEPG = evCurEPG;

                Hide();

                editor.ShowDialog(this);

                if (editor.m_toEPG)
                {
                    Show();

                    SetEvent_ProgramInfoProcessorScheduler();
                }
                else
                {
                    Close();
                }
            }

        }

        /// <summary>
        /// Event-handler overload wired to the text box's Resize; it forwards to the parameterless
        /// check.
        /// </summary>
        private void DescriptionTextBox_Resize(object sender, EventArgs e)
        {
            this.DescriptionTextBox_Resize();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            if (importDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The progress window is created before parsing so that both import paths can
                // report into it.
                XmlTVProgressForm progress =
                    XmlTVProgressForm.CreateAndShow(this,
                    "str_importCaption", 100);

                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    // Only the exact lowercase extensions .jtv and .jtvz take the JTV path, which
                    // reads the whole folder of the chosen file and passes it with a trailing
                    // backslash.
                    if (Path.GetExtension(importDialog.FileName) == ".jtv" ||
                        Path.GetExtension(importDialog.FileName) == ".jtvz")
                    {
                        XmlTV xmlTV = XmlTV.FromJTV(
                            Path.GetDirectoryName(importDialog.FileName) + @"\",
                            progress, 100);

                        EpgStorage._m.AddXmlTV(this, xmlTV, progress, 100, true, true);
                    }
                    else
                    {
                        // Other files are parsed as XMLTV first and merged only when the parse
                        // produced valid data; otherwise the user is told the format was not
                        // recognized.
                        XmlTV xmlTV = XmlTV.FromFile(importDialog.FileName, progress, 50);

                        if (xmlTV.IsValid)
                        {
                            EpgStorage._m.AddXmlTV(this, xmlTV, progress, 100, true, true);
                        }
                        else
                        {
                            progress.Close();
                            MessageBox.Show("str_epgUnrecognized");
                        }
                    }
                }
                catch (Exception)
                {
                    progress.Close();
                    MessageBox.Show("str_epgImportThrowWarn");
                }
                finally
                {
                    // Runs on every path, so the progress window is closed and the cursor restored
                    // even after an error.
                    progress.Close();

                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Porovnává jazyky podle jejich popisu
        /// </summary>
        private class ILanguageComparer : IComparer
        {
            /// <summary>
            /// Orders languages by their labels, using an empty fallback text; string.CompareTo
            /// uses the current culture's ordering.
            /// </summary>
            public int Compare(object x, object y)
            {
                EpgLanguage l = (EpgLanguage)x;

                return l.Label("").CompareTo(((EpgLanguage)y).Label(""));
            }
        }

        /// <summary>
        /// components owns the two image lists and the activity timer, which were created with it
        /// in InitializeComponent, so they are disposed here with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private EpgTable epgTable;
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
        private System.Windows.Forms.Panel epgPanel;
        private System.Windows.Forms.Panel DescriptionPanel;
        private System.Windows.Forms.Splitter epgSplitter;
        private System.Windows.Forms.GroupBox buttonGroupBox;
        private System.Windows.Forms.Button ExportButton;
        private System.Windows.Forms.Button NowButton;
        private System.Windows.Forms.SaveFileDialog exportDialog;
        private System.Windows.Forms.ToolStripDropDownButton FilterDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem FilterAllItem;
        private System.Windows.Forms.ToolStripMenuItem FilterCurrentProviderItem;
        private System.Windows.Forms.ToolStripMenuItem FilterCurrentPageItem;
        private System.Windows.Forms.ToolStripMenuItem FilterCurrentTreeFolderItem;
        private System.Windows.Forms.ToolStripStatusLabel spaceLabel;
        private EpgList epgList;
        private System.Windows.Forms.RadioButton GridViewButton;
        private System.Windows.Forms.RadioButton ListViewButton;
        private System.Windows.Forms.ToolStripStatusLabel activityIndicatorLabel;
        private System.Windows.Forms.ToolStripStatusLabel statusInfoLabel;
        private System.Windows.Forms.ImageList activityIndicatorImageList;
        private System.Windows.Forms.Timer activityTimer;
        private System.Windows.Forms.ToolStripStatusLabel spaceLabel2;
        private System.Windows.Forms.ToolStripStatusLabel spaceLabel3;
        private System.Windows.Forms.ToolStripDropDownButton languageDropDownButton;
        private System.Windows.Forms.ImageList statusImageList;
        private System.Windows.Forms.TextBox DescriptionTextBox;
        private System.Windows.Forms.Button ToSchedulerButton;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.OpenFileDialog importDialog;

        /// <summary>
        /// Builds and wires the controls. Both radio buttons go through Click to
        /// ListViewButton_CheckedChanged, the exit button closes the dialog only through its
        /// DialogResult, and the activity timer runs at the default Windows Forms interval because
        /// none is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EpgForm));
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
            this.FilterAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FilterCurrentProviderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FilterCurrentPageItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FilterCurrentTreeFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spaceLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.languageDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.epgPanel = new System.Windows.Forms.Panel();
            this.epgTable = new EpgTable();
            this.epgSplitter = new System.Windows.Forms.Splitter();
            this.DescriptionPanel = new System.Windows.Forms.Panel();
            this.DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.buttonGroupBox = new System.Windows.Forms.GroupBox();
            this.importButton = new System.Windows.Forms.Button();
            this.ToSchedulerButton = new System.Windows.Forms.Button();
            this.ListViewButton = new System.Windows.Forms.RadioButton();
            this.GridViewButton = new System.Windows.Forms.RadioButton();
            this.ExportButton = new System.Windows.Forms.Button();
            this.NowButton = new System.Windows.Forms.Button();
            this.exportDialog = new System.Windows.Forms.SaveFileDialog();
            this.activityIndicatorImageList = new System.Windows.Forms.ImageList(this.components);
            this.activityTimer = new System.Windows.Forms.Timer(this.components);
            this.statusImageList = new System.Windows.Forms.ImageList(this.components);
            this.importDialog = new System.Windows.Forms.OpenFileDialog();
            this.epgList = new EpgList();
            this.statusBar.SuspendLayout();
            this.epgPanel.SuspendLayout();
            this.DescriptionPanel.SuspendLayout();
            this.buttonGroupBox.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.findNextButton, "findNextButton");
            this.findNextButton.Name = "findNextButton";
            this.findNextButton.UseVisualStyleBackColor = true;
            this.findNextButton.Click += new System.EventHandler(this.findNextButton_Click);

            resources.ApplyResources(this.findButton, "findButton");
            this.findButton.Name = "findButton";
            this.findButton.UseVisualStyleBackColor = true;
            this.findButton.Click += new System.EventHandler(this.findButton_Click);

            resources.ApplyResources(this.recordButton, "recordButton");
            this.recordButton.Name = "recordButton";
            this.recordButton.UseVisualStyleBackColor = true;
            this.recordButton.Click += new System.EventHandler(this.recordButton_Click);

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

            resources.ApplyResources(this.statusInfoLabel, "statusInfoLabel");
            this.statusInfoLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.statusInfoLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.statusInfoLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusInfoLabel.Name = "statusInfoLabel";

            resources.ApplyResources(this.activityIndicatorLabel, "activityIndicatorLabel");
            this.activityIndicatorLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.activityIndicatorLabel.Name = "activityIndicatorLabel";

            resources.ApplyResources(this.spaceLabel2, "spaceLabel2");
            this.spaceLabel2.Name = "spaceLabel2";

            this.ZoomDropDownButton.AutoToolTip = false;
            this.ZoomDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.zoomItem1,
                this.zoomItem2,
                this.zoomItem3,
                this.zoomItem4,
                this.zoomItem5});
            resources.ApplyResources(this.ZoomDropDownButton, "ZoomDropDownButton");
            this.ZoomDropDownButton.Name = "ZoomDropDownButton";

            resources.ApplyResources(this.zoomItem1, "zoomItem1");
            this.zoomItem1.Name = "zoomItem1";
            this.zoomItem1.Click += new System.EventHandler(this.ItemZoom_Click);

            resources.ApplyResources(this.zoomItem2, "zoomItem2");
            this.zoomItem2.Name = "zoomItem2";
            this.zoomItem2.Click += new System.EventHandler(this.ItemZoom_Click);

            resources.ApplyResources(this.zoomItem3, "zoomItem3");
            this.zoomItem3.Name = "zoomItem3";
            this.zoomItem3.Click += new System.EventHandler(this.ItemZoom_Click);

            resources.ApplyResources(this.zoomItem4, "zoomItem4");
            this.zoomItem4.Name = "zoomItem4";
            this.zoomItem4.Click += new System.EventHandler(this.ItemZoom_Click);

            resources.ApplyResources(this.zoomItem5, "zoomItem5");
            this.zoomItem5.Name = "zoomItem5";
            this.zoomItem5.Click += new System.EventHandler(this.ItemZoom_Click);

            resources.ApplyResources(this.spaceLabel, "spaceLabel");
            this.spaceLabel.Name = "spaceLabel";

            this.FilterDropDownButton.AutoToolTip = false;
            resources.ApplyResources(this.FilterDropDownButton, "FilterDropDownButton");
            this.FilterDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FilterDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.FilterAllItem,
                this.FilterCurrentProviderItem,
                this.FilterCurrentPageItem,
                this.FilterCurrentTreeFolderItem});
            this.FilterDropDownButton.Name = "FilterDropDownButton";

            resources.ApplyResources(this.FilterAllItem, "FilterAllItem");
            this.FilterAllItem.Name = "FilterAllItem";
            this.FilterAllItem.Click += new System.EventHandler(this.Filter_Click);

            this.FilterCurrentProviderItem.Name = "FilterCurrentProviderItem";
            resources.ApplyResources(this.FilterCurrentProviderItem, "FilterCurrentProviderItem");
            this.FilterCurrentProviderItem.Click += new System.EventHandler(this.Filter_Click);

            this.FilterCurrentPageItem.Name = "FilterCurrentPageItem";
            resources.ApplyResources(this.FilterCurrentPageItem, "FilterCurrentPageItem");
            this.FilterCurrentPageItem.Click += new System.EventHandler(this.Filter_Click);

            this.FilterCurrentTreeFolderItem.Name = "FilterCurrentTreeFolderItem";
            resources.ApplyResources(this.FilterCurrentTreeFolderItem, "FilterCurrentTreeFolderItem");
            this.FilterCurrentTreeFolderItem.Click += new System.EventHandler(this.Filter_Click);

            resources.ApplyResources(this.spaceLabel3, "spaceLabel3");
            this.spaceLabel3.Name = "spaceLabel3";

            this.languageDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.languageDropDownButton, "languageDropDownButton");
            this.languageDropDownButton.Name = "languageDropDownButton";

            resources.ApplyResources(this.epgPanel, "epgPanel");
            this.epgPanel.Controls.Add(this.epgTable);
            this.epgPanel.Controls.Add(this.epgSplitter);
            this.epgPanel.Controls.Add(this.DescriptionPanel);
            this.epgPanel.Name = "epgPanel";

            this.epgTable.BackColor = System.Drawing.Color.White;
            this.epgTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.epgTable.ChNamesBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.epgTable.ChNamesCurrentBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.epgTable.ChNamesCurrentForegroundColor = System.Drawing.Color.Blue;
            this.epgTable.ChNamesFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.epgTable.ChNamesForegroundColor = System.Drawing.Color.Black;
            this.epgTable.ChNamesWidth = 100;
            resources.ApplyResources(this.epgTable, "epgTable");
            this.epgTable.Filter = ChannelTreeProcessing.ChannelFilter.ShowAll;
            this.epgTable.Name = "epgTable";
            this.epgTable.SchedulerFuctions = true;
            this.epgTable.SelectedId = ((long)(-1));
            this.epgTable.SourceEpgStorage = null;
            this.epgTable.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.epgTable.TelecastActiveForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.epgTable.TelecastActiveRecordForegroundColor = System.Drawing.Color.Black;
            this.epgTable.TelecastBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.epgTable.TelecastContentBackColor = System.Drawing.Color.AntiqueWhite;
            this.epgTable.TelecastContentTextColor = System.Drawing.Color.DodgerBlue;
            this.epgTable.TelecastFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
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
            this.epgTable.SelectionChanged += new EpgTable.SelectionChangedEvent(this.epgTable_OnSelectionChanged);

            resources.ApplyResources(this.epgSplitter, "epgSplitter");
            this.epgSplitter.Name = "epgSplitter";
            this.epgSplitter.TabStop = false;

            this.DescriptionPanel.BackColor = System.Drawing.Color.White;
            this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
            resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
            this.DescriptionPanel.Name = "DescriptionPanel";

            resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
            this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
            this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.ReadOnly = true;
            this.DescriptionTextBox.Resize += new System.EventHandler(this.DescriptionTextBox_Resize);

            resources.ApplyResources(this.buttonGroupBox, "buttonGroupBox");
            this.buttonGroupBox.Controls.Add(this.importButton);
            this.buttonGroupBox.Controls.Add(this.ToSchedulerButton);
            this.buttonGroupBox.Controls.Add(this.ListViewButton);
            this.buttonGroupBox.Controls.Add(this.GridViewButton);
            this.buttonGroupBox.Controls.Add(this.ExportButton);
            this.buttonGroupBox.Controls.Add(this.NowButton);
            this.buttonGroupBox.Controls.Add(this.exitButton);
            this.buttonGroupBox.Controls.Add(this.recordButton);
            this.buttonGroupBox.Controls.Add(this.findNextButton);
            this.buttonGroupBox.Controls.Add(this.findButton);
            this.buttonGroupBox.Name = "buttonGroupBox";
            this.buttonGroupBox.TabStop = false;

            resources.ApplyResources(this.importButton, "importButton");
            this.importButton.Name = "importButton";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);

            resources.ApplyResources(this.ToSchedulerButton, "ToSchedulerButton");
            this.ToSchedulerButton.Name = "ToSchedulerButton";
            this.ToSchedulerButton.UseVisualStyleBackColor = true;
            this.ToSchedulerButton.Click += new System.EventHandler(this.ScheduleButton_Click);

            resources.ApplyResources(this.ListViewButton, "ListViewButton");
            this.ListViewButton.Name = "ListViewButton";
            this.ListViewButton.UseVisualStyleBackColor = true;
            this.ListViewButton.Click += new System.EventHandler(this.ListViewButton_CheckedChanged);

            resources.ApplyResources(this.GridViewButton, "GridViewButton");
            this.GridViewButton.Checked = true;
            this.GridViewButton.Name = "GridViewButton";
            this.GridViewButton.TabStop = true;
            this.GridViewButton.UseVisualStyleBackColor = true;
            this.GridViewButton.Click += new System.EventHandler(this.ListViewButton_CheckedChanged);

            resources.ApplyResources(this.ExportButton, "ExportButton");
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);

            resources.ApplyResources(this.NowButton, "NowButton");
            this.NowButton.Name = "NowButton";
            this.NowButton.UseVisualStyleBackColor = true;
            this.NowButton.Click += new System.EventHandler(this.nowButton_Click);

            resources.ApplyResources(this.exportDialog, "exportDialog");

            this.activityIndicatorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("activityIndicatorImageList.ImageStream")));
            this.activityIndicatorImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.activityIndicatorImageList.Images.SetKeyName(0, "activity0");
            this.activityIndicatorImageList.Images.SetKeyName(1, "activity1");
            this.activityIndicatorImageList.Images.SetKeyName(2, "activity2");
            this.activityIndicatorImageList.Images.SetKeyName(3, "activity3");
            this.activityIndicatorImageList.Images.SetKeyName(4, "activity4");
            this.activityIndicatorImageList.Images.SetKeyName(5, "activity5");
            this.activityIndicatorImageList.Images.SetKeyName(6, "activity6");
            this.activityIndicatorImageList.Images.SetKeyName(7, "activity7");

            this.activityTimer.Tick += new System.EventHandler(this.ActivityTimer_Tick);

            this.statusImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("statusImageList.ImageStream")));
            this.statusImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.statusImageList.Images.SetKeyName(0, "selected");

            this.importDialog.DefaultExt = "xml";
            resources.ApplyResources(this.importDialog, "importDialog");

            resources.ApplyResources(this.epgList, "epgList");
            this.epgList.AutoChannelListWidth = false;
            this.epgList.ChannelListWidth = 100;
            this.epgList.DescriptionHeight = 22;
            this.epgList.Filter = ChannelTreeProcessing.ChannelFilter.ShowAll;
            this.epgList.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.epgList.ListsSpaceColor = System.Drawing.Color.OldLace;
            this.epgList.Name = "epgList";
            this.epgList.NoHScrollMode = false;
            this.epgList.SchedulerFunctions = true;
            this.epgList.SourceEpgStorage = null;
            this.epgList.SpecialActiveSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.epgList.SpecialSelection = false;
            this.epgList.SpecialSelectionActiveForeColor = System.Drawing.Color.White;
            this.epgList.SpecialSelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.epgList.SpecialSelectionForeColor = System.Drawing.Color.White;
            this.epgList.TelecastActiveBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.epgList.TelecastActiveRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.epgList.TelecastRecordBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.epgList.SelectionChanged += new EpgList.SelectionChangedEvent(this.epgList_OnSelectionChanged);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.epgList);
            this.Controls.Add(this.buttonGroupBox);
            this.Controls.Add(this.epgPanel);
            this.Controls.Add(this.statusBar);
            this.MinimizeBox = false;
            this.Name = "EpgForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EpgForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpgForm_Closing);
            this.Resize += new System.EventHandler(this.EpgForm_Resize);
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.epgPanel.ResumeLayout(false);
            this.DescriptionPanel.ResumeLayout(false);
            this.DescriptionPanel.PerformLayout();
            this.buttonGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}
}
