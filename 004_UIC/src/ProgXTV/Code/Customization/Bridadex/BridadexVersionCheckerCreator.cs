/*
 * Checks for a newer application version by querying several sources in parallel and keeping the
 * highest version found. Create2 queues one downloader task per source and starts a countdown.
 * Each task reports to OnNewVersion with what it found, or with empty parameters on failure. When
 * the countdown reaches zero, the best version is filtered against the one the user marked as
 * uninteresting. It is then handed either to the caller's handler on the UI thread or to the task
 * report manager.
 */
using ExchangeHub;
using ExchangeHub.AppUpdate;
using static ExchangeHub.Task;
using System;
using System.Collections.Generic;

namespace ProgXTV.Code.Customization.Bridadex
{
    class BridadexVersionCheckerCreator : VersionCheckerCreator
    {
        /// <summary>
        /// Each domain is joined with g_OffserUrl; together with g_Url_pastebin this gives four
        /// sources.
        /// </summary>
        String[] g_Domains =
        {
            "https://fra-1.stat.example",
            "https://spb-1.stat.example",
            "https://bak-1.stat.example",
        };
        String g_OffserUrl = "/config/update.json";
        String g_Url_pastebin = "https://pastebin.com/raw/2vuGuk8B";

        VersionParams g_LastVersion;
        /// <summary>
        /// Number of sources still to report; a nonzero value means a check is in progress.
        /// </summary>
        int g_Count;
        HistoryBaseDownloaderTask.NewVersionEventHandler _Ev;
        EForceMode m_ForceMode;

        public override void Create2(List<Task> list, EForceMode mode, HistoryBaseDownloaderTask.NewVersionEventHandler ev)
        {
            // A new check is refused while any source of the previous one has not reported.
            if (g_Count > 0)
                return;            
            List<string> urls = new List<string>();
            foreach (String url in g_Domains)
                urls.Add(url + g_OffserUrl);
            urls.Add(g_Url_pastebin);
            _Ev = ev;
            g_Count = urls.Count;
            m_ForceMode = mode;

            // Reset so that a result from an earlier check is not carried over.
            g_LastVersion = new VersionParams();

            // Each task gets a distinct index, which it appends to its class id.
            int clsID = 0;
            foreach (String url in urls)
                list.Add(new BridadexHistoryDownloaderTask(mode, OnNewVersion, url, clsID++));
        }
        public void OnNewVersion(VersionParams vp)
        {
            lock (this)
            {
                g_Count--;
                // When the last source reports nothing and no source found a version, a forced
                // check without a handler shows the localized no-new-version message.
                if (string.IsNullOrEmpty(vp.LastVersionOnSite))
                    if (g_Count == 0 && string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                        if (0 != (m_ForceMode & EForceMode.DoIt))
                            if (null == _Ev)
                                ExchangeHub.TaskReportManager._m.AddItem(
                                    ExchangeHub.TaskReport.EType.ShowLeftSideMessage,
                                    "",
                                    CPC.Loc.g.GetString("Update_NoNewVerion"),
                                    null,
                                    null);
            }
            // The highest version seen so far is kept.
            if (new ExchangeHub.AppUpdate.VersionInfo(vp.LastVersionOnSite) > new ExchangeHub.AppUpdate.VersionInfo(g_LastVersion.LastVersionOnSite))
                g_LastVersion = vp;

            if (g_Count == 0)
            {
                bool bFlagInterestVersions = false;
                ExchangeHub.AppUpdate.VersionInfo vi_LastNotInterest = ExchangeHub.TaskManager._m.NewVersionNotificator.GetLastNotInterestingVersion(bFlagInterestVersions);
                ExchangeHub.AppUpdate.VersionInfo vi = new ExchangeHub.AppUpdate.VersionInfo(g_LastVersion.LastVersionOnSite);

                // A result that is not newer than the last version the user marked as
                // uninteresting is cleared.
                if (0 <= vi_LastNotInterest.ComapareTo(vi))
                    g_LastVersion.LastVersionOnSite = "";
                if (!string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                    ExchangeHub.TaskManager._m.NewVersionNotificator.AfterReceiveNewVersionData(g_LastVersion);

                // Without a handler, the report manager is notified only when nothing was found.
                // With a handler, a found version goes to it on the UI thread, and the report
                // manager always receives empty parameters.
                if (null == _Ev)
                {
                    if (g_Count == 0 && string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                        ExchangeHub.TaskReportManager._m.OnReceiveNewVersionData(g_LastVersion);
                }
                else
                {
                    if (!string.IsNullOrEmpty(g_LastVersion.LastVersionOnSite))
                        CPC.PlatformDepended.Sync.UIRunAsync(() => { _Ev(g_LastVersion); });
                    ExchangeHub.TaskReportManager._m.OnReceiveNewVersionData(new VersionParams());
                }
            }
        }
    }
}
