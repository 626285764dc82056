using System;
using System.Collections.Generic;

namespace BaseEngine
{
    /// <summary>
    /// Options of the BDA (DVB) device layer, read with Get_BDA and written with BDA_Set.
    /// </summary>
    public class BDAOptions
    {
        /// <summary> names of the device modes; m_ModeIndex selects one </summary>
        public List<string> m_Modes = new List<string>();
        public int m_ModeIndex;
        public TimeSpan m_DiseqDelay;
        public int m_DiseqRepeatCount2;
        public bool m_IsUseDemultiplexor;
        public bool m_IsUseTunerRequest;
        public bool m_IsUseSymbolrateinKS;
        public bool m_IsNotStartMoreOneDeviceAtOnce;
        public bool m_bHybridTuner_C_T_Possible;
        public bool m_bHybridTuner_C_T;
    }
}
