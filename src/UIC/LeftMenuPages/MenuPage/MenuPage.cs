/*
 * Builds a left-menu page for one menu mode. The constructor stores the mode and parameters, has
 * GenMenuItems.CreateMenus2 fill an item list, and wraps each item in a MenuItemModel. The menu is
 * rebuilt whenever localization changes, until BeforeDestroy unsubscribes.
 */
using UIC.AppWindows;
using Loc = CPC.Loc.g;
using UIC.UIElementModels;
using UIC.MenuModels;

namespace UIC.LeftMenuPages.MenuPage
{
	public class MenuPage : LeftMenuPageModelContext
	{
		MenuPanelInitParams _Params;
		EMenuMode _Mode;

		public MenuPage(object parentView, LeftMenuPageModelContext.ContextParams cp, EMenuMode mode, MenuPanelInitParams imps, ref int focusedItem) : base(cp)
		{
			_Mode = mode;
			_Params = imps;

			CreateMenu(ref focusedItem);
			CPC.Loc.g.OnLocalizationChanged += Loc_OnLocalizationChanged;
		}

		void Loc_OnLocalizationChanged()
		{
			// Clear the old views first so the rebuild does not append duplicates.
			Creator.RootGroup.ClearChilds();
			int current = -1;
			CreateMenu(ref current);
		}

		void CreateMenu(ref int focusedItem)
		{
			UicMenuItemList list = new UicMenuItemList(OwnerAppWindow);

			int current = -1;
			{
				GenMenuItems.CreateMenus2(_Mode, _Params, list, ref current);
			}

			// indOfDivs counts created views, dividers included, so focusedItem is a view
			// position. Example: items [A, divider B, C] with current 2 give focusedItem 3.
			int ind = 0, indOfDivs = 0;

			while (ind < list.Count)
			{
				if (list[ind].IsDiv)
				{
					UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
					indOfDivs++;
				}
				
				MenuItemModel mi = new MenuItemModel(this, ind, list[ind], current);

				if (current == ind)
					focusedItem = indOfDivs;

				ind++; indOfDivs++;
			}
		}

		public override void OnUpdateOfParameter(MenuPanelInitParams imps)
		{
			// Only the mode is replaced; _Params keeps its earlier value.
			_Mode = imps.MenuMode;
			OwnerAppWindow.IUIMainApi_UpdateMenuPanelView();
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override string GetCaption()
		{
			return GenMenuItems.GetMenuCaption(_Mode, _Params.ParentItem, OwnerAppWindow);
		}

		public override void BeforeDestroy()
		{
			// The handler is on a static event and would keep rebuilding this page after it is
			// destroyed.
			CPC.Loc.g.OnLocalizationChanged -= Loc_OnLocalizationChanged;
			base.BeforeDestroy();
		}
	}
}
