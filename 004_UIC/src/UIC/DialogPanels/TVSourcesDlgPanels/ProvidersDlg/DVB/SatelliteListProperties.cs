/*
 * Lists every satellite name known to the mux tables with the alias the LNB assigns to its
 * position, and writes the aliases back to the LNB. The object parameter must be an Lnb, as the
 * LNB helper's positions button passes it.
 */
using System.Collections.Generic;
using CPC.Loc;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
  class SatelliteListProperties : BaseDlgPanel
  {
    Lnb _Lnb;
    List<SatPositionItemModel> _SatPositionsModels = new List<SatPositionItemModel>();

    public SatelliteListProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
      :base(cp)
    {
      _Lnb = (Lnb)imps.ObjectParam;

      foreach (KeyValuePair<int, string> pair in MuxTablesManager._m.GetSatNames()) 
			{
				int pos = pair.Key;
        SatPositionItemModel spi = new SatPositionItemModel(this, pos, pair.Value, _Lnb.GetAliasForPosition(pos));
        _SatPositionsModels.Add(spi);
      }
    }

    public override EApplyDialogResult ApplyOptions()
    {
      // SetPositionsList receives flat pairs of position then alias, for example [p1, a1, p2, a2].
      List<int> res = new List<int>();
      EApplyDialogResult ret = EApplyDialogResult.NoChanged;
      foreach (SatPositionItemModel spi in _SatPositionsModels)
      {
        int alias = spi.GetAlias();
        res.Add(spi._Position);
        res.Add( spi.GetAlias() );
      }
      _Lnb.SetPositionsList(res);

      return ret;
    }

    public override string GetCaption()
    {
      return Loc.g.GetString("Satellite positions");
    }
  }
}
