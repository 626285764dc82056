using System;
using System.Collections.Generic;

using BaseEngine;

namespace BaseTypes
{
	public class TransponderInfo
	{
		public string m_ChName;
		public string m_GroupName;

		public int m_Frequency;

		public int m_SymbolRate;

		public bool m_IsVertPol;
		public DvbModulationPack m_DvbModulationPack;
		public S2ExtParams m_S2Ext;
		public string m_Url;

		/// <summary>
		/// Names start empty but m_Url starts null, so code must null-check the URL and not the
		/// names.
		/// </summary>
		public TransponderInfo()
		{
			m_Frequency = 0;
			m_SymbolRate = 0;
			m_IsVertPol = false;
			// Both packs are cleared through their Value member, which zeroes every packed
			// modulation and S2 field at once.
			m_DvbModulationPack.Value = 0;
			m_ChName = "";
			m_GroupName = "";
			m_Url = null;
			m_S2Ext.Value = 0;
		}

		/// <summary>
		/// Copies every field of c, including the URL and S2 extension, so the two objects describe
		/// the same transponder.
		/// </summary>
		public void Assign(TransponderInfo c)
		{
			m_ChName = c.m_ChName;
			m_GroupName = c.m_GroupName;

			m_Frequency = c.m_Frequency;
			m_SymbolRate = c.m_SymbolRate;
			m_IsVertPol = c.m_IsVertPol;
			m_DvbModulationPack = c.m_DvbModulationPack;
			m_Url = c.m_Url;
			m_S2Ext = c.m_S2Ext;
		}
	}

	public class DeliverySystemInfo
	{
		public UInt16 m_NID;									//! NID (for DVB-C & T)
		public UInt16 m_TID;									//! TID (for DVB-C & T)
		/// <summary>
		/// An array, so one delivery system can list several frequencies.
		/// </summary>
		public int[] m_Freq;									//! Frequency/Channel
		public int m_SymbolRate;								//! Symbolrate (for DVB-C + DVB-S)
		public EModulationValues m_Modulation;					//! Modulation QPSK/QAM16 and so on (for DVB-C)
		public bool m_IsVertialPolarization;					//! Horizontal/Vertical Polarization (for DVB-S)
		public bool m_IsCircual;								//! Lineary/Circual Polarization (for DVB-S)
		public bool m_IsDvbS2; 									//! (for DVB-S)
		public EFecValues m_FEC;								//! FEC (for DVB-S)
		public ERollOffValues m_RollOff;						//! RollOff
		public ETunerTypes m_TunerType;								//! Cable/Sat/Terrestrial
		public int m_SatPosition;								//! Sat Position for DVB-S
    }

	public class MisInfo
	{
		public bool m_bIsDVB;
		public List<byte> m_Streams;
	};
}
