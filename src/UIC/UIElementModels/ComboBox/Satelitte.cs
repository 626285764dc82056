/*
 * Satelitte is a DVB-S position combo-box model, built either from a transponder list ID or from
 * an Lnb whose positions it edits. Update loads the position list and sets _CurrentID to its first
 * entry. GetItemsList builds satellite name rows with a leading "None" row. The popup handler and
 * OnChanged map a chosen row back to a position through the cached _SatTotalPositions. OnOK writes
 * the chosen position back to the Lnb through SetFirstPosition, so the properties button calls it
 * before switching pages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseTypes;
using CPC.Loc;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using UIC.DialogPanels;
using UIC.PlatformDepended.API;

namespace UIC.UIElementModels.ComboBox
{
    class Satelitte : DVBPosition
    {        
        private Lnb _Lnb;
		private CTransponderListID _TransponderListID;
		/// <summary>
		/// Positions read from the Lnb in Update; OnOK passes this list to SetFirstPosition
		/// together with the current position.
		/// </summary>
		private List<int> _SelectedPositionsList = new List<int>();

		/// <summary>
		/// Positions parallel to _SatTotalPositionsCaptions, with 0 at index 0 for the "None" row.
		/// </summary>
		private List<int> _SatTotalPositions;
		private List<string> _SatTotalPositionsCaptions;

		protected override ETunerType GetTunerType()
        {
            return ETunerType.Dvbs;
        }

        public Satelitte(BaseDlgPanel context, CTransponderListID trID, UIC.Editors.IGroup group)
            : base(context, trID,group)
        {
			_TransponderListID = trID;
        }
        public override bool IsNeedPropertiesButton()
        {
            // The button is shown only on one platform, and only when the model was built from an
            // Lnb.
            return CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Lorvolin
                   && _Lnb != null;
        }

        public override void OnOptionsButtonClick()
        {
            // The current pick is written to the Lnb before its properties page opens, and Update
            // reloads the positions afterwards.
            OnOK();
            DlgPanelInitParams ph = new DlgPanelInitParams();
            ph.ObjectParam = _Lnb;
            _Context.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.SatPositionsProperties, UIC.RightSide.ERightSideMode.NoneNone, ph);
            Update();
        }

        public Satelitte(BaseDlgPanel context, Lnb lnb, UIC.Editors.IGroup group)
            : base(context,null,group)
        {
			_Lnb = lnb;			
            Update();
            CreateView(context,group);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

		internal List<ShortProviderID> GetCurrentrProviders()
		{
			List<ShortProviderID> list = new List<ShortProviderID>(); 
	
			List<Providers.Provider> pp = _Lnb.PublicGetProviders(EGetProvidersType.Disabled);
			// Returns null rather than an empty list when the Lnb has no providers of that kind.
			if (pp.Count == 0)
			{
				return null;
			}

			foreach (Providers.Provider p in pp)
			{
				ShortProviderID spi = p.GetShortProviderID() ;
				// Each provider ID is stamped with the current position, cast to UInt16.
				spi.m_Position =(UInt16)_CurrentID.SatPosition;
				list.Add(spi);
			}
			return list;
		}

		public override void Update()
        {
			if (_Lnb != null)
			{
				_SelectedPositionsList = _Lnb.GetLnbPositionsList();
			}
			else
			{
				_SelectedPositionsList.Add(_TransponderListID.SatPosition);
				_SelectedPositionsList.Add(_TransponderListID.SatPosition);
			}

			// An empty position list gives position 0.
			_CurrentID = new CTransponderListID(ETunerType.Dvbs, (_SelectedPositionsList.Count > 0) ? _SelectedPositionsList[0]  : 0);
			SetValue(GetValue());
		}

		protected override string GetValue()
		{
			if (_CurrentID == null)
			{
				return "";
			}

			int SatPosition = _CurrentID.SatPosition;
			if (_CurrentID.IsEmpty())
			{
				return CPC.Loc.g.GetString("None");
			}
			return MuxTablesManager._m.GetSatelliteName(SatPosition, true);
		}

		
		protected override string GetValueName()
		{
			return "Options_Sat";
		}

		public override void OnShowPopupDialog()
        {
            // build list.
            int selected;
            List<string> list = GetItemsList(out selected);

            // show dlg.
            if (list == null || list.Count == 0)
                return;


            PlatformDialogs.ShowCustomListDlg(list, selected, GetCaption(), delegate(int index)
            {
                // Row 0 is the inserted "None" row and clears the ID; any other row takes the
                // position at the same index.
                _CurrentID = (index == 0)
                                     ? CTransponderListID.Empty
                                     : new CTransponderListID(GetTunerType(), _SatTotalPositions[index]);
                SetValue(GetValue());
            }, false);
        }


        
		public override List<string> GetItemsList(out int selected)
        {
            List<ListInfo> list = CheckTablesList();
            selected = -1;
            if (list == null || list.Count == 0)
                return null;


            _SatTotalPositionsCaptions = MuxTablesManager._m.GetSatNames(ETunerType.Dvbs, out _SatTotalPositions);

            if (_SatTotalPositions != null)
            {
                // Example: positions 10 and 20 become 0, 10, 20, with captions None, name, name. A
                // current position of 20 selects row 2, and a position not in the list selects row
                // 0.
                _SatTotalPositions.Insert(0, 0);
                _SatTotalPositionsCaptions.Insert(0, CPC.Loc.g.GetString("None"));
            }

            // Without a positions list there is nothing to pick from.
            if (_SatTotalPositions == null)
            {
                _SatTotalPositionsCaptions = null;
                return null;
            }
            int index = _SatTotalPositions.IndexOf(_CurrentID.SatPosition);
            selected = index >= 0 ? index : 0;

			return _SatTotalPositionsCaptions;
        }

		public override EApplyDialogResult OnOK()
        {
			if (_Lnb == null)
				return EApplyDialogResult.NoChanged;

			_Lnb.SetFirstPosition(_SelectedPositionsList, GetCurrentID().SatPosition);
			return EApplyDialogResult.Changed;
        }

		public override void OnChanged(string v)
        {
			if (_SatTotalPositionsCaptions == null)
				return;

			int i = _SatTotalPositionsCaptions.IndexOf(v);
			// Row 0 and unknown captions (index -1) both clear the selection.
			_CurrentID = (i <= 0) ? CTransponderListID.Empty : new CTransponderListID(GetTunerType(), _SatTotalPositions[i]);		
		}
	}
}
