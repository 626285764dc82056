/*
 * Lists each satellite name known to MuxTablesManager, paired with the alias the Lnb passed in
 * ObjectParam holds for that position. ApplyOptions writes them back as one flat list of position
 * and alias pairs, such as [p1, a1, p2, a2], and always reports NoChanged.
 */
using System.Collections.Generic;
using System.Text;

using UIC.AppWindows;
using UIC.UIElementModels;

using Providers.Satellite.Objects;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
	class SatelliteListProperties : BaseDlgPanel
	{
		List<SatPositionItemModel> _SatPositionsModels = new List<SatPositionItemModel>();
		Lnb _Lnb;

		public SatelliteListProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			// ObjectParam must be an Lnb, as MoreOnePositionClick in LnbPropertiesHelper passes
			// it.
			_Lnb = (Lnb)imps.ObjectParam;

			var res = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetSatNames();
			foreach (var kv in res)
			{
				int position = kv.Key;
				SatPositionItemModel iid = new SatPositionItemModel(this, position, kv.Value, _Lnb.GetAliasForPosition(position));
				_SatPositionsModels.Add(iid);
			}
		}

		#region Options dialog interface
		/// <summary>
		/// The result stays NoChanged even though the Lnb's position list is always rewritten.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			List<int> listv = new List<int>();

			var res = EApplyDialogResult.NoChanged;
			foreach (var pi in _SatPositionsModels)
			{
				int alias = pi.GetAlias();
				listv.Add(pi._Position);
				listv.Add(pi.GetAlias());
			}
			_Lnb.SetPositionsList(listv);
			return res;
		}
		#endregion

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Satellite positions");
		}
	}

}
