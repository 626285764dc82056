/*
 * Runs a network scanner while the window is open and polls it every 250 ms on a WinForms timer.
 * Each poll copies the progress fractions, statuses and times into the left panel, and rebuilds
 * the grouped result list when the scanner's items version changes. The timer runs only during a
 * scan. A flag set before Start lets one tick catch the switch to stopped, enable Search again and
 * put any last error in the title. Clicking a result, or pressing Return on it, passes DLNA and
 * SAT>IP entries straight to provider dialogs. SMB entries first go through a credentials dialog,
 * a share query with a 15-second wait and a shares dialog. The timer is stopped and the scanner
 * disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using static CPC.Loc;
using ElmeVex;
using ElmeVex.CD.UICWrapper;
using ElmeVex.PEWrapper;
using IxroTor;
using UIC.DialogPanels.Scanner;
using VOD.NetworkSearch;
using CPC.PEWrapper;
using VOD.VodSources.VodSources.VodSMB;

namespace ElmeVex
{
    /// <summary>
    /// Window that runs a NetworkResourcesScanner, polls its progress and results on a timer, and
    /// turns a picked entry into a DLNA, SAT&gt;IP or SMB content source.
    /// </summary>
    public class LocalNetworkSearchForm : NotMainBaseForm
    {
        /// <summary>
        /// Created in the constructor and disposed in FormClosed. Each tick reads its Progress,
        /// ItemsVersion, IsRunning and LastError.
        /// </summary>
        private readonly NetworkResourcesScanner _scanner;
        /// <summary>
        /// Version of the scanner's items that was last drawn. The tick rebuilds the list only when
        /// the scanner reports a different number.
        /// </summary>
        private int _lastItemsVersion = -1;
        /// <summary>
        /// The three groups are created once and reused on every rebuild, so each refresh puts its
        /// items under the same headings.
        /// </summary>
        private ListViewGroup _smbGroup;
        private ListViewGroup _dlnaGroup;
        private ListViewGroup _satIpGroup;
        /// <summary>
        /// True from StartSearch until the first tick that finds the scanner stopped, so the
        /// end-of-scan block runs once per scan.
        /// </summary>
        private bool _wasRunning;
        /// <summary>
        /// Re-entry guard shared by the mouse and key handlers. It stays true while an SMB flow
        /// awaits its dialogs and share query.
        /// </summary>
        private bool _openingSmb;

        private GroupBox ProgressGroupBox;
        private Label DlnaCaptionLabel;
        private ProgressBar DlnaProgressBar;
        private Label DlnaStatusLabel;
        private Label SmbCaptionLabel;
        private ProgressBar SmbProgressBar;
        private Label SmbStatusLabel;
        private Label ElapsedCaptionLabel;
        private Label ElapsedValueLabel;
        private Label LeftCaptionLabel;
        private Label LeftValueLabel;
        private GroupBox ResultsGroupBox;
        private ListView ResultsListView;
        private ColumnHeader ResourceColumnHeader;
        private ColumnHeader AddressColumnHeader;
        private ColumnHeader DetailsColumnHeader;
        private Button SearchButton;
        private Button StopButton;
        private Button CloseButton;
        /// <summary>
        /// A WinForms timer, so Tick runs on the UI thread and the tick code can touch controls
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer UpdateTimer;
        private IContainer components = null;

        public LocalNetworkSearchForm()
        {
            this.InitializeComponent();
            this.AfterInitializeComponent();

            _scanner = new NetworkResourcesScanner();
            _smbGroup = new ListViewGroup("SMB", HorizontalAlignment.Left);
            _dlnaGroup = new ListViewGroup("DLNA", HorizontalAlignment.Left);
            _satIpGroup = new ListViewGroup("SAT>IP", HorizontalAlignment.Left);
            // Groups show in the order they are added: SMB, then DLNA, then SAT>IP.
            ResultsListView.Groups.Add(_smbGroup);
            ResultsListView.Groups.Add(_dlnaGroup);
            ResultsListView.Groups.Add(_satIpGroup);
            ResultsListView.ShowGroups = true;
            ResultsListView.ShowItemToolTips = true;
            // Keeps the details column filling the list as it resizes.
            ResultsListView.Resize += (a, b) => this.AdjustColumnWidths();
            ResultsListView.MouseClick += ResultsListView_MouseClick;
            ResultsListView.KeyDown += ResultsListView_KeyDown;

            // These localized strings replace the placeholder texts set in InitializeComponent.
            Text = g.GetString("NetworkSearch_Title");
            ResourceColumnHeader.Text = g.GetString("Source");
            AddressColumnHeader.Text = g.GetString("Host");
            DetailsColumnHeader.Text = g.GetString("Information");
            ElapsedCaptionLabel.Text = g.GetString("Scanner_Elapsed");
            LeftCaptionLabel.Text = g.GetString("Scanner_Left");

            // Search is enabled until Shown calls StartSearch, which swaps the two buttons.
            SearchButton.Enabled = true;
            StopButton.Enabled = false;
        }

        private void LocalNetworkSearchForm_Load(object sender, EventArgs e)
        {
            // Sizes the details column once against the initial list width, before any Resize
            // event has fired.
            this.AdjustColumnWidths();
        }

        /// <summary>
        /// The search starts once the window is visible, so progress is drawn from the first tick.
        /// </summary>
        private void LocalNetworkSearchForm_Shown(object sender, EventArgs e)
        {
            this.StartSearch();
        }

        private void LocalNetworkSearchForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer is stopped first so that no later Tick reads the scanner after it is
            // disposed.
            UpdateTimer.Stop();
            _scanner.Dispose();
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            this.StartSearch();
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // Only Stop is disabled here. Search is enabled again by the tick once the scanner
            // reports it is no longer running.
            _scanner.Stop();
            StopButton.Enabled = false;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private async void ResultsListView_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks are handled. While an SMB flow is open, every click is ignored,
            // including clicks on DLNA and SAT>IP rows.
            if (e.Button != MouseButtons.Left || _openingSmb)
                return;

            // GetItemAt returns null when the click lands on empty space below the rows.
            ListViewItem listItem = ResultsListView.GetItemAt(e.X, e.Y);
            if (listItem == null)
                return;

            // Tag holds the scanner item set in RefreshResults. The as-cast gives null for
            // anything else.
            NetworkResourceItem item = listItem.Tag as NetworkResourceItem;
            if (item == null)
                return;

            if (item.Kind == NetworkResourceKind.Dlna)
            {
                this.AddDlnaServer(item);
                return;
            }

            if (item.Kind == NetworkResourceKind.SatIp)
            {
                this.AddSatIpServer(item);
                return;
            }

            // Any kind other than the three handled here is ignored.
            if (item.Kind != NetworkResourceKind.Smb)
                return;

            // Blocks a second click or Return from starting another SMB flow while this one awaits
            // its dialogs and query.
            _openingSmb = true;
            try
            {
                await this.OpenSmbServerAsync(item);
            }
            finally
            {
                // Runs even when OpenSmbServerAsync throws, so the guard never stays set and the
                // list is not left locked.
                _openingSmb = false;
            }
        }

        private async void ResultsListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Return acts on the first selected item only.
            if (e.KeyCode != Keys.Return || _openingSmb || ResultsListView.SelectedItems.Count == 0)
                return;

            // e.Handled is set below only for the kinds acted on. Return on any other row keeps
            // its default handling.
            NetworkResourceItem item = ResultsListView.SelectedItems[0].Tag as NetworkResourceItem;
            if (item == null)
                return;

            if (item.Kind == NetworkResourceKind.Dlna)
            {
                e.Handled = true;
                this.AddDlnaServer(item);
                return;
            }

            if (item.Kind == NetworkResourceKind.SatIp)
            {
                e.Handled = true;
                this.AddSatIpServer(item);
                return;
            }

            if (item.Kind != NetworkResourceKind.Smb)
                return;

            e.Handled = true;
            // Same re-entry guard as the mouse handler.
            _openingSmb = true;
            try
            {
                await this.OpenSmbServerAsync(item);
            }
            finally
            {
                _openingSmb = false;
            }
        }

        private void AddSatIpServer(NetworkResourceItem item)
        {
            // Falls back to the address when the caption is blank or whitespace.
            string title = string.IsNullOrWhiteSpace(item.Caption) ? item.Address : item.Caption;
            NetworkProviderDialog.ShowSatIp(item.Address, title, item.SatIpCap, item.SatIpM3u, new DialogOwner(this));
        }

        private void AddDlnaServer(NetworkResourceItem item)
        {
            string title = string.IsNullOrWhiteSpace(item.Caption) ? item.Address : item.Caption;
            // DLNA also passes the control URL. The title uses the same caption-or-address
            // fallback as SAT>IP.
            NetworkProviderDialog.ShowDlna(item.Address, item.ControlUrl, title, new DialogOwner(this));
        }

        /// <summary>
        /// Resolves the server name, asks for credentials, queries the shares off the UI thread,
        /// lets the user pick shares and adds one provider per pick. A cancel or empty result at
        /// any step returns with nothing added.
        /// </summary>
        private async Task OpenSmbServerAsync(NetworkResourceItem item)
        {
            // An item with no usable server name is dropped silently.
            string server = GetSmbServer(item);
            if (string.IsNullOrEmpty(server))
                return;

            // Captured by the OnOk lambda, which fills them when the credentials panel confirms.
            string login = string.Empty;
            string password = string.Empty;

            SmbCredentialsDlgPanel.Params credentialsParams = new SmbCredentialsDlgPanel.Params
            {
                Server = server,
                Login = string.Empty,
                Password = string.Empty,
                OnOk = (valueLogin, valuePassword) =>
                {
                    login = valueLogin;
                    password = valuePassword;
                },
            };

            // The login and password stay empty unless the panel calls OnOk.
            if (UicDialogsManager._m.ShowDialog(
                UIC.LeftSide.ELeftSideMode.SmbCredentials,
                UIC.RightSide.ERightSideMode.Empty,
                new UIC.DialogPanels.DlgPanelInitParams { ObjectParam = credentialsParams }) != DialogResult.OK)
            {
                return;
            }

            // Captured by the query lambda, which passes it by ref to ListShares. Any text the
            // query writes there reaches the shares dialog as its status.
            string status = null;
            // Saved so the finally block restores the cursor even when the query throws.
            Cursor previousCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            List<SmbDiscoveredShare> shares;
            try
            {
                // The query runs off the UI thread. A timeout only stops the waiting; the query
                // task keeps running in the background.
                Task<List<SmbDiscoveredShare>> queryTask = Task.Run(() => SmbDiscovery.ListShares(server, login, password, ref status));
                Task completed = await Task.WhenAny(queryTask, Task.Delay(TimeSpan.FromSeconds(15)));
                // If the 15-second delay wins, the share list is left empty and the status is
                // replaced with the timeout text.
                if (!ReferenceEquals(completed, queryTask))
                {
                    shares = null;
                    status = g.GetString("NetworkSearch_Smb_ShareQueryTimeout");
                }
                else
                {
                    // Awaiting the finished task returns its list, or rethrows the exception from
                    // ListShares so the catch below handles it.
                    shares = await queryTask;
                }
            }
            catch (Exception ex)
            {
                shares = null;
                // The exception message becomes the status shown in the shares dialog.
                status = ex.Message;
            }
            finally
            {
                Cursor = previousCursor;
            }

            // The form may be closed while the query is awaited, so no further dialog is shown for
            // a disposed owner.
            if (IsDisposed || Disposing)
            {
                return;
            }

            // With no shares (timeout or error), the shares dialog still opens so it can show the
            // status text.
            if (shares == null)
                shares = new List<SmbDiscoveredShare>();

            IList<SmbDiscoveredShare> selectedShares = null;
            SmbSharesDlgPanel.Params sharesParams = new SmbSharesDlgPanel.Params
            {
                Server = server,
                Login = login,
                Password = password,
                Status = status,
                Shares = shares,
                OnAdd = (value) => selectedShares = value,
            };

            // The result must be OK and OnAdd must have been called; otherwise nothing is added.
            if (UicDialogsManager._m.ShowDialog(
                UIC.LeftSide.ELeftSideMode.SmbShares,
                UIC.RightSide.ERightSideMode.Empty,
                new UIC.DialogPanels.DlgPanelInitParams { ObjectParam = sharesParams }) != DialogResult.OK || selectedShares == null)
            {
                return;
            }

            // Only shares for which AddShareProvider returns a non-null provider are counted as
            // added.
            List<VodSmbProviderType> addedProviders = new List<VodSmbProviderType>();
            foreach (SmbDiscoveredShare share in selectedShares)
            {
                // Caption is share name plus server, for example "Movies (NAS)".
                string providerCaption = share.Name + " (" + server + ")";
                VodSmbProviderType provider = SmbProviderCreator.AddShareProvider(server, share.Name, login, password, providerCaption);
                if (provider != null)
                    addedProviders.Add(provider);
            }

            // One new provider opens its own dialog, several are reported by count, and none gives
            // a warning.
            if (addedProviders.Count == 1)
            {
                NetworkProviderDialog.ShowSmb(addedProviders[0], new DialogOwner(this));
            }
            else if (addedProviders.Count > 0)
            {
                // The count of added providers is formatted into the localized message.
                MessageBox.Show(this, string.Format(g.GetString("NetworkSearch_SmbAdded"), addedProviders.Count), "SMB", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, g.GetString("NetworkSearch_SmbAddFailed"), "SMB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Picks the server name in this order. First, the trimmed HostName if it has text. Next,
        /// the Key after a case-insensitive "smb:" prefix, so "SMB:nas" gives "nas". Last, the
        /// Address up to its first colon, so "host:445" gives "host". A colon at index 0 returns
        /// the whole address. A null address gives an empty string, and the caller then stops.
        /// </summary>
        private static string GetSmbServer(NetworkResourceItem item)
        {
            if (!string.IsNullOrWhiteSpace(item.HostName))
                return item.HostName.Trim();

            if (!string.IsNullOrEmpty(item.Key) && item.Key.StartsWith("smb:", StringComparison.OrdinalIgnoreCase))
                return item.Key.Substring("smb:".Length);

            string address = item.Address ?? string.Empty;
            int colonIndex = address.IndexOf(':');
            return colonIndex > 0 ? address.Substring(0, colonIndex) : address;
        }

        private void StartSearch()
        {
            // Search while a scan is already running does nothing.
            if (_scanner.IsRunning)
                return;

            // -1 makes the next tick redraw the list whatever version the scanner reports, unless
            // that version is itself -1.
            _lastItemsVersion = -1;
            // Set before Start so the tick still sees the change to stopped, even if the scan ends
            // before the first tick.
            _wasRunning = true;
            _scanner.Start();
            // The timer runs only from here until the tick that sees the scan end.
            UpdateTimer.Enabled = true;
            SearchButton.Enabled = false;
            StopButton.Enabled = true;
            // Draws the new scan's state at once instead of waiting up to 250 ms for the first
            // tick.
            this.ApplyProgress(_scanner.Progress);
            this.RefreshResults();
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Progress is applied on every tick, whether or not the items changed.
            this.ApplyProgress(_scanner.Progress);

            int itemsVersion = _scanner.ItemsVersion;
            if (itemsVersion != _lastItemsVersion)
            {
                _lastItemsVersion = itemsVersion;
                this.RefreshResults();
            }

            // Runs once per scan, when the scanner stops. A final progress and list update catches
            // changes made after the last tick.
            if (_wasRunning && !_scanner.IsRunning)
            {
                _wasRunning = false;
                UpdateTimer.Enabled = false;
                SearchButton.Enabled = true;
                StopButton.Enabled = false;
                this.ApplyProgress(_scanner.Progress);
                this.RefreshResults();
                // LastError is read only once, when the scan has stopped. Its message is appended
                // to the localized failure text in the window title.
                Exception lastError = _scanner.LastError;
                if (lastError != null)
                    Text = g.GetString("NetworkSearch_Failed") + " " + lastError.Message;
            }
        }

        private void ApplyProgress(NetworkResourcesProgressEventArgs progress)
        {
            // A null progress leaves the labels and bars as they were.
            if (progress == null)
                return;

            // Fractions go through ToPercent because ProgressBar.Value outside its 0..100 range
            // throws.
            DlnaProgressBar.Value = this.ToPercent(progress.DlnaFraction);
            SmbProgressBar.Value = this.ToPercent(progress.SmbFraction);
            DlnaStatusLabel.Text = progress.DlnaStatus;
            SmbStatusLabel.Text = progress.SmbStatus;
            // Both times use the same format, so a zero or negative estimate shows "00:00".
            ElapsedValueLabel.Text = this.FormatTime(progress.Elapsed);
            LeftValueLabel.Text = this.FormatTime(progress.EstimatedLeft);
        }

        private void RefreshResults()
        {
            IReadOnlyList<NetworkResourceItem> items = _scanner.Items;
            int smbCount = 0;
            int dlnaCount = 0;
            int satIpCount = 0;
            // BeginUpdate stops redraws during the rebuild. The finally block makes sure EndUpdate
            // runs even if adding an item throws.
            ResultsListView.BeginUpdate();
            try
            {
                // The whole list is rebuilt on every version change. An item of any other kind is
                // still added, but without a group.
                ResultsListView.Items.Clear();
                foreach (NetworkResourceItem item in items)
                {
                    // Null caption, address or details show as empty cells rather than throwing.
                    ListViewItem listItem = new ListViewItem(item.Caption ?? string.Empty);
                    listItem.SubItems.Add(item.Address ?? string.Empty);
                    listItem.SubItems.Add(item.Details ?? string.Empty);
                    listItem.ToolTipText = BuildToolTip(item);
                    listItem.Tag = item;

                    switch (item.Kind)
                    {
                        case NetworkResourceKind.Smb:
                            listItem.Group = _smbGroup;
                            smbCount++;
                            break;
                        case NetworkResourceKind.Dlna:
                            listItem.Group = _dlnaGroup;
                            dlnaCount++;
                            break;
                        case NetworkResourceKind.SatIp:
                            listItem.Group = _satIpGroup;
                            satIpCount++;
                            break;
                    }

                    ResultsListView.Items.Add(listItem);
                }
            }
            finally
            {
                ResultsListView.EndUpdate();
            }
        }

        /// <summary>
        /// Details are split on '|', trimmed, and empty parts and repeats are dropped; the rest go
        /// one per line. For example "a | b|a" gives "a" and "b" on two lines.
        /// </summary>
        private static string BuildToolTip(NetworkResourceItem item)
        {
            List<string> parts = new List<string>();
            // Details is the only field fed into the tooltip.
            AddToolTipPart(parts, item.Details);
            return string.Join("\r\n", parts);
        }

        private static void AddToolTipPart(List<string> parts, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return;

            // Repeats are found with List.Contains, an ordinal case-sensitive match, so "A" and
            // "a" are both kept.
            foreach (string part in value.Split(new[] { '|' }))
            {
                string trimmed = part.Trim();
                if (trimmed.Length == 0 || parts.Contains(trimmed))
                    continue;

                parts.Add(trimmed);
            }
        }

        private void AdjustColumnWidths()
        {
            // The width is zero or less before the list has a size or while it is collapsed, and
            // then the columns are left alone.
            int clientWidth = ResultsListView.ClientSize.Width;
            if (clientWidth <= 0)
                return;

            // The details column takes the width left after the scrollbar, a 4 px margin and the
            // other two columns, but never less than 80. For example, a client width of 450 and a
            // 17 px scrollbar give 429 - 150 - 110 = 169.
            int availableWidth = clientWidth - SystemInformation.VerticalScrollBarWidth - 4;
            int detailsWidth = availableWidth - ResourceColumnHeader.Width - AddressColumnHeader.Width;
            if (detailsWidth < 80)
                detailsWidth = 80;
            DetailsColumnHeader.Width = detailsWidth;
        }

        /// <summary>
        /// Rounds and clamps to 0..100, the range the progress bars accept. For example 0.456 gives
        /// 46 and 1.2 gives 100.
        /// </summary>
        private int ToPercent(double fraction)
        {
            // Math.Round rounds halves to even, so 0.125 gives 12, not 13.
            int value = (int)Math.Round(fraction * 100.0);
            if (value < 0) return 0;
            if (value > 100) return 100;
            return value;
        }

        /// <summary>
        /// Zero or negative gives "00:00". One hour or more gives unpadded hours, for example 3909
        /// s gives "1:05:09". Less than an hour gives "mm:ss".
        /// </summary>
        private string FormatTime(TimeSpan value)
        {
            if (value <= TimeSpan.Zero)
            {
                return "00:00";
            }

            if (value.TotalHours >= 1.0)
            {
                // TotalHours is truncated and folds days into hours, so 1 day and 2 hours gives
                // "26:00:00". Minutes and seconds are the 0..59 parts.
                return string.Format("{0}:{1:d2}:{2:d2}", (int)value.TotalHours, value.Minutes, value.Seconds);
            }

            // Fractional seconds are dropped, so 59.9 s gives "00:59".
            return string.Format("{0:d2}:{1:d2}", value.Minutes, value.Seconds);
        }

        /// <summary>
        /// The container owns UpdateTimer, so disposing it disposes the timer as well. The scanner
        /// is not held here; FormClosed disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a progress panel on the left and the grouped result list on the
        /// right, with the buttons anchored bottom-right. It sets the 250 ms tick and makes Close
        /// the CancelButton so Escape closes the form. It also wires Load, Shown and FormClosed.
        /// Most texts set here are overwritten by the localized strings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ProgressGroupBox = new GroupBox();
            DlnaCaptionLabel = new Label();
            DlnaProgressBar = new ProgressBar();
            DlnaStatusLabel = new Label();
            SmbCaptionLabel = new Label();
            SmbProgressBar = new ProgressBar();
            SmbStatusLabel = new Label();
            ElapsedCaptionLabel = new Label();
            ElapsedValueLabel = new Label();
            LeftCaptionLabel = new Label();
            LeftValueLabel = new Label();
            ResultsGroupBox = new GroupBox();
            ResultsListView = new ListView();
            ResourceColumnHeader = new ColumnHeader();
            AddressColumnHeader = new ColumnHeader();
            DetailsColumnHeader = new ColumnHeader();
            SearchButton = new Button();
            StopButton = new Button();
            CloseButton = new Button();
            UpdateTimer = new System.Windows.Forms.Timer(components);
            ProgressGroupBox.SuspendLayout();
            ResultsGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // ProgressGroupBox
            // 
            ProgressGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            ProgressGroupBox.Controls.Add(DlnaCaptionLabel);
            ProgressGroupBox.Controls.Add(DlnaProgressBar);
            ProgressGroupBox.Controls.Add(DlnaStatusLabel);
            ProgressGroupBox.Controls.Add(SmbCaptionLabel);
            ProgressGroupBox.Controls.Add(SmbProgressBar);
            ProgressGroupBox.Controls.Add(SmbStatusLabel);
            ProgressGroupBox.Controls.Add(ElapsedCaptionLabel);
            ProgressGroupBox.Controls.Add(ElapsedValueLabel);
            ProgressGroupBox.Controls.Add(LeftCaptionLabel);
            ProgressGroupBox.Controls.Add(LeftValueLabel);
            ProgressGroupBox.Location = new Point(12, 12);
            ProgressGroupBox.Name = "ProgressGroupBox";
            ProgressGroupBox.Size = new Size(280, 296);
            ProgressGroupBox.TabIndex = 0;
            ProgressGroupBox.TabStop = false;
            // 
            // DlnaCaptionLabel
            // 
            DlnaCaptionLabel.AutoSize = true;
            DlnaCaptionLabel.Location = new Point(6, 25);
            DlnaCaptionLabel.Name = "DlnaCaptionLabel";
            DlnaCaptionLabel.Size = new Size(119, 20);
            DlnaCaptionLabel.TabIndex = 3;
            DlnaCaptionLabel.Text = "DLNA / SAT>IP";
            // 
            // DlnaProgressBar
            // 
            DlnaProgressBar.Location = new Point(6, 43);
            DlnaProgressBar.Name = "DlnaProgressBar";
            DlnaProgressBar.Size = new Size(256, 12);
            DlnaProgressBar.TabIndex = 4;
            // 
            // DlnaStatusLabel
            // 
            DlnaStatusLabel.Location = new Point(6, 59);
            DlnaStatusLabel.Name = "DlnaStatusLabel";
            DlnaStatusLabel.Size = new Size(256, 30);
            DlnaStatusLabel.TabIndex = 5;
            DlnaStatusLabel.Text = "Waiting";
            // 
            // SmbCaptionLabel
            // 
            SmbCaptionLabel.AutoSize = true;
            SmbCaptionLabel.Location = new Point(6, 101);
            SmbCaptionLabel.Name = "SmbCaptionLabel";
            SmbCaptionLabel.Size = new Size(44, 20);
            SmbCaptionLabel.TabIndex = 6;
            SmbCaptionLabel.Text = "SMB";
            // 
            // SmbProgressBar
            // 
            SmbProgressBar.Location = new Point(6, 119);
            SmbProgressBar.Name = "SmbProgressBar";
            SmbProgressBar.Size = new Size(256, 12);
            SmbProgressBar.TabIndex = 7;
            // 
            // SmbStatusLabel
            // 
            SmbStatusLabel.Location = new Point(6, 135);
            SmbStatusLabel.Name = "SmbStatusLabel";
            SmbStatusLabel.Size = new Size(256, 42);
            SmbStatusLabel.TabIndex = 8;
            SmbStatusLabel.Text = "Waiting";
            // 
            // ElapsedCaptionLabel
            // 
            ElapsedCaptionLabel.Location = new Point(6, 195);
            ElapsedCaptionLabel.Name = "ElapsedCaptionLabel";
            ElapsedCaptionLabel.Size = new Size(90, 13);
            ElapsedCaptionLabel.TabIndex = 9;
            ElapsedCaptionLabel.Text = "Elapsed time :";
            ElapsedCaptionLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ElapsedValueLabel
            // 
            ElapsedValueLabel.AutoSize = true;
            ElapsedValueLabel.Location = new Point(102, 195);
            ElapsedValueLabel.Name = "ElapsedValueLabel";
            ElapsedValueLabel.Size = new Size(49, 20);
            ElapsedValueLabel.TabIndex = 10;
            ElapsedValueLabel.Text = "00:00";
            // 
            // LeftCaptionLabel
            // 
            LeftCaptionLabel.Location = new Point(6, 217);
            LeftCaptionLabel.Name = "LeftCaptionLabel";
            LeftCaptionLabel.Size = new Size(90, 13);
            LeftCaptionLabel.TabIndex = 11;
            LeftCaptionLabel.Text = "Time left :";
            LeftCaptionLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LeftValueLabel
            // 
            LeftValueLabel.AutoSize = true;
            LeftValueLabel.Location = new Point(102, 217);
            LeftValueLabel.Name = "LeftValueLabel";
            LeftValueLabel.Size = new Size(49, 20);
            LeftValueLabel.TabIndex = 12;
            LeftValueLabel.Text = "00:00";
            // 
            // ResultsGroupBox
            // 
            ResultsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ResultsGroupBox.Controls.Add(ResultsListView);
            ResultsGroupBox.Location = new Point(304, 12);
            ResultsGroupBox.Name = "ResultsGroupBox";
            ResultsGroupBox.Size = new Size(474, 297);
            ResultsGroupBox.TabIndex = 1;
            ResultsGroupBox.TabStop = false;
            // 
            // ResultsListView
            // 
            ResultsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ResultsListView.BorderStyle = BorderStyle.FixedSingle;
            ResultsListView.Columns.AddRange(new ColumnHeader[] { ResourceColumnHeader, AddressColumnHeader, DetailsColumnHeader });
            ResultsListView.FullRowSelect = true;
            ResultsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            ResultsListView.HideSelection = false;
            ResultsListView.Location = new Point(12, 25);
            ResultsListView.Name = "ResultsListView";
            ResultsListView.Size = new Size(450, 254);
            ResultsListView.TabIndex = 1;
            ResultsListView.UseCompatibleStateImageBehavior = false;
            ResultsListView.View = View.Details;
            // 
            // ResourceColumnHeader
            // 
            ResourceColumnHeader.Text = "Resource";
            ResourceColumnHeader.Width = 150;
            // 
            // AddressColumnHeader
            // 
            AddressColumnHeader.Text = "Address";
            AddressColumnHeader.Width = 110;
            // 
            // DetailsColumnHeader
            // 
            DetailsColumnHeader.Text = "Details";
            DetailsColumnHeader.Width = 150;
            // 
            // SearchButton
            // 
            SearchButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            SearchButton.Location = new Point(551, 315);
            SearchButton.Name = "SearchButton";
            SearchButton.Size = new Size(87, 26);
            SearchButton.TabIndex = 2;
            SearchButton.Text = "Refresh";
            SearchButton.UseVisualStyleBackColor = true;
            SearchButton.Click += SearchButton_Click;
            // 
            // StopButton
            // 
            StopButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            StopButton.Location = new Point(644, 315);
            StopButton.Name = "StopButton";
            StopButton.Size = new Size(68, 26);
            StopButton.TabIndex = 3;
            StopButton.Text = "Stop";
            StopButton.UseVisualStyleBackColor = true;
            StopButton.Click += StopButton_Click;
            // 
            // CloseButton
            // 
            CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CloseButton.DialogResult = DialogResult.Cancel;
            CloseButton.Location = new Point(718, 315);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new Size(60, 26);
            CloseButton.TabIndex = 4;
            CloseButton.Text = "Close";
            CloseButton.UseVisualStyleBackColor = true;
            CloseButton.Click += CloseButton_Click;
            // 
            // UpdateTimer
            // 
            UpdateTimer.Interval = 250;
            UpdateTimer.Tick += UpdateTimer_Tick;
            // 
            // LocalNetworkSearchForm
            // 
            CancelButton = CloseButton;
            ClientSize = new Size(790, 349);
            Controls.Add(CloseButton);
            Controls.Add(StopButton);
            Controls.Add(SearchButton);
            Controls.Add(ResultsGroupBox);
            Controls.Add(ProgressGroupBox);
            Margin = new Padding(7, 7, 7, 7);
            MaximizeBox = false;
            Name = "LocalNetworkSearchForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Network resources search";
            FormClosed += LocalNetworkSearchForm_FormClosed;
            Load += LocalNetworkSearchForm_Load;
            Shown += LocalNetworkSearchForm_Shown;
            ProgressGroupBox.ResumeLayout(false);
            ProgressGroupBox.PerformLayout();
            ResultsGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
