/*
 * Plain data holders for media graphs: each GraphDescription pairs a Graph with a caption, kind
 * and channel, and GraphDescriptionList groups these with a current graph and the main display
 * bounds.
 */
using DirectShowLib;

using BaseTypes;

namespace BaseEngine
{
    public class GraphDescription
    {
        public Graph m_ID;

        public string m_Caption;

        /// <summary>
        /// Each member has an explicit value that differs from its declaration order, so stored or
        /// compared values depend on these numbers.
        /// </summary>
        public enum EType
        {
            Background2 = 6, //Second Background graph
            BackgroundRecord = 5, //Background record graph
            DsChannel = 4, //Live
            Hardmode = 3, //Hardmode
            FileTs = 2, //TS capture file
            Blank = 0,
            File = 1
           
        };
        public EType m_Type;
        public BaseTypes.ChannelID m_ChannelID;
    }

    public class GraphDescriptionList
    {
        public Graph m_CurrentGraph;


        public GraphDescription[] m_List;
        public int m_MaxGraphsCount;

        //Main Display area (in window coordinates)
        public int m_MainDisplayLeft;
        public int m_MainDisplayTop;
        public int m_MainDisplayRight;
        public int m_MainDisplayBottom;
       
    }
}
