/*
 * Builds a menu panel from MenuModelsFactory for the given mode and parameters, and rebuilds it
 * whenever the localization changes. CreateMenu turns each factory item into a MenuItemModel and
 * converts the factory's selected index into the row to focus. The localization subscription is
 * added in the constructor and removed in BeforeDestroy.
 */
using System;
using UIC.UIElementModels;
using UIC.LeftSide;
using UIC.MenuModels;
using NoPCL;

namespace UIC.DialogPanels.Other
{
    public class MenuDlgPanel : BaseDlgPanel
    {
        DlgPanelInitParams _Params;
        EMenuMode _Mode;

        public MenuDlgPanel(BaseDlgPanel.ContextParams cp, EMenuMode mode, DlgPanelInitParams imps, ref int focusedItem)
            : base(cp)
        {
            _Mode = mode;
            _Params = imps;
     
            CreateMenu(ref focusedItem);

            Loc.OnLocalizationChanged += new NoPCL.SimpleEventHandler(Loc_OnLocalizationChanged);
        }

        /// <summary>
        /// Clears every child before rebuilding, so no old rows remain; the computed focus row is
        /// discarded here.
        /// </summary>
        void Loc_OnLocalizationChanged()
        {
            this.Creator.RootGroup.ClearChilds();

            int foc = -1;

                CreateMenu(ref foc);
        }

        void CreateMenu(ref int focusedItem)
        {
            var menus = new UicMenuItemList(OwnerAppWindow);

            int selectedIndex = -1;

            MenuModelsFactory.CreateMenus2(_Mode, _Params, menus, ref selectedIndex);

            // rootCounter indexes menu items, while displayCounter counts rows, including the
            // divider view added before each separator item. Example: items A, B (a separator) and
            // C with C selected give A row 0, divider row 1, B row 2 and C row 3, so focus is 3.
            int rootCounter = 0;
            int displayCounter = 0;
            while (rootCounter < menus.Count)
            {
                if (menus[rootCounter].IsDiv)
                {
                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
                    displayCounter++;
                }

                var mm = new MenuItemModel(this, rootCounter, menus[rootCounter], selectedIndex);

                if (selectedIndex == rootCounter)
                    focusedItem = displayCounter;

                rootCounter++;
                displayCounter++;
            }
        }

        /// <summary>
        /// Changes only the mode, keeping _Params, and asks the owner window to refresh the menu
        /// panel view.
        /// </summary>
        public override void OnUpdateOfParameter(DlgPanelInitParams imps)
        {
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
            Loc.OnLocalizationChanged -= new NoPCL.SimpleEventHandler(Loc_OnLocalizationChanged);
            base.BeforeDestroy();
        }
    }
}
