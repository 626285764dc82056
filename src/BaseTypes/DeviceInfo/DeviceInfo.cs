/*
 * Holds descriptive data about a single device in public fields. The device's identifier is either
 * supplied at construction or assigned later.
 */
using System;

namespace BaseTypes.DeviceInfo
{
    public class DeviceInfo
    {
        public string m_Name2;
        public String m_FileName;
        public String m_Author;
        public Int32 m_Version;
        public Int32 m_ApiVersion;
        public ECaps m_Caps;
        public EState m_State;

        public DeviceIDWT m_ID;

        public DeviceInfo(DeviceIDWT devID)
        {
            m_ID = devID;
        }

        /// <summary>
        /// Leaves m_ID at its default value, so callers must set it themselves.
        /// </summary>
        public DeviceInfo()
        {

        }
    }

}
