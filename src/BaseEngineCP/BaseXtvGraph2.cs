using BaseEngine;
using BaseTypes;
using CPC.Engines;

namespace BaseEngineCP
{
    /// <summary>
    /// A graph that is also its own engine (players without a device layer): it is the only
    /// graph of that engine.
    /// </summary>
    public abstract class BaseXtvGraph2 : Graph
    {
        protected BaseXtvGraph2(GraphID id)
            : base(id)
        {
        }

        /// <summary> the one-entry graph list of such an engine </summary>
        protected GraphDescriptionList GetGraphDescriptionListForOneGraphEngine(bool isPlaying)
        {
            var d = new GraphDescription { m_GraphID = ID, m_Type = isPlaying ? GraphDescription.EType.Playback : GraphDescription.EType.Blank };
            Channel ch = GetCurrentChannel();
            if (ch != null)
            {
                d.m_Caption = ch.m_Caption;
                d.m_ChannelID = ch.m_ID;
            }
            return new GraphDescriptionList { m_CurrentGraph = ID, m_List = new[] { d }, m_MaxGraphsCount = 1 };
        }

        public override GraphPlaybackInfo XtvGraph_GetGraphPlaybackInfo(bool force)
        {
            var i = new GraphPlaybackInfo();
            Channel ch = GetCurrentChannel();
            if (ch != null)
                i.TunerType = ch.m_TunerType;
            i.bIsPaused = IsPaused();
            return i;
        }
    }
}
