/*
 * Builds the app's top menu inside a StackLayout from the item list that GenMenuItems.CreateMenus2
 * fills. Create requests Main-mode items and adds one tappable view per item, with its click bound
 * to that item's Action. The private helpers follow a second path: they fetch items for any mode
 * and hand each one to a MenuItemView.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using CPC.UI;
using CPC.UI.MenuPanels;

using UIC.MenuPanels;
using PriroRel.UIElements;
using PriroRel.MyViews;

namespace PriroRel.MainForm
{
    class TopMainMenu
    {
        public static void Create(StackLayout panel)
        {
            List<MenuPanelItem> menuList = new List<MenuPanelItem>();

            // The counter starts at -1 and is passed by ref, so CreateMenus2 can advance it while
            // filling the list.
            int index = -1;
            GenMenuItems.CreateMenus2(EMenuMode.Main, new MenuPanelInitParams(), menuList, ref index, true);

            foreach(MenuPanelItem menuPanelItem in menuList)
            {
                // An item with null or empty text gets a fixed icon button instead of a caption
                // label.
                if (String.IsNullOrEmpty(menuPanelItem.Text))
                {
                    ImageButtonView iv = new ImageButtonView(false);
                    iv.Source = UIImages.MyImageFromResource("menu_ind_report");
                    iv._FormsMyControlHelper.Click = new Action(menuPanelItem.Action);
                    iv._FormsMyControlHelper.IsPressEfect = true;

                    panel.Children.Add(iv);
                }
                else
                {
                    CaptionLabel captionLabel = new CaptionLabel();
                    captionLabel.Text = menuPanelItem.Text;
                    captionLabel._FormsMyControlHelper.Click = new Action(menuPanelItem.Action);
                    captionLabel._FormsMyControlHelper.IsPressEfect = true;

                    panel.Children.Add(captionLabel);
                }
            }
        }

        /// <summary>
        /// Uses the same fetch as Create, but with a caller-chosen mode, then passes the list on
        /// for conversion.
        /// </summary>
        static void GetAndConvertMenus(EMenuMode srMenu, StackLayout panel)
        {
            List<MenuPanelItem> srList = new List<MenuPanelItem>();

            int index = -1;
            GenMenuItems.CreateMenus2(srMenu, new MenuPanelInitParams(), srList, ref index, true);

            ConvertMenus(srList, panel);
        }

        static void ConvertMenus(List<MenuPanelItem> srList, StackLayout panel)
        {
            int index = 0;
            // Positions start at 0 and follow list order. The view object is not kept here; its
            // constructor receives the panel along with the item and its position.
            foreach(MenuPanelItem menuPanelItem in srList)
            { 
                var miv = new MenuItemView(panel, menuPanelItem, index++, -1);
            }
        }
    }
}
