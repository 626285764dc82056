namespace Providers.Satellite.Objects
{
	/// <summary>A DiSEqC positioner (motor); its port holds the LNB it moves.</summary>
	public class Positioner : TVSourceSatelliteItem
	{
		public Positioner(TvSourceItem parent)
		{
			SetParent(parent);
		}

		public override EObjID GetID() { return EObjID.Positioner; }
		public override void ShowDialog(ProviderType.ShowBasicDialogParams prms)
		{
			if (PEMain.st != null && PEMain.st.Dialogs != null) PEMain.st.Dialogs.DiseqPositionerDlg(prms.Owner, this, prms.ResultAction);
		}
	}
}
