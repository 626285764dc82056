/*
 * Modal dialog for TV sources, with a left column of filter buttons and a right area hosting one
 * options page whose model context handles OK and Cancel. The constructor restores a saved size,
 * localizes the captions, builds one button per filter and hosts the page. It also registers the
 * dialog with the dialogs manager, and the FormClosing handler unregisters it. Choosing a filter,
 * returning from the network search, or the model rebuilding its panels each run the same scale,
 * size and theme steps over the page's layout. The Advanced mode button asks the owning window to
 * switch to another left-side mode and closes the dialog with Retry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.LeftSide;
using IxroTor.Tools;
using ElmeVex.CD.Options;
using ElmeVex.CD.UICWrapper;
using Providers;
using CPC;

namespace ElmeVex.CD
{
    public class TvSourcesForm : IxroTor.NotMainBaseForm, UICWrapper.IBaseUicDialog
    {

        /// <summary>
        /// The only options page, hosted in CurrentOptionsPanel by SetPage; it must exist before
        /// the filter buttons are built, because their click handlers call into it.
        /// </summary>
        ElmeVex.CD.Options.UICWrapperOptionsPage _RightPanel = null;
        /// <summary>
        /// Last filter picked, kept so RefreshData can reapply it after the shared state is
        /// reloaded; it starts at All, matching the caption the page is created with.
        /// </summary>
        private UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.EFilter _CurrentFilter = UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.EFilter.All;

        private Panel LeftPanel;
        private TableLayoutPanel FiltersPanel;
        private Panel RightContentPanel;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        private Panel CurrentOptionsPanel;
        private Button CancelButton2;
        private Button OkButton2;
        private Button NetworkSearchButton;
        private Button AdvancedModeButton;
        public TvSourcesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            AfterInitializeComponent();

            // Runs after the designer layout, so a valid saved size replaces the designer's
            // ClientSize; an absent or invalid value leaves that size as it is.
            ApplyDefaultSizeFromIni();
            if (NotModalForm.IsManualScale)
            {
                MinimumSize = new Size(AppWindowsManager.ProgDVBWindow.DisplayState.DipToPixels(400), AppWindowsManager.ProgDVBWindow.DisplayState.DipToPixels(300));
            }
            Text = Loc.g.GetString("TV Sources");

            OkButton2.Text = Loc.g.GetString("Button_OK");
            CancelButton2.Text = Loc.g.GetString("Button_Cancel");
            CancelButton2.Click += CancelButton2_Click;
            NetworkSearchButton.Text = Loc.g.GetString("Find in local network");
            // With CancelButton set, Escape clicks CancelButton2, so the model's OnCancel runs for
            // Escape as well as for a mouse click.
            CancelButton = CancelButton2;

            // Created before InitFilterMenu and SetPage, both of which need this page.
            _RightPanel = new ElmeVex.CD.Options.UICWrapperOptionsPage(ELeftSideMode.TvSources2, Loc.g.GetString("All"), 0);
            InitFilterMenu();

            SetPage(_RightPanel);
            AdvancedModeButton.Text = Loc.g.GetString("Advanced mode");
            toolTip1.SetToolTip(AdvancedModeButton, Loc.g.GetString("TvSourcesAdv2"));
            UpdateAdvancedModeButtonVisible();
            // Paired with DetachDialog in the FormClosing handler.
            UicDialogsManager._m.AttachDialog(this);
            ((_RightPanel.ModelContext as TvSourcesSettingsDlgPanel)).OnAfterRecreatePanels += OnAfterRecreatePanels;
        }

        // Кнопка на одном месте и не нужна при невозможности поиска в сети
        void UpdateAdvancedModeButtonVisible()
        {
            if (CPC.Customization.GlobalCPC.IsSmb_DlnaPossible)
            {
                // The assignment both sets and tests the visibility, so the button shows only when
                // a satellite DVB device is present.
                if (AdvancedModeButton.Visible = TvSourcesDialogState._m.IsDvbSatellitePresent())
                    NetworkSearchButton.Location = new Point(AdvancedModeButton.Left, AdvancedModeButton.Top - NetworkSearchButton.Height - 4);
                else
                    NetworkSearchButton.Location = new Point(AdvancedModeButton.Left, AdvancedModeButton.Top - NetworkSearchButton.Height - 4);
                // Max(1, ...) keeps the height positive; with ClientSize.Height 469 and 23-pixel
                // buttons, the filter list gets 469 - 69 = 400 pixels when the Advanced mode
                // button is visible, or 469 - 46 = 423 when it is hidden.
                var h = Math.Max(1, AdvancedModeButton.Height);
                FiltersPanel.Height = ClientSize.Height - ((AdvancedModeButton.Visible ? h * 3 : h* 2));
            }
            else
            {
                // Without network search, only the Advanced mode button's height is subtracted
                // from the filter list, and only when that button is visible.
                NetworkSearchButton.Visible = false;
                var h = Math.Max(1, AdvancedModeButton.Height);
                FiltersPanel.Height = ClientSize.Height - ((AdvancedModeButton.Visible ? h: 0));
            }
        }

        void InitFilterMenu()
        {
            var _items = TvSourcesRootMenu.GetFilters();
            FiltersPanel.SuspendLayout();

            try
            {
                FiltersPanel.Controls.Clear();
                FiltersPanel.RowStyles.Clear();
                // One auto-sized row per filter plus a trailing 100% row that absorbs spare
                // height, so the buttons stay packed at the top; with no filters, only that filler
                // row remains.
                FiltersPanel.RowCount = Math.Max(1, _items.Count + 1);

                for (int i = 0; i < _items.Count; i++)
                {
                    // Declared inside the loop so each click lambda captures its own filter, not
                    // the last one.
                    TvSourcesDevicesSorter.EFilter filter = _items[i];
                    Button b = new Button();
                    ApplyFlatButtonStyle(b);
                    b.Height = OkButton2.Height;
                    b.Font = OkButton2.Font;
                    b.Dock = DockStyle.Fill;
                    b.Margin = new Padding(0, 0, 0, 4);
                    b.Text = TvSourcesRootMenu.GetCaption(filter);
                    // The DVB filter is shown but disabled when no DVB device is present.
                    if (filter==TvSourcesDevicesSorter.EFilter.DVB && !TvSourcesDialogState._m.IsDvbPresent())
                        b.Enabled = false;
                    b.Click += (object sender, EventArgs e) => { SetFilter(filter); };

                    FiltersPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    FiltersPanel.Controls.Add(b, 0, i);
                }

                FiltersPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            }
            finally
            {
                // Kept in finally so layout resumes even if building a button throws; true forces
                // one layout pass over all rows.
                FiltersPanel.ResumeLayout(true);
            }
        }

        private void ApplyDefaultSizeFromIni()
        {
            // The key is this form's Name in the DialogsDip section, and an empty value means no
            // size was saved.
            string value = ElmeVex.CMyOptions.ProgDVB_Ini.ReadString("DialogsDip", this.Name, "");
            if (string.IsNullOrEmpty(value))
                return;

            var parts = value.Split(',');
            // Only a five-field value is accepted, and its third and fourth fields are the width
            // and height; for example, fields of 800 and 600 there give an 800 by 600 size.
            if (parts.Length != 5)
                return;

            int w, h;
            if (!int.TryParse(parts[2], out w) || !int.TryParse(parts[3], out h))
                return;

            // Width must lie within 300–5000 and height within 200–5000, so a saved width of 250
            // leaves the designer size unchanged.
            if (w < 300 || h < 200 || w > 5000 || h > 5000)
                return;

            this.Size = new System.Drawing.Size(w, h);
        }


        private static void ApplyFlatButtonStyle(Button button)
        {
            // Every filter entry gets this borderless, left-aligned flat look, using system colors
            // for hover and press.
            button.AutoSize = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            button.UseVisualStyleBackColor = false;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Padding = new Padding(8, 0, 0, 0);
        }

        void AdvancedModeButton_Click(object sender, EventArgs e)
        {
            // If the page, its model or the owner window is missing, the null-conditional chain
            // skips the switch, but the dialog still closes with Retry.
            _RightPanel?.ModelContext?.OwnerAppWindow?.DoSwitchModeHook(ELeftSideMode.AddProviderMode2);
            // Setting DialogResult on a modal form closes it, and Retry keeps this outcome apart
            // from OK and Cancel.
            DialogResult = DialogResult.Retry;
        }

        void NetworkSearchButton_Click(object sender, EventArgs e)
        {
            // The search dialog is modal and disposed on return; RefreshData then reloads the
            // state so sources found there show under the current filter.
            using (var form=new LocalNetworkSearchForm())
                form.ShowDialog(this);
            RefreshData();
        }

        void SetFilter(TvSourcesDevicesSorter.EFilter filter)
        {
            _CurrentFilter = filter;
            // The page applies the filter first, then the scale, size and theme steps shared with
            // OnAfterRecreatePanels run over its layout.
            _RightPanel.SetFilter(filter);
            ApplyCurrentScaleToRightPanel();
            _RightPanel.RefreshSize();
            ApplyThemeToControl(_RightPanel._MainLayout);
        }

        /// <summary>
        /// Raised by the page's model after it rebuilds its panels; besides rescaling and theming,
        /// it recomputes the Advanced mode button's visibility and the filter list's height.
        /// </summary>
        void OnAfterRecreatePanels()
        {
            ApplyCurrentScaleToRightPanel();
            _RightPanel.RefreshSize();
            ApplyThemeToControl(_RightPanel._MainLayout);
            UpdateAdvancedModeButtonVisible();
        }

        void ApplyCurrentScaleToRightPanel()
        {
            var panel = _RightPanel._MainLayout;
            if (panel == null)
                return;
            // A scale at or below 0.0001 is treated as 1, meaning no scaling, and the font factor
            // follows the same rule.
            double rel = UiScaleApplied;
            if (rel <= 0.0001)
                rel = 1.0;
            double fontK = IxroTor.Tools.UiScale.RelFontFactor(this);
            if (fontK <= 0.0001)
                fontK = 1.0;
            panel.SuspendLayout();
            try
            {
                // Control.Scale multiplies the current bounds, so 1.25 turns a 200-pixel-wide
                // control into 250; factors within 0.0005 of 1 are skipped. Only the rebuilt
                // elements are scaled: the host panels stay, and scaling them again would grow
                // their padding on every call.
                if (Math.Abs(rel - 1.0) > 0.0005)
                    foreach (Control host in panel.Controls)
                        foreach (Control c in host.Controls)
                            c.Scale(new SizeF((float)rel, (float)rel));
                // Fonts are scaled separately by fontK, because Control.Scale changes only bounds.
                if (Math.Abs(fontK - 1.0) > 0.0005)
                    ScaleFonts(panel, (float)fontK);
            }
            finally
            {
                panel.ResumeLayout(true);
            }
        }

        static void ScaleFonts(Control parent, float k)
        {
            foreach (Control c in parent.Controls)
            {
                // A child whose Font is the very object of its parent's is inheriting it, so it is
                // left to follow the parent rather than get its own scaled copy; recursion still
                // descends into it.
                if (!ReferenceEquals(c.Font, parent.Font))
                    c.Font = IxroTor.Tools.UiScale.ScaleFont(c.Font, k);
                ScaleFonts(c, k);
            }
        }

        /// <summary>
        /// Сменить правую страницу
        /// </summary>
        private void SetPage(UICWrapperOptionsPage new_page)
        {
            // The layout is sized to the container before being docked with Fill; RefreshSize then
            // recomputes the page for that size, and theming comes last.
            new_page._MainLayout.Size = CurrentOptionsPanel.Size;
            new_page._MainLayout.Dock = DockStyle.Fill;
            CurrentOptionsPanel.Controls.Add(new_page._MainLayout);
            new_page.RefreshSize();
        
            ApplyThemeToControl(new_page._MainLayout);
        }



        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Repeated once the form is shown, when its final size is known.
            _RightPanel.RefreshSize();
            ApplyThemeNow();
        }

        void ProgDVBOptionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Undoes the constructor's AttachDialog.
            UicDialogsManager._m.DetachDialog(this);
        }

        void OkButton_Click(object sender, System.EventArgs e)
        {
            // The model applies its settings, and OkButton2's DialogResult of OK then closes the
            // form.
            _RightPanel.ModelContext.DoSelfOK(true);
        }
        void CancelButton2_Click(object sender, System.EventArgs e)
        {
            // The model handles the cancel, and the button's DialogResult of Cancel closes the
            // form.
            _RightPanel.ModelContext.OnCancel();
        }

        public void RefreshData()
        {
            // Reloads the shared dialog state, then rebuilds the page under the kept filter and
            // recomputes the left column's layout.
            TvSourcesDialogState._m.Init();
            SetFilter(_CurrentFilter);
            UpdateAdvancedModeButtonVisible();
        }

        public ELeftSideMode GetLeftSizeMode()
        {
            // The same mode the page was created with in the constructor.
            return ELeftSideMode.TvSources2;
        }

        public void Close(DialogResult result)
        {
            // Assigning DialogResult closes the modal form with that result.
            DialogResult=result;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing is true; otherwise only the base
            // class runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new ToolTip(this.components);
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.NetworkSearchButton = new System.Windows.Forms.Button();
            this.AdvancedModeButton = new System.Windows.Forms.Button();
            this.FiltersPanel = new TableLayoutPanel();
            this.RightContentPanel = new Panel();
            this.CurrentOptionsPanel = new System.Windows.Forms.Panel();
            this.CancelButton2 = new System.Windows.Forms.Button();
            this.OkButton2 = new System.Windows.Forms.Button();
            LeftPanel.SuspendLayout();
            RightContentPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // LeftPanel
            //
            this.LeftPanel.Controls.Add(this.NetworkSearchButton);
            this.LeftPanel.Controls.Add(this.AdvancedModeButton);
            this.LeftPanel.Controls.Add(this.FiltersPanel);
            this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(12, 12);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Padding = new Padding(6, 6, 6, 0);
            this.LeftPanel.Size = new System.Drawing.Size(225, 445);
            this.LeftPanel.TabIndex = 2;
            // 
            // NetworkSearchButton
            // 
            this.NetworkSearchButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NetworkSearchButton.Location = new System.Drawing.Point(6, 398);
            this.NetworkSearchButton.Margin = new System.Windows.Forms.Padding(0);
            this.NetworkSearchButton.Name = "NetworkSearchButton";
            this.NetworkSearchButton.Size = new System.Drawing.Size(213, 23);
            this.NetworkSearchButton.TabIndex = 8;
            this.NetworkSearchButton.Text = "Search";
            this.NetworkSearchButton.UseVisualStyleBackColor = true;
            this.NetworkSearchButton.Click += new System.EventHandler(this.NetworkSearchButton_Click);
            // 
            // AdvancedModeButton
            // 
            this.AdvancedModeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AdvancedModeButton.Location = new System.Drawing.Point(6, 422);
            this.AdvancedModeButton.Margin = new System.Windows.Forms.Padding(0);
            this.AdvancedModeButton.Name = "AdvancedModeButton";
            this.AdvancedModeButton.Size = new System.Drawing.Size(213, 23);
            this.AdvancedModeButton.TabIndex = 7;
            this.AdvancedModeButton.Text = "Advanced mode";
            this.AdvancedModeButton.UseVisualStyleBackColor = true;
            this.AdvancedModeButton.Click += new System.EventHandler(this.AdvancedModeButton_Click);
            //
            // FiltersPanel
            //
            this.FiltersPanel.AutoScroll = true;
            this.FiltersPanel.ColumnCount = 1;
            this.FiltersPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.FiltersPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FiltersPanel.Location = new System.Drawing.Point(6, 6);
            this.FiltersPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FiltersPanel.Name = "FiltersPanel";
            this.FiltersPanel.RowCount = 1;
            this.FiltersPanel.RowStyles.Add(new RowStyle());
            this.FiltersPanel.Size = new System.Drawing.Size(213, 416);
            this.FiltersPanel.TabIndex = 2;
            //
            // RightContentPanel
            //
            this.RightContentPanel.Controls.Add(this.CurrentOptionsPanel);
            this.RightContentPanel.Controls.Add(this.CancelButton2);
            this.RightContentPanel.Controls.Add(this.OkButton2);
            this.RightContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RightContentPanel.Location = new System.Drawing.Point(237, 12);
            this.RightContentPanel.Name = "RightContentPanel";
            this.RightContentPanel.Size = new System.Drawing.Size(506, 445);
            this.RightContentPanel.TabIndex = 10;
            // 
            // CurrentOptionsPanel
            // 
            this.CurrentOptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CurrentOptionsPanel.Location = new System.Drawing.Point(2, 3);
            this.CurrentOptionsPanel.Name = "CurrentOptionsPanel";
            this.CurrentOptionsPanel.Size = new System.Drawing.Size(504, 413);
            this.CurrentOptionsPanel.TabIndex = 14;
            //
            // CancelButton2
            //
            this.CancelButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton2.DialogResult = DialogResult.Cancel;
            this.CancelButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CancelButton2.Location = new System.Drawing.Point(429, 422);
            this.CancelButton2.Name = "CancelButton2";
            this.CancelButton2.Size = new System.Drawing.Size(75, 23);
            this.CancelButton2.TabIndex = 12;
            this.CancelButton2.Text = "Cancel";
            this.CancelButton2.UseVisualStyleBackColor = true;
            //
            // OkButton2
            //
            this.OkButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton2.DialogResult = DialogResult.OK;
            this.OkButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OkButton2.Location = new System.Drawing.Point(348, 422);
            this.OkButton2.Name = "OkButton2";
            this.OkButton2.Size = new System.Drawing.Size(75, 23);
            this.OkButton2.TabIndex = 11;
            this.OkButton2.Text = "OK";
            this.OkButton2.UseVisualStyleBackColor = true;
            this.OkButton2.Click += new System.EventHandler(this.OkButton_Click);
            //
            // TvSourcesForm
            //
            this.ClientSize = new System.Drawing.Size(755, 469);
            this.Controls.Add(this.RightContentPanel);
            this.Controls.Add(this.LeftPanel);
            this.Margin = new System.Windows.Forms.Padding(7);
            this.MinimizeBox = false;
            this.Name = "TvSourcesForm";
            this.Padding = new Padding(12);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.ProgDVBOptionsForm_FormClosing);
            LeftPanel.ResumeLayout(false);
            RightContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
