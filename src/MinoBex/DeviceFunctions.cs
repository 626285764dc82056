/*
 * Gives GetSignalState shorthand overloads and holds positioner settings.
 */
using ChFormat;

namespace MinoBex
{
    public partial class DeviceFunctions
    {
        /// <summary>
        /// Uses an empty device ID, so the full overload receives only the graph.
        /// </summary>
        public static BaseEngine.SignalInfo GetSignalState(BaseEngine.Graph graph)
        {
            return GetSignalState(BaseTypes.DeviceID.Empty(), graph);
        }

        /// <summary>
        /// The null cast picks the two-argument overload instead of recursing into this one.
        /// </summary>
        public static BaseEngine.SignalInfo GetSignalState(BaseTypes.DeviceID devid)
        {
            return GetSignalState(devid, (BaseEngine.Graph)null);
        }

        /// <summary>
        /// Plain field holder for the enable flag, coordinates and per-degree delay.
        /// </summary>
        public class CUsalsSettings
        {
            public bool m_bEnabled;
            public double m_Latitude;
            public double m_Longitude;
            public System.TimeSpan m_PositionerDelayPerDegree;
        }
    }
}
