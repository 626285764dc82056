/*
 * Popup that announces a newer application version and lets the user download it, open the website
 * or skip it. Do raises at most one panel at a time, using a static flag that BeforeDestroy
 * resets. The constructor shows the release notes from the VersionParams. If there are none, it
 * queues a version check task whose static callback fills the notes into the current panel through
 * _Dlg. Button captions and the OK action depend on the beta type, the customization manager's
 * update base name and platform flags. A download invokes the owner's close callback and raises
 * the download installer panel with a URL built from the version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ExchangeHub;
using CPC;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.LeftSide;
using UIC.UIElementModels;
using Providers;
using UIC.Helpers;
using UIC.People;
using UIC.PopupDialogs;
using UIC.ProvidersHelpers;
using System.Threading.Tasks;
using UIC.PlatformDepended;
using UIC.RightSide;
using Tools;
using CPC.Customization;
using ExchangeHub.AppUpdate;
using UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.UpdateDlgPanels
{
    public class NewVersionNotificatorDlgPanel : BaseDlgPanel
    {
        NewVersionNotificator _NewVersionNotificator;
        ButtonModel _MoreDetails;
        ButtonModel _HowDisableNotification;
        LabelModel _DetailsText;
        VersionParams vp;
        HistoryBaseDownloaderTask m_CheckVersionTask;
        DlgPanelInitParams _Params;

        string _Caption;
        public NewVersionNotificatorDlgPanel(ContextParams p, DlgPanelInitParams pip)
           : base(p)
        {
            vp = pip.ObjectParam as VersionParams;
            _Params = pip;
            // The {0} placeholder in the caption is filled with the site version from the task
            // manager's notifier, not from vp.
            _Caption = CPC.Loc.g.GetString("New version is available").Replace("{0}", TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite);
            string detailsText = "";

            if (vp.Comments == null || vp.Comments.Count == 0)
            {
                List<ExchangeHub.Task> tasks = new List<ExchangeHub.Task>();
                // The first task created is cast and kept as the check task, and all created tasks
                // are queued on the task manager.
                VersionCheckerCreator._m.Create2(tasks, ExchangeHub.Task.EForceMode.None, NewVersionFounded);
                m_CheckVersionTask = (HistoryBaseDownloaderTask)tasks[0];
                TaskManager._m.AddTasks(tasks);
            }
            else
            {
                detailsText = MakeDetailsText(vp.Comments);
            }


            _DetailsText = new LabelModel(this, Creator.RootGroup, detailsText, true, false, false);
            _Dlg = this;
            if (_MoreDetails != null)
            {
                _DetailsText.SetVisible(false);
            }
            UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            // Beta builds show the notifier control only when customization hides the option to
            // disable notifications; otherwise, non-Win32 platforms get a help button instead.
            // Non-beta builds always get the notifier, placed at the bottom.
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.None)
            {
                if (Manager.Current.IsHide(BaseCustom.EHideFlags.HideDisableOfNotifications))
                {
                    _NewVersionNotificator = new NewVersionNotificator(this);
                }
                else if (!GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    _HowDisableNotification = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("How to disable of notifications"), "", OnHowDisableNotifi, false, false);
                }
            }
            else
            {
                Creator.bLastControlInBottom = true;
                _NewVersionNotificator = new NewVersionNotificator(this);
            }
        }
        public override string GetCaption()
        {
            return _Caption;
        }
        public override string GetOKButtonCaptionOrNull()
        {
            // Beta builds return null when APK install is disabled, and Download otherwise.
            // Non-beta builds return NO_OK_BUTTON when install is disabled, the store label when
            // no update base name is configured, and Download otherwise.
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.None)
            {
                if (GlobalUI.bDisableInstallApk)
                {
                    return null;
                }
                return CPC.Loc.g.GetString("Download");
            }
            if (GlobalUI.bDisableInstallApk)
            {
                return NO_OK_BUTTON;
            }
            if (Manager.Current.GetDefault_Update_BaseNameOrNull() == null)
            {
                return g.GetString("Button_GooglePlay");
            }
            return CPC.Loc.g.GetString("Download");
        }
        public override string GetCancelCaption()
        {
            return g.GetString("Button_WebSite");
        }
        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Button_Skip");
        }
        private void OnHowDisableNotifi(Object sender, EventArgs e)
        {
            MessageBox.ShowMessageBox(CPC.Loc.g.GetString("How to disable of notifications"), CPC.Loc.g.GetString("How to disable of notifications text"), null, OwnerAppWindow);
        }

        /// <summary>
        /// Cancel works as the website button and opens the update page.
        /// </summary>
        public override bool OnCancel()
        {
            SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            return false;
        }
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // A beta build on Google TV downloads directly, even when no update base name is
            // configured.
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.None && GlobalUI.IsGoogleTV)
            {
                if (_Params.PopupDoCloseOnwer2 != null)
                {
                    _Params.PopupDoCloseOnwer2();
                }
                DownloadApk();
                return EResult.NoClose;
            }
            // Without a base name there is no download template. A non-beta build opens the store
            // page instead, and a beta build opens the update page.
            if (Manager.Current.GetDefault_Update_BaseNameOrNull() == null)
            {
                SystemFunctions.OpenURL(GlobalCPC.BetaType == GlobalCPC.EBetaType.None ? StartUrls.GoogleProgTVPage : StartUrls.MeldaTra_Com_Update);
                return EResult.Normal;
            }
            if (_Params.PopupDoCloseOnwer2 != null)
            {
                _Params.PopupDoCloseOnwer2();
            }
            DownloadApk();
            return EResult.NoClose;
        }

        private void DownloadApk()
        {
            string strFrontUrl = Manager.Current.GetDefault_Update_BaseNameOrNull();
            if (strFrontUrl == null)
            {
                // This fallback template is reached only on the beta Google TV path. The {0}
                // placeholder receives the site version, so version 5.1 produces the file name
                // tv.beta.5.1.apk.
                strFrontUrl = "https://files.example/tv_android/tv.beta.{0}.apk";
            }

            // The built URL is written back into vp and also passed to the download panel through
            // pip.
            vp.InstallerUrl = string.Format(strFrontUrl, vp.LastVersionOnSite);
            DlgPanelInitParams pip = new DlgPanelInitParams();
            pip.Url = vp.InstallerUrl;
            AppWindowsManager.CurrentWindow.RaisePopupDlgPanel(ELeftSideMode.DownloadInstaller, pip);
        }
        public override bool DoCustomButton()
        {
            // The skip is recorded by the task manager's notifier.
            TaskManager._m.NewVersionNotificator.DoSkip();
            return false;
        }
        private string MakeDetailsText(List<string> details)
        {
            StringBuilder sb = new StringBuilder();
            if (details != null) foreach (string line in details) sb.AppendLine(line);
            return sb.ToString().Trim();
        }
        /// <summary>
        /// Static callback from the version check task. It reaches the panel only through _Dlg, on
        /// the UI thread, and does nothing if no version was found or the panel is gone. Any
        /// exception is swallowed.
        /// </summary>
        static void NewVersionFounded(VersionParams vp)
        {
            try
            {
                if (!string.IsNullOrEmpty(vp.LastVersionOnSite))
                {
                    Sync.UIRunAsync(() =>
                    {
                        if (_Dlg != null)
                        {
                            _Dlg._DetailsText.SetText(_Dlg.MakeDetailsText(vp.Comments));
                        }
                    });
                }
            }
            catch
            {
            }
        }
        private void MoreDetails_Click(Object sender, EventArgs e)
        {
            if (_DetailsText.IsVisible)
            {
                _DetailsText.SetVisible(false);
                if (_NewVersionNotificator != null)
                    _NewVersionNotificator.SetVisible(true);
            }
            else
            {
                _DetailsText.SetVisible(true);
                if (_NewVersionNotificator != null)
                {
                    _NewVersionNotificator.SetVisible(false);
                }
            }
        }
        public override void BeforeDestroy()
        {
            // The notifier's OK step runs on every close, whichever button was used.
            if (_NewVersionNotificator != null) _NewVersionNotificator.OnOK();
            base.BeforeDestroy();
            _Dlg = null;
            // Resetting the flag lets Do raise the panel again.
            _IsPressent = false;
        }

        static bool _IsPressent = false;
        static Object _cs = new Object();
        static NewVersionNotificatorDlgPanel _Dlg = null;
        public static void Do(VersionParams vp)
        {
            // The lock makes the check and set of _IsPressent atomic, so concurrent calls raise
            // only one panel.
            lock (_cs)
            {
                if (_IsPressent)
                {
                    return;
                }
                _IsPressent = true;
                DlgPanelInitParams pip = new DlgPanelInitParams();
                pip.ObjectParam = vp;
                AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.NewVersionNotify, pip);
            }
        }
    }
}
