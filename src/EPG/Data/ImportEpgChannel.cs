using System;
using System.Collections.Generic;
using BaseTypes;

namespace EPG.Data
{
    /// <summary>
    /// A channel read from a guide file (XMLTV, JTV) with its events, before it is matched to the list.
    /// </summary>
    public class ImportEpgChannel
    {
        public List<string> Captions = new List<string>();
        public string Xmltv_TvgID = "";
        public string Xmltv_ChLogo = "";
        public EImageIndex ChannelTypeImage;
        public ChannelID ChannelID;
        public List<EpgEvent> EpgEvents = new List<EpgEvent>();
        /// <summary>Other import channels that take this one's events (same guide id).</summary>
        public List<ImportEpgChannel> LinkAlias;
        public TimeSpan TimeOffsetCache;
        /// <summary>TimeOffsetCache is already added to the event times.</summary>
        public bool EpgTimeIsShifted;

        public void CopyChannelParameters(Channel ch)
        {
            ChannelID = ch.m_ID;
            Captions.Clear();
            Captions.Add(ch.m_Caption);
            TimeOffsetCache = ch.m_EpgShift;
        }

        public void AddAndSortList(List<EpgEvent> list)
        {
            EpgEvents.AddRange(list);
            EpgEvents.Sort((a, b) => a.UtcTime.CompareTo(b.UtcTime));
        }

        /// <summary>Each event lasts until the next one starts; the last keeps its own duration.</summary>
        public void GenerationOfDuration()
        {
            for (int i = 0; i < EpgEvents.Count - 1; i++)
                EpgEvents[i].Duration = EpgEvents[i + 1].UtcTime - EpgEvents[i].UtcTime;
        }
    }
}
