/*
 * Abstract base for combo boxes that pick a transponder list for a tuner type. It keeps the
 * selected CTransponderListID and builds its view only when an ID is given. Subclasses get
 * CheckTablesList, which fetches the mux tables for GetTunerType, refreshes the table manager once
 * if none are found, and shows an error if there are still none.
 */
using CPC.Engines.Tuner;
using static CPC.Loc;
using Providers.Satellite;
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
    abstract class DVBPosition : BaseModel
    {
        // Current in memory value
        protected CTransponderListID _CurrentID;

        /// <summary>
        /// Subclasses override this to narrow the tuner type; the default ETT_All_Main also decides
        /// the caption and the table lookup.
        /// </summary>
        protected virtual BaseTypes.ETunerType GetTunerType()
        {
            return BaseTypes.ETunerType.ETT_All_Main;
        }

        #region Constructor
        public DVBPosition(UIC.DialogPanels.BaseDlgPanel context, CTransponderListID trID, IGroup group)
            : base(context)
        {
            // With a null ID no view is created and _CurrentID stays null, which GetCurrentID then
            // returns.
            if (trID != null)
            {
                _CurrentID = trID;

                CreateView(context, group);
                SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            }
        }
        #endregion

        #region Public methods
        public CTransponderListID GetCurrentID()
        {
            return _CurrentID;
        }

        /// <summary>
        /// _CurrentID always should be selected after GetItemsList()
        /// </summary>
        public override bool IsForceUseSelectedAfterGetItemsList()
        {
            return true;
        }

        public virtual void Update()
        {
        }
        #endregion

        #region Private methods
        protected override string GetCaption()
        {
            return CPC.Loc.GetTunerTypeCaption(GetTunerType());
        }

        protected List<TranspondersBase.ListInfo> CheckTablesList()
        {
            List<Providers.Satellite.TranspondersBase.ListInfo> listTo = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetListByType(GetTunerType());
            // A null or empty list triggers one refresh and a second lookup. If that is also
            // empty, an error box is shown and the null or empty list is still returned, so
            // callers must handle both.
            if ((listTo == null) || (listTo.Count == 0))
            {
                Providers.Satellite.TranspondersBase.MuxTablesManager._m.Refresh();
                listTo = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetListByType(GetTunerType());
                if ((listTo == null) || (listTo.Count == 0))
                {
                    UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(g.GetString("There are no tables. Please wait of updating or start update again"),
                        _Context.OwnerAppWindow);
                }
            }
            return listTo;
        }
        #endregion
    }
}
