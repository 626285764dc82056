/*
 * Describes the engine's graphs. GraphDescription holds one graph's ID, caption, type and channel,
 * and tells background graphs from shown ones. GraphDescriptionList holds all of them together
 * with the current graph, the graph limit and the main display rectangle.
 */
using BaseTypes;

namespace BaseEngine
{
    /// <summary>
    /// One graph of the engine as listed by Engine_GetGraphDescriptionList.
    /// </summary>
    public class GraphDescription
    {
        public enum EType
        {
            /// <summary>
            /// Explicit values stop at 6, so eTypeInvalid takes 7 and each later member counts on
            /// from there.
            /// </summary>
            Blank = 0, File = 1, FileTs = 2, Hardmode = 3, DsChannel = 4, BackgroundRecord = 5, Background2 = 6,
            eTypeInvalid, FirstMainVisibleForTimeshift, Playback, RecPlayback, Rec, None, External, EPGtime, Embedded,
            BackgroundPlayback, PIP, RadioBackgroundRecord, RadioBackgroundPlayback
        };

        public GraphID m_GraphID;
        public string m_Caption;
        public EType m_Type;
        public ChannelID m_ChannelID;

        /// <summary>
        /// The graph is shown to the user (not a background record or playback).
        /// </summary>
        public bool IsNotBackgroundPlayback
        {
            get
            {
                // Only the five background record and playback types give false; every other type,
                // including PIP and eTypeInvalid, counts as shown.
                switch (m_Type)
                {
                    case EType.BackgroundRecord:
                    case EType.Background2:
                    case EType.BackgroundPlayback:
                    case EType.RadioBackgroundRecord:
                    case EType.RadioBackgroundPlayback:
                        return false;
                }
                return true;
            }
        }
    }

    public class GraphDescriptionList
    {
        public GraphID m_CurrentGraph;
        public GraphDescription[] m_List;
        public int m_MaxGraphsCount;

        // main display area, in window coordinates
        public int m_MainDisplayLeft;
        public int m_MainDisplayTop;
        public int m_MainDisplayRight;
        public int m_MainDisplayBottom;

        /// <summary>
        /// Read-only alias of m_CurrentGraph under a second name.
        /// </summary>
        public GraphID m_CurrentGraphID { get { return m_CurrentGraph; } }
    }
}
