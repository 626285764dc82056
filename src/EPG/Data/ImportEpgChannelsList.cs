/*
 * Holds imported channels along with two flags: Mode, the scope of data requested, and Loaded, the
 * scope actually loaded. Both default to All, and the factory methods preset Mode for a request.
 */
using System;
using NoPCL;
using System.Collections.Generic;



namespace EPG.Data
{
    public class ImportEpgChannelsList:List<ImportEpgChannel>
    {
        public enum EMode { OnlyChannels, All, OnlyEvents }
        public EMode Mode = EMode.All;
        public EMode Loaded = EMode.All;

        public static ImportEpgChannelsList RequestOnlyChannels()
        {
            return new ImportEpgChannelsList() { Mode = EMode.OnlyChannels };
        }

        public static ImportEpgChannelsList RequestAllData()
        {
            return new ImportEpgChannelsList() { Mode = EMode.All };
        }

        /// <summary>
        /// Copies only the two flags; the channel entries are left untouched.
        /// </summary>
        public void AssignStateWithoutList(ImportEpgChannelsList l)
        {
            Mode = l.Mode;
            Loaded = l.Loaded;
        }

        public bool IsAllChannelsLoaded()
        {
            return Loaded == EMode.All;
        }

        /// <summary>
        /// Linear scan using ordinal string equality. Returns the first match, or null if there is
        /// none.
        /// </summary>
        public ImportEpgChannel FindByTvgID(String id)
        {
            foreach (ImportEpgChannel ch in this)
            {
                if (ch.Xmltv_TvgID == id)
                    return ch;
            }
            return null;
        }
    }
}
