using System;
using System.Text;
using static CPC.PlatformDepended;
using CPC.Managers;
using UIC.DialogPanels;
using UIC.AppWindows;

namespace UIC.Managers {
    using Tools;
    using NoPCL;
    using UIC.LeftSide;
    using System.Timers;
    using Managers;
    using PopupDialogs;

    /// <summary>
    /// A countdown popup for the sleep timer. Twice a second it replaces {0} in the dialog text
    /// with the number of seconds left.
    /// </summary>
    public class SleepTimerMessageBox : BaseDlgPanel {

        UIC.UIElementModels.LabelModel _Text;
        System.Timers.Timer _Timer = new System.Timers.Timer(500);
        string _FormatText;
        DlgPanelInitParams _Params;



        public SleepTimerMessageBox(ContextParams p, DlgPanelInitParams pip)
            : base(p) {
            _Params = pip;
            _FormatText = _Params.DialogText;

            _Text = new UIC.UIElementModels.LabelModel(this, Creator.RootGroup, "", true, true, false);

            UpdateText();

            _Text.AddOnClick(
                delegate() {
                    if (pip.PopupDoCloseOwner2 != null) {
                        pip.PopupDoCloseOwner2.Invoke();
                    }
                }
            );
        }

        public override string GetCaption() {
            return "";
        }

        public override string GetOKButtonCaptionOrNull() {
            return null;
        }


        public override string GetCancelCaption() {
            if (_Params.PopupOKEvent == null) {
                return null;
            }
            return CPC.Loc.g.GetString("Button_Cancel");
        }

        public override string GetCustomButtonCaptionOrNull() {
            return _Params.PopupCustomText;
        }

        void UpdateText() {
            // Adding 0.5 s rounds to the nearest second; for example, 9.6 s left shows 10. The
            // value is held at zero once the deadline has passed.
            int n = (int)((SleepTimerManager.FinishMessageBoxTime - DateTime.UtcNow + TimeSpan.FromSeconds(0.5)).TotalMilliseconds / 1000);
            if (n < 0) {
                n = 0;
            }
            _Text.SetText(_FormatText.Replace("{0}", n.ToString()));
        }

        void OnManagerClose() {
            if (_Params.PopupDoCloseOwner2 != null) {
                _Params.PopupDoCloseOwner2.Invoke();
            }
        }

        void ElapsedTimer(object sender, ElapsedEventArgs e) {
            // System.Timers fires on a pool thread, so the label is updated on the UI thread; a
            // null _Timer means the panel has already been destroyed.
            Sync.UIRunAsync(delegate() {
                try {
                    if (_Timer != null) {
                        UpdateText();
                    }
                } catch { }
            });
        }

        public override void AfterCreateLeftPanel() {
            _Timer.Elapsed += this.ElapsedTimer;
            _Timer.Enabled = true;
            SleepTimerManager.OnCloseDialog += this.OnManagerClose;
        }

        public override void BeforeDestroy() {
            if (_Timer != null) {
                _Timer.Dispose();
            }
            _Timer = null;
            SleepTimerManager.OnCloseDialog -= OnManagerClose;
            base.BeforeDestroy();
        }
    }


    /// <summary>
    /// A state machine driven by OnTimer: after an idle period it shows the warning, and after
    /// DELAY_TIME more seconds it exits the app. Any user event during the warning cancels it.
    /// </summary>
    public class SleepTimerManager {

        internal const int DELAY_TIME = 10; // in sec

        public static bool bEnabledForInstanceOfApp;
        DateTime _StartMessageTime;

        enum EState {
            WaitTime,
            Message,
            Closing
        }
        EState _State;

        internal static SimpleEventHandler OnCloseDialog;
        internal static DateTime FinishMessageBoxTime;

        public void OnTimer(DateTime lastEvent, DateTime now) {
            switch (_State) {
                case EState.WaitTime:
                    var TimeToStart = TimeSpan.FromMinutes(Options.SleepTimerDelay);
                    // In debug builds, a setting of one minute is shortened to 4 s.
#if DEBUG
                    if (TimeToStart == TimeSpan.FromMinutes(1)) {
                        TimeToStart = TimeSpan.FromSeconds(4); // DEBUG
                    }
#endif
                    // A delay of zero turns the sleep timer off; it also never starts while any
                    // recording is running.
                    if (bEnabledForInstanceOfApp && TimeToStart.Ticks > 0 && TimeToStart < now - lastEvent) {
                        if (!BaseEngine.RecordProcessID.IsAnyRecording()) {
                            _State = EState.Message;
                            _StartMessageTime = now;
                            DlgPanelInitParams pips = new DlgPanelInitParams();
                            FinishMessageBoxTime = now + TimeSpan.FromSeconds(DELAY_TIME);
                            pips.DialogText = CPC.Loc.g.GetString("SleeptimerDlg1")+"\n"+CPC.Loc.g.GetString("SleeptimerDlg2");
                            AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.SleepTimer, pips);
                        }
                    }
                    break;
                case EState.Message: 
                    if (now - _StartMessageTime > TimeSpan.FromSeconds(DELAY_TIME)) {
                        _State = EState.Closing;
                        // The exit must not stop to show a confirmation dialog, because nobody is
                        // there to answer it.
                        MessageBox._bForceCloseWithoutDialog = true;
                        Sync.UIRunAsync(delegate() {
                            Actions.ActionsManager._m.Execute(Actions.EAction.Exit);
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the warning state reacts; during Closing the exit already under way is not
        /// cancelled.
        /// </summary>
        public void OnAnyEvent() {
            if (_State == EState.Message) {
                _State = EState.WaitTime;
                if (OnCloseDialog != null) {
                    OnCloseDialog();
                }
            }
        }

    }
}
