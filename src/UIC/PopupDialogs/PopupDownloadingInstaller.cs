/*
 * Downloads an installer file from a URL into a local file, showing progress and, on failure, the
 * error text in the popup. The constructor derives the local file from the URL; InitElements
 * prepares the folder, removes any older copy and starts an asynchronous download with this dialog
 * as user state. Progress and completion callbacks run under lock(this) and do nothing once the
 * static _Dlg has been cleared by BeforeDestroy. A successful or cancelled completion leads, one
 * second later on a background task, to the virtual Install, which subclasses replace. The OK
 * button opens the update website instead of installing.
 */
using NoPCL;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace UIC.PopupDialogs
{
    internal class PopupDownloadingInstaller : PopupLeftSideBasePage
    {
        MyWebClient _WebClient;
        ManualResetEvent m_evTermitate = new ManualResetEvent(false);
        ManualResetEvent m_evDownloaded = new ManualResetEvent(false);
        protected string _Url;
        protected PclFile _FileName;
        protected UIElementModels.LabelModel _DetailsText;
        protected UIElementModels.ProgressBarModel _ProgressBar;

        public PopupDownloadingInstaller(DialogParams p)
            : base(p.OwnerAppWindow)
        {
            _Url = p.Url;
            _FileName = new NoPCLImp.PclFileImp(UIC.PlatformDepended.API.Installer.GetFileNameForDownload(_Url));
        }
        public override string GetCaption()
        {
            // The caption shows only the last path segment of the URL as the file name.
            return CPC.Loc.g.GetString("Downloading") + " " + System.IO.Path.GetFileName(_Url);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_WebSite");
        }


        public override void InitElements(UIElementModels.MyBundle state,
            UIElementModels.UIElementModelsViewCreator cr,
            IPopupLeftSideBasePageOwner owner)
        {
            base.InitElements(state, cr, owner);

            // _Dlg is static, so it holds whichever instance ran InitElements last; the callbacks
            // use it only to tell whether teardown has begun.
            _Dlg = this;

            _ProgressBar = new UIElementModels.ProgressBarModel(this, Creator.RootGroup);
            _DetailsText = new UIElementModels.LabelModel(this, Creator.RootGroup, "", true);

            try
            {
                // Both callbacks are attached before DownloadFileAsync so no progress or
                // completion event is missed.
                _WebClient = API.Owner.WebClient_Create();
                _WebClient.AddDownloadFileCompletedProc(new MyWebClient.AsyncCompletedEventHandler(_WebClient_DownloadFileCompleted));
                _WebClient.AddDownloadProgressChangedProc(new MyWebClient.DownloadProgressChangedHandler(_WebClient_DownloadProgressChanged));


                // A failure to create the folder is ignored here; the download itself will then
                // fail and report through the completion callback.
                try
                {
                    string folder =System.IO.Path.GetDirectoryName(_FileName.GetLongFileName());

                    if (!System.IO.Directory.Exists(folder))
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }
                }
                catch { }

                try
                {
                    // An existing file from an earlier download is removed, followed by a 400 ms
                    // pause on the calling thread before the new download starts.
                    if (_FileName.IsExists())
                    {
                        _FileName.DeleteFile();
                        System.Threading.Thread.Sleep(400);
                    }
                }
                catch
                {

                }

                // Passing this as user state lets the completion callback recover the dialog
                // instance.
                _WebClient.DownloadFileAsync(new System.Uri(_Url), _FileName, this, null);
            }
            catch (Exception ex)
            {
                // Any failure while setting up or starting the download is only logged, leaving
                // the popup open with an empty progress bar.
                ExchangeHub.TaskManager._m.m_Log.WriteLine(string.Format("Downloaded init ex: {0}",ex.ToString()));
            }
        }


        int _PrevProgress = 0;
        private void _WebClient_DownloadProgressChanged(int progressPercentage,
            object userState, long TotalBytesToReceive, long ReceivedBytes)
        {
            lock (this)
            {
                if (_Dlg == null)
                {
                    return;
                }

                // When no total size is reported, 72,000,000 bytes is assumed so a percentage can
                // still be shown, e.g. 36,000,000 bytes received gives 50.
                if (TotalBytesToReceive <= 0)
                {
                    TotalBytesToReceive = 72 * 1000 * 1000;
                }

                // The reported percentage is ignored and recomputed from byte counts; the bar is
                // touched only when the whole-number value changes.
                progressPercentage = (int)(ReceivedBytes * 100 / TotalBytesToReceive);

                if (_PrevProgress != progressPercentage)
                {
                    _PrevProgress = progressPercentage;

                    _ProgressBar.SetValue(progressPercentage);

                }
            }
        }
        private void _WebClient_DownloadFileCompleted(Exception error, bool cancelled, object userState)
        {
            var o = (PopupDownloadingInstaller)userState;

            var sx = "OK";

            if (cancelled)
            {
                sx = "Canceled";
            }

            if (error != null)
            {
                sx = error.ToString();
            }

            // The outcome is logged before the teardown check, so it is recorded even after the
            // dialog is gone.
            ExchangeHub.TaskManager._m.m_Log.WriteLine(string.Format("Downloaded APK: {0} - {1}", _Url, sx));

            lock (this)
            {
                if (_Dlg == null)
                {
                    return;
                }

                bool ok = false;

                // Only an error without cancellation counts as failure; a cancelled download is
                // treated as ok and still reaches OnFinishDownload.
                if (error != null && !cancelled)
                {
                    _DetailsText.SetText(sx);
                    _ProgressBar.SetVisible(false);
                }
                else
                {
                    ok = true;
                }

                // Setting this event lets a BeforeDestroy waiting after CancelAsync continue
                // without the full 500 ms timeout.
                m_evDownloaded.Set();
                if (ok)
                {
                    OnFinishDownload(ok);
                }
                return;
            }
        }




        /// <summary>
        /// The OK button opens the update website from Helpers.StartUrls rather than installing the
        /// downloaded file.
        /// </summary>
        public override LeftSide.LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
        {
            CPC.PlatformDepended.SystemFunctions.OpenURL(Helpers.StartUrls.MeldaTra_Com_Update);

            return LeftSide.LeftSideBasePage.EResult.Normal;
        }

        static PopupDownloadingInstaller _Dlg = null;

        bool _Closing = false;
        bool _bDownloaded = false;

        static object _cs = 1;
        /// <summary>
        /// _bDownloaded makes this run once; the inner call from the background task returns at
        /// once because the flag is already set.
        /// </summary>
        private void OnFinishDownload(bool ok)
        {

            if (_bDownloaded)
            {
                return;
            }
            _bDownloaded = true;
            // The background task waits one second before calling Install, unless _Closing has
            // been set.
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(1000);
                OnFinishDownload(ok);

                if (_Closing)
                {
                    return;
                }
                _Closing = false;
                if (ok)
                {
                    Install();

                }
            }
            );
        }
        /// <summary>
        /// The base implementation hands the downloaded file, as a Win32 file name, to the platform
        /// installer; subclasses override it for other payloads.
        /// </summary>
        protected virtual void Install()
        {
            PlatformDepended.API.Installer.InstallApk(UIC.Tools.MyFileFunctions.onlyWin32GetFileName(_FileName));
        }

        public override void BeforeDestroy()
        {
            try
            {
                // Clearing _Dlg first makes any progress or completion callback that arrives
                // during cancellation return without touching the UI.
                _Dlg = null;

                if (_WebClient != null)
                {
                    // After CancelAsync, teardown waits at most 500 ms for completion before the
                    // web client is destroyed.
                    _WebClient.CancelAsync();
                    //wait for...
                    WaitHandle.WaitAny(new ManualResetEvent[] { m_evTermitate, m_evDownloaded }, 500);

                    API.Owner.WebClient_Destroy(_WebClient);
                    _WebClient = null;
                }
            }
            catch { }
            base.BeforeDestroy();
        }
        /// <summary>
        /// Joins the lines with line breaks and trims the result; a null list gives an empty
        /// string.
        /// </summary>
        string MakeDetailsText(List<string> details)
        {
            StringBuilder sb = new StringBuilder();

            if (details != null)
            {
                foreach (string _x in details)
                {
                    sb.AppendLine(_x);
                }
            }

            return sb.ToString().Trim();
        }

    }

}
