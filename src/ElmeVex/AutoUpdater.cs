/*
 * Runs a background update pass that, depending on a flag set, refreshes IPTV playlist files,
 * checks a remote history text for versions newer than the running one, installs changed program
 * files named in a remote file list, and fetches EPG files. Start sets up a proxy and starts a
 * low-priority thread running UpdaterThread, which does these steps in that order. Each step
 * downloads through DownloadFile, which waits on either a completion event or the shared
 * termination event. Results go out through events sent via the ISyncController from
 * SetStartParameters, so that method must run before Start for any event to fire.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net;
using System.IO;
using System.ComponentModel;
using MediaPortal.GUI.Library;
using ProgDVB;
using ElmeVex.bc;
using ElmeVex.bc.ExchangeHub;
using ElmeVex.bc.TvSources;
using ElmeVex.bc.OnlineTV;
using MinoBex;
using ElmeVex.Diseq;
using ElmeVex.bc.TvSources.DataGridTemplates;
using ProgDVB.BaseTypes;
using ProgDvbNet.Win.Dialogs;
using MinoBex.Dialogs;
using BaseTypes;
namespace ElmeVex
{
    /// <summary>
    /// Used as a single shared instance. One update thread runs at a time, and Start, Stop and the
    /// event raisers coordinate through three wait handles.
    /// </summary>
    public class AutoUpdater
    {
        #region private fields

        /// <summary>
        /// Static, so a rewrite by SetStartParameters lasts for every later run. Once replaced, the
        /// literal name is gone, so a later historyName has no effect unless the new name itself
        /// contains it.
        /// </summary>
        private static string _remoteHistoryFilePath = "https://updates.example/history.txt";
        private static string _remoteFileListFilePath = "https://updates.example/update_files2/filelist.txt";
        private static string _updatesBaseUrl = "https://updates.example/update_files2/";

        /// <summary>
        /// Manual-reset termination flag. Stop sets it and Start resets it. IsTerminated polls it,
        /// and DownloadFile waits on it so a running download returns at once.
        /// </summary>
        private ManualResetEvent m_evTermitate = new ManualResetEvent(false);
        /// <summary>
        /// Set by the download completion callback and reset before each remote download, so a wait
        /// only sees the current transfer.
        /// </summary>
        private ManualResetEvent m_evDownloaded = new ManualResetEvent(false);

        private string m_Version = "";
        private string m_RootPath = "";
        /// <summary>
        /// Built in UpdaterThread as m_TempDirectory plus "tmp.tmp" with no separator. For root
        /// "C:\App\" that is "&lt;temp&gt;C__App_tmp.tmp", a file beside the directory rather than
        /// inside it.
        /// </summary>
        private string m_TempPath;
        private string m_TempDirectory;

        /// <summary>
        /// Starts signalled and is used as a lock. Each raiser and Stop take it with WaitOne and
        /// release it with Set, so termination cannot be signalled halfway through raising an
        /// event.
        /// </summary>
        private AutoResetEvent m_LockEventInvoked = new AutoResetEvent(true);
        /// <summary>
        /// Every raiser checks this for null, so no event fires until SetStartParameters supplies
        /// it.
        /// </summary>
        public BaseTypes.ISyncController m_SyncControl = null;
        private Thread m_hThread = null;

        private WebProxy m_Proxy = null;

        /// <summary>
        /// Minimum gap between timer-driven runs, twelve hours.
        /// </summary>
        private TimeSpan m_AutoUpdateStep = new TimeSpan(12, 0, 0); 
        /// <summary>
        /// Starts at MinValue, so the first OnTimer call passes the interval test.
        /// </summary>
        private DateTime m_LastUpdateTimeStart = DateTime.MinValue;

        #endregion

        #region public interface

        /// <summary>
        /// Shared instance. OnTimer reads its settings and starts it, whichever instance the timer
        /// calls.
        /// </summary>
        public static AutoUpdater _m = new AutoUpdater();

        /// <summary>
        /// Bit flags selecting the steps of a run. IptvLinksList and ShowHistoryTextEvent share the
        /// value 32, so testing one tests the other. All (31) covers the bits 1 to 16.
        /// </summary>
        [Flags]
        public enum ERequestData
        {
            None = 0,
            NewVersion = 1,
            NoNewVersionEvent = 2,
            Epg = 4,
            UpdateFiles = 8,
            IptvLinks = 16,
            ShowHistoryTextEvent = 32,
            IptvLinksList = 32,
            All = 31,
            NoNewVersion = 64,
            ForceUpdateIptvLinks = 128
        }
        /// <summary>
        /// Copied from Start before the thread begins, and read by the thread throughout the run.
        /// </summary>
        public ERequestData m_RequestData = ERequestData.None;
        /// <summary>
        /// When true, the run skips the enabled-settings checks and the last-modified comparisons.
        /// </summary>
        public bool m_bForceMode = false;
        public ElmeVex.bc.AutoUpdateSettings Settings = new ElmeVex.bc.AutoUpdateSettings();
        public List<TvSourceNode> m_IptvLinksList = new List<TvSourceNode>();

        public class UpdaterResult
        {
            public bool bCanceled;            
            public string LastVersion;
            public List<string> LastVersionText;
            public bool bShowNoNewVersionMessage;
            public List<TvSourceNode> IptvLinksList;
        }

        public delegate void ProgressStepEventHandler(object sender, ERequestData step, string url);
        public delegate void EpgEventHandler(object sender, string url, string realURL, string alias);
        public delegate void TextEventHandler(object sender, string url);
        public delegate void VersionEventHandler(object sender, string version, List<string> text);
        public delegate void OnFinishEventHandler(object sender, UpdaterResult result);

        public event OnFinishEventHandler OnFinish;
        public event EventHandler OnFilesUpdated2;
        public event ProgressStepEventHandler OnProgressStep;
        public event EpgEventHandler OnEpgFileDownloaded;
        public event TextEventHandler OnError;

        /// <summary>
        /// A zero timeout makes this a non-blocking poll of the termination flag.
        /// </summary>
        bool IsTerminated()
        {
            return m_evTermitate.WaitOne(TimeSpan.FromMilliseconds(0), false);
        }

        /// <summary>
        /// Unlike the other raisers, this calls the handler directly on the updater thread. The
        /// lock is held while the handler runs, so Stop blocks until it returns. The handler must
        /// also use the temp file before UpdaterThread deletes it.
        /// </summary>
        void InvokeOnEpgFileDownloaded(string url, string realURL, string alias)
        {
            m_LockEventInvoked.WaitOne();
            if (!IsTerminated() && OnEpgFileDownloaded != null && m_SyncControl != null)
                OnEpgFileDownloaded(this, url, realURL, alias);
            m_LockEventInvoked.Set();
        }

        /// <summary>
        /// Posts the result through the sync controller. It does nothing once termination is set,
        /// so a stopped run reports no finish.
        /// </summary>
        void InvokeOnFinish(UpdaterResult r)
        {    
            m_LockEventInvoked.WaitOne();
            if (!IsTerminated() && OnFinish != null && m_SyncControl != null)
                m_SyncControl.SyncController_BeginInvoke(OnFinish, this, r);
            m_LockEventInvoked.Set();
        }

        void InvokeOnFilesUpdated()
        {
            m_LockEventInvoked.WaitOne();
            if (!IsTerminated() && OnFilesUpdated2 != null && m_SyncControl != null)                
                m_SyncControl.SyncController_BeginInvoke(OnFilesUpdated2, this, EventArgs.Empty);
            m_LockEventInvoked.Set();
        }

        /// <summary>
        /// Skipped after termination, so errors from downloads cut short by Stop are not reported.
        /// </summary>
        void InvokeOnError(string error)
        {
            m_LockEventInvoked.WaitOne();
            if (!IsTerminated() && OnError != null && m_SyncControl != null)
                m_SyncControl.SyncController_BeginInvoke(OnError, this, error);
            m_LockEventInvoked.Set();
        }

        /// <summary>
        /// Unlike the other raisers, this does not check termination, so progress steps, including
        /// the final All step, still go out after Stop.
        /// </summary>
        void InvokeOnProgressStep(ERequestData rd, string url)
        {
            m_LockEventInvoked.WaitOne();
            if (OnProgressStep != null && m_SyncControl != null)
                m_SyncControl.SyncController_BeginInvoke(OnProgressStep, this, rd, url);
            m_LockEventInvoked.Set();
        }

        /// <summary>
        /// Must run before Start. It supplies the root for installed files, the version compared
        /// against the history, and the controller that carries every event.
        /// </summary>
        public void SetStartParameters(ISyncController c, string RootPath, string Version, string historyName)
        {
            m_Version = Version;
            m_RootPath = RootPath;
            m_SyncControl = c;

            if (!String.IsNullOrEmpty(historyName))
            {
                _remoteHistoryFilePath = _remoteHistoryFilePath.Replace("history.txt", historyName);
            }
        }

        public bool IsAlive()
        {
            return m_hThread != null && m_hThread.IsAlive;
        }

        /// <summary>
        /// Only starts runs after at least one update has been recorded and twelve hours have
        /// passed since the last timer start. Start still applies its own eight-hour gate, because
        /// force is false here.
        /// </summary>
        public void OnTimer()
        { 
            DateTime dtNow = DateTime.UtcNow;
            if (_m.Settings.m_LastUpdateTime != DateTime.MinValue &&
                dtNow - m_LastUpdateTimeStart > m_AutoUpdateStep)
            {
                m_LastUpdateTimeStart = DateTime.UtcNow;
                _m.Start(false, ERequestData.NewVersion | ERequestData.Epg | ERequestData.UpdateFiles | ERequestData.IptvLinks);
            }
        }

        /// <summary>
        /// Returns false if a run is already alive. It also returns false, unless forced or the
        /// debug switch is set, when the last recorded update is under eight hours old. Example:
        /// last update at 10:00 and now 15:00 gives 5 hours, so the call is rejected.
        /// </summary>
        public bool Start(bool force, ERequestData requestData)
        {
            if (!AutoUpdateSettings.bDebugAutoUpdateDisable && !force &&
                DateTime.Now - Settings.m_LastUpdateTime < new TimeSpan(8, 0, 0))
                return false;

            bool bIsAlive = IsAlive();

            if (bIsAlive)
            {
                return false;
            }
            // Clears a termination left over from an earlier Stop, so the new run does not abort
            // at once.
            m_evTermitate.Reset();
            
            m_hThread = new Thread(UpdaterThread);
            m_hThread.Priority = ThreadPriority.Lowest;
            m_hThread.Name = "Updater";

            Proxy prx = Proxy.Get();

            // A default proxy object is used when no proxy is enabled, or when building the
            // configured one throws.
            m_Proxy = m_Proxy = new WebProxy();
            if (prx != null && prx.m_bEnabled)
            {
                try
                {
                    m_Proxy = new WebProxy(prx.m_Host, prx.m_Port);
                    if (prx.m_bAuthenticationEnabled)
                        m_Proxy.Credentials = new NetworkCredential(
                            prx.m_Login,                             
                            prx.m_Password );   
                }
                catch
                {
                    m_Proxy = m_Proxy = new WebProxy();      
                }
            }
            // Assigned before Thread.Start so the new thread sees the values for this run.
            m_RequestData = requestData;
            m_bForceMode = force;
            m_hThread.Start();
            return true;
        }

        /// <summary>
        /// Takes the event lock so no raise is in progress, sets termination, and aborts the
        /// request used by GetLastModifiedDate. It then waits up to ten seconds for the thread. Any
        /// exception is swallowed.
        /// </summary>
        public void Stop()
        {
            if (m_hThread == null) return;
            if (!m_hThread.IsAlive) return;            
            try
            {
                m_LockEventInvoked.WaitOne();
                m_evTermitate.Set();
                if (m_pHttpWebRequest != null)
                {
                    m_pHttpWebRequest.Abort();                    
                }
                m_LockEventInvoked.Set();

                if (m_hThread.IsAlive)
                {
                    m_hThread.Join(TimeSpan.FromSeconds(10));
                }           
            }
            catch
            {
            }
        }

        #endregion
        #region parse history.txt file

        /// <summary>
        /// Expects version blocks newest first. Each block has a header "version text" followed by
        /// lines up to a blank line. It compares headers against the newer of the running version
        /// and the last version checked, collects blocks while they are newer, and stops at the
        /// first one that is not. Example: running 1.2 with headers 1.4, 1.3, 1.2 collects two
        /// blocks and reports LastVersion "1.4".
        /// </summary>
        void ParseHistoryText(string[] text, UpdaterResult result)
        {
            if ( text == null || text.Length == 0 )
            {
                return;
            }

            // The NoNewVersion request bit is passed to the result so the caller decides whether
            // to show a "nothing new" message.
            result.bShowNoNewVersionMessage = (m_RequestData & ERequestData.NoNewVersion) != 0 ;
            string s;
            string prevVer = "";
            string currentVer = "";


            List<string> resultText = new List<string>();


            try
            {
                VersionInfo vi = new VersionInfo(m_Version);                
                VersionInfo vi2 = new VersionInfo(Settings.m_LastVersionForCheckUpdates);
                
                if (vi2 > vi)
                    vi = vi2;

                for (int i = 0; i < text.Length; i++)
                {
                    s = text[i];

                    // A header with no space gives -1 here, so Substring throws and the catch
                    // below ends parsing.
                    int pos = s.IndexOf(' ');
                    currentVer = s.Substring(0, pos);

                    if (prevVer.Length == 0) prevVer = currentVer;

                    VersionInfo viCurrentVer = new VersionInfo(currentVer); 

                    if (!(viCurrentVer > vi)) break;
                    //добавл в resultText;
                    resultText.Add(s);
                    // Steps past the header, then the inner loop copies lines up to the blank one.
                    // The outer i++ then skips that blank line.
                    i++;
                    for (; i < text.Length && text[i].Trim() != ""; i++)
                        resultText.Add(text[i]);
                    resultText.Add("");
                }

                // LastVersion and LastVersionText stay null when nothing is newer.
                if (resultText.Count > 0)
                {
                    result.LastVersionText = resultText;
                    result.LastVersion = prevVer;
                }
            }
            catch
            {
                // Raised directly on this thread with a null message, not through the sync
                // controller.
                if (OnError != null) OnError(this, null);
            }


        }

        #endregion

        /// <summary>
        /// For a local path, returns the file's write time. Otherwise it uses the Last-Modified of
        /// an HTTP response, keeping the request in a field so Stop can abort it. Any failure
        /// returns MinValue, which fails the EPG "newer" test unless the run is forced or it is the
        /// first run.
        /// </summary>
        public DateTime GetLastModifiedDate(string url)
        {
            if (ElmeVex.bc.ExchangeHub.FileFunctions.IsLocalFile(url))
                return File.GetLastWriteTime(url);
            try
            {
                m_pHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)m_pHttpWebRequest.GetResponse();
                DateTime dt = response.LastModified;
                response.Close();
                return dt;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }      

        /// <summary>
        /// Each line must split on ':' into exactly three parts: a hex Int64 from
        /// DateTime.ToBinary, a remote name under the updates base URL, and a path relative to the
        /// root. A local part containing a drive colon yields more parts and is skipped. A file is
        /// fetched only when its stamp is newer than both the last update and the local file's
        /// write time.
        /// </summary>
        void TryUpdateFiles(String[] text)
        {            
            bool bSaveProgramSetting = false;
             for (int i = 0; !IsTerminated() && i < text.Length; i++)
             {
                 try
                 {   
                     string s = text[i];                     
                     string[] ss = s.Split(':');
                     if (ss.Length != 3) continue;
                     long xx = Int64.Parse(ss[0], System.Globalization.NumberStyles.HexNumber);
                     DateTime dt = DateTime.FromBinary(xx);                     
                     string remoteFileName = ss[1];
                     string localFileName = m_RootPath + ss[2];
                     // Skips entries whose combined path resolves outside the root, such as ones
                     // using "..".
                     if (!IsInsideRoot(localFileName)) continue;
                     if (Settings.m_LastUpdateTime == DateTime.MinValue || dt > Settings.m_LastUpdateTime.ToUniversalTime())
                     {                        
                         if (!File.Exists(localFileName) || dt > File.GetLastWriteTime(localFileName).ToUniversalTime() )
                         {//downloadfile
                             DateTime fileDT = File.GetLastWriteTime(localFileName);
                             fileDT = fileDT.ToUniversalTime();
                             {
                                 string fn = m_TempPath + ".zip";
                                 if (DownloadFileMsg(_updatesBaseUrl + remoteFileName, fn, "ftp_zip_name"))
                                 {
                                    // Results are OR-ed, so one files-updated event is raised
                                    // after the loop if any updateFile call returned true.
                                    bSaveProgramSetting |= FileFunctions.updateFile(fn, localFileName, dt.ToLocalTime(), m_TempDirectory);
                                    File.Delete(fn);
                                 }
                             }
                         }
                     }
                 }
                 catch
                 {
                 }
            }             
             if (bSaveProgramSetting)
                 InvokeOnFilesUpdated();
        }

        /// <summary>
        /// A separator is appended so root "C:\App" does not match "C:\AppX\file". The comparison
        /// ignores case.
        /// </summary>
        private bool IsInsideRoot(string path)
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(m_RootPath) ? "." : m_RootPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// With the bit 32 set, it copies the caller-supplied list. Otherwise it takes the scan
        /// points whose device type is ipTv.
        /// </summary>
        List<TvSourceNode> GetIptvSourcesNode2(ERequestData RequestData)
        {
            List<TvSourceNode> list1 = new List<TvSourceNode>();
            if ((RequestData & ERequestData.IptvLinksList) != 0)
                list1.AddRange(m_IptvLinksList.ToArray());
            else
            {
                List<TvSourceNode> ll = new List<TvSourceNode>();
                CManager._m.GetScanPoints(ll, false);
                foreach (TvSourceNode node in ll)
                    if (node.DiseqTreeItem.m_DeviceID.m_Type == ETunerTypes.ipTv)
                        list1.Add(node);
            }
            return list1;
        }

        /// <summary>
        /// Totals the progress steps a run with these flags would report. IPTV nodes count only
        /// when their remote URL passes IsUrl, the version and file steps count only when enabled
        /// in settings, and every EPG link counts.
        /// </summary>
        public int CalcStepsCounter(ERequestData RequestData)
        {
            int steps = 0;
            if ((RequestData & (ERequestData.IptvLinks | ERequestData.IptvLinksList)) != 0)
            {
                List<TvSourceNode> untitledList = GetIptvSourcesNode2(RequestData);
                foreach (TvSourceNode node in untitledList)
                {
                    string remoteUrl = M3uManager._m.GetRemoteUrl(node.TranponderListID);
                    if ( remoteUrl != null && COnlineTvChannel.IsUrl(remoteUrl))                             
                        steps++;
                }
            }
            if ((RequestData & ERequestData.NewVersion) != 0 && Settings.m_bNewVersionNotificationEnabled)
                steps += 1;
            if ((RequestData & ERequestData.UpdateFiles) != 0 && Settings.m_bUpdateFilesEnabled)
                steps += 1;
            if ((RequestData & ERequestData.Epg) != 0)
                steps += Settings.m_EpgLinks.Count;

            return steps;
        }

        void UpdaterThread()
        {
            UpdaterResult result = new UpdaterResult();

            // Replacing backslashes and colons gives each root its own temp directory name, which
            // is deleted and recreated so each run starts empty.
            m_TempDirectory = Path.GetTempPath();
            String safe_name = m_RootPath.Replace('\\', '_').Replace(':', '_');
            m_TempDirectory += safe_name;
            try
            {
                if ( Directory.Exists(m_TempDirectory) )
                    Directory.Delete(m_TempDirectory, true);
            }
            catch
            {
            }

            try
            {
                Directory.CreateDirectory(m_TempDirectory);
            }
            catch
            {
            }

            m_TempPath = m_TempDirectory + "tmp.tmp";
            try
            {
                if (File.Exists(m_TempPath))
                    File.Delete(m_TempPath);
            }
            catch
            {
            }

          //IPTVLINKS                      
            if ( (m_RequestData & (ERequestData.IptvLinks | ERequestData.IptvLinksList) ) != 0)
            {
                List<TvSourceNode> untitledList = GetIptvSourcesNode2(m_RequestData);
                foreach (TvSourceNode node in untitledList)
                {
                    string url = M3uManager._m.GetRemoteUrl(node.TranponderListID);
                    if ( !String.IsNullOrEmpty(url))
                    {
                        // One progress step per node with a non-empty remote URL.
                        InvokeOnProgressStep(ERequestData.IptvLinks, url);

                        if (DownloadFileMsg(url, m_TempPath, url ))
                        {
                            try
                            {
                                string localFile = M3uManager._m.GetLocalFileNameIncludeLocalFiles(url);
                                if (File.Exists(m_TempPath))
                                {
                                    string content = File.ReadAllText(m_TempPath);
                                    //IPTVLINKS
                                    if ((m_RequestData & ERequestData.ForceUpdateIptvLinks) != 0 || 
                                        url.Length > 0 && (
                                        !File.Exists(localFile) || File.ReadAllText(localFile) != content))
                                    {
                                        File.Copy(m_TempPath, localFile, true);
                                        if (result.IptvLinksList == null)
                                            result.IptvLinksList = new List<TvSourceNode>();
                                        result.IptvLinksList.Add(node);
                                    }
                                }
                                File.Delete(m_TempPath);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            //History
            string[] history = null;
            if ((m_RequestData & ERequestData.NewVersion) != 0)
            {
                // Runs when forced, when notifications are enabled, or when the request is exactly
                // NewVersion.
                if ( m_bForceMode || Settings.m_bNewVersionNotificationEnabled ||
                    m_RequestData == ERequestData.NewVersion )
                {
                    if (!IsTerminated())
                    {
                        InvokeOnProgressStep(ERequestData.NewVersion, "www.updates.example");
                        if (DownloadFileMsg(_remoteHistoryFilePath, m_TempPath, "history.txt"))
                        {
                            try
                            {
                                history = File.ReadAllLines(m_TempPath);
                                File.Delete(m_TempPath);
                                if (m_TempPath != null)
                                    ParseHistoryText(history, result);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
       
          //Update Files
            string[] filelist = null;
            if ((m_RequestData & ERequestData.UpdateFiles) != 0)
            {
                if (m_bForceMode || Settings.m_bUpdateFilesEnabled)
                {
                    if (!IsTerminated())
                    {
                        InvokeOnProgressStep(ERequestData.UpdateFiles, "www.updates.example");
                        if (DownloadFileMsg(_remoteFileListFilePath, m_TempPath, "files.txt"))
                        {
                            try
                            {
                                filelist = File.ReadAllLines(m_TempPath);
                                File.Delete(m_TempPath);
                                if (m_TempPath != null)
                                    TryUpdateFiles(filelist);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

          //EPG

            if ( (m_RequestData & ERequestData.Epg) != 0 )
            {
                // Polls termination before each link, so Stop ends the loop between downloads.
                for (int i = 0; !IsTerminated() && i < Settings.m_EpgLinks.Count; i++)
                {
                    String urlPath = Settings.m_EpgLinks[i].Url.Trim(), alias = Settings.m_EpgLinks[i].Alias;
                    InvokeOnProgressStep(ERequestData.Epg, urlPath);
                    DateTime dt = GetLastModifiedDate(urlPath);
                    // A failed date lookup returns MinValue, so the file downloads only when
                    // forced or on the first run.
                    if ( m_bForceMode || Settings.m_LastUpdateTime == DateTime.MinValue || dt > Settings.m_LastUpdateTime)
                    {
                        if (DownloadFileMsg(urlPath, m_TempPath, urlPath))
                        {
                            InvokeOnEpgFileDownloaded(m_TempPath, urlPath, alias);
                        }
                    }
                    // Deletes the temp file after each link whether or not it was downloaded, so
                    // the next DownloadFile starts clean.
                    try{File.Delete(m_TempPath);
                    } catch {
                    }
                }
            }

            // Recorded even after cancellation or failed steps, so the next non-forced Start is
            // held back eight hours from now.
            Settings.m_LastUpdateTime = DateTime.Now;
            Settings.SaveSettings();

            //Clear temp files
            try
            {
                if (Directory.Exists(m_TempDirectory))
                    Directory.Delete(m_TempDirectory, true);
            }
            catch
            {
            }
            // The temp file and zip sit beside the directory, not inside it, so they are removed
            // separately.
            try
            {
                if (File.Exists(m_TempPath)) File.Delete(m_TempPath);
                if (File.Exists(m_TempPath + ".zip"))
                    File.Delete(m_TempPath + ".zip");
            }catch{}


            // Reports cancellation, but InvokeOnFinish sends nothing once termination is set.
            result.bCanceled = IsTerminated();            
            InvokeOnProgressStep(ERequestData.All, "");
            InvokeOnFinish(result);
        }

        #region Downloader

        /// <summary>
        /// The error text is kept only for a failure that was not cancelled. Setting the event
        /// wakes the WaitAny in DownloadFile.
        /// </summary>
        private void MyAsyncCompletedEvent(object sender, AsyncCompletedEventArgs e)
        {
            m_LastDownloadError = null;
            if (!e.Cancelled && e.Error != null)
                m_LastDownloadError = e.Error.Message;
            m_evDownloaded.Set();
        }

        string m_LastDownloadError = null;
        
        /// <summary>
        /// Turns the error string from DownloadFile into a localized error event using msg as the
        /// file label. A "cancel" result fails quietly.
        /// </summary>
        bool DownloadFileMsg(string url, string dest_file, string msg)
        {
            string error = DownloadFile(url, dest_file);

            if (!String.IsNullOrEmpty(error))
            {
                if (error != "cancel")
                {
                    String str_msg = String.Format(Loc.GetString("Error_downloading_file"), msg);
                    InvokeOnError(str_msg + "\r\n" + error); 
                }
                return false;
            }
            return true;
        }

        HttpWebRequest m_pHttpWebRequest = null;

        /// <summary>
        /// Returns null on success or an error text. Local sources are copied without overwrite, so
        /// the destination must not exist. Remote downloads run asynchronously while this waits up
        /// to 300 seconds. Index 1 means completion and returns the recorded error. Termination
        /// (index 0) or a timeout returns "cancel".
        /// </summary>
        string DownloadFile(string url, string dest_file)
        {
            if (FileFunctions.IsLocalFile(url))
            {
                try
                {                
                    File.Copy(url, dest_file);
                }
                catch (Exception exc)
                {
                    return exc.Message;
                }
                return null;
            }

            m_evDownloaded.Reset();
            url.Replace('\\', '/');
            try
            {
                // Removes any leftover destination before the transfer, and ignores the failure
                // when there is none.
                File.Delete(dest_file);
            }
            catch
            {                
            }

            try
            {
                m_LastDownloadError = null;
                string result = null;
                bool bCancel = false;
                using (WebClient webclient = new WebClient())
                {
                    if (m_Proxy != null)
                        webclient.Proxy = m_Proxy;
                    webclient.DownloadFileCompleted += MyAsyncCompletedEvent;

                    webclient.DownloadFileAsync(new Uri(url), dest_file, null);
                    WaitHandle[] wh = new WaitHandle[2];
                    wh[0] = m_evTermitate;
                    wh[1] = m_evDownloaded;
                    bCancel = (WaitHandle.WaitAny(wh, TimeSpan.FromSeconds(300), true) == 1); 
                }
                if (bCancel)
                    result = m_LastDownloadError;
                else
                    result = "cancel";

                return result;
            }
            catch(Exception exc)
            { 
                return exc.Message; 
            }
        }
        #endregion
    }
}
