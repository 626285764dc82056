/*
 * Shows a popup about an available new version, with release notes and buttons to download, visit
 * the web site or skip. Do raises it only when none is open, guarded by _IsPresent under a lock,
 * and passes the VersionParams in the init params. When those params have no comments, the
 * constructor queues a version-check task; its static callback fills in the notes later through
 * the static _Dlg on the UI thread. OK either opens a store or update page or raises the installer
 * download panel with a URL built from the version. BeforeDestroy clears the static state so the
 * popup can appear again.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using UIC.UIElementModels.CheckBox;
using CPC.Engines.Storage;
using UIC.PopupDialogs;
using UIC.LeftSide;
using System.Threading.Tasks;
using ExchangeHub.AppUpdate;
using ExchangeHub;
using static CPC.PlatformDepended;
using CPC.Customization;
using UIC.Helpers;


namespace UIC.DialogPanels.UpdateDlgPanels
{
    public class NewVersionNotificatorDlgPanel : BaseDlgPanel
    {
        ButtonModel _MoreDetails;
        LabelModel _DetailsText;
        VersionParams vp;
        DlgPanelInitParams _Params;
        string _Caption;

        NewVersionNotificator _NewVersionNotificator = null;
        /// <summary>
        /// Set by Do before the popup is raised and cleared only in BeforeDestroy, so later Do
        /// calls are ignored while a popup is open.
        /// </summary>
        private static bool _IsPresent = false;

        ButtonModel _HowDisableNotification = null;

        HistoryBaseDownloaderTask m_CheckVersionTask = null;

        private static NewVersionNotificatorDlgPanel _Dlg = null;

        private static object _cs = 1;
        public NewVersionNotificatorDlgPanel(ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            vp = pip.ObjectParam as VersionParams;
            _Params = pip;
            _Dlg = this;
            // The localized text holds a {0} placeholder, which is replaced with the version found
            // on the site.
            _Caption = g.GetString("New version is available").Replace("{0}", TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite);

            string text;

            bool isAnyprocesses = false;

            text = "";
            if (vp.Comments == null || vp.Comments.Count == 0)
            {
                List<ExchangeHub.Task> lt = new List<ExchangeHub.Task>();
                // Create2 fills lt. The first task is kept as the version-check task, the list
                // goes to the task manager, and NewVersionFounded is passed as its callback.
                VersionCheckerCreator._m.Create2(lt, ExchangeHub.Task.EForceMode.ForceNo, NewVersionFounded);

                m_CheckVersionTask = (HistoryBaseDownloaderTask)lt[0];
                TaskManager._m.AddTasks(lt);
            }
            else
            {
                text = MakeDetailsText(vp.Comments);
            }
            _DetailsText = new LabelModel(this, Creator.RootGroup, text, true, false, false);

            if (_MoreDetails != null)
                _DetailsText.SetVisible(false);


            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // In non-release builds the notificator is shown only when the customization hides the
            // disable-notifications option; otherwise a button explains how to disable them,
            // except on the Win32 platform. Release builds always show the notificator, placed at
            // the bottom.
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.Release)
            {
                if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideDisableOfNotifications))
                    _NewVersionNotificator = new NewVersionNotificator(this);
                else
                {
                    if (!GlobalCPC.IsWin32WindowsCpcPlatform)
                        _HowDisableNotification = new ButtonModel(this, Creator.RootGroup, g.GetString("How to disable of notifications"), "", new EventHandler(OnHowDisableNotification), false, false);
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

        /// <summary>
        /// When installing is disabled, non-release builds return null and release builds return
        /// NO_OK_BUTTON. In release builds with no customized update base name, the caption points
        /// to the store, because DoSelfOK then opens the store page.
        /// </summary>
        public override string GetOKButtonCaptionOrNull()
        {
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.Release)
            {
                if (CPC.Customization.GlobalUI.bDisableInstallApk)
                    return null;
                else
                    return g.GetString("Download");
            }
            else
            {
                if (CPC.Customization.GlobalUI.bDisableInstallApk)
                    return BaseDlgPanel.NO_OK_BUTTON;
                else
                {
                    if (CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull() == null)
                    {
                        return g.GetString("Button_GooglePlay");
                    }
                    else
                    {
                        return g.GetString("Download");
                    }
                }
            }
        }

        public override string GetCancelCaption()
        {
            return g.GetString("Button_WebSite");
        }
              
        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Button_Skip"); 
        }
        
        private void OnHowDisableNotification(object sender, EventArgs e)
        {
            MessageBox.ShowMessageBox(g.GetString("How to disable of notifications"), g.GetString("How to disable of notifications text"), null, OwnerAppWindow);
        }
      
        /// <summary>
        /// Cancel is captioned as the web site, opens the update page and returns false.
        /// </summary>
        public override bool OnCancel()
        {
            SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            return false;
        }


        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // Non-release builds on the flagged platform always use the built-in download, even
            // without a customized base name; DownloadApk then falls back to a fixed URL pattern.
            if (GlobalCPC.BetaType != GlobalCPC.EBetaType.Release && GlobalUI.IsGoogleTV)
            {
                if (_Params.PopupDoCloseOwner2 != null)
                    _Params.PopupDoCloseOwner2();
                DownloadApk();
                return EResult.NoClose;
            }
            string s = CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull();
            if (s == null)
            {
                SystemFunctions.OpenURL(GlobalCPC.BetaType == GlobalCPC.EBetaType.Release ? StartUrls.GoogleProgTVPage : StartUrls.MeldaTra_Com_Update);
                return EResult.Normal;
            }
            else // встроенное скачивание
            {
                if (_Params.PopupDoCloseOwner2 != null)
                    _Params.PopupDoCloseOwner2();
                DownloadApk();
                return EResult.NoClose;
            }
        }

        void DownloadApk()
        {
            string sUpdateBaseUrl = CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull();
            // The base is a format string with {0} for the version, so a base ending in
            // name.{0}.apk and version 5.2 give name.5.2.apk. The URL is also written back into
            // vp.
            if (sUpdateBaseUrl == null)
                sUpdateBaseUrl = "https://files.meldatra.com/progtv_android/progtv.beta.{0}.apk";
            vp.InstallerUrl = string.Format(sUpdateBaseUrl, vp.LastVersionOnSite);
            DlgPanelInitParams ip = new DlgPanelInitParams();
            ip.Url = vp.InstallerUrl;
            // The download panel gets no explicit URL, so it reads ip.Url and derives the local
            // file name from it.
            AppWindowsManager.CurrentWindow.RaisePopupDlgPanel(ELeftSideMode.DownloadInstaller, ip);
        }

        public override bool DoCustomButton()
        {
            TaskManager._m.NewVersionNotificator.DoSkip();
            return false;
        }



        private string MakeDetailsText(List<string> details)
        {
            StringBuilder sb = new StringBuilder();
            if (details != null)
                foreach (string str in details)
                {
                    sb.AppendLine(str);
                }
            return sb.ToString().Trim();
        }

        static void NewVersionFounded(VersionParams vp)
        {
            try
            {
                // Nothing happens when no version was found. Otherwise the update is posted to the
                // UI thread, where _Dlg is checked again because the popup may have closed in the
                // meantime. Any exception is swallowed.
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
            catch { }
        }

        void MoreDetails_Click(object sender, EventArgs e)
        {
            // Toggles between the notes and the notificator so that only one of them is visible.
            if (_DetailsText.IsVisible)
            {
                _DetailsText.SetVisible(false);
                if (_NewVersionNotificator != null) _NewVersionNotificator.SetVisible(true);
            }
            else
            {
                _DetailsText.SetVisible(true);
                if (_NewVersionNotificator != null) _NewVersionNotificator.SetVisible(false);
            }
        }

        public override void BeforeDestroy()
        {
            // Runs before base cleanup. Clearing _Dlg and _IsPresent afterwards makes a late
            // version callback do nothing and lets Do raise a new popup.
            if (_NewVersionNotificator != null)
                _NewVersionNotificator.OnOK();

            base.BeforeDestroy();

            _Dlg = null;
            _IsPresent = false;
        }

        public static void Do(VersionParams vp)
        {
            // _cs serves only as a lock here, which makes the check and the set of _IsPresent
            // atomic across threads.
            lock (_cs)
            {
                if (_IsPresent)
                    return;
                _IsPresent = true;
                DlgPanelInitParams ip = new DlgPanelInitParams();
                ip.ObjectParam = vp;

                AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.NewVersionNotify, ip);
            }
        }
    }  
}
