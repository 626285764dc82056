/*
 * Reads a guide file from a local path or downloads it, parses it, records its channels for alias
 * matching, builds guide events for the matching channels of the channel list and imports them
 * into the main guide storage, then stamps the last guide update time and adds a report line. A
 * read or download failure is reported and returns NoInternet; a parse failure is reported and
 * returns Error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using EPG.Data;

namespace ExchangeHub
{
    /// <summary>
    /// Downloads a guide file (XMLTV, gz, zip, JTV), reads it and puts the events of the channels
    /// that match the channel list (by guide alias, else by name) into the guide store.
    /// </summary>
    internal class XmlTvDownloadTask : Task
    {
        readonly ElmeVex.ExchangeHub.XmlTvSource _Source;

        public XmlTvDownloadTask(EForceMode mode, ElmeVex.ExchangeHub.XmlTvSource src)
            : base(mode)
        {
            _Source = src;
            m_Url = src.Url;
        }

        public override bool IsDownloading() { return true; }
        public override bool IsEpgTask() { return true; }

        protected internal override EResult Execute()
        {
            byte[] data;
            try
            {
                // The url is taken as a local path when such a file exists, else it is downloaded
                // with WebClient.
                if (File.Exists(m_Url))
                    data = File.ReadAllBytes(m_Url);
                else
                    using (var wc = new System.Net.WebClient())
                        data = wc.DownloadData(m_Url);
            }
            catch (Exception e)
            {
                TaskReportManager._m.AddItem(TaskReport.EType.Error, GetUICaption(), e.Message, this, m_Url);
                // Any exception here gives NoInternet, also one from reading a local file.
                return EResult.NoInternet;
            }
            // The only cancel check: once parsing starts, parsing and import run to the end.
            if (m_bCancel)
                return EResult.Canceled;
            string error = "";
            ImportEpgChannelsList list;
            using (var ms = new MemoryStream(data))
                list = Import.ReadEpgFile(null, ms, m_Url, null, ref error, ImportEpgChannelsList.RequestAllData());
            if (list == null)
            {
                TaskReportManager._m.AddItem(TaskReport.EType.Error, GetUICaption(), error, this, m_Url);
                return EResult.Error;
            }
            // The file id comes from the url's file name and serves both the channel relations and
            // the matching below.
            EPG.EpgChannelsRelations.AddFileChannels(list, EpgAliasFileID.FromFileName(m_Url));
            var result = Match(list, EpgAliasFileID.FromFileName(m_Url));
            EPG.EpgInstance.MainStorage.ImportList(result);
            // Sets the in-memory value only; it reaches the ini when SaveSettings runs.
            TaskManager._m.Settings.m_UtcLastGuideUpdate = DateTime.UtcNow;
            TaskReportManager._m.AddItem(TaskReport.EType.Information, GetUICaption(), result.Count + " channels", this, m_Url);
            return EResult.OK;
        }

        /// <summary>
        /// For each channel the first imported channel that matches wins: channels with a guide
        /// alias compare against an alias built from the first caption and the tvg id, ignoring the
        /// file id; others compare every caption with the channel caption, ignoring case. Events
        /// are cloned before the shift, so the parsed list is not changed.
        /// </summary>
        static List<EpgChannel> Match(ImportEpgChannelsList list, EpgAliasFileID fid)
        {
            var ret = new List<EpgChannel>();
            // Without a channel list the result is empty and the report says "0 channels".
            if (ChList.ChannelList._m == null)
                return ret;
            foreach (var ch in ChList.ChannelList._m.m_Storage.GetAll())
            {
                ImportEpgChannel found = null;
                foreach (var ich in list)
                {
                    // An imported channel without captions is compared with an empty name.
                    string name = ich.Captions.Count > 0 ? ich.Captions[0] : "";
                    if (ch.m_EpgAlias != null && !ch.m_EpgAlias.IsEmpty())
                    {
                        if (ch.m_EpgAlias.IsSameWithoutFileID(new EpgAlias(fid, name, ich.Xmltv_TvgID)))
                            found = ich;
                    }
                    else if (ich.Captions.Exists(c => string.Equals(c, ch.m_Caption, StringComparison.OrdinalIgnoreCase)))
                        found = ich;
                    if (found != null)
                        break;
                }
                // Channels without a match, or whose match has no events, are left out of the
                // import.
                if (found == null || found.EpgEvents.Count == 0)
                    continue;
                var imp = new ImportEpgChannel();
                foreach (var ev in found.EpgEvents)
                {
                    var e = ev.Clone();
                    e.UtcTime += ch.m_EpgShift;
                    imp.EpgEvents.Add(e);
                }
                ret.Add(new EpgChannel(ch, imp, null));
            }
            return ret;
        }
    }
}
