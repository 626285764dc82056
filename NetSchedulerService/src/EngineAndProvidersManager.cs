using System;
using System.Collections.Generic;
using System.Threading;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Scheduler;
using ProvidersEngine;
using Tools;

namespace NetSchedulerService
{
    /// <summary>
    /// The service's engine and TV-source engine, started from the program's data folder, and
    /// what the scheduler asks of them: it carries out the saved tasks each second.
    /// </summary>
    class EngineAndProvidersManager : ICommandPerformance
    {
        Timer _Timer;
        // Records stopped during a tick; their tasks are finished after it.
        readonly List<RecordProcessID> _Stopped = new List<RecordProcessID>();

        internal void Start()
        {
            NoPCL.PclFolder data = MyFolders.GetDataPath();
            ServiceTools.Log("Start, data folder " + data.GetPath());
            // The program's settings files (its engine and record settings).
            NetIniFile osIni = new NetIniFile(data.OpenFileInfo(MyFolders.OsDependedIniFileName));
            CpcEnginesOptions.LoadSettingsIfFirstTime(osIni);
            EnginesSettings.Load2(osIni, new NetIniFile(data.OpenFileInfo("ProgTV.ini")), "");

            InitParameters p = new InitParameters();
            ServiceBackApiImplementation back = new ServiceBackApiImplementation(this);
            p.BackApi = back;
            p.ApplicationDataPath = data;
            p.LogsPath = MyFolders.GetLogsPath();
            ProvidersEngineInterface.Init(p, null);
            // The owner's dialogs (the licence limit message among them) open on the UIC app
            // window; the service has no window to show them, so they go to the back API's log.
            UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
            UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
            UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook += (ref UIC.LeftSide.ELeftSideMode l, ref UIC.RightSide.ERightSideMode r, UIC.DialogPanels.DlgPanelInitParams pip) =>
            {
                back.ShowErrorMessageBox(pip.Caption + ": " + pip.DialogText);
                return true;
            };
            // The program's engine owner (record limit check, players of graphs), as its start does.
            new ElmeVex.CD.ProgDVBCpcOwner();
            Main.Start3();

            SchedulerProcessor.InitLog(MyFolders.GetLogsPath(), true);
            SCreateInstanceParams2 sp = new SCreateInstanceParams2();
            sp.m_DataPath = data;
            sp.m_Mode = ESchedulerMode.Service_Server;
            sp.m_pCommandPerformance = this;
            SchedulerProcessor.Start(sp);
            _Timer = new Timer(OnTimer, null, 1000, 1000);
        }

        internal void Stop()
        {
            lock (this)
            {
                if (_Timer != null)
                    _Timer.Dispose();
                _Timer = null;
                SchedulerProcessor.Stop();
                Main.OnExit();
            }
            ServiceTools.Log("Stop");
        }

        void OnTimer(object state)
        {
            lock (this)
            {
                if (_Timer == null)
                    return;
                try
                {
                    SchedulerProcessor.OnTimer();
                    foreach (RecordProcessID id in _Stopped)
                        SchedulerProcessor.AfterStopRecord(id, null);
                    _Stopped.Clear();
                }
                catch (Exception e)
                {
                    ServiceTools.Log("Error: " + e);
                }
            }
        }

        /// <summary>
        /// Plays the list's channel with this ID; an ID not in the list stops the channel.
        /// </summary>
        internal static GraphID SetCurrentChannel(GraphID graph, ChannelID id, ESetChildChannelMode mode)
        {
            Channel ch = ChList.ChannelList._m.FindChannel(id);
            SetChannelParams p = ch != null ? new SetChannelParams(ch, false) : SetChannelParams.ParamsForStopCurrent();
            p.SetChildChannelMode = mode;
            GraphID g = Main.SetCurrentChannel(p);
            // No window's graph list here: take the engine's graphs as that list does.
            GraphDescriptionList gl = Main.Engines.Current == null ? null : Main.Engines.Current.Engine_GetGraphDescriptionList();
            if (gl != null)
                Main.AddNewGraphsIfNeedAndSelectCurrent(gl.m_List, gl.m_CurrentGraph);
            return g;
        }

        #region ICommandPerformance
        public void ResetAllProgSchedulerItems() { }
        public bool AddMsSchedulerJob(SchedulerItem item) { return true; }
        public void DeleteMsSchedulerJob(SchedulerItem item) { }
        public void ICommandPerformance_EngineControl(bool bStart) { }

        public void ICommandPerformance_OnError(int itemID, EErrors err)
        {
            ServiceTools.Log("Error: task #" + itemID + " " + err);
        }

        public bool ICommandPerformance_SetChannel(SchedulerItem item)
        {
            if (ChList.ChannelList._m.FindChannel(item.m_ChannelID) == null)
                return false;
            return SetCurrentChannel(GraphID.Current(), item.m_ChannelID, ESetChildChannelMode.Normal).IsGood;
        }

        public RecordProcessID ICommandPerformance_StartRecord(SchedulerItem item)
        {
            Graph graph = Main.GetCurrentGraph();
            if (graph == null)
                return null;
            string fname = item.m_FileName;
            ERecordResult rr = ERecordResult.Error;
            RecordProcessID id = null;
            // The program's record call, with its licence limit check (done by the engines' owner).
            id = CPC.Actions.ActionsHelperFunctions.Record(true, graph, ref fname, item.UtcEndTime, BaseEngineCP.ESchedulerCommand.None,
                CpcEnginesOptions.RecordFormat, out rr, false);
            ServiceTools.Log(id == null ? "Error: task #" + item.m_ID + " record not started " + rr : "Record " + item.TextLogID + " to " + fname);
            return id;
        }

        public void ICommandPerformance_StopRecord(RecordProcessID id)
        {
            if (id == null)
                return;
            id.Stop();
            _Stopped.Add(id);
        }

        public void ICommandPerformance_Reminder(SReminderParams p)
        {
            ServiceTools.Log("Reminder: " + p.m_Text);
        }

        public void ICommandPerformance_Command(CPC.Scheduler.ESchedulerCommand cmd)
        {
            // Exit and sleep belong to the program's window; the service only stops playback.
            if (cmd == CPC.Scheduler.ESchedulerCommand.Stop)
                Main.Stop(true);
        }
        #endregion
    }
}
