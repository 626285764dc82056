/*
 * Runs a network search from the left-hand panel. The constructor builds the progress labels and
 * bars, and AfterCreateLeftPanel starts a polling timer and the scanner. OnTimer then reads the
 * scanner's progress and item list off the UI thread and moves the results onto it. Found items
 * and status changes are not shown here; they are sent as simple commands to the right-side panel.
 * _Status holds Searching or Finished and decides what OK and Cancel do. _bIsWorking is cleared on
 * destroy, so late timer ticks and queued UI delegates return without touching the scanner.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CPC;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.PopupDialogs;
using UIC.RightSide;
using UIC.UIElementModels;
using VOD.NetworkSearch;

namespace UIC.DialogPanels.Scanner;

public class NetworkSearchLeftDlgPanel : BaseDlgPanel
{
    /// <summary>
    /// Starts as Searching, the enum's default value, so the panel counts as searching from
    /// construction. Checks written as "!= 0" mean "not Searching".
    /// </summary>
    private EStatus _Status;
    /// <summary>
    /// Set true in the constructor and cleared first in BeforeDestroy. Every timer tick and queued
    /// UI delegate checks it before using the scanner.
    /// </summary>
    private bool _bIsWorking;
    /// <summary>
    /// Keeps the scanner from being started twice if AfterCreateLeftPanel runs again.
    /// </summary>
    private bool _bSearchStarted;
    private Timer _Timer;
    private NetworkResourcesScanner _Scanner;
    private readonly object _ScannerLock = new object();
    /// <summary>
    /// The last ItemsVersion seen by OnTimer. The value -1 makes the first tick copy the item list.
    /// </summary>
    private int _LastItemsVersion = -1;
    private LabelModel _DlnaCaption;
    private LabelModel _DlnaStatus;
    private LabelModel _SmbCaption;
    private LabelModel _SmbStatus;
    private ProgressBarModel _DlnaProgress;
    private ProgressBarModel _SmbProgress;
    private UIElementModels.Scanner.ScanerRightLabelModel _ElapsedTime;
    private UIElementModels.Scanner.ScanerRightLabelModel _LeftTime;
    private IGroup _RightGroup;

    public NetworkSearchLeftDlgPanel(ContextParams cp, DlgPanelInitParams imps) : base(cp)
    {
        _Scanner = new NetworkResourcesScanner();
        CreateUI();
        _bIsWorking = true;
    }

    private enum EStatus
    {
        Searching,
        Finished
    }

    private void CreateUI()
    {
        var rootGroup = Creator.RootGroup;
        _DlnaCaption = new LabelModel(this, rootGroup, "DLNA / SAT>IP", true, false, false);
        _DlnaProgress = new ProgressBarModel(this, rootGroup);
        // Both bars take whole percents from 0 to 100, produced by ToPercent.
        _DlnaProgress.SetMax(100);
        _DlnaStatus = new LabelModel(this, rootGroup, "", false, false, false);
        _SmbCaption = new LabelModel(this, rootGroup, "SMB", true, false, false);
        _SmbProgress = new ProgressBarModel(this, rootGroup);
        _SmbProgress.SetMax(100);
        _SmbStatus = new LabelModel(this, rootGroup, "", false, false, false);
        UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(rootGroup);
        _ElapsedTime = new UIElementModels.Scanner.ScanerRightLabelModel(this, rootGroup, Loc.g.GetString("Scanner_Elapsed"));
        _LeftTime = new UIElementModels.Scanner.ScanerRightLabelModel(this, rootGroup, Loc.g.GetString("Scanner_Left"));
    }

    public override void AfterCreateLeftPanel()
    {
        if (_Timer == null)
        {
            // The first tick comes after 100 ms, then one every 300 ms, on a thread-pool thread.
            // The null check keeps a repeated call from creating a second timer.
            _Timer = new Timer(OnTimer, this, 100, 300);
        }

        // Starting the scan is deferred to the UI thread and skipped if the panel was destroyed
        // before the delegate ran.
        Sync.UIRunAsync(delegate
        {
            if (_bIsWorking && !_bSearchStarted)
            {
                _bSearchStarted = true;
                _Scanner.Start();
                OwnerAppWindow.MouseManager.SetWaitingCursor(true);
            }
        });
    }

    public override string GetCaption()
    {
        return Loc.g.GetString("NetworkSearch_Title");
    }

    public override string GetOKButtonCaptionOrNull()
    {
        // Any status other than Searching gives no OK caption here. After finishing, the button
        // text is set through UpdateButtonsAfterFinish instead.
        if (_Status != 0)
        {
            return null;
        }

        return Loc.g.GetString("Button_Stop");
    }

    public override string GetCancelCaption()
    {
        return Loc.g.GetString("Button_Cancel");
    }

    public override bool IsNoSleep()
    {
        return true;
    }

    public override bool IsCancelBackButton()
    {
        // Cancel acts as Back only once the search has finished. While searching, OnCancel stops
        // the scan instead.
        return _Status == EStatus.Finished;
    }

    public override void BeforeDestroy()
    {
        // Cleared before the timer and scanner are disposed, so a tick already running or a
        // delegate already queued returns early instead of using the disposed scanner.
        _bIsWorking = false;
        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
        if (_Timer != null)
        {
            _Timer.Dispose();
            _Timer = null;
        }

        lock (_ScannerLock)
        {
            if (_Scanner != null)
            {
                _Scanner.Stop();
                _Scanner.Dispose();
                _Scanner = null;
            }
        }

        base.BeforeDestroy();
    }

    public override EResult DoSelfOK(bool isHardwareKey)
    {
        // While searching, OK stops the scan. Once finished, it starts a new scan with the same
        // scanner on the UI thread and shows the remaining-time label again, because
        // UpdateProgress may have hidden it.
        if (_Status == EStatus.Searching)
        {
            StopSearch();
        }
        else
        {
            Sync.UIRunAsync(delegate
            {
                if (_bIsWorking)
                {
                    _Status = EStatus.Searching;
                    _LeftTime.SetVisible(true);
                    Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.OK, Loc.g.GetString("Button_Stop"));
                    _Scanner.Start();
                    OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                }
            });
        }

        // NoClose keeps the panel open in both cases.
        return EResult.NoClose;
    }

    public override bool OnCancel()
    {
        if (_Status == EStatus.Searching)
        {
            StopSearch();
            // Returning true consumes the cancel, so the panel stays open with the partial
            // results.
            return true;
        }

        return base.OnCancel();
    }

    private void StopSearch()
    {
        // Only a running search can be stopped. A second call after finishing does nothing.
        if (_Status != 0)
        {
            return;
        }

        _Status = EStatus.Finished;
        if (_Scanner != null)
        {
            _Scanner.Stop();
        }

        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
        UpdateButtonsAfterFinish();
    }

    private void UpdateButtonsAfterFinish()
    {
        Creator.ButtonsControl.SetButtonText(ELeftSideDialogButton.OK,
            Loc.g.GetString(_Status == EStatus.Searching ? "Stop" : "Update"));
    }

    /// <summary>
    /// Runs on the timer thread. It reads progress and version there and copies the item list only
    /// when ItemsVersion has changed, so the right panel is rebuilt only when results change. The
    /// copied list does not change when the scanner updates later.
    /// </summary>
    private void OnTimer(object state)
    {
        NetworkResourcesProgressEventArgs progress;
        int itemsVersion;
        IReadOnlyList<NetworkResourceItem> items = null;
        lock (_ScannerLock)
        {
            if (!_bIsWorking || _Scanner == null)
            {
                return;
            }

            progress = _Scanner.Progress;
            itemsVersion = _Scanner.ItemsVersion;
            if (itemsVersion != _LastItemsVersion)
            {
                _LastItemsVersion = itemsVersion;
                items = new List<NetworkResourceItem>(_Scanner.Items);
            }
        }

        Sync.UIRunAsync(delegate
        {
            if (!_bIsWorking)
            {
                return;
            }

            // The end of a scan is detected from IsRunning on the UI thread. A scan that ends on
            // its own moves to Finished here and reaches OnFinished once. After StopSearch the
            // status is already Finished, so OnFinished is not called.
            var running = _Scanner.IsRunning;
            UpdateProgress(progress, running);
            if (items != null)
            {
                OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.UpdateResult,
                    new NetworkSearchRightDlgPanel.UICScannerCommandsArgs
                    {
                        Items = items,
                        IsSearching = _Status == EStatus.Searching
                    });
            }

            if (!running && _Status == EStatus.Searching)
            {
                _Status = EStatus.Finished;
                OnFinished();
            }
        });
    }

    private void UpdateProgress(NetworkResourcesProgressEventArgs progress, bool running)
    {
        if (progress == null)
        {
            return;
        }

        if (running || _Scanner == null || _Scanner.LastError == null)
        {
            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.UpdateStatusLine,
                new NetworkSearchRightDlgPanel.UICStatusLineCommandsArgs
                {
                    IsSearching = _Status == EStatus.Searching
                });
        }
        _DlnaStatus.SetText(progress.DlnaStatus);
        _SmbStatus.SetText(progress.SmbStatus);
        _DlnaProgress.SetValue(ToPercent(progress.DlnaFraction));
        _SmbProgress.SetValue(ToPercent(progress.SmbFraction));
        _ElapsedTime.SetValueText(FormatTime(progress.Elapsed));
        // A zero or negative estimate clears and hides the remaining-time label. A positive
        // estimate shows it again.
        if (progress.EstimatedLeft > TimeSpan.Zero)
        {
            _LeftTime.SetVisible(true);
            _LeftTime.SetValueText(FormatTime(progress.EstimatedLeft));
            return;
        }

        _LeftTime.SetValueText("");
        _LeftTime.SetVisible(false);
    }

    private void OnFinished()
    {
        // On error, the status line shows the failure text followed by the exception message.
        if (_Scanner != null && _Scanner.LastError != null)
        {
            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.UpdateStatusLine,
                new NetworkSearchRightDlgPanel.UICStatusLineCommandsArgs
                {
                    ErrorText = Loc.g.GetString("NetworkSearch_Failed") + " " + _Scanner.LastError.Message
                });
        }

        if (_Scanner != null)
        {
            // The final item list is sent regardless of version, so the right panel ends with the
            // scanner's last items.
            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.UpdateResult,
                new NetworkSearchRightDlgPanel.UICScannerCommandsArgs
                {
                    Items = new List<NetworkResourceItem>(_Scanner.Items),
                    IsSearching = _Status == EStatus.Searching
                });
        }
        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
        UpdateButtonsAfterFinish();
    }

    private static int ToPercent(double fraction)
    {
        // Converts a 0–1 fraction to a clamped percent. For example, 0.456 gives 45.6, rounded to
        // 46; 1.2 gives 120, clamped to 100; a negative fraction gives 0. Math.Round rounds halves
        // to even, so 0.125 gives 12.
        var value = (int)Math.Round(fraction * 100);
        if (value < 0)
        {
            return 0;
        }

        if (value > 100)
        {
            return 100;
        }

        return value;
    }

    private static string FormatTime(TimeSpan value)
    {
        // Zero or negative spans show as empty text.
        if (value <= TimeSpan.Zero)
        {
            return string.Empty;
        }

        if (value.TotalHours >= 1)
        {
            // Hours come from TotalHours, so 26 h 5 min 3 s shows as 26:05:03. Under an hour, 90
            // seconds shows as 01:30.
            return string.Format("{0:00}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
        }

        return string.Format("{0:00}:{1:00}", value.Minutes, value.Seconds);
    }

    public static void Show(AppWindow wnd)
    {
        // Switches both sides at once: this panel on the left, and on the right the result panel
        // that receives its commands.
        wnd.IUIMainApi_SwitchMode(ELeftSideMode.NetworkSearchingLeft, ERightSideMode.RightNetworkSearch,
            new DlgPanelInitParams());
    }
}
