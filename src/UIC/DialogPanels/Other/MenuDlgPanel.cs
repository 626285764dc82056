/*
 * Builds a menu from MenuModelsFactory for the given mode and parameters, adding a divider view
 * before each divider entry. When localization changes it rebuilds the menu from scratch, and
 * BeforeDestroy drops that subscription.
 */
using UIC.MenuModels;
using UIC.UIElementModels;
using UIC.Actions;
using UIC.LeftSide;


namespace UIC.DialogPanels.Other
{
	public class MenuDlgPanel : BaseDlgPanel
	{
		DlgPanelInitParams _Params;
		EMenuMode _Mode;

		public MenuDlgPanel(ContextParams cp, EMenuMode mode, DlgPanelInitParams imps, ref int focusedItem) :
			base(cp)
		{
			_Mode = mode;
			_Params = imps;

			CreateMenu(ref focusedItem);
			Loc.OnLocalizationChanged += Loc_OnLocalizationChanged;
		}

		void Loc_OnLocalizationChanged()
		{
			Creator.RootGroup.ClearChilds();
			int f = -1;
			// The rebuilt focus index goes into a local and is not used.
			CreateMenu(ref f);
		}

		void CreateMenu(ref int focusedItem)
		{
			UicMenuItemList l = new UicMenuItemList(OwnerAppWindow);
			int selIndex = -1;
			MenuModelsFactory.CreateMenus2(_Mode, _Params, l, ref selIndex, false);

			// uiIndex counts UI children, with one extra for each divider view. For items A, B
			// (divider), C with selIndex 2, C sits at UI index 3.
			for (int index = 0, uiIndex = 0; index < l.Count; index++, uiIndex++)
			{
				if (l[index].IsDiv)
				{
					UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
					uiIndex++;
				}

				new MenuItemModel(this, index, l[index], selIndex);
				if (selIndex == index)
				{
					focusedItem = uiIndex;
				}
			}
		}

		public override void OnUpdateOfParameter(DlgPanelInitParams imps)
		{
			// Only the mode is updated; _Params keeps the value passed at construction.
			_Mode = imps.MenuMode;
			OwnerAppWindow.IUIMainApi_UpdateMenuPanelView();
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override string GetCaption()
		{
			return MenuModelsFactory.GetMenuCaption(_Mode, _Params.ParentItem, OwnerAppWindow);
		}

		public override void BeforeDestroy()
		{
			Loc.OnLocalizationChanged -= Loc_OnLocalizationChanged;
			base.BeforeDestroy();
			return;
		}
	}
}
