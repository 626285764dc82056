/*
 * Gathers task report entries under a lock and delivers them to the UI as one batch. OnStart
 * empties the buffer, AddItem and AddImportChannelsReportIfNeed append to it, and OnFinish takes
 * what was collected and posts it through the sync controller to the finish event, whose handler
 * passes it to UIApi.
 */
using System.Collections.Generic;

namespace ElmeVex.ExchangeHub
{
    public class TaskReportCollection
    {
        public static TaskReportCollection _m = new TaskReportCollection();

        private List<TaskReport> m_List = new List<TaskReport>();

        public delegate void FinishEventHandler(List<TaskReport> List) ;

        public event FinishEventHandler OnFinishHelperEvent;

        public TaskReportCollection()
        {
            // Subscribing here means raising OnFinishHelperEvent reaches FinishEventProc, which
            // forwards the batch to UIApi.
            OnFinishHelperEvent += new FinishEventHandler(FinishEventProc);
        }

        public void OnStart()
        {
            lock (m_List)
            {
                m_List.Clear();
            }
        }

        private void FinishEventProc(List<TaskReport> List)
        {
            UIApi._m.ActionList_ReportAfterUpdateProcess(List);
        }

        public void OnFinish()
        {
            List<TaskReport> list = new List<TaskReport>();
            // The copy and the clear happen in one locked step, so items added afterwards go into
            // the next batch, not this one.
            lock (m_List)
            {
                list.AddRange(m_List);
                m_List.Clear();
            }
            // An empty batch posts nothing.
            if (list.Count > 0)
            {
                UIApi._m.ActionList_GetSyncController().SyncController_BeginInvoke(OnFinishHelperEvent, new object[] { list });
            }
        }

        /// <summary>
        /// With 3 new and 2 removed channels the text is "3 new channels., 2 removed channels.";
        /// with both counters at zero no item is added and false is returned.
        /// </summary>
        public bool AddImportChannelsReportIfNeed(string TaskCaption, ChList.ImportChannelsParams _params)
        {
            string Text = "";
            
            if (_params.NewChannelsCounter > 0)
                Text = string.Format("{0} new channels.",_params.NewChannelsCounter);
            
            if (_params.RemovedChannelsCounter > 0)
            {
                if (!string.IsNullOrEmpty(Text))
                    Text += ", ";
                
                Text += string.Format("{0} removed channels.", _params.RemovedChannelsCounter);
            }
            
            if (!string.IsNullOrEmpty(Text))
            {
                AddItem(false, TaskCaption, Text);
                return true;
            }
            return false;
        }

        public void AddItem(bool bError, string TaskCaption, string text)
        {
            lock (m_List)
            {
                m_List.Add(new TaskReport(bError, TaskCaption,text));
            }
        }
    }
}
