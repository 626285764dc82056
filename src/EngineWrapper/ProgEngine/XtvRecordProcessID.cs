/*
 * Identifies one engine recording by graph and record number, and passes status queries and stop
 * requests for it to the default engine platform API. The graph comes from the graph object when
 * one was given, otherwise from the stored GraphID.
 */
using System;

using BaseEngine;
using BaseEngineCP;

using FilePath = System.String;

namespace EngineWrapper.ProgEngine
{
    public class XtvRecordProcessID : RecordProcessID
    {
        int m_RecordID;
        /// <summary>
        /// When not null, its GetID() is read on every call and takes precedence over _GraphID.
        /// </summary>
        BaseXtvGraph2 _GraphOrNull;

        /// <summary>
        /// Read only while _GraphOrNull is null, so it stays 0 after the graph-object constructor.
        /// </summary>
        GraphID _GraphID = new GraphID(0);

        /// <summary>
        /// m_RecordID is left at 0 by this constructor.
        /// </summary>
        public XtvRecordProcessID(BaseXtvGraph2 graph)
        {
            _GraphOrNull = graph;
        }

        /// <summary> the engine's record number id on the graph </summary>
        public XtvRecordProcessID(GraphID graph, int recordID)
        {
            _GraphID = graph;
            m_RecordID = recordID;
        }

        public override GraphID GetGraphID()
        {
            return _GraphOrNull == null ? _GraphID : _GraphOrNull.GetID();
        }

        public override int GetID()
        {
            return m_RecordID;
        }

        public override bool IsSame(RecordProcessID v)
        {
            return true;
        }

        public override RecordStatus GetStatus()
        {
            // Without a playback graph, the given graph (0 by default) goes to the platform
            // alongside the recording number.
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetRecordState(_GraphOrNull == null ? _GraphID : _GraphOrNull.GetID(), m_RecordID);
        }

        public override bool Stop()
        {
            // Targets the same graph and record pair as GetStatus.
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Record_ThStop(_GraphOrNull == null ? _GraphID : _GraphOrNull.GetID(), m_RecordID);
            return true;
        }
    }
}
