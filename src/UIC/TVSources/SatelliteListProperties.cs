/*
 * Lists every satellite name known to the mux tables, each with the alias that the LNB passed in
 * ObjectParam holds for its position; on apply, all pairs are written back to that LNB.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftSide;
using UIC.UIElementModels;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using CPC.Loc;


namespace UIC.TVSources
{
    /// <summary>
    /// Окно просмотра сателлитов
    /// </summary>
    class SatelliteListProperties : LeftSideBasePage 	
    {
        /// <summary>
        /// Holds one model per satellite, in the order GetSatNames enumerates them; ApplyOptions
        /// writes them back in the same order.
        /// </summary>
        List<SatPositionItemModel> _SatPositionsModels = new List<SatPositionItemModel>();


        Lnb _Lnb;
        public SatelliteListProperties(object parentView, LeftSideBasePage.ContextParams cp, LeftSideInitParams imps)
            : base(cp)
		{
            // ObjectParam must be an Lnb; any other value fails the cast.
            this._Lnb = (Lnb)imps.ObjectParam;


			foreach (KeyValuePair<int, string> pair in  MuxTablesManager._m.GetSatNames() )
            {
                int position = pair.Key;
                SatPositionItemModel sat_item = new SatPositionItemModel(this,position, pair.Value, this._Lnb.GetAliasForPosition(position) );
                this._SatPositionsModels.Add(sat_item);
            }
        }



        public override EApplyDialogResult ApplyOptions()
        {

            List<int> alias = new List<int>();
            EApplyDialogResult ec = EApplyDialogResult.NoChanged;
            foreach (SatPositionItemModel item in this._SatPositionsModels)
            {
                item.GetAlias(); //обновляем данные в this._SatPositionsModels item                
                // The list is flat, holding the position and then the alias for each item, so
                // positions 10 and 20 give [10, alias of 10, 20, alias of 20].
                alias.Add(item._Position);
                alias.Add(item.GetAlias());
            }

            this._Lnb.SetPositionsList(alias);

            return ec;
        }//ApplyOptions..

        public override string GetCaption()
        {
            return g.GetString("Satellite positions");
        }

        
    }
}
