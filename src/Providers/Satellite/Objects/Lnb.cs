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
		/// <summary>The satellite list page's rows: position, alias, position, alias... An alias of -1 (not
		/// ticked) takes the position off this LNB, 0..99 keeps or adds it with that alias.</summary>
		public void SetPositionsList(List<int> l)
		{
			m_Aliases.Clear();
			var on = new List<int>();
			var off = new List<int>();
			for (int i = 0; i + 1 < l.Count; i += 2)
				if (l[i + 1] >= 0) { on.Add(l[i]); m_Aliases[l[i]] = l[i + 1]; }
				else off.Add(l[i]);
			m_Positions = m_Positions.Except(off).Union(on).ToList();
		}
		/// <summary>Puts pos first in l and makes that the LNB's positions; 0, no satellite chosen, is none.</summary>
		public void SetFirstPosition(List<int> l, int pos)
		{
			l.Remove(pos);
			if (pos != 0) l.Insert(0, pos);
			SetLnbPositionsList(l);
		}
		/// <summary>The user's number (0..99) for the satellite at pos; -1 when the LNB has not that position.</summary>
		public int GetAliasForPosition(int pos)
		{
			int a;
			if (!m_Positions.Contains(pos)) return -1;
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
