using System;
using CPC.Engines;
using CPC.Engines.MultiChannel;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    /// <summary>
    /// Actions on every graph of the engine.
    /// </summary>
    public static class AllGraphs
    {
        static IEnginePlatformApi Api
        {
            get
            {
                EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
                return a == null ? null : a.OsWrapper;
            }
        }

        /// <summary> the parental control dialog is closed: all graphs show video again </summary>
        public static void ResetParentControlDialogMode()
        {
            foreach (GraphDescription d in GraphDescriptionListStorage._m.GetGraphDescriptions())
            {
                Graph g = Main.GetGraph(d.m_GraphID);
                if (g != null)
                    g.ParentControlDialogMode(false);
            }
        }

        /// <summary> the engine draws several graphs in one window (multi channel page) </summary>
        public static void MultiChannelRendering(bool on)
        {
            if (Api == null)
                return;
            foreach (GraphDescription d in GraphDescriptionListStorage._m.GetGraphDescriptions())
                Api.EnAPI_Video_SetParam(d.m_GraphID, IEnginePlatformApi.EVideoParamID.MultiChannelRendering, on ? 1 : 0);
        }

        /// <summary> closes every graph of the engine </summary>
        public static void CloseAllGraphs()
        {
            foreach (GraphDescription d in GraphDescriptionListStorage._m.GetGraphDescriptions())
            {
                Graph g = Main.GetGraph(d.m_GraphID);
                if (g != null)
                    g.Close();
            }
        }

        /// <summary> changes name, end time and final action of a running record </summary>
        public static bool Record_SetClipParameters(RecordProcessID id, string fname, DateTime endTime, int finishAction)
        {
            return Api != null && Api.EnAPI_Record_SetClipParameters(id, fname, endTime, finishAction);
        }
    }
}
