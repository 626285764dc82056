/*
 * Models a SAT>IP server as a satellite-typed device kind that also owns one cable and one
 * terrestrial tuner on the same device id. Its provider list adds the satellite tuners and, of the
 * other two, only those whose presence flag is set. The host and the flags are saved beside the
 * base settings.
 */
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace Providers
{
	/// <summary>A SAT>IP server on the network with its satellite, cable and terrestrial tuners.</summary>
	public class SatIpProviderType : DvbTunerProviderType
	{
		public string m_Host = "";
		public bool m_bCablePresent;
		public bool m_bTerPresent;
		public bool m_bDiseqSwitchPresent;
		public List<Provider> SatTuners = new List<Provider>();
		public Provider CableTuner;
		public Provider TerTuner;

		/// <summary>
		/// The base always gets the satellite tuner type, whatever devID carries; the cable and
		/// terrestrial providers are made up front and listed only when their flags are set.
		/// </summary>
		public SatIpProviderType(DeviceIDWT devID) : base(new DeviceIDWT { m_ID = devID.m_ID, m_TunerType = ETunerTypes.DVB_S })
		{
			CableTuner = new DvbTunerProvider(new DeviceIDWT { m_ID = devID.m_ID, m_TunerType = ETunerTypes.DVB_C }, this);
			TerTuner = new DvbTunerProvider(new DeviceIDWT { m_ID = devID.m_ID, m_TunerType = ETunerTypes.DVB_T }, this);
		}

		public static string stGetCaption() { return "SAT>IP"; }
		public override string GetCaption() { return string.IsNullOrEmpty(m_Caption) ? stGetCaption() + " " + m_Host : m_Caption; }

		public List<Provider> GetProviders(EGetProvidersType t) { return GetProvidersOfTuner(t); }
		public override List<Provider> GetProvidersOfTuner(EGetProvidersType t)
		{
			var r = base.GetProvidersOfTuner(t);
			r.AddRange(SatTuners);
			if (m_bCablePresent) r.Add(CableTuner);
			if (m_bTerPresent) r.Add(TerTuner);
			return r;
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "Host", m_Host);
			// The flags are stored as letters, so cable plus DiSEqC gives 'cd'; Load tests each
			// letter with Contains, so their order does not matter.
			ini.WriteString(key, "Flags", (m_bCablePresent ? "c" : "") + (m_bTerPresent ? "t" : "") + (m_bDiseqSwitchPresent ? "d" : ""));
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			m_Host = ini.ReadString(key, "Host", "");
			var f = ini.ReadString(key, "Flags", "");
			m_bCablePresent = f.Contains("c");
			m_bTerPresent = f.Contains("t");
			m_bDiseqSwitchPresent = f.Contains("d");
		}
	}
}
