/*
 * Holds one DiSEqC tree entry's settings: LNB type, two LOF values, switch, power, angular
 * position, device ID and two DiSEqC device slots. GetDiseqPort reports the port of the first slot
 * holding a port-selecting device type.
 */
namespace MinoBex
{
	public class CDiseqTreeItem
	{
		//
		// Structures
		//
		public struct TDiseqDevice
		{
			public EDiseqTypes m_Type;
			public int m_PortOrPosition;
		}


		//
		// Public attributes
		//
		public ELnbTypes m_LnbType;
		public int m_LOF1;
		public int m_LOF2;
		public int m_Switch;
		public bool m_Power;
		public int m_AngularPositionX10;
		public TDiseqDevice[] m_DiseqDevices;
		public BaseTypes.DeviceID m_DeviceID;


		//
		// Constructor
		//
		public CDiseqTreeItem()
		{
			m_LnbType = ELnbTypes.KuUniversal;
			m_Switch = 0;
			m_LOF2 = 0;
			m_LOF1 = 0;
			m_Power = false;
			m_AngularPositionX10 = 0;
			// There are exactly two slots, and GetDiseqPort scans the same fixed count, so
			// changing the size means changing both loops.
			m_DiseqDevices = new TDiseqDevice[2];
			int i = 0;
			while (i < 2)
			{
				// m_PortOrPosition keeps its struct default of 0.
				m_DiseqDevices[i].m_Type = EDiseqTypes.DT_NONE;
				i++;
			}

		}

		//
		// GetDiseqPort
		//
		public int GetDiseqPort()
		{
			int i = 0;
			while (i < 2)
			{
				if ((m_DiseqDevices[i].m_Type == EDiseqTypes.DT_10)
					|| (m_DiseqDevices[i].m_Type == EDiseqTypes.DT_11)
					|| (m_DiseqDevices[i].m_Type == EDiseqTypes.DT_22KHZ)
					|| (m_DiseqDevices[i].m_Type == EDiseqTypes.DT_MutltiSwitch))
				{
					// Slot 0 wins over slot 1 when both hold a matching type. Other types are
					// skipped.
					return m_DiseqDevices[i].m_PortOrPosition;
				}
				i++;
			}
			// This 0 means no slot matched, but it looks the same as a matching device set to port
			// 0.
			return 0;
		}

	}

}
