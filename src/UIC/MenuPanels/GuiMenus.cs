/*
 * Fills menu item lists. The top menu gets a single app-menu entry. The playback menu gets
 * checkable Mute and Pause entries plus the shared channel playback and time-shift items.
 */
using CPC.Utils;
using BaseTypes;

using ProvidersEngine.Scheduler;

using CPC.UI;
using System.Collections.Generic;
using ChList;
using CPC.Engines;

namespace UIC.MenuPanels
{
    public class GuiMenus
    {
        internal static void CreateTopMainMenu(List<CPC.UI.MenuPanels.MenuPanelItem> list)
        {
            list.Add(new CPC.UI.MenuPanels.MenuPanelItem(EMenuMode.GUI_MacAppMenu));
        }

        internal static void CreatePlaybackMenu(List<CPC.UI.MenuPanels.MenuPanelItem> list)
        {
            list.Add(new CPC.UI.MenuPanels.MenuPanelItem(CPC.Loc.g.GetString("Action_Mute"), () => { Actions.ActionsManager._m.Execute(Actions.EAction.Mute); }) { IsCheckable = true, Checked = CPC.Engines.Audio._m.bMute });
            // Pause appears only when time shift allows pausing, and it is checked only if the
            // current graph's playback info exists and reports paused.
            if (CPC.Engines.HybridTimeShift._m.IsPausePossible)
                list.Add(new CPC.UI.MenuPanels.MenuPanelItem(CPC.Loc.g.GetString("Action_Pause"), () => { Actions.ActionsManager._m.Execute(Actions.EAction.Pause); }) { IsCheckable=true, Checked=(Main.CurrentGraph_GetGraphPlaybackInfo()?.bIsPaused == true) });

            GenChannelContextMenu.CreateChannelContextPlaybackFunctions(list, true);

            // The index starts at -1 and is not read after the call.
            int index = -1;
            GenChannelContextMenu.AddTimeShiftIfNeed(list, UIC.UIManager.MainUIManager._m, ref index, true);
        }
    }
}
