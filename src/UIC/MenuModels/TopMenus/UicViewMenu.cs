/*
 * Builds the View top menu for an app window. The items are the quick line, full-screen, TV-mode
 * and maximise actions, the topmost item, window sizes, a 3D switch, radio visualisations on WP8
 * and the switch to ProgTV, grouped by separators.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Customization;
using CPC.Engines;
using static CPC.PlatformDepended;
using ExchangeHub;
using ElmeVex;
using ElmeVex.Menu;
using Providers;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.Managers;

namespace UIC.MenuModels.TopMenus
{
	public class UicViewMenu
	{
        //View
        public virtual UicMenuItemList Create(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            Providers.AvailableFunctions providerFunctions = ProvidersManager._m.GetAllAvailableFunctions();

            // the quick line where the host has one (the desktop)
            list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.ShowQuickLine);
            list.AddSeparatorMark();//-------------------

            list.AddActionItem(EAction.AppWindowFullScreen);
            list.AddActionItem(EAction.TvModeWindow);
            list.AddActionItem(EAction.AppWindowMaximization);

            list.AddSeparatorMark(); //-----------

            UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddTopMostItem(list);
            list.AddSeparatorMark(); //-----------

            // Window sizes are left out when the customisation sets HideTvModeOnlyRadio.
            if (!Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio))
            {
                UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddAppWindowSize(list);
                list.AddSeparatorMark();//-------------------
            }
            //============WINDOW SIZE MENU=============

			UicMenuItem switchItem = list.AddActionItem(EAction.Switch3D);
            // AddActionItem may return null, so the 3D item is configured only when it was added.
            // It is enabled only when the render caps for "0" include every bit of
            // ImageForEachEye. It is checked when the current graph's 3D format is not m2D.
            if (switchItem != null)
            {
                switchItem.bEnabled = (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps("0") & BaseEngine.EVideoRenderCaps.ImageForEachEye) == BaseEngine.EVideoRenderCaps.ImageForEachEye;
                if (switchItem.bEnabled)
                {
                    var g = Main.GetCurrentGraph();
                    switchItem.SetChecked(g != null && g.VideoWindow_Get3DFormat() != BaseTypes.E3DFormat.m2D);
                }
            }

            list.AddSeparatorMark();//-------------------

            // Visualisations are offered only on WP8 while a radio channel is current.
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPE_WP8 && ch != null && ch.ChannelType == EChannelType.Radio)
            {
                UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddVisualisations(list, ch);
            }
            //============VISUALIZATION MENU=============
            list.AddSeparatorMark();//-------------------
            list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.SwitchToProgTV);
            return list;
        }
    }
}
