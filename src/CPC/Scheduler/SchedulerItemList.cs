/*
 * Loads and saves the task list as one line per task in a file inside SchedulerProcessor's data
 * folder. Without a data folder both operations do nothing. Load replaces the list's contents and
 * skips lines that fail to parse.
 */
using System;
using System.Collections.Generic;
using NoPCL;

namespace CPC.Scheduler
{
    /// <summary>The saved task list ("Scheduler.txt" in the data folder).</summary>
    public class SchedulerItemList : List<SchedulerItem>
    {
        public PclFile FileName
        {
            get { return SchedulerProcessor._DataPath == null ? null : SchedulerProcessor._DataPath.OpenFileInfo("Scheduler.txt"); }
        }

        public void Load()
        {
            Clear();
            var f = FileName;
            // A missing file leaves the list empty.
            if (f == null || !f.IsExists())
                return;
            foreach (var line in f.ReadAllLines())
            {
                SchedulerItem it = null;
                // Each line is parsed separately, so a bad line drops only that task.
                try
                {
                    it = SchedulerItem.LoadFromLine(line);
                }
                catch (Exception)
                { }
                if (it != null)
                    Add(it);
            }
        }

        public void Save()
        {
            var f = FileName;
            if (f == null)
                return;
            var lines = new List<string>();
            foreach (var it in this)
                lines.Add(it.SaveToLine());
            // The whole file is rewritten on every save.
            f.WriteAllLinesDef(lines.ToArray());
        }
    }
}
