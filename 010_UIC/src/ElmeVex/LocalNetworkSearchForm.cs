/*
 * Runs a network scan for SMB, DLNA and SAT>IP resources and shows its progress and results in a
 * grouped list, from which the user picks one to add. The scanner raises progress and resource
 * events, which are re-posted to the UI thread. A 250 ms timer also polls Progress, ItemsVersion
 * and IsRunning, so the view keeps up and notices when the scan ends. _lastItemsVersion and
 * _wasRunning are shared by the event handlers, the timer and StartSearch, which resets them
 * before each scan. A click or Enter on a row routes by kind: DLNA and SAT>IP open the provider
 * dialog at once, while SMB goes through credentials, a share listing limited to 15 seconds and a
 * share picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data;
using System.Windows.Forms;

using VOD.VodSources.VodSources.VodSMB;
using VOD.NetworkSearch;

namespace ElmeVex
{
    public partial class LocalNetworkSearchForm : IxroTor.NotMainBaseForm
    {
        /// <summary>
        /// Owned by this form: created in the constructor, then unsubscribed and disposed when the
        /// form closes.
        /// </summary>
        private readonly NetworkResourcesScanner _scanner;

        /// <summary>
        /// Created once and reused; RefreshResults puts each new row into one of these by Kind, and
        /// a row of any other kind gets no group.
        /// </summary>
        private ListViewGroup _smbGroup;
        private ListViewGroup _dlnaGroup;
        private ListViewGroup _satIpGroup;

        /// <summary>
        /// Version of the scanner item list last drawn; -1 makes the next tick refresh whenever the
        /// scanner reports any other version.
        /// </summary>
        private int _lastItemsVersion = -1;

        /// <summary>
        /// Set by StartSearch and cleared by the timer once IsRunning turns false, so the
        /// end-of-scan handling in UpdateTimer_Tick runs once per scan.
        /// </summary>
        private bool _wasRunning;

        public LocalNetworkSearchForm()
        {
            InitializeComponent();
            AfterInitializeComponent();

            _scanner = new NetworkResourcesScanner();
            _scanner.ProgressChanged += OnScannerProgressChanged;
            _scanner.ResourcesChanged += OnScannerResourcesChanged;

            _smbGroup = new ListViewGroup("SMB", HorizontalAlignment.Left);
            _dlnaGroup = new ListViewGroup("DLNA", HorizontalAlignment.Left);
            _satIpGroup = new ListViewGroup("SAT>IP", HorizontalAlignment.Left);

            ResultsListView.Groups.Add(_smbGroup);
            ResultsListView.Groups.Add(_dlnaGroup);
            ResultsListView.Groups.Add(_satIpGroup);
            ResultsListView.ShowGroups = true;
            ResultsListView.ShowItemToolTips = true;

            // Re-fits the Details column on every resize so it keeps filling the remaining width.
            ResultsListView.Resize += (a, b) => { AdjustColumnWidths(); };

            ResultsListView.MouseClick += ResultsListView_MouseClick;
            ResultsListView.KeyDown += ResultsListView_KeyDown;

            // Designer texts are replaced here; the Search button text is set by
            // UpdateSearchButton, which picks Stop or Update from the scanner state.
            Text = CPC.Loc.g.GetString("NetworkSearch_Title");
            ResourceColumnHeader.Text = CPC.Loc.g.GetString("Source");
            AddressColumnHeader.Text = CPC.Loc.g.GetString("Host");
            DetailsColumnHeader.Text = CPC.Loc.g.GetString("Information");
            ElapsedCaptionLabel.Text = CPC.Loc.g.GetString("Scanner_Elapsed");
            LeftCaptionLabel.Text = CPC.Loc.g.GetString("Scanner_Left");
            UpdateSearchButton();
        }

        /// <summary>
        /// First fit of the Details column once the form is loaded; later fits come from the list's
        /// Resize handler.
        /// </summary>
        private void NetworkResourcesForm_Load(object sender, EventArgs e)
        {
            AdjustColumnWidths();
        }

        /// <summary>
        /// The scan starts on Shown, after the form is on screen, so its first progress and results
        /// appear in a visible window.
        /// </summary>
        private void NetworkResourcesForm_Shown(object sender, EventArgs e)
        {
            StartSearch();
        }

        /// <summary>
        /// Handlers are unhooked before the scanner is disposed so no further event reaches this
        /// closed form, and the timer is stopped so its Tick cannot read the disposed scanner.
        /// </summary>
        private void NetworkResourcesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _scanner.ProgressChanged -= OnScannerProgressChanged;
            _scanner.ResourcesChanged -= OnScannerResourcesChanged;
            UpdateTimer.Stop();
            _scanner.Dispose();
        }

        private void OnScannerProgressChanged(object sender, NetworkResourcesProgressEventArgs e)
        {
            // Events that arrive after disposal are dropped.
            if (IsDisposed || Disposing)
                return;
            // Off the UI thread the handler re-posts itself and returns; the empty catch swallows
            // the exception BeginInvoke throws if the window handle goes away between the check
            // and the call.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<object, NetworkResourcesProgressEventArgs>(OnScannerProgressChanged), sender, e);
                }
                catch
                {
                }
                return;
            }

            ApplyProgress(e);
            UpdateSearchButton();
        }

        private void OnScannerResourcesChanged(object sender, NetworkResourcesChangedEventArgs e)
        {
            if (IsDisposed || Disposing)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<object, NetworkResourcesChangedEventArgs>(OnScannerResourcesChanged), sender, e);
                }
                catch
                {
                }
                return;
            }

            // Recording the version here keeps the next timer tick from rebuilding the same list
            // again.
            _lastItemsVersion = e.ItemsVersion;
            RefreshResults();
        }

        /// <summary>
        /// After a Stop, Start clicks are ignored until this moment, 700 ms later. _stopRequested
        /// keeps the button disabled until the scanner reports that it is no longer running.
        /// </summary>
        private DateTime _stopCooldownUntilUtc = DateTime.MinValue;
        private bool _stopRequested;

        private void SearchButton_Click(object sender, EventArgs e)
        {
            // While running, the button acts as Stop: a Stop at time T sets the limit to T+700 ms,
            // so a click at T+500 ms returns early and one at T+800 ms calls StartSearch.
            if (_scanner.IsRunning)
            {
                _stopRequested = true;
                _stopCooldownUntilUtc = DateTime.UtcNow.AddMilliseconds(700);
                _scanner.Stop();
                UpdateSearchButton();
            }
            else
            {
                if (DateTime.UtcNow < _stopCooldownUntilUtc)
                    return;
                StartSearch();
            }
        }

        /// <summary>
        /// Derives the button state from IsRunning and _stopRequested. Running without a stop
        /// request shows Stop, enabled; running after a stop request shows Stop, disabled; not
        /// running shows Update, enabled, and clears _stopRequested.
        /// </summary>
        private void UpdateSearchButton()
        {
            if (IsDisposed || Disposing)
                return;
            bool scannerRunning = _scanner.IsRunning;

            if (!scannerRunning)
                _stopRequested = false;

            SearchButton.Text = CPC.Loc.g.GetString(scannerRunning ? "Stop" : "Update");
            SearchButton.Enabled = !scannerRunning || !_stopRequested;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private bool _openingSmb;

        /// <summary>
        /// async void because it is an event handler; _openingSmb blocks re-entry while the SMB
        /// dialogs and the share query are awaited, since the UI thread keeps handling clicks
        /// during the await.
        /// </summary>
        private async void ResultsListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || _openingSmb)
                return;

            ListViewItem listItem = ResultsListView.GetItemAt(e.X, e.Y);
            if (listItem == null)
                return;
            NetworkResourceItem item = listItem.Tag as NetworkResourceItem;
            if (item == null)
                return;
            // DLNA and SAT>IP rows are added without any prompt and the form closes; kinds other
            // than SMB are ignored.
            if (item.Kind == NetworkResourceKind.Dlna)
            {
                AddDlnaServer(item);
                return;
            }
            if (item.Kind == NetworkResourceKind.SatIp)
            {
                AddSatIpServer(item);
                return;
            }
            if (item.Kind != NetworkResourceKind.Smb)
                return;
            _openingSmb = true;
            try
            {
                await OpenSmbServerAsync(item);
            }
            finally
            {
                _openingSmb = false;
            }
        }

        /// <summary>
        /// Enter on the first selected row follows the same routing as a left click. e.Handled is
        /// set only for rows it acts on, and the same _openingSmb guard prevents a second SMB flow.
        /// </summary>
        private async void ResultsListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !_openingSmb && ResultsListView.SelectedItems.Count > 0)
            {
                NetworkResourceItem item = ResultsListView.SelectedItems[0].Tag as NetworkResourceItem;
                if (item == null)
                    return;
                if (item.Kind == NetworkResourceKind.Dlna)
                {
                    e.Handled = true;
                    AddDlnaServer(item);
                    return;
                }
                if (item.Kind == NetworkResourceKind.SatIp)
                {
                    e.Handled = true;
                    AddSatIpServer(item);
                    return;
                }
                if (item.Kind != NetworkResourceKind.Smb)
                    return;
                e.Handled = true;
                _openingSmb = true;
                try
                {
                    await OpenSmbServerAsync(item);
                }
                finally
                {
                    _openingSmb = false;
                }
            }
        }

        /// <summary>
        /// Uses the address when the caption is blank, passes SatIpCap and SatIpM3u through
        /// unchanged, then closes this form.
        /// </summary>
        private void AddSatIpServer(NetworkResourceItem item)
        {
            string caption = string.IsNullOrWhiteSpace(item.Caption) ? item.Address : item.Caption;
            NetworkProviderDialog.ShowSatIp(item.Address, caption, item.SatIpCap, item.SatIpM3u, new ElmeVex.PEWrapper.DialogOwner(this));
            Close();
        }

        private void AddDlnaServer(NetworkResourceItem item)
        {
            string caption = string.IsNullOrWhiteSpace(item.Caption) ? item.Address : item.Caption;
            NetworkProviderDialog.ShowDlna(item.Address, item.ControlUrl, caption, new ElmeVex.PEWrapper.DialogOwner(this));
            Close();
        }

        /// <summary>
        /// Runs the SMB add flow: credentials, share listing, share picker, then provider creation.
        /// Login and password start empty and are set only by the OnOk callback.
        /// </summary>
        private async Task OpenSmbServerAsync(NetworkResourceItem item)
        {
            string server = GetSmbServer(item);
            if (string.IsNullOrEmpty(server))
                return;

            string login = string.Empty;
            string password = string.Empty;
            UIC.DialogPanels.Scanner.SmbCredentialsDlgPanel.Params credentialsParams = new UIC.DialogPanels.Scanner.SmbCredentialsDlgPanel.Params()
            {
                Server = server,
                Login = string.Empty,
                Password = string.Empty,
                OnOk = (setLogin, setPassword) =>
                {
                    login = setLogin;
                    password = setPassword;
                }
            };
            UIC.DialogPanels.DlgPanelInitParams credentialsImps = new UIC.DialogPanels.DlgPanelInitParams();
            credentialsImps.ObjectParam = credentialsParams;
            // Any result other than OK ends the flow with nothing added.
            if (ElmeVex.CD.UICWrapper.UicDialogsManager._m.ShowDialog(UIC.LeftSide.ELeftSideMode.ScannerSmbCredentials, UIC.RightSide.ERightSideMode.Dialog, credentialsImps) != System.Windows.Forms.DialogResult.OK)
                return;

            string status = null;
            // The previous cursor is restored in finally, even when the query throws.
            Cursor previousCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            List<SmbDiscoveredShare> shares;
            try
            {
                // ListShares blocks and reports through the ref status, so it runs on a pool
                // thread. The lambda captures the local status, and the later assignments and
                // reads use that same variable.
                Task<List<SmbDiscoveredShare>> queryTask = Task.Run(() => SmbDiscovery.ListShares(server, login, password, ref status));
                // Waits at most 15 seconds. On timeout the query task is left running and its
                // result is ignored, and the picker opens with an empty list and a timeout status.
                Task completed = await Task.WhenAny(queryTask, Task.Delay(TimeSpan.FromSeconds(15)));
                if (!ReferenceEquals(completed, queryTask))
                {
                    shares = null;
                    status = CPC.Loc.g.GetString("NetworkSearch_Smb_ShareQueryTimeout");
                }
                else
                {
                    // Awaiting the finished task returns its list or rethrows its exception into
                    // the catch below, whose message becomes the status.
                    shares = await queryTask;
                }
            }
            catch (Exception ex)
            {
                shares = null;
                status = ex.Message;
            }
            finally
            {
                this.Cursor = previousCursor;
            }
            // The form may have closed during the await; stop here rather than open dialogs for a
            // disposed owner.
            if (IsDisposed || Disposing)
                return;
            // A null list from a timeout, an exception or ListShares itself becomes empty, so the
            // picker always receives a list.
            if (shares == null)
                shares = new List<SmbDiscoveredShare>();

            IList<SmbDiscoveredShare> selectedShares = null;
            UIC.DialogPanels.Scanner.SmbSharesDlgPanel.Params sharesParams = new UIC.DialogPanels.Scanner.SmbSharesDlgPanel.Params()
            {
                Server = server,
                Login = login,
                Password = password,
                Status = status,
                Shares = shares,
                OnAdd = (selectedShares1) =>
                {
                    selectedShares = selectedShares1;
                }
            };
            UIC.DialogPanels.DlgPanelInitParams sharesImps = new UIC.DialogPanels.DlgPanelInitParams();
            sharesImps.ObjectParam = sharesParams;
            // OK without an OnAdd call leaves selectedShares null and is treated like cancel.
            if (ElmeVex.CD.UICWrapper.UicDialogsManager._m.ShowDialog(UIC.LeftSide.ELeftSideMode.ScannerSmbShares, UIC.RightSide.ERightSideMode.Dialog, sharesImps) != System.Windows.Forms.DialogResult.OK || selectedShares == null)
                return;

            List<VOD.VodSources.VodSources.VodSMB.VodSmbProviderType> addedProviders = new List<VOD.VodSources.VodSources.VodSMB.VodSmbProviderType>();
            foreach (SmbDiscoveredShare share in selectedShares)
            {
                // Each share is captioned as share and server, for example "Movies (nas1)" for
                // share Movies on server nas1; a null result from AddShareProvider is skipped.
                string caption = share.Name + " (" + server + ")";
                VOD.VodSources.VodSources.VodSMB.VodSmbProviderType providerType = SmbProviderCreator.AddShareProvider(server, share.Name, login, password, caption);
                if (providerType != null)
                    addedProviders.Add(providerType);
            }

            // One provider opens its own dialog; several only report the count; none shows a
            // warning and leaves this form open.
            if (addedProviders.Count == 1)
            {
                NetworkProviderDialog.ShowSmb(addedProviders[0], new ElmeVex.PEWrapper.DialogOwner(this));
                Close();
            }
            else if (addedProviders.Count > 0)
            {
                MessageBox.Show(this, string.Format(CPC.Loc.g.GetString("NetworkSearch_SmbAdded"), addedProviders.Count), "SMB", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
            else
            {
                MessageBox.Show(this, CPC.Loc.g.GetString("NetworkSearch_SmbAddFailed"), "SMB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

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

        /// <summary>
        /// Does nothing while a scan runs. Resets the drawn version and the stop flag and marks the
        /// scan as started for the timer. It then draws the current progress and items at once
        /// rather than waiting for the first tick.
        /// </summary>
        private void StartSearch()
        {
            if (_scanner.IsRunning)
                return;

            _lastItemsVersion = -1;
            _wasRunning = true;
            _stopRequested = false;
            _scanner.Start();
            UpdateTimer.Enabled = true;
            UpdateSearchButton();
            ApplyProgress(_scanner.Progress);
            RefreshResults();
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Progress is reapplied on every tick, but the list is rebuilt only when ItemsVersion
            // changes: with 3 drawn and 4 reported, it rebuilds once and records 4.
            ApplyProgress(_scanner.Progress);

            int itemsVersion = _scanner.ItemsVersion;
            if (itemsVersion != _lastItemsVersion)
            {
                _lastItemsVersion = itemsVersion;
                RefreshResults();
            }

            // Runs once after a started scan is seen to stop: it stops polling, resets the button
            // and draws the final state.
            if (_wasRunning && !_scanner.IsRunning)
            {
                _wasRunning = false;
                UpdateTimer.Enabled = false;
                UpdateSearchButton();
                ApplyProgress(_scanner.Progress);
                RefreshResults();
                // On error, the window title is replaced by the failure text followed by the error
                // message.
                if (_scanner.LastError != null)
                {
                    Text = CPC.Loc.g.GetString("NetworkSearch_Failed") + " " + _scanner.LastError.Message;
                }
                else if (!_stopRequested)
                {
                    DlnaProgressBar.Value = DlnaProgressBar.Maximum;
                    SmbProgressBar.Value = SmbProgressBar.Maximum;
                }
                _stopRequested = false;
            }
        }

        /// <summary>
        /// Null progress is ignored. Fractions go through ToPercent to fit the bars' default 0-100
        /// range, and times go through FormatTime.
        /// </summary>
        private void ApplyProgress(NetworkResourcesProgressEventArgs progress)
        {
            if (progress == null)
                return;

            DlnaProgressBar.Value = ToPercent(progress.DlnaFraction);
            SmbProgressBar.Value = ToPercent(progress.SmbFraction);
            DlnaStatusLabel.Text = progress.DlnaStatus;
            SmbStatusLabel.Text = progress.SmbStatus;
            ElapsedValueLabel.Text = FormatTime(progress.Elapsed);
            LeftValueLabel.Text = FormatTime(progress.EstimatedLeft);
        }

        /// <summary>
        /// Rebuilds the whole list from the scanner's current Items between BeginUpdate and
        /// EndUpdate, so the selection is not kept across refreshes; null fields show as empty
        /// text.
        /// </summary>
        private void RefreshResults()
        {
            IReadOnlyList<NetworkResourceItem> items = _scanner.Items;
            int smbCount = 0;
            int dlnaCount = 0;
            int satIpCount = 0;

            ResultsListView.BeginUpdate();
            try
            {
                ResultsListView.Items.Clear();
                foreach (NetworkResourceItem item in items)
                {
                    ListViewItem listItem = new ListViewItem(item.Caption ?? string.Empty);
                    listItem.SubItems.Add(item.Address ?? string.Empty);
                    listItem.SubItems.Add(item.Details ?? string.Empty);
                    listItem.ToolTipText = BuildToolTip(item);
                    listItem.Tag = item;
                    if (item.Kind == NetworkResourceKind.Smb)
                    {
                        listItem.Group = _smbGroup;
                        smbCount++;
                    }
                    else if (item.Kind == NetworkResourceKind.Dlna)
                    {
                        listItem.Group = _dlnaGroup;
                        dlnaCount++;
                    }
                    else if (item.Kind == NetworkResourceKind.SatIp)
                    {
                        listItem.Group = _satIpGroup;
                        satIpCount++;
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
        /// Tooltip lines come from Details split on '|', trimmed, with blanks and repeats dropped:
        /// "A | B|A|" gives A and B on two lines.
        /// </summary>
        private static string BuildToolTip(NetworkResourceItem item)
        {
            List<string> parts = new List<string>();
            AddToolTipPart(parts, item.Details);
            return string.Join("\r\n", parts);
        }

        private static void AddToolTipPart(List<string> parts, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return;

            foreach (string splittedValue in value.Split(new char[] { '|' }))
            {
                string part = splittedValue.Trim();
                if (part.Length == 0 || parts.Contains(part))
                    continue;
                parts.Add(part);
            }
        }

        /// <summary>
        /// Gives Details the width left after the first two columns, the scrollbar and a 4 pixel
        /// margin, but at least 80. For example, a client width of 450 with a 17 pixel scrollbar
        /// leaves 429, and minus 150 and 110 that gives 169. A zero width skips the fit.
        /// </summary>
        private void AdjustColumnWidths()
        {
            int width = ResultsListView.ClientSize.Width;
            if (width <= 0)
                return;

            int totalWidth = width - SystemInformation.VerticalScrollBarWidth - 4;
            int detailsWidth = totalWidth - ResourceColumnHeader.Width - AddressColumnHeader.Width;
            if (detailsWidth < 80)
                detailsWidth = 80;
            DetailsColumnHeader.Width = detailsWidth;
        }

        /// <summary>
        /// Rounds, then clamps to 0-100: 0.456 gives 46, 1.2 gives 100 and -0.1 gives 0.
        /// </summary>
        private static int ToPercent(double fraction)
        {
            int value = (int)Math.Round(fraction * 100.0);
            if (value < 0)
                return 0;
            if (value > 100)
                return 100;
            return value;
        }

        /// <summary>
        /// Zero or negative shows 00:00. Under an hour it shows mm:ss, so 75 s gives 01:15. From an
        /// hour up it shows h:mm:ss with unpadded hours, so 3725 s gives 1:02:05.
        /// </summary>
        private static string FormatTime(TimeSpan value)
        {
            if (value <= TimeSpan.Zero)
                return "00:00";
            if (value.TotalHours >= 1.0)
                return string.Format("{0}:{1:d2}:{2:d2}", (int)value.TotalHours, value.Minutes, value.Seconds);
            return string.Format("{0:d2}:{1:d2}", value.Minutes, value.Seconds);
        }
    }
}
