/*
 * Downloads a file from a URL to a local path, showing a progress bar, and then installs it. The
 * constructor resolves the URL and target file, either from the init parameters or from explicit
 * arguments. It then prepares the directory, deletes any old copy and starts an asynchronous
 * download through the platform web client. The progress and completion callbacks check the static
 * _Dlg reference, which BeforeDestroy clears, to decide whether to act. On success or
 * cancellation, the completion handler schedules Install on a background task; on an error it
 * shows the message instead. Subclasses override Install to handle the downloaded file
 * differently.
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
using System.Threading;
using UIC.PlatformDepended;
using UIC.RightSide;
using System.IO;
using Tools;
using Channels;

namespace UIC.DialogPanels.UpdateDlgPanels
{
    class DownloadingInstallerDlgPanel : BaseDlgPanel
    {
        NoPCL.MyWebClient _WebClient;
        protected string _Url;
        protected NoPCL.PclFile _FileName;
        protected LabelModel _DetailsText;
        protected ProgressBarModel _ProgressBar;
        bool _Closing;
        int _PrevProgress;
        bool _bDownloaded;
        ManualResetEvent m_evTermitate = new ManualResetEvent(false);
        ManualResetEvent m_evDownloaded = new ManualResetEvent(false);
        public DownloadingInstallerDlgPanel(ContextParams p, DlgPanelInitParams pip, string url = "", string localFileName="")
           : base(p)
        {

            // An empty url argument means the URL comes from pip and the local name from the
            // platform installer. Otherwise both explicit arguments are used.
            if (string.IsNullOrEmpty(url))
            {
                _Url = pip.Url;
                _FileName = new NoPCLImp.PclFileImp(UIC.PlatformDepended.API.Installer.GetFileNameForDownload(_Url));
            }
            else
            {
                _Url = url;
                _FileName = new NoPCLImp.PclFileImp(localFileName);
            }
            // _Dlg is set before the download starts so that the callbacks accept its events.
            _Dlg = this;

            _ProgressBar = new ProgressBarModel(this, Creator.RootGroup);
            _DetailsText = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            try
            {

                // All setup and the start of the download share one try block. Any exception is
                // only logged, and the panel stays open with an idle progress bar.
                _WebClient = NoPCL.API.Owner.WebClient_Create();
                _WebClient.AddDownloadFileCompletedProc(_WebClient_DownloadFileCompleted);
                _WebClient.AddDownloadProgressChangedProc(_WebClient_DownloadProgressChanged);

                try
                {
                    // Errors while creating the directory are ignored, and the download is still
                    // started.
                    string dir = System.IO.Path.GetDirectoryName(_FileName.GetLongFileName());
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                }
                catch
                {
                }

                try
                {
                    // A previous copy at the target path is deleted, followed by a short pause
                    // before the download writes to the same path.
                    if (_FileName.IsExists())
                    {
                        _FileName.DeleteFile();
                        Thread.Sleep(400);
                    }
                }
                catch
                {
                }

                // The panel passes itself as the user state, which the completion handler receives
                // back.
                _WebClient.DownloadFileAsync(new Uri(_Url), _FileName, this, null);
            }
            catch (Exception ex)
            {
                TaskManager._m.m_Log.WriteLine(string.Format("Downloaded init ex: {0}", ex.ToString()));
            }
        }

        /// <summary>
        /// This field is static, so it holds only the most recently constructed panel, and the
        /// callbacks of every instance check it.
        /// </summary>
        static DownloadingInstallerDlgPanel _Dlg = null;
        static Object _cs =1;
        public override string GetCaption()
        {
            return g.GetString("Downloading") + " " + System.IO.Path.GetFileName(_Url);
        }
        public override string GetOKButtonCaptionOrNull()
        {
            return g.GetString("Button_WebSite");
        }
        void _WebClient_DownloadProgressChanged(int progressPercentage, Object userState, long TotalBytesToReceive, long ReceivedBytes)
        {
            // The lock serialises the progress and completion callbacks on this instance.
            lock (this)
            {
                if (_Dlg != null)
                {
                    if (TotalBytesToReceive <= 0)
                    {
                        // If the total size is unknown, a fixed estimate of 72,000,000 bytes is
                        // used. For example, 36,000,000 bytes received then shows 50.
                        TotalBytesToReceive = 72 * 1000 * 1000;
                    }
                    // The percentage is recomputed from the byte counts, and the value passed in
                    // by the client is overwritten. The bar is updated only when the integer
                    // percentage changes.
                    progressPercentage = (int)(ReceivedBytes * 100 / TotalBytesToReceive);
                    if (_PrevProgress != progressPercentage)
                    {
                        _PrevProgress = progressPercentage;
                        _ProgressBar.SetValue(progressPercentage);
                    }
                }
            }
        }
        void _WebClient_DownloadFileCompleted(Exception error, bool cancelled, Object userState)
        {
            DownloadingInstallerDlgPanel rec = (DownloadingInstallerDlgPanel)userState;

            string msg = "OK";
            if (cancelled)
            {
                msg = "Canceled";
            }
            if (error != null)
            {
                msg = error.ToString();
            }
            TaskManager._m.m_Log.WriteLine(string.Format("Downloaded APK: {0} - {1}", _Url, msg));
            lock (this)
            {
                if (_Dlg != null)
                {
                    bool bForParent = false;
                    // Only an error without cancellation shows its text and hides the bar. Success
                    // and cancellation both go on to the finish step.
                    if (error != null && !cancelled)
                    {
                        _DetailsText.SetText(msg);
                        _ProgressBar.SetVisible(false);
                    }
                    else
                    {
                        bForParent = true;
                    }
                    // This event is one of the handles BeforeDestroy waits on after cancelling.
                    m_evDownloaded.Set();
                    if (bForParent)
                    {
                        OnFinishDownload(bForParent);
                    }
                }
            }
        }
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // The OK button carries the website caption and opens the update page.
            SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            return EResult.Normal;
        }

        void OnFinishDownload(bool ok)
        {
            // This guard lets the finish step start only once per panel.
            if (_bDownloaded)
            {
                return;
            }
            _bDownloaded = true;
            // Installation runs on a background task after a one-second pause.
            System.Threading.Tasks.Task.Run(() =>
                {
                    Thread.Sleep(1000);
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
                });
        }

        virtual protected void Install()
        {
            UIC.PlatformDepended.API.Installer.InstallApk(_FileName.onlyWin32GetFileName());
        }

        public override void BeforeDestroy()
        {
            try
            {
                // _Dlg is cleared first, so callbacks arriving during cancellation do nothing.
                _Dlg = null;
                if (_WebClient != null)
                {
                    _WebClient.CancelAsync();
                    // The wait lasts at most 500 ms before the client is destroyed, and a timeout
                    // is simply ignored.
                    WaitHandle.WaitAny(new WaitHandle[] { m_evTermitate, m_evDownloaded }, 500);
                    NoPCL.API.Owner.WebClient_Destroy(_WebClient);
                    _WebClient = null;
                }
            }
            catch
            {
            }
            base.BeforeDestroy();
        }
        private string MakeDetailsText(List<string> details)
        {
            StringBuilder sb = new StringBuilder();
            if (details != null) foreach (string line in details) sb.AppendLine(line);
            return sb.ToString().Trim();
        }
    }
}
