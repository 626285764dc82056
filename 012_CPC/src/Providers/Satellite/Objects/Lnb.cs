using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace Providers.Satellite.Objects
{
	/// <summary>An LNB: its oscillator frequencies (kHz), switch frequency and the satellite
	/// positions it receives. Hangs on a tuner, a switch or a positioner.</summary>
	public class Lnb : TVSourceSatelliteItem
	{
		public int m_LOF1 = 9750000;
		public int m_LOF2 = 10600000;
		public int m_Switch = 11700000;
		public ELnbTypes m_LnbType;
		public bool m_bPower = true;
		List<int> m_Positions = new List<int>();
		readonly Dictionary<int, int> m_Aliases = new Dictionary<int, int>();

		public Lnb(TvSourceItem parent)
		{
			SetParent(parent);
		}

		public override EObjID GetID() { return EObjID.LNB; }
		public override void ShowDialog(ProviderType.ShowBasicDialogParams prms)
		{
			if (PEMain.st != null && PEMain.st.Dialogs != null) PEMain.st.Dialogs.LnbSettingDlg(prms.Owner, this, prms.ResultAction);
		}

		public List<int> GetLnbPositionsList() { return new List<int>(m_Positions); }
		public void SetLnbPositionsList(List<int> l) { m_Positions = new List<int>(l); }
		/// <summary>The aliases of the satellite positions, as the satellite list page gives them: position, alias, position, alias...</summary>
		public void SetPositionsList(List<int> l)
		{
			m_Aliases.Clear();
			for (int i = 0; i + 1 < l.Count; i += 2)
				if (l[i + 1] != 0) m_Aliases[l[i]] = l[i + 1];
		}
		public void SetFirstPosition(List<int> l, int pos)
		{
			l.Remove(pos);
			l.Insert(0, pos);
			SetLnbPositionsList(l);
		}
		/// <summary>The user's number (0..99) for the satellite at pos; 0 when none.</summary>
		public int GetAliasForPosition(int pos)
		{
			int a;
			return m_Aliases.TryGetValue(pos, out a) ? a : 0;
		}

		/// <summary>The tuner this LNB is wired to, through switches and positioners.</summary>
		public DvbTunerProviderType GetTuner()
		{
			TvSourceItem p = GetParent();
			while (p != null && !(p is DvbTunerProviderType)) p = p.GetParent();
			return (DvbTunerProviderType)p;
		}

		/// <summary>The tuner's providers of this LNB's positions.</summary>
		public List<Provider> PublicGetProviders(EGetProvidersType t)
		{
			var tuner = GetTuner();
			if (tuner == null) return new List<Provider>();
			return tuner.GetProvidersOfTuner(t).OfType<SatelliteTunerProvider>().Where(p => m_Positions.Contains(p.SatPosition)).Cast<Provider>().ToList();
		}
	}
}
