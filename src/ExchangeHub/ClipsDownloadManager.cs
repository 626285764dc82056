/*
 * Keeps a locked list of active clip tasks so the same url or channel is not downloaded twice at
 * once. DownloadClip builds a file name, adds the task to the list and only then queues it with
 * TaskManager, removing it again if queueing fails. Each task streams the url into its file and
 * removes itself from the list when it finishes. The static helpers pick the record folder from
 * the owner and feed sub-stream or channel urls into DownloadClip.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using NoPCL;

namespace ExchangeHub
{
    /// <summary>Downloads clips (files behind channel urls) into a folder, one task per clip.</summary>
    public class ClipsDownloadManager
    {
        public static ClipsDownloadManager _m = new ClipsDownloadManager();

        readonly List<ClipDownloadTask> _Active = new List<ClipDownloadTask>();

        class ClipDownloadTask : Task
        {
            internal Channel Channel;
            readonly PclFile _Dest;

            public ClipDownloadTask(Channel ch, string url, PclFile dest)
                : base(EForceMode.None)
            {
                Channel = ch;
                m_Url = url;
                _Dest = dest;
                // Each clip task gets an identity string built from its url.
                m_UniqClassID = "Clip " + url;
            }

            public override bool IsDownloading() { return true; }
            public override string GetUICaption() { return _Dest.GetShortFileName2(); }

            protected internal override EResult Execute()
            {
                try
                {
                    using (var wc = new System.Net.WebClient())
                    using (var src = wc.OpenRead(m_Url))
                    using (var dst = _Dest.OpenOrCreateStreamForWrite())
                    {
                        var buf = new byte[65536];
                        int n;
                        while ((n = src.Read(buf, 0, buf.Length)) > 0)
                        {
                            // Cancellation is checked once per block read, and a cancelled
                            // download leaves the bytes written so far in the file.
                            if (m_bCancel)
                                return EResult.Canceled;
                            dst.Write(buf, 0, n);
                        }
                    }
                    return EResult.OK;
                }
                catch (Exception e)
                {
                    // Errors are reported here with the url, so OnFinish only reports success.
                    TaskReportManager._m.AddItem(TaskReport.EType.Error, GetUICaption(), e.Message, this, m_Url);
                    return EResult.Error;
                }
            }

            public override void OnFinish(EResult result, List<Task> newTasks)
            {
                // The task leaves the shared list whatever the result, so the same url or channel
                // can be queued again afterwards.
                lock (_m._Active)
                    _m._Active.Remove(this);
                if (result == EResult.OK)
                    TaskReportManager._m.AddItem(TaskReport.EType.Information, GetUICaption(), _Dest.GetLongFileName(), this, m_Url);
            }
        }

        /// <summary>An empty url means the channel's own url.</summary>
        public bool IsClipAlreadyInProcess(Channel ch, string url)
        {
            // A given url matches by url only; an empty url matches by channel ID, and then a null
            // channel matches nothing.
            lock (_Active)
                return _Active.Exists(t => (!string.IsNullOrEmpty(url) && t.m_Url == url)
                    || (string.IsNullOrEmpty(url) && ch != null && t.Channel != null && t.Channel.m_ID.CompareIDes(ch.m_ID) == 0));
        }

        /// <summary>Queues the download of url (or of the channel url) to folder as "caption+date.ext".</summary>
        public bool DownloadClip(Channel ch, string url, string ext, PclFolder folder)
        {
            if (string.IsNullOrEmpty(url) && ch != null)
                url = ch.m_Url;
            if (string.IsNullOrEmpty(url) || folder == null)
                return false;
            // A clip already being downloaded counts as success, so callers see true.
            if (IsClipAlreadyInProcess(ch, url))
                return true;
            // The caption "A/B" becomes "A_B yyyy-MM-dd HH-mm-ss", with the slash replaced by the
            // loop below; the date format itself contains no invalid characters.
            string name = (ch != null && !string.IsNullOrEmpty(ch.m_Caption) ? ch.m_Caption : "clip") + DateTime.Now.ToString(" yyyy-MM-dd HH-mm-ss");
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            // An ext of "mp4" becomes ".mp4", and a missing ext becomes ".ts".
            if (string.IsNullOrEmpty(ext))
                ext = ".ts";
            if (!ext.StartsWith("."))
                ext = "." + ext;
            var t = new ClipDownloadTask(ch, url, folder.OpenFileInfo(name + ext));
            // The task is listed before it is queued, so a check made meanwhile already sees it.
            lock (_Active)
                _Active.Add(t);
            if (TaskManager._m.AddTasks(new List<Task> { t }))
                return true;
            lock (_Active)
                _Active.Remove(t);
            return false;
        }

        static PclFolder RecordFolder()
        {
            // An absent owner or an empty directory gives a null folder, which makes DownloadClip
            // return false.
            string dir = CPC.CpcApi2.Owner == null ? null : CPC.CpcApi2.Owner.GetRecordDirectoryAndAsk();
            return string.IsNullOrEmpty(dir) ? null : NoPCL.API.Owner.Folder_FromPath(dir);
        }

        public static bool DownloadSubChannelClip(Channel ch, AdditionStreamUrl sub)
        {
            // The check is by url alone, since no channel is passed.
            if (_m.IsClipAlreadyInProcess(null, sub.m_Url))
                return true;
            return _m.DownloadClip(ch, sub.m_Url, System.IO.Path.GetExtension(sub.m_Url), RecordFolder());
        }

        /// <summary>
        /// When the graph cannot record the channel but its url can be downloaded, starts the
        /// download instead and returns true.
        /// </summary>
        public static bool TryRecordOverClipDownload(Graph graph, Channel ch, out bool possibleRecord)
        {
            var pos = graph == null ? null : graph.GetRecordPossibility();
            // Without a graph or possibility info, recording counts as possible, so the method
            // returns false and downloads nothing.
            possibleRecord = pos == null || pos.m_bPossibleRecord;
            if (possibleRecord || ch == null || string.IsNullOrEmpty(ch.m_Url) || ch.m_Url.IndexOf("://") < 0)
                return false;
            if (_m.IsClipAlreadyInProcess(ch, ""))
                return true;
            return _m.DownloadClip(ch, ch.m_Url, System.IO.Path.GetExtension(new Uri(ch.m_Url).AbsolutePath), RecordFolder());
        }
    }
}
