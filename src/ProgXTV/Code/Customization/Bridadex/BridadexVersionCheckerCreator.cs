/*
 * Checks for a new version against several sources. Create2 queues one download task per source,
 * three domains plus one raw text address. Each task parses a JSON config into VersionParams and
 * reports to OnNewVersion, including empty reports on failure. The creator counts outstanding
 * reports in g_Count, keeps the highest version seen, and decides on notification once the count
 * reaches zero. Tasks reach the creator by casting VersionCheckerCreator._m, so that singleton
 * must be of this type.
 */
using CPC;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using System;
using System.Collections.Generic;
using Tools;

namespace ProgXTV.Code.Customization.Bridadex
{
    class BridadexVersionCheckerCreator : ExchangeHub.AppUpdate.VersionCheckerCreator
    {
        /// <summary>
        /// This path is appended to each domain; the raw text address is used as it is.
        /// </summary>
        string g_OffserUrl = "/config/update.json";
        string g_Url_pastebin = "https://pastebin.com/raw/2vuGuk8B";

        string[] g_Domains =
            {
            "https://stat1.update.example",
            "https://stat2.update.example",
            "https://stat3.update.example"
            };
        VersionParams g_LastVersion;
        HistoryBaseDownloaderTask.NewVersionEventHandler _Ev;
        Task.EForceMode m_ForceMode;

        /// <summary>
        /// The number of reports still expected. While it is above zero, Create2 starts no new
        /// round.
        /// </summary>
        int g_Count = 0;

        /// <summary>
        /// With three domains plus the raw address, four tasks are queued, g_Count becomes 4, and
        /// the task indices are 0 to 3. g_LastVersion is reset so each round starts with no best
        /// version.
        /// </summary>
        public override void Create2(List<Task> list, Task.EForceMode mode, HistoryBaseDownloaderTask.NewVersionEventHandler ev)
        {
            if (g_Count > 0)
                return;

            List<string> urls = new List<string>();

            foreach (string site in g_Domains)
                urls.Add(site + g_OffserUrl);
            urls.Add(g_Url_pastebin);
            _Ev = ev;

            g_Count = urls.Count;
            m_ForceMode = mode;
            g_LastVersion = new VersionParams();

            int n = 0;
            foreach (string url in urls)
            {
                list.Add(new BridadexHistoryDownloaderTask(mode, OnNewVersion, url, n++));
            }
        }

        /// <summary>
        /// Each call decrements g_Count under the lock. When the last report arrives, nothing was
        /// found anywhere, the mode has ForceRezult and no handler is set, a "no new version"
        /// report is added. After the last report, the best version is dropped unless it is newer
        /// than the last ignored or postponed one. Without a handler, the report manager gets the
        /// result only when it is empty. With a handler, the handler runs on the UI thread when a
        /// version is found, and the report manager receives an empty VersionParams.
        /// </summary>
        public void OnNewVersion(VersionParams vp)
        {
            lock (this)
            {

                g_Count--;
                if (string.IsNullOrEmpty(vp.LastVersionOnSite) && g_Count == 0 && string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                    if (((Task.EForceMode.ForceRezult & m_ForceMode) != 0) && _Ev == null)
                        TaskReportManager._m.AddItem(TaskReport.EType.Information, "", Loc.g.GetString("Update_NoNewVerion"), null, null);

            }

            // select latest version
            if (new ElmeVex.bc.ExchangeHub.VersionInfo(vp.LastVersionOnSite) > new ElmeVex.bc.ExchangeHub.VersionInfo(g_LastVersion.LastVersionOnSite))
                g_LastVersion = vp;

            if (g_Count == 0)
            {
                ElmeVex.bc.ExchangeHub.VersionInfo lastIgnored = TaskManager._m.NewVersionNotificator.GetLastNotInterestingVersion(false);
                ElmeVex.bc.ExchangeHub.VersionInfo onsite = new ElmeVex.bc.ExchangeHub.VersionInfo(g_LastVersion.LastVersionOnSite);
                if (!(lastIgnored.CompareTo(onsite) < 0))
                {
                    // уже были версии которые пользователь проигнорировал или отложил принятие решения
                    // поэтому не будем показывать эту версию
                    g_LastVersion.LastVersionOnSite = "";
                }


                if (!string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                    TaskManager._m.NewVersionNotificator.AfterReceiveNewVersionData(g_LastVersion);


                if (_Ev == null)
                {
                    if (g_Count == 0 && string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                        TaskReportManager._m.OnReceiveNewVersionData(g_LastVersion);
                }
                else
                {
                    if (!string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                        PlatformDepended.Sync.UIRunAsync(() => _Ev(g_LastVersion));
                    TaskReportManager._m.OnReceiveNewVersionData(new VersionParams());
                }
            }
        }
    }


    /// <summary>
    /// The index suffix gives each of the four URL tasks its own m_UniqClassID.
    /// </summary>
    class BridadexHistoryDownloaderTask : HistoryBaseDownloaderTask
    {
        public BridadexHistoryDownloaderTask(Task.EForceMode mode, NewVersionEventHandler ev, string url, int index) :
            base(mode, url, ev)
        {
            m_UniqClassID += index.ToString();
        }

        /// <summary>
        /// Any non-OK result still sends an empty report, so the creator's count can reach zero.
        /// </summary>
        public override void OnFinish(EResult result, List<Task> newTasks)
        {
            base.OnFinish(result, newTasks);
            if (result != EResult.OK)
            {
                ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(new VersionParams());
            }
        }


        /// <summary>
        /// A null text sends an empty report. Otherwise the lines are joined and read as JSON
        /// tokens. Each property name is remembered, and the following scalar is stored by
        /// lowercased key: version, date, description (as the single comment) or url. Other keys
        /// are ignored. A parse exception is logged, and the fields read so far are still reported.
        /// </summary>
        protected override void ParseHistoryText(string[] text)
        {
            if (text == null)
            {
                ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(new VersionParams());
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var s in text)
                sb.AppendLine(s);

            ElmeVex.bc.ExchangeHub.VersionInfo vi = TaskManager._m.NewVersionNotificator.GetLastNotInterestingVersion(false);


            //изначально джейсон
            var jr = new JsonReader(sb.ToString());
            VersionParams vp = new VersionParams();
            List<string> comments = new List<string>();
            try
            {
                string key = null;
                bool bInside = true;
                // The countdown stops reading after 1000 tokens even if the JSON goes on.
                for (int n = 1000; jr.Read() && bInside && n > 0; n--)
                {
                    switch (jr.Token)
                    {
                        case JsonReader.EToken.PropertyName:
                            key = jr.PropertyName;
                            break;

                        case JsonReader.EToken.Value:
                        case JsonReader.EToken.BoolValue:
                            if (key == null)
                                break;

                            switch (CfgString.ToLower(key))
                            {
                                case "version":
                                    vp.LastVersionOnSite = jr.Value;
                                    break;

                                case "date":
                                    vp.Date = jr.Value;
                                    break;
                                case "description":
                                    vp.Comments = new List<string>();
                                    vp.Comments.Add(jr.Value);
                                    break;
                                case "url":
                                    vp.InstallerUrl = jr.Value;
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                TaskManager._m.m_Log.WriteLine("BridadexHistoryDownloaderTask crash: " + err.ToString());
            }

            //заполняем ссылочки
            if (!string.IsNullOrEmpty(vp.InstallerUrl))
                if (vp.InstallerUrl.IndexOf("://") < 0)
                {
                    // абсолютная или относительная в сайте
                    int n = m_Url.IndexOf("://");
                    if (n > 0)
                    {
                        n = m_Url.IndexOf("/", n + 3);
                        if (n > 0)
                            vp.InstallerUrl = m_Url.Substring(0, n) + vp.InstallerUrl;
                        else
                            vp.InstallerUrl = m_Url + vp.InstallerUrl;
                    }
                }

            ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(vp);
        }
    }
}
