/*
 * Downloads a text file over HTTP as UTF-8 and turns it into a VersionParams that is passed on to
 * listeners. Execute stores the downloaded lines in a field, and OnFinish parses that field only
 * after Execute returned OK. The parsed data always goes to the NewVersionNotificator first. It
 * then goes to the handler given at construction, or to TaskReportManager when no handler was
 * given.
 */
using System;
using System.Collections.Generic;

namespace ExchangeHub.AppUpdate
{
    /// <summary>
    /// Downloads the version history text of the update source and hands its lines to ParseHistoryText.
    /// </summary>
    public class HistoryBaseDownloaderTask : Task
    {
        public delegate void NewVersionEventHandler(VersionParams vp);

        protected NewVersionEventHandler _Ev;
        string[] _Lines;

        public HistoryBaseDownloaderTask(EForceMode mode, string url, NewVersionEventHandler ev)
            : base(mode)
        {
            m_Url = url;
            _Ev = ev;
            // Without the ForceRezult flag in mode the task is marked as a service task; with it,
            // the task is not.
            m_bIsServiceTask = (mode & EForceMode.ForceRezult) == 0;
        }

        public override bool IsDownloading() { return true; }

        protected internal override EResult Execute()
        {
            // VersionCheckerCreator passes "" when no history url is configured, which ends here
            // as Error without network access, so nothing is parsed.
            if (string.IsNullOrEmpty(m_Url))
                return EResult.Error;
            try
            {
                using (var wc = new System.Net.WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;
                    _Lines = wc.DownloadString(m_Url).Replace("\r", "").Split('\n');
                }
            }
            catch (Exception e)
            {
                if (TaskManager._m.m_Log != null)
                    TaskManager._m.m_Log.WriteLine("History download error " + e.Message);
                // Every download failure, a server error included, is reported as NoInternet; it
                // is logged only when a log exists.
                return EResult.NoInternet;
            }
            return EResult.OK;
        }

        public override void OnFinish(EResult result, List<Task> newTasks)
        {
            if (result == EResult.OK)
                ParseHistoryText(_Lines);
        }

        /// <summary>
        /// Plain history: the first non-empty line is the version, a line with "://" the installer,
        /// the rest are comments.
        /// </summary>
        protected virtual void ParseHistoryText(string[] text)
        {
            var vp = new VersionParams();
            vp.Comments = new List<string>();
            if (text != null)
                foreach (var l in text)
                {
                    var s = l.Trim();
                    if (s == "")
                        continue;
                    // The empty-string defaults of VersionParams mark the version and installer as
                    // not yet found; "://" must follow at least one character, and only the first
                    // such line becomes the installer.
                    if (vp.LastVersionOnSite == "")
                        vp.LastVersionOnSite = s;
                    else if (vp.InstallerUrl == "" && s.IndexOf("://") > 0)
                        vp.InstallerUrl = s;
                    else
                        vp.Comments.Add(s);
                }
            TaskManager._m.NewVersionNotificator.AfterReceiveNewVersionData(vp);
            if (_Ev != null)
                _Ev(vp);
            else
                TaskReportManager._m.OnReceiveNewVersionData(vp);
        }
    }
}
