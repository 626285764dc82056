/*
 * Reports which recording actions a graph allows, as combined flags, and starts a record on a
 * graph. IsPossibleRecord looks up the graph by id and maps its record possibility object onto
 * flags; the one-argument overload discards that object. DoRecord fills in a file name when none
 * is given and creates its folder. It then checks the licence limit and starts either a timed or
 * an open-ended record, storing the process id on the graph for records not started by the
 * scheduler.
 */
using System;
using System.IO;
using BaseEngine;
using CPC.Scheduler;
using BaseTypes;
using CPC.Engines.Settings;

namespace CPC.Engines
{
    /// <summary>
    /// Starts records of a graph and tells what recording the graph allows.
    /// </summary>
    public static class Record
    {
        /// <summary>
        /// Each value is a separate bit, so several can be combined; None alone means no graph or
        /// no possibility info.
        /// </summary>
        [Flags]
        public enum EPossible
        {
            None = 0, GoodTypeOfGraph = 1, RecordPossible = 2, Normal = 4, DownloadPossible = 8, Clip = 16,
            ReadyToDownload = 32, ReadyToPlaybackRecording = 64
        }

        public static EPossible IsPossibleRecord(GraphID id)
        {
            RecordPossibility rp = null;
            return IsPossibleRecord(id, ref rp);
        }

        /// <summary>
        /// rp receives the graph's possibility object, or null when no graph has that id.
        /// GoodTypeOfGraph is set whenever rp is non-null; for example, record allowed but download
        /// not gives 1|2|4 = 7.
        /// </summary>
        public static EPossible IsPossibleRecord(GraphID id, ref RecordPossibility rp)
        {
            Graph g = Main.GetGraph(id);
            rp = g == null ? null : g.GetRecordPossibility();
            if (rp == null)
                return EPossible.None;
            EPossible r = EPossible.GoodTypeOfGraph;
            if (rp.m_bPossibleRecord)
                r |= EPossible.RecordPossible | EPossible.Normal;
            // Download possibility adds three bits at once, 8+16+32 = 56.
            if (rp.m_bPossibleDownload)
                r |= EPossible.DownloadPossible | EPossible.Clip | EPossible.ReadyToDownload;
            if (rp.m_bIsRecodingNow)
                r |= EPossible.ReadyToPlaybackRecording;
            return r;
        }

        /// <summary>
        /// Records the graph to fname (made from the record name format in the record folder when
        /// empty) if the licence allows; durationOr0 limits the record, then finalAction runs.
        /// </summary>
        public static RecordProcessID DoRecord(bool isScheduler, Graph graph, ref string fname, TimeSpan durationOr0,
            ESchedulerCommand finalAction, string recordFormat, out ERecordResult res, bool isDownloadMode)
        {
            // res starts as Error so that the early return for a null graph reports a failure.
            res = ERecordResult.Error;
            if (graph == null)
                return null;
            if (string.IsNullOrEmpty(fname))
                fname = MakeFileName(graph.GetCurrentChannel(), recordFormat);
            // A bare file name has an empty directory part, and then no folder is created.
            string dir = Path.GetDirectoryName(fname);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);

            // the licence limit, checked as the fuller record call (ActionsHelperFunctions.Record) does
            if (!CpcApi2.Owner.CheckAndShowLimitMessage(false))
            {
                // A refused licence check returns null with this result, and no record is started.
                res = ERecordResult.GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE;
                return null;
            }
            res = ERecordResult.OK;
            // A positive duration gives an end time of now in UTC plus the duration and passes
            // finalAction as an int; zero or negative starts a record with no end time. res is
            // already OK and goes by ref, so StartRecord can overwrite it.
            RecordProcessID id = durationOr0 > TimeSpan.Zero
                ? graph.StartRecord(fname, DateTime.UtcNow + durationOr0, (int)finalAction, ref res)
                : graph.StartRecord(fname, ref res);
            // Only manual records are stored on the graph; scheduler records and failed starts
            // leave m_ManualRecordProcessID unchanged.
            if (id != null && !isScheduler)
                graph.m_ManualRecordProcessID = id;
            return id;
        }

        static string MakeFileName(Channel ch, string format)
        {
            // Without a channel, no EPG item is looked up and null is passed on.
            Tools.RecordFileNameGenerator.EpgParams epg = ch == null ? null : EPG.EpgInstance.GetEpgItemForRecord(ch.m_ID, DateTime.UtcNow);
            // The generated name uses local time, while the EPG lookup uses UTC; ".ts" is appended
            // and the result is placed under the record path.
            return Path.Combine(EnginesSettings.Record.RecordPath, Tools.RecordFileNameGenerator._m.Make(format, ch, epg, DateTime.Now) + ".ts");
        }
    }
}
