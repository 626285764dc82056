/*
 * Holds one set of tuning parameters (frequency, symbol rate, polarization, modulation, FEC,
 * roll-off, pilot, extension value) together with name, group, device and URL fields; the
 * constructor fills defaults and Assign overwrites them from another instance.
 */
namespace BaseTypes
{
    public class CTransponderInfo
    {
        public string m_ChName;
        public string m_GroupName;
        public int m_Frequency;
        public int m_SymbolRate;
        public bool m_IsVertPol;
        public EModulationValues m_Modulation;
        public DeviceID m_DeviceID;
        public EFecValues m_FEC;
        public string m_Url;
        public ERollOffValues m_RollOff;
        public EPilotValues m_Pilot;
        public S2ExtParams m_S2Ext;

        public CTransponderInfo()
        {
            m_Frequency = 0;
            m_SymbolRate = 0;
            m_IsVertPol = false;
            m_Modulation = EModulationValues.NotDefined;
            m_ChName = "";
            m_GroupName = "";
            m_DeviceID = DeviceID.Empty();
            // FEC defaults to its automatic value, while modulation, roll-off and pilot default to
            // NotDefined.
            m_FEC = EFecValues.FEC_AUTO;
            // The URL starts null, unlike the name strings, which start empty.
            m_Url = null;
            m_RollOff = ERollOffValues.NotDefined;
            m_Pilot = EPilotValues.NotDefined;
            m_S2Ext.Value = 0;
        }

        /// <summary>
        /// Overwrites all twelve fields with those of c; c must not be null.
        /// </summary>
        public void Assign(CTransponderInfo c)
        {
            m_ChName = c.m_ChName;
            m_GroupName = c.m_GroupName;
            m_Frequency = c.m_Frequency;
            m_SymbolRate = c.m_SymbolRate;
            m_IsVertPol = c.m_IsVertPol;
            m_Modulation = c.m_Modulation;
            m_DeviceID = c.m_DeviceID;
            m_FEC = c.m_FEC;
            m_Url = c.m_Url;
            m_RollOff = c.m_RollOff;
            m_Pilot = c.m_Pilot;
            m_S2Ext = c.m_S2Ext;
        }
    }
}
