/*
 * Key-binding page with one row per action. A divider is inserted whenever the action type differs
 * from the previous action's, so runs of the same type form groups. OK applies and saves the
 * bindings, and Cancel restores the backup. Rows call `ClearForConflicts` on this owner so that a
 * key assigned to one action is removed from all the others.
 */
using CPC.Loc;
using System.Collections.Generic;
using UIC.Actions;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.ListElements;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class BindPageOptions : BaseDlgPanel, IBindKeyItemModelOwner
	{
		List<BindKeyItemModel> _Panels;

		public BindPageOptions(ContextParams cp)
			: base(cp)
		{
			_Panels = new List<BindKeyItemModel>();

			List<BaseAction> list = ActionsManager._m.ActionsList;

			// Seeding with the first action's type avoids a divider before the first group. For
			// example, types A, A, B, A give dividers before B and before the last A.
			EActionType at_prev = list[0].GetActionType();
			foreach (BaseAction a in list)
			{
				if (a.GetActionType() != at_prev)
				{
					at_prev = a.GetActionType();
					UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}
				
				// The page is passed both as panel parent and as `IBindKeyItemModelOwner`, which
				// lets each row reach `ClearForConflicts`.
				BindKeyItemModel panel = new BindKeyItemModel(this, Creator.RootGroup, a, this);
				_Panels.Add(panel);
			}
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			ApplyOptions();
			ActionsManager._m.Save();
			return EResult.Normal;
		}

		public override string GetCaption() { return CPC.Loc.g.GetString("Options_Bind_Keys"); }

		public override bool OnCancel()
		{
			ActionsManager._m.LoadBackup();
			return false;
		}

		/// <summary>
		/// Removes the given key and remote code from every row except the one for `ac`. A matching
		/// OS key or user key becomes `Unknown`, and a matching remote code becomes empty. A zero
		/// key skips the key checks, and an empty `rc` skips the remote code check.
		/// </summary>
		public void ClearForConflicts(BaseAction ac, MyKeycode key, string rc)
		{
			foreach (BindKeyItemModel p in _Panels)
			{
				if (p._Action == ac)
					continue;

				if (key != 0)
				{
					if (p._OsKey == key)
					{
						p._OsKey = MyKeycode.Unknown;
						p.UpdateValuesInView();
					}

					if (p._UserKey == key)
					{
						p._UserKey = MyKeycode.Unknown;
						p.UpdateValuesInView();
					}
				}

				if (!string.IsNullOrEmpty(rc))
				{
					if (p._RcKey == rc)
					{
						p._RcKey = "";
						p.UpdateValuesInView();
					}
				}
			}
		}
	}
}
