using System;
using System.Collections.Generic;

namespace ExchangeHub
{
    /// <summary>
    /// Brings a set of data files (e.g. the DVB transponder tables) up to date from an index on the
    /// update source: files newer than the local copies are downloaded into the data folder.
    /// </summary>
    public class FilesIndexTask : Task
    {
        public enum EID { DVBTables }

        /// <summary>Index url per set ("name size ticks" lines); none configured means nothing to fetch.</summary>
        public static Dictionary<EID, string> g_IndexUrls = new Dictionary<EID, string>();

        static readonly List<EID> g_Running = new List<EID>();
        readonly EID _ID;
        readonly DateTime _UtcFrom;

        /// <summary>bSame is true when the same set is already being updated (then do not queue this one).</summary>
        public FilesIndexTask(EForceMode mode, out bool bSame, DateTime utcFrom, EID id)
            : base(mode)
        {
            _ID = id;
            _UtcFrom = utcFrom;
            m_UniqClassID += id;
            string url;
            m_Url = g_IndexUrls.TryGetValue(id, out url) ? url : "";
            lock (g_Running)
            {
                bSame = g_Running.Contains(id);
                if (!bSame)
                    g_Running.Add(id);
            }
        }

        public override bool IsDownloading() { return true; }

        protected internal override EResult Execute()
        {
            if (string.IsNullOrEmpty(m_Url))
                return EResult.OK;
            var folder = Tools.MyFolders.GetDataPath().OpenOrCreateFolder(_ID.ToString());
            try
            {
                using (var wc = new System.Net.WebClient())
                {
                    var baseUri = new Uri(m_Url);
                    foreach (var line in wc.DownloadString(m_Url).Split('\n'))
                    {
                        var p = line.Trim().Split(' ');
                        long ticks;
                        if (p.Length < 3 || !long.TryParse(p[2], out ticks) || ticks < _UtcFrom.Ticks)
                            continue;
                        string name = System.IO.Path.GetFileName(p[0]);
                        var f = folder.OpenFileInfo(name);
                        if (f.IsExists() && f.GetWriteDateTime().ToUniversalTime().Ticks >= ticks)
                            continue;
                        if (m_bCancel)
                            return EResult.Canceled;
                        f.WriteAllBytes(wc.DownloadData(new Uri(baseUri, p[0])));
                        if (TaskManager._m.m_Log != null)
                            TaskManager._m.m_Log.WriteLine("Updated file :" + f.GetLongFileName());
                    }
                }
            }
            catch (Exception e)
            {
                TaskReportManager._m.AddItem(TaskReport.EType.Error, GetUICaption(), e.Message, this, m_Url);
                return EResult.Error;
            }
            return EResult.OK;
        }

        public override void OnFinish(EResult result, List<Task> newTasks)
        {
            lock (g_Running)
                g_Running.Remove(_ID);
            if (result == EResult.OK)
                TaskReportManager._m.DoAfterUpdateFiles();
        }
    }
}
