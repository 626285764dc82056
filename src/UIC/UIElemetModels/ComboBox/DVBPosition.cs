/*
 * Abstract base for combo boxes that choose a transponder list (position) for a tuner type. It
 * holds the chosen CTransponderListID. Subclasses override GetTunerType, which drives both the
 * caption and the table lookup in CheckTablesList.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using Providers.Satellite;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Tuners;
using UIC.PopupDialogs;

namespace UIC.UIElemetModels.ComboBox
{
	internal abstract class DVBPosition : BaseModel
	{
		protected CTransponderListID _CurrentID;

		/// 
		///	Переопределяем GetTunerType в наследниках для выбора типа тюнера
		///
		protected virtual BaseTypes.ETunerType GetTunerType()
		{
			// The default combines the MeldaTra and Satellite flags.
			return BaseTypes.ETunerType.MeldaTra | BaseTypes.ETunerType.Satellite;
		}

		public DVBPosition(LeftMenuPageModelContext context, CTransponderListID trID, IGroup group)
						: base(context)
		{
			// With a null ID no view is created and _CurrentID stays null.
			if (trID != null)
			{
				_CurrentID = trID;
				CreateView(context, group);
				SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			}
		}

		public CTransponderListID GetCurrentID()
		{
			return _CurrentID;
		}

		public override bool IsForceUseSelectedAfterGetItemsList()
		{
			return true;
		}

		public virtual void Update()
		{ }

		protected override string GetCaption()
		{
			return CPC.Loc.GetTunerTypeCaption(GetTunerType());
		}

		protected List<TranspondersBase.ListInfo> CheckTablesList()
		{
			// If the first lookup gives null or an empty list, the tables are refreshed and
			// fetched once more. A second miss shows an error but still returns that null or empty
			// list, so callers must handle both cases.
			List<TranspondersBase.ListInfo> lst = TranspondersBase.MuxTablesManager._m.GetListByType(GetTunerType());
			if (lst == null || lst.Count == 0)
			{
				TranspondersBase.MuxTablesManager._m.Refresh();
				lst = TranspondersBase.MuxTablesManager._m.GetListByType(GetTunerType());
				if (lst == null || lst.Count == 0)
				{
					MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("There are no tables. Please wait of updating or start update again"), _Context.OwnerAppWindow);
				}
			}
			return lst;
		}
	}
}
