/*
 * Lists one key-binding row per registered action, with a divider wherever the action type
 * changes. ClearForConflicts removes a key or remote code from every other row once it is given to
 * one action. OK applies the rows and saves the bindings, and Cancel restores the backup held by
 * the actions manager.
 */
using System.Collections.Generic;
using CPC.Loc;
using UIC.LeftSide;
using UIC.Actions;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
	public class BindPageOptions : LeftSideBasePage, IBindKeyItemModelOwner
	{
		List<BindKeyItemModel> _Panels;

		public BindPageOptions(object parentView, ContextParams cp) : base(cp)
		{
			_Panels = new List<BindKeyItemModel>();
			var actList = ActionsManager._m.ActionsList;
			// Seeding with the first action's type puts no divider before the first group: types
			// A, A, B, B give one divider, between the two groups. The action list must not be
			// empty.
			EActionType curType = actList[0].GetActionType();

			foreach (var act in actList)
			{
				if (act.GetActionType() != curType)
				{
					curType = act.GetActionType();
					UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}

				var panel = new BindKeyItemModel(this, Creator.RootGroup, act, this);
				_Panels.Add(panel);
			}
		}
		

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			ApplyOptions();
			ActionsManager._m.Save();

			return EResult.Normal;
		}

		public override string GetCaption()
		{		
			return g.GetString("Options_Bind_Keys");
		}

		public override bool OnCancel()
		{
			ActionsManager._m.LoadBackup();
			return false;
		}

		/// <summary>
		/// An Unknown key or an empty remote code never counts as a conflict, so clearing one
		/// binding does not wipe blank entries in other rows.
		/// </summary>
		public void ClearForConflicts(BaseAction ac, Actions.MyKeycode key, string rc)
		{
			foreach(var p in _Panels)
			{
				if(p._Action == ac) //этот не трогаем
					continue;

				//нашли в другом
				if(key != Actions.MyKeycode.Unknown && p._OsKey == key)
				{
					p._OsKey = Actions.MyKeycode.Unknown;
					p.UpdateValuesInView();
				}

				//нашли в другом
				if(key != Actions.MyKeycode.Unknown && p._UserKey == key)
				{
					p._UserKey = Actions.MyKeycode.Unknown;
					p.UpdateValuesInView();
				}

				if(!string.IsNullOrEmpty(rc) && p._RcKey == rc)
				{
					p._RcKey = "";
					p.UpdateValuesInView();
				}
			}
		}

	}
}
