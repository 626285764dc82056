/*
 * Runs a network scan for DLNA, SAT>IP and SMB resources, shows its progress, and lists what it
 * finds so that a clicked resource can be added as a provider. The constructor builds the UI, and
 * AfterCreateLeftPanel starts a repeating timer and starts the scanner once on the UI thread. Each
 * timer tick runs on a thread-pool thread. It reads the scanner's progress and running state, and
 * copies the item list only when ItemsVersion has changed, then queues the UI update that
 * refreshes the labels and the right panel and marks the search Finished once the scanner stops.
 * BeforeDestroy clears _bIsWorking, and both the start and every queued UI update check that flag.
 * SMB items go through a credentials popup, a background share listing and a share-selection popup
 * before providers are created.
 */
using ProvidersEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UIC.AppWindows;
using UIC.Creator;
using UIC.DialogPanels;
using UIC.DialogPanels.Scanner;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.PopupDialogs;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.Scanner;
using UIC.UIElementModels.UIElementModelsViewCreator;
using VOD.NetworkSearch;
using VOD.VodSources.VodSources.VodSMB;
using UIC_LeftSideDialogButton = UIC.AppWindows.ELeftSideDialogButton;

namespace UIC.DialogPanels.Scanner
{
    public class NetworkSearchPageModel: BaseDlgPanel
    {
        /// <summary>
        /// Searching is the first member and so the default value, which means a new page counts as
        /// searching without any assignment.
        /// </summary>
        private enum EStatus
        {
            Searching,
            Finished
        }

        /// <summary>
        /// Moves to Finished only in StopSearch or in the timer's UI callback. It decides the OK
        /// caption, the Back behaviour of Cancel and the text shown for an empty list.
        /// </summary>
        private EStatus _Status;
        /// <summary>
        /// Read by the timer on its own thread and again inside each queued UI delegate. It is
        /// cleared in BeforeDestroy.
        /// </summary>
        private bool _bIsWorking;
        /// <summary>
        /// Makes sure the scanner is started at most once, even if AfterCreateLeftPanel runs more
        /// than once.
        /// </summary>
        private bool _bSearchStarted;
        private Timer _Timer;
        private NetworkResourcesScanner _Scanner;
        private ScannerLayoutModel _MainLayout;
        private LabelModel _StatusLabel;
        private LabelModel _DlnaCaption;
        private LabelModel _DlnaStatus;
        private LabelModel _SmbCaption;
        private LabelModel _SmbStatus;
        private ProgressBarModel _DlnaProgress;
        private ProgressBarModel _SmbProgress;
        private ScanerRightLabelModel _ElapsedTime;
        private ScanerRightLabelModel _LeftTime;
        private IGroup _RightGroup;
        /// <summary>
        /// Starts at -1, so the first tick that reports any other version copies the item list.
        /// Only OnTimer reads or writes it.
        /// </summary>
        private int _LastItemsVersion = -1;

        public NetworkSearchPageModel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            // The waiting cursor stays on until the scanner is actually started in
            // AfterCreateLeftPanel.
            this.OwnerAppWindow.MouseManager.SetWaitingCursor(true);
            this._Scanner = new NetworkResourcesScanner();
            this.CreateUI();
            this._bIsWorking = true;
        }

        /// <summary>
        /// Builds the left panel from top to bottom: status line, DLNA caption, bar and status, SMB
        /// caption, bar and status, divider, elapsed and remaining time, then the page buttons.
        /// Both bars get a maximum of 100 to match the 0 to 100 range that ToPercent returns.
        /// </summary>
        private void CreateUI()
        {
            this._MainLayout = new ScannerLayoutModel(this);
            IGroup leftGroup = this._MainLayout.GetLeftPanelGroup();
            this._StatusLabel = new LabelModel(this, leftGroup, CPC.Loc.g.GetString("Network_State_Analysing"), true, false, false);
            this._DlnaCaption = new LabelModel(this, leftGroup, "DLNA / SAT>IP", true, false, false);
            this._DlnaProgress = new ProgressBarModel(this, leftGroup);
            this._DlnaProgress.SetMax(100);
            this._DlnaStatus = new LabelModel(this, leftGroup, "", false, false, false);
            this._SmbCaption = new LabelModel(this, leftGroup, "SMB", true, false, false);
            this._SmbProgress = new ProgressBarModel(this, leftGroup);
            this._SmbProgress.SetMax(100);
            this._SmbStatus = new LabelModel(this, leftGroup, "", false, false, false);
            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(leftGroup);
            this._ElapsedTime = new ScanerRightLabelModel(this, leftGroup, CPC.Loc.g.GetString("Scanner_Elapsed"));
            this._LeftTime = new ScanerRightLabelModel(this, leftGroup, CPC.Loc.g.GetString("Scanner_Left"));
            this._RightGroup = this._MainLayout.GetRightPanelGroup();
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_AddButtonsTo(this, leftGroup);
        }

        public override void AfterCreateLeftPanel()
        {
            if (this._Timer == null)
            {
                // Fires first after 100 ms and then every 300 ms. The state argument is ignored,
                // because OnTimer reads the fields directly.
                this._Timer = new Timer(new TimerCallback(this.OnTimer), this, 100, 300);
            }
            // The start is queued to the UI thread, and the delegate checks _bIsWorking again. If
            // the page is destroyed before the delegate runs, the scanner is never started.
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                if (this._bIsWorking && !this._bSearchStarted)
                {
                    this._bSearchStarted = true;
                    this._Scanner.Start();
                    this.OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                }
            });
        }

        public override object GetViewObjectForListMode()
        {
            return this._MainLayout._View.GetViewObjectForListMode();
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("NetworkSearch_Title");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // The OK button reads Stop only while searching. Once finished, no caption is
            // returned.
            return this._Status == EStatus.Searching ? CPC.Loc.g.GetString("Button_Stop") : null;
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_Cancel");
        }

        public override bool IsNoSleep()
        {
            return true;
        }

        public override bool IsCancelBackButton()
        {
            // Once the search is finished, Cancel acts as a Back button.
            return this._Status == EStatus.Finished;
        }

        public override void BeforeDestroy()
        {
            // Cleared first so that any tick or queued UI delegate already in flight returns early
            // instead of touching disposed objects.
            this._bIsWorking = false;
            if (this._Timer != null)
            {
                this._Timer.Dispose();
                this._Timer = null;
            }
            if (this._Scanner != null)
            {
                this._Scanner.Stop();
                this._Scanner.Dispose();
                this._Scanner = null;
            }
            base.BeforeDestroy();
        }

        /// <summary>
        /// While searching, OK works as Stop and keeps the page open. After the search it closes
        /// normally.
        /// </summary>
        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            if (this._Status == EStatus.Searching)
            {
                this.StopSearch();
                return BaseDlgPanel.EResult.NoClose;
            }
            return BaseDlgPanel.EResult.Normal;
        }

        /// <summary>
        /// A Cancel during the search only stops the scan and reports that it was handled. A later
        /// Cancel falls through to the base behaviour.
        /// </summary>
        public override bool OnCancel()
        {
            if (this._Status == EStatus.Searching)
            {
                this.StopSearch();
                return true;
            }
            return base.OnCancel();
        }

        /// <summary>
        /// The guard makes repeated calls harmless. Because _Status is already Finished here, the
        /// timer's UI callback never calls OnFinished afterwards. Later ticks still refresh the
        /// progress and the item list until BeforeDestroy.
        /// </summary>
        private void StopSearch()
        {
            if (this._Status != EStatus.Searching)
            {
                return;
            }
            this._Status = EStatus.Finished;
            if (this._Scanner != null)
            {
                this._Scanner.Stop();
            }
            this.Creator.ButtonsControl.SetButtonVisible(UIC_LeftSideDialogButton.OK, false);
            this.Creator.ButtonsControl.SetButtonText(UIC_LeftSideDialogButton.Cancel, CPC.Loc.g.GetString("Button_Back"));
        }

        private void OnTimer(object state)
        {
            // The field is read once, so the rest of this tick uses one instance even if
            // BeforeDestroy sets the field to null meanwhile.
            NetworkResourcesScanner scanner = this._Scanner;
            if (!this._bIsWorking || scanner == null)
            {
                return;
            }
            NetworkResourcesProgressEventArgs progress = scanner.Progress;
            bool running = scanner.IsRunning;
            int version = scanner.ItemsVersion;
            List<NetworkResourceItem> items = null;
            // The list is copied only when the version changes. For versions 3, 3, 4 on three
            // ticks, only the first and third ticks copy it, and the second leaves items null so
            // the right panel is not rebuilt.
            if (version != this._LastItemsVersion)
            {
                this._LastItemsVersion = version;
                items = new List<NetworkResourceItem>(scanner.Items);
            }
            // Values are captured on the timer thread and applied on the UI thread. The page may
            // be torn down between the two, so the flag is checked again.
            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                if (!this._bIsWorking)
                {
                    return;
                }
                this.UpdateProgress(progress, running);
                if (items != null)
                {
                    this.RebuildRightPanel(items);
                }
                // The status check makes this transition and the OnFinished call happen at most
                // once.
                if (!running && this._Status == EStatus.Searching)
                {
                    this._Status = EStatus.Finished;
                    this.OnFinished();
                }
            });
        }

        /// <summary>
        /// A null progress skips the whole update. The status line is rewritten with Searching or
        /// Finished unless the scanner has stopped with a LastError, which keeps the failure text
        /// set by OnFinished. The remaining-time cell is empty when the estimate is zero or
        /// negative.
        /// </summary>
        private void UpdateProgress(NetworkResourcesProgressEventArgs progress, bool running)
        {
            if (progress == null)
            {
                return;
            }
            if (running || this._Scanner == null || this._Scanner.LastError == null)
            {
                this._StatusLabel.SetText(running ? CPC.Loc.g.GetString("NetworkSearch_Searching") : CPC.Loc.g.GetString("Scanner_Finished"));
            }
            this._DlnaStatus.SetText(progress.DlnaStatus);
            this._SmbStatus.SetText(progress.SmbStatus);
            this._DlnaProgress.SetValue(ToPercent(progress.DlnaFraction));
            this._SmbProgress.SetValue(ToPercent(progress.SmbFraction));
            this._ElapsedTime.SetValueText(FormatTime(progress.Elapsed));
            this._LeftTime.SetValueText(progress.EstimatedLeft > TimeSpan.Zero ? FormatTime(progress.EstimatedLeft) : string.Empty);
        }

        /// <summary>
        /// Clears the right group and rebuilds it completely: a header, then either a placeholder
        /// or the items. A kind heading is inserted whenever an item's kind differs from the
        /// previous one, so interleaved kinds repeat their heading. The index counts menu items
        /// only, not labels.
        /// </summary>
        private void RebuildRightPanel(IReadOnlyList<NetworkResourceItem> items)
        {
            if (this._RightGroup == null)
            {
                return;
            }
            this._RightGroup.ClearChilds();
            new LabelModel(this, this._RightGroup, CPC.Loc.g.GetString("NetworkSearch_Resources"), true, false, false);
            if (items == null || items.Count == 0)
            {
                // The placeholder reads as still searching while _Status is Searching, and as no
                // resources once finished.
                new LabelModel(this, this._RightGroup, (this._Status == EStatus.Searching ? CPC.Loc.g.GetString("NetworkSearch_SearchingShort") : CPC.Loc.g.GetString("NetworkSearch_NoResources")), false, false, false);
                return;
            }
            NetworkResourceKind? lastKind = null;
            int index = 0;
            foreach (NetworkResourceItem x in items)
            {
                if (!lastKind.HasValue || lastKind.Value != x.Kind)
                {
                    lastKind = x.Kind;
                    new LabelModel(this, this._RightGroup, GetKindCaption(x.Kind), true, false, false);
                }
                // Each foreach iteration has its own x in C#, so each click delegate acts on its
                // own item.
                UicMenuItem item = new UicMenuItem(
                    this.OwnerAppWindow
                  , BuildItemText(x)
                  , delegate
                    {
                        this.OnResourceClick(x);
                    }
                );
                new MenuItemModel(this, index++, item, -1, this._RightGroup);
            }
        }

        /// <summary>
        /// Resources of any other kind are ignored on click.
        /// </summary>
        private void OnResourceClick(NetworkResourceItem resource)
        {
            if (resource.Kind == NetworkResourceKind.Dlna)
            {
                AddDlnaServer(resource);
            }
            else if (resource.Kind == NetworkResourceKind.SatIp)
            {
                AddSatIpServer(resource);
            }
            else if (resource.Kind == NetworkResourceKind.Smb)
            {
                this.ShowSmbCredentials(resource);
            }
        }

        /// <summary>
        /// Sets the failure text first, then rebuilds the panel from the scanner's full list now
        /// that _Status is Finished, so an empty list shows the no-resources text. The buttons are
        /// switched exactly as in StopSearch.
        /// </summary>
        private void OnFinished()
        {
            if (this._Scanner != null && this._Scanner.LastError != null)
            {
                this._StatusLabel.SetText(CPC.Loc.g.GetString("NetworkSearch_Failed") + " " + this._Scanner.LastError.Message);
            }
            if (this._Scanner != null)
            {
                this.RebuildRightPanel(new List<NetworkResourceItem>(this._Scanner.Items));
            }
            this.Creator.ButtonsControl.SetButtonVisible(UIC_LeftSideDialogButton.OK, false);
            this.Creator.ButtonsControl.SetButtonText(UIC_LeftSideDialogButton.Cancel, CPC.Loc.g.GetString("Button_Back"));
        }

        /// <summary>
        /// If no server name can be derived, the click does nothing. The popup opens with an empty
        /// login and password, and its OnOk continues to OpenSmbShares with the values the user
        /// entered.
        /// </summary>
        private void ShowSmbCredentials(NetworkResourceItem resource)
        {
            string server = NetworkSearchPageModel.GetSmbServer(resource);
            if (string.IsNullOrEmpty(server))
            {
                return;
            }
            SmbCredentialsDlgPanel.Params papar = new SmbCredentialsDlgPanel.Params();
            papar.Server = server;
            papar.Login = string.Empty;
            papar.Password = string.Empty;
            papar.OnOk = delegate (string login, string password)
            {
                this.OpenSmbShares(server, login, password);
            };
            DlgPanelInitParams imps = new DlgPanelInitParams();
            imps.ObjectParam = papar;
            imps.OwnerAppWindowForPpopup = this.OwnerAppWindow;
            OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.SmbCredentials, imps);
        }

        /// <summary>
        /// The share listing runs on a worker thread. The captured status local receives the text
        /// written through ref, and an exception replaces it with the exception message. A null or
        /// failed result becomes an empty list, so the shares popup is still shown together with
        /// the status text.
        /// </summary>
        private async void OpenSmbShares(string server, string login, string password)
        {
            string status = null;
            List<SmbDiscoveredShare> shares;
            try
            {
                shares = await Task.Run(delegate
                {
                    return SmbDiscovery.ListShares(server, login, password, ref status);
                });
            }
            catch (Exception ex)
            {
                shares = null;
                status = ex.Message;
            }
            if (shares == null)
            {
                shares = new List<SmbDiscoveredShare>();
            }
            SmbSharesDlgPanel.Params papar = new SmbSharesDlgPanel.Params();
            papar.Server = server;
            papar.Login = login;
            papar.Password = password;
            papar.Status = status;
            papar.Shares = shares;
            papar.OnAdd = delegate (IList<SmbDiscoveredShare> selected)
            {
                this.AddSmbProviders(server, login, password, selected);
            };
            DlgPanelInitParams imps = new DlgPanelInitParams();
            imps.ObjectParam = papar;
            imps.OwnerAppWindowForPpopup = this.OwnerAppWindow;
            OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.SmbShares, imps);
        }

        /// <summary>
        /// Each share becomes a provider named "share (server)", for example share Movies on nas
        /// gives "Movies (nas)". Null results are skipped. With exactly one provider added, its
        /// settings dialog opens. With more, a message shows the count, and with none, including an
        /// empty selection, a failure message is shown.
        /// </summary>
        private void AddSmbProviders(string server, string login, string password, IList<SmbDiscoveredShare> shares)
        {
            List<VodSmbProviderType> added = new List<VodSmbProviderType>();
            foreach (SmbDiscoveredShare share in shares)
            {
                string displayName = share.Name + " (" + server + ")";
                VodSmbProviderType provider = SmbProviderCreator.AddShareProvider(
                    server,
                    share.Name,
                    login,
                    password,
                    displayName);
                if (provider != null)
                {
                    added.Add(provider);
                }
            }
            if (added.Count == 1)
            {
                VodSmbProviderType providerType = added[0];
                CPC.PlatformDepended.Sync.UIRunAsync(delegate
                {
                    NetworkProviderDialog.ShowSmb(providerType, new CPC.PEWrapper.DialogOwner(null));
                });
            }
            else
            {
                ShowMessage(added.Count > 0
                    ? string.Format(CPC.Loc.g.GetString("NetworkSearch_SmbAdded"), added.Count)
                    : CPC.Loc.g.GetString("NetworkSearch_SmbAddFailed"));
            }
        }

        private void AddSatIpServer(NetworkResourceItem resource)
        {
            // A blank caption falls back to the address.
            string caption = string.IsNullOrWhiteSpace(resource.Caption) ? resource.Address : resource.Caption;

            NetworkProviderDialog.ShowSatIp(resource.Address, caption, resource.SatIpCap, resource.SatIpM3u, new CPC.PEWrapper.DialogOwner(null));
        }

        private void AddDlnaServer(NetworkResourceItem resource)
        {
            // The DLNA dialog also receives the item's ControlUrl, and the caption again falls
            // back to the address.
            string caption = string.IsNullOrWhiteSpace(resource.Caption) ? resource.Address : resource.Caption;

            NetworkProviderDialog.ShowDlna(resource.Address, resource.ControlUrl, caption, new CPC.PEWrapper.DialogOwner(null));
        }

        private static string GetSmbServer(NetworkResourceItem item)
        {
            if (!string.IsNullOrWhiteSpace(item.HostName))
            {
                return item.HostName.Trim();
            }
            if (!string.IsNullOrEmpty(item.Key) && item.Key.StartsWith("smb:", StringComparison.OrdinalIgnoreCase))
            {
                return item.Key.Substring("smb:".Length);
            }
            string address = item.Address ?? string.Empty;
            int index = address.IndexOf(':');
            return index > 0 ? address.Substring(0, index) : address;
        }

        private void ShowMessage(string text)
        {
            this.ShowMessage(CPC.Loc.g.GetString("NetworkSearch_Title"), text);
        }

        private void ShowMessage(string title, string text)
        {
            MessageBox.ShowMessageBox(title, text, null, this.OwnerAppWindow);
        }

        private static string BuildItemText(NetworkResourceItem item)
        {
            string text = !string.IsNullOrEmpty(item.Caption) ? item.Caption : (item.Address ?? string.Empty);
            if (!string.IsNullOrEmpty(item.Address) && text.IndexOf(item.Address, StringComparison.OrdinalIgnoreCase) < 0)
            {
                text += "  [" + item.Address + "]";
            }
            return text;
        }

        /// <summary>
        /// Any other kind gets an empty heading.
        /// </summary>
        private static string GetKindCaption(NetworkResourceKind kind)
        {
            switch (kind)
            {
                case NetworkResourceKind.Smb:
                    return "SMB";
                case NetworkResourceKind.Dlna:
                    return "DLNA";
                case NetworkResourceKind.SatIp:
                    return "SAT>IP";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Rounds and clamps the value to the range 0 to 100. For example 0.456 gives 46, -0.1
        /// gives 0 and 1.2 gives 100. Math.Round rounds a midpoint to even, so 0.125 gives 12.
        /// </summary>
        private static int ToPercent(double fraction)
        {
            int value = (int)Math.Round(fraction * 100.0);
            if (value < 0)
            {
                return 0;
            }
            return value > 100 ? 100 : value;
        }

        /// <summary>
        /// Zero or negative values give an empty string. Under an hour the format is mm:ss, so 75
        /// seconds gives 01:15. From one hour up it uses total hours, so 26 h 5 min 3 s gives
        /// 26:05:03.
        /// </summary>
        private static string FormatTime(TimeSpan value)
        {
            if (value <= TimeSpan.Zero)
            {
                return string.Empty;
            }
            if (value.TotalHours >= 1.0)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
            }
            return string.Format("{0:00}:{1:00}", value.Minutes, value.Seconds);
        }

        /// <summary>
        /// Opens the page by switching the window to NetworkSearching mode with an empty right side
        /// and default init params.
        /// </summary>
        public static void Show(AppWindow wnd)
        {
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.NetworkSearching, ERightSideMode.NoneNone, new DlgPanelInitParams());
        }
    }
}
