namespace BaseEngine
{
    public partial class Graph
    {
        /// <summary>3D parallax of all graphs, kept in the AV settings.</summary>
        public static int GetParallax() { return CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax; }
        public static void SetParallax(int value) { CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax = value; }
    }
}
