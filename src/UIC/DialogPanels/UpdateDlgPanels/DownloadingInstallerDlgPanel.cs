/*
 * Downloads an installer from a URL into a local file while a progress bar fills, then runs the
 * installation after a short delay. The constructor picks the URL and target file, wires the web
 * client's progress and completion callbacks, removes any old file and starts the asynchronous
 * download. The callbacks run under a lock on the panel and act only while the static _Dlg is set.
 * BeforeDestroy clears _Dlg, cancels the download and waits briefly before freeing the client.
 * Install is virtual so that subclasses can replace the step that follows a successful download.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Threading.Tasks;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using CPC.Engines.Storage;
using UIC.Helpers;
using static CPC.PlatformDepended;
using ExchangeHub;
using NoPCLImp;
using NoPCL;
using UIC.PlatformDepended;

namespace UIC.DialogPanels.UpdateDlgPanels
{
    class DownloadingInstallerDlgPanel : BaseDlgPanel
    {
        protected string _Url;
        protected PclFile _FileName;

        protected LabelModel _DetailsText;
        protected ProgressBarModel _ProgressBar;


        MyWebClient  _WebClient = null;

        private ManualResetEvent m_evTermitate = new ManualResetEvent(false);
        private ManualResetEvent m_evDownloaded = new ManualResetEvent(false);


        /// <summary>
        /// Static and shared by every instance. Each constructor sets it and BeforeDestroy clears
        /// it, so the callbacks stop touching the UI once the panel closes.
        /// </summary>
        private static DownloadingInstallerDlgPanel _Dlg = null;

        private bool _Closing = false;

        private static object _cs = 1;


        /// <summary>
        /// Last percentage sent to the bar, so the bar is updated only when the whole-number value
        /// changes.
        /// </summary>
        private int _PrevProgress = 0;

        private bool _bDownloaded = false;
        public DownloadingInstallerDlgPanel(ContextParams p, DlgPanelInitParams pip, string url = "", string localFileName = "")
            : base(p)
        {
            // With no explicit URL, the URL comes from the init params and the local name comes
            // from the platform installer; subclasses pass both values.
            if(string.IsNullOrEmpty(url))
            {
                _Url = pip.Url;
                _FileName = new PclFileImp(UIC.PlatformDepended.API.Installer.GetFileNameForDownload(_Url));
            }
            else
            {
                _Url = url;
                _FileName = new PclFileImp(localFileName);
            }

            _Dlg = this;

            _ProgressBar = new ProgressBarModel(this, Creator.RootGroup);
            _DetailsText = new LabelModel(this, Creator.RootGroup, "", true, true, false);

            try
            {
                _WebClient = NoPCL.API.Owner.WebClient_Create();

                _WebClient.AddDownloadFileCompletedProc(_WebClient_DownloadFileCompleted);
                _WebClient.AddDownloadProgressChangedProc(_WebClient_DownloadProgressChanged);
                try
                {
                    // A failure to create the target directory is ignored at this point.
                    string sPath = System.IO.Path.GetDirectoryName(_FileName.GetLongFileName());
                    if (!System.IO.Directory.Exists(sPath))
                        System.IO.Directory.CreateDirectory(sPath);
                }
                catch { }

                // перед началом скачки, удалим возможный предыдущий файл
                try
                {
                    if (_FileName.IsExists())
                    {
                        _FileName.DeleteFile();
                        System.Threading.Thread.Sleep(400);
                    }
                }
                catch { }
                // The panel itself is passed as user state. Any exception up to here is only
                // logged, which leaves the panel open with an empty progress bar.
                _WebClient.DownloadFileAsync(new Uri(_Url), _FileName, this, null);
            }
            catch (Exception e)
            {
                TaskManager._m.m_Log.WriteLine(string.Format("Downloaded init ex: {0}", e.ToString()));
            }
        }

        public override string GetCaption()
        {
            return g.GetString("Downloading") + " " + System.IO.Path.GetFileName(_Url);
        }


        public override string GetOKButtonCaptionOrNull()
        {
            return g.GetString("Button_WebSite");
        }

        void _WebClient_DownloadProgressChanged(int progressPercentage, object userState, long TotalBytesToReceive, long ReceivedBytes)
        {
            lock(this)
            {
                if(_Dlg != null)
                {
                    // Example with an unknown total: 36,000,000 bytes received gives
                    // 36,000,000*100/72,000,000 = 50%.
                    if (TotalBytesToReceive <= 0)
                        TotalBytesToReceive = 72000000; // почему-то на GTV не известно totalsize

                    // The product is computed as a long, so large byte counts do not overflow
                    // before the division.
                    progressPercentage = (int)(ReceivedBytes*100/TotalBytesToReceive);
                    if(_PrevProgress!=progressPercentage)
                    {
                        _PrevProgress=progressPercentage;
                        _ProgressBar.SetValue(progressPercentage);
                    }
                }
            }
        }

        void _WebClient_DownloadFileCompleted(Exception error, bool cancelled, object userState)
        {
            DownloadingInstallerDlgPanel state = (DownloadingInstallerDlgPanel)userState;
            string sErr = "OK";
            if (cancelled)
                sErr = "Canceled";
            if(error!=null)
            {
                sErr = error.ToString();
            }
            TaskManager._m.m_Log.WriteLine(string.Format("Downloaded APK: {0} - {1}", _Url, sErr));


            lock (this)
            {
                if (_Dlg != null)
                {
                    bool doClose = false;
                    // Only a real failure keeps the panel open, showing the error text with the
                    // bar hidden; success and cancel both go on to OnFinishDownload. A cancel made
                    // by BeforeDestroy happens after _Dlg is cleared, so it stops at the check
                    // above unless another panel has set _Dlg since.
                    if (error != null && !cancelled)
                    {
                        _DetailsText.SetText(sErr);
                        _ProgressBar.SetVisible(false);
                    }
                    else
                    {
                        doClose = true;
                    }

                    // Releases the wait in BeforeDestroy once the download has ended.
                    m_evDownloaded.Set();

                    if (doClose)
                    {
                        OnFinishDownload(doClose);
                    }
                }
            }
        }

        /// <summary>
        /// The OK button, captioned as the web site, opens the update page instead of confirming.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            return EResult.Normal;
        }

        // окно должно подольше поморгать
        void OnFinishDownload(bool ok)
        {

            // The first call schedules the work; the call made inside the task returns here at
            // once.
            if (_bDownloaded)
                return;
            _bDownloaded = true;

            System.Threading.Tasks.Task.Run(() =>
            {

                // Waits one second on a background thread before the install step.
                Thread.Sleep(1000);
                OnFinishDownload(ok);

                if (_Closing)
                    return;

                _Closing = false;
                if (ok)
                {
                    Install();
                }
            });
        }

        protected virtual void Install()
        {
            UIC.PlatformDepended.API.Installer.InstallApk(_FileName.onlyWin32GetFileName());
        }
        
        
        public override void BeforeDestroy()
        {
            try
            {
                _Dlg = null;
                if (_WebClient != null)
                {
                    _WebClient.CancelAsync();
                    // Waits at most 500 ms for either event before the client is destroyed.
                    WaitHandle[] hh = new WaitHandle[2] { m_evTermitate, m_evDownloaded };
                    WaitHandle.WaitAny(hh, 500);

                    NoPCL.API.Owner.WebClient_Destroy(_WebClient);
                    _WebClient = null;
                }
            }
            catch { }
            base.BeforeDestroy();
        }

        /// <summary>
        /// Joins the lines with line breaks and trims the ends. Null gives an empty string.
        /// </summary>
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
    }  
}
