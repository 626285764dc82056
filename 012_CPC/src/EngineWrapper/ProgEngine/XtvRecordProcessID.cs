using System;

using BaseEngine;
using BaseEngineCP;

using FilePath = System.String;

namespace EngineWrapper.ProgEngine
{
    public class XtvRecordProcessID : RecordProcessID
    {
        int m_RecordID;
        BaseXtvGraph2 _GraphOrNull;

        public XtvRecordProcessID(BaseXtvGraph2 graph)
        {
            _GraphOrNull = graph;
        }

        public override bool IsSame(RecordProcessID v)
        {
            return true;
        }

        public override RecordStatus GetStatus()
        {
            // Without a playback graph, 0 goes to the platform as the graph number alongside the
            // recording number.
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetRecordState(_GraphOrNull == null ? 0 : _GraphOrNull.GetID(), m_RecordID);
        }

        public override bool Stop()
        {
            // Uses the same graph-number rule as GetStatus, so both calls address the same
            // recording.
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Record_ThStop(_GraphOrNull == null ? 0 : _GraphOrNull.GetID(), m_RecordID);
            // Reports true whatever the platform stop call did.
            return true;
        }
    }
}
