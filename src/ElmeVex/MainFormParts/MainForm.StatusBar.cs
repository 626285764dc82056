/*
 * Connects the main form's status bar controls to the shared StatusBarManager and to engine and
 * EPG events. The constructor hands each status control and the tool tip to the manager, then
 * calls Init with the channel image list and the current graph. It routes clicks on the EPG line
 * to the toolbar's EPG action and clicks on the signal indicators to the input traffic dialog.
 * Engine events then drive updates. A channel or file change is queued to the UI before the
 * channel and EPG lines are updated, a timeshift overfill beeps and shows a warning, and an active
 * telecast change rewrites the EPG text.
 */
using System;
using System.Text;
using System.Windows.Forms;


using ElmeVex.Properties;

using BaseEngine;
using CPC.Engines;
using EPG;
using EPG.Data;
using TM = global::ExchangeHub.TaskManager;



using BaseTypes;
using ChList;
using CPC.Engines.MultiChannel;
using IxroTor.Tools;

namespace ElmeVex.MainFormParts
{
    //--------------------------------------------------------------------
    internal class MainFormStatusBar
    {
        //--- private ---
        private MainForm m_MainForm = null;
        /// <summary>
        /// Each access reads the form's current manager, so m_MainForm must be set first, as the
        /// constructor does on its first line.
        /// </summary>
        private StatusBarManager StatusBarManager
        {
            get
            {
                return m_MainForm.m_StatusBarManager;
            }
        }
        //-------------------------------------------------------------------------
        public MainFormStatusBar(MainForm mainForm)
        {
            m_MainForm = mainForm;
            
            //--------------
            m_MainForm.StatusBarPanel.FormHidden += StatusBarPanel_FormHidden;

            StatusBarManager mng = StatusBarManager;

            mng.StatusBar_EpgLine = m_MainForm.StatusBar_EpgLine;
            mng.StatusBar_Level = m_MainForm.StatusBar_Level;
            mng.StatusBar_Quality = m_MainForm.StatusBar_Quality;
            mng.StatusBar_RecordFree = m_MainForm.StatusBar_RecordFree;
            mng.StatusBar_RecordSize = m_MainForm.StatusBar_RecordSize;
            mng.StatusBar_ChannelCaption = m_MainForm.StatusBar_ChannelCaption;
            mng.StatusBar_ChannelIcon = m_MainForm.StatusBar_ChannelIcon;
            mng.StatusBar_ChannelStatus = m_MainForm.StatusBar_ChannelStatus;
            mng.StatusBar_NetworkTrafficStatistic = m_MainForm.StatusBar_NetworkTrafficStatistic;
            StatusBarManager.StatusBar_ToolTip = m_MainForm.toolTip1;
            mng.m_UpdateImageList = m_MainForm.UpdateIndicatorImageList;
            mng.Init(MainForm.m_ChannelTreeImageList, GraphID.Current());


            m_MainForm.StatusBar_EpgLine.Click += (object o, EventArgs e) =>
            {
                m_MainForm._MainFormToolBar.ToolButtonEpg_Click(o, e);
            };
            m_MainForm.StatusBar_Quality.Click += (object o, EventArgs e) =>
            {
                ElmeVex.Menu.FileMenu.ShowInputTrafficInformation();
            };
            m_MainForm.StatusBar_NetworkTrafficStatistic.Click += (object o, EventArgs e) =>
            {
                ElmeVex.Menu.FileMenu.ShowInputTrafficInformation();
            };
            m_MainForm.StatusBar_Level.Click += (object o, EventArgs e) =>
            {
                ElmeVex.Menu.FileMenu.ShowInputTrafficInformation();
            };

            //--- from the CPC.Engines ---
           
            StaticEngineEvents.TunerStatusChanged += mng.OnNetworkStatusChanged;
            StaticEngineEvents.OnTimeshiftOverfill += OnTimeShiftOverfill;
            // The update is queued through UIRunAsync rather than run inline, so the status
            // controls are changed on the UI side. Only the channel and graph are passed on; the
            // other event arguments are dropped.
            CPC.Engines.Main.OnAfterChannelOrFileChange += (graph, ch, fname, isFile, isCurrent, usedEngine) =>
                CPC.PlatformDepended.Sync.UIRunAsync(() => OnUpdateGraphCollection(ch, graph));

            //---
            EpgInstance.MainStorage.ActiveTelecastChanged += EpgLineUpdateProc2;
            
        }
        //------------------------------------------------------------------------
        internal void OnAfterRenderInit(GraphID graph)
        {
            // Only a null channel is handled; the icon then keeps whatever image it had before.
            Graph g = CPC.Engines.Main.GetGraph(graph);
            Channel0 ch = g.GetCurrentChannel();
            if (ch != null)
            {
                StatusBarManager.StatusBar_ChannelIcon.ImageIndex = (int)ch.GetImageIndex();
            }
        }
        //------------------------------------------------------------------------
        internal void OnUpdateGraphCollection(BaseTypes.Channel ch, GraphID graph)
        {
            if (ch != null)
            {
                // The cast requires any non-null channel passed here to be a Channel0. Its EPG
                // lines are refreshed by ID before the channel is set, and SetTvChannel also runs
                // when ch is null.
                StatusBarManager.RefreshEpgLinesIfNeed(((Channel0)ch).m_ID);
            }
            StatusBarManager.SetTvChannel(graph, ch);
        }
        //----------------------------------------------------------
        private void StatusBarPanel_FormHidden(object sender, EventArgs e)
        {
            // Writes the panel's Visible value into the config when the panel is hidden, the same
            // way the navigator bar's setting is kept.
            m_MainForm.m_MFConfig.bShowStatusBar = m_MainForm.StatusBarPanel.Visible;
        }
        //----------------------------------------------------------
        internal void MosaicStateChanged(object mm, int current, int all)
        {
            // Forwards the current and total mosaic positions, for example 2 and 4, to the status
            // bar manager.
            StatusBarManager.SetMosaicStatus(current, all);
        }
        //--------------------------------
        internal void OnTimeShiftOverfill(GraphID gr)
        {
            // Beeps, then replaces the EPG line with a localized overfill warning. IsRTLPresent
            // tells the status bar whether the text needs right-to-left layout.
            GuiSounds.NotificationBeep();

            string s = PLoc.P.GetString("TimeShiftBufferIsOverfilled");
            m_MainForm.m_StatusBarManager.SetEpgText(s, Tools.MyStrings.IsRTLPresent(s));
        }
        //--------------------------------
        public void EpgLineUpdateProc2(EpgDataStorage store, EpgDataChangedEventArgs e2)
        {
            // Telecast changes are ignored while there is no valid current graph. Otherwise the
            // current event's text is shown, and the ref call fills in isRTL, which starts as
            // false.
            if (CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID.IsInvalid == false)
            {
                bool isRTL = false;
                m_MainForm.m_StatusBarManager.SetEpgText(EpgInstance.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref isRTL), isRTL);
            }
        }
        //--------------------------------

    }//end of class
    //========================================================================
}
