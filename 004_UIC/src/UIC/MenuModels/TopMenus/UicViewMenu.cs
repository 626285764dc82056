/*
 * Builds the top View menu for a window, with window modes, topmost and window size, a 3D toggle,
 * visualisations for radio on Android, and a shortcut for switching to TV. Separator marks divide
 * these groups.
 */
using BaseTypes;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Components;
using UIC.Dialogs;
using UIC.DialogPanels;
using UIC.DialogPanels.HiddenMenus;
using UIC.DialogPanels.SymbolicMenus;
using UIC.LeftSide;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.Managers;
using UIC.RightSide;
using UIC.ExtPlayers;
using UIC.Dialogs.InfoBoxes;
using UIC.MenuModels;
using UIC.MenuModels.PlaybackMenus;
using UIC.MenuModels.CommonMenus.PlayerLegacy;
using UIC.MenuModels.PopupContextMenus;
using UIC.Strings;
using UIC.MenuModels.LegacySideMenu;
using UIC.Actions.Items;
using BaseEngine;
using CPC.Customization;
using CPC.PlatformDepended;
using CPC.Managers;
using CPC.Engines.CoolSub;
using CPC.Engines;
using CPC.EPG.Mgmt;
using static CPC.Loc;
using BaseTypes.Panels;
using BaseTypes.Markers;

namespace UIC.MenuModels.TopMenus
{
public class UicViewMenu
{

	public virtual UicMenuItemList Create (AppWindow wnd)
	{ UicMenuItemList list = new UicMenuItemList (wnd); Channel current = CurrentChannelStore.UI_GetCurrent_Channel(); Providers.ProvidersManager._m.GetAllAvailableFunctions();
	list.AddSeparatorMark (); list.AddActionItem (EAction.AppWindowFullScreen); list.AddActionItem (EAction.TvModeWindow); list.AddActionItem (EAction.AppWindowMaximization); list.AddSeparatorMark (); 
	MeldaTraVideoContextMenu.AddTopMostItem (list); list.AddSeparatorMark ();
	// The window size items are left out when the HideTvModeOnlyRadio hide flag is set.
	if (!Manager.Current.IsHide (BaseCustom.EHideFlags.HideTvModeOnlyRadio))
	{ MeldaTraVideoContextMenu.AddAppWindowSize (list); list.AddSeparatorMark (); }
	UicMenuItem mi3d = list.AddActionItem (EAction.Switch3D);
	// The 3D item may come back null and is then skipped; it is enabled only when the renderer
	// reports Capability_3D, and it is checked when a graph exists whose 3D format is not Off.
	if (mi3d != null)
	{ mi3d.bEnabled = (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null) & BaseEngine.OsWrapper.RenderCaps.Capability_3D) == BaseEngine.OsWrapper.RenderCaps.Capability_3D;
	if (mi3d.bEnabled) { BaseEngine.Graph graph = CPC.Engines.Main.GetCurrentGraph(); mi3d.SetChecked (graph != null && graph.VideoWindow_Get3DFormat() != BaseEngine.C3DFormat.Off); } }
	list.AddSeparatorMark ();
	// Visualisations are offered only on Android and only for a current radio channel.
	if (GlobalCPC.CpcPlatform == ECpcPlatformType.Android && current != null && current.ChannelType == EChannelType.Radio)
	{ MeldaTraVideoContextMenu.AddVisualisations (list, current); }
	list.AddSeparatorMark ();
	list.AddMenuHotkeyAction (MenuHotKeysActions.Shortcuts.SwitchToProgTV);
	return list;
}
}
}
