/*
 * Holds a DiSEqC switch's type, which GetPortCount turns into the number of ports;
 * TvSourcesManager saves that type as an int and walks that many ports.
 */
using BaseTypes;

namespace Providers.Satellite.Objects
{
	/// <summary>A DiSEqC switch; its ports hold LNBs.</summary>
	public class Switch : TVSourceSatelliteItem
	{
		EDiseqTypes m_Type = EDiseqTypes.DT_10;

		public Switch(TvSourceItem parent)
		{
			SetParent(parent);
		}

		public override EObjID GetID() { return EObjID.Switch; }
		public EDiseqTypes GetSwitchType() { return m_Type; }
		public void SetSwitchType(EDiseqTypes t) { m_Type = t; }
		public override int GetPortCount()
		{
			switch (m_Type)
			{
				// Tone burst and 22 kHz choose between 2 inputs and DT_11 gives 16; DT_10 and any
				// other type fall through to 4.
				case EDiseqTypes.DT_TONE_BUST: case EDiseqTypes.DT_22KHZ: return 2;
				case EDiseqTypes.DT_11: return 16;
			}
			return 4;
		}
		public override void ShowDialog(ProviderType.ShowBasicDialogParams prms)
		{
			if (PEMain.st != null && PEMain.st.Dialogs != null) PEMain.st.Dialogs.SwitchSettingsDlg(prms.Owner, this, prms.ResultAction);
		}
	}
}
