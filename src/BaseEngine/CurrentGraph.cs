using System;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    /// <summary>
    /// Shortcuts to the graph the user is watching.
    /// </summary>
    public static class CurrentGraph
    {
        public enum EGetMediaPropertiesDetaisl { Short, Full, WithMetadata, FromPlayer }

        static IEnginePlatformApi Api
        {
            get
            {
                EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
                return a == null ? null : a.OsWrapper;
            }
        }

        public static Channel GetCurrentChannel()
        {
            return CurrentChannelStore.UI_GetCurrent_Channel();
        }

        public static MediaProperties GetMediaProperties(EGetMediaPropertiesDetaisl details)
        {
            Graph g = Main.GetCurrentGraph();
            return g == null ? null : g.GetMediaProperties(details == EGetMediaPropertiesDetaisl.Short);
        }

        /// <summary>
        /// The engine's timeshift state of the current graph (tab-separated: begin, end, view as
        /// FILETIME, buffer percent, type, generation); null when it reports none. The graph's
        /// XtvGraph_UpdateTimeShiftStatus asks here, so this must not ask the graph.
        /// </summary>
        public static TimeShiftStatus GetTimeShiftStatus()
        {
            IEnginePlatformApi api = IEnginePlatformApi.g_EnginePlatformApi;
            string s = api == null ? null : api.EnAPI_ThGetState((UInt32)GraphID.Current().UnsafeID, IEnginePlatformApi.EStateMode.Timeshift);
            if (s == null)
                return null;
            string[] p = s.Split('\t');
            TimeShiftStatus t = new TimeShiftStatus(true);
            t.m_UtcBeginTime = JniTextConvertor.DateTimeFromStateString(p[0]);
            t.m_UtcEndTime = JniTextConvertor.DateTimeFromStateString(p[1]);
            t.m_UtcViewTime = JniTextConvertor.DateTimeFromStateString(p[2]);
            t.m_BufferUsedPercent = float.Parse(p[3], System.Globalization.CultureInfo.InvariantCulture);
            t.m_Type = (EPlaybackType)int.Parse(p[4]);
            t.m_Generation = int.Parse(p[5]);
            return t;
        }

        public static void SetEcmPid(int pid)
        {
            if (Api != null)
                Api.EnAPI_Graph_SetECMPid(GraphID.Current(), pid);
        }

        public static IEnginePlatformApi.EAPState AP_IsPressent()
        {
            return Api == null ? IEnginePlatformApi.EAPState.None : Api.EnAPI_AP_IsPressent();
        }

        /// <summary> picture of the timeshift buffer at utcTime (native handle) </summary>
        public static IntPtr GetTimeshiftIcon(DateTime utcTime)
        {
            return Api == null ? IntPtr.Zero : Api.EnAPI_Graph_GetTimeshiftIconUtc(utcTime);
        }

        /// <summary> the engine's last critical message, or null </summary>
        public static string Debug_GetCriticalMessageText()
        {
            EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            string msg = null;
            if (a != null)
                a.EnAPI_ThGetAllState2(ref msg);
            return msg;
        }
    }
}
