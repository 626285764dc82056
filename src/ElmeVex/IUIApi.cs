/*
 * Declares, on top of IKMPreview, the main-window calls made by actions, dialogs and engine
 * wrappers, all prefixed ActionList_: graph lookup and channel switching, dialog parent and sync
 * controller, window mode, control and caption refresh, wait cursor, power state, exit, scanning
 * and reminders. Only signatures are given, so it holds no state and sets no call order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;

namespace ElmeVex
{
    /// <summary>
    /// What actions, dialogs and engine wrappers ask of the main window.
    /// </summary>
    public interface IUIApi : IKMPreview
    {
        Graph ActionList_GetCurrentGraph();
        /// <summary>
        /// The channel-switch inputs come bundled in one UIApi.CSetChannelParams, and a Graph comes
        /// back, the same type ActionList_GetCurrentGraph returns.
        /// </summary>
        Graph ActionList_SetChannel(UIApi.CSetChannelParams p);
        bool ActionList_IsPresentGraphForChannel(ChannelID id, bool bSetFocusIfFound);
        IWin32Window ActionList_GetDialogParent();
        ISyncController ActionList_GetSyncController();
        bool ActionList_SetMainWindowMode(EMainFormMode mode);
        EMainFormMode ActionList_GetMainWindowMode();
        void ActionList_UpdateControlsState();
        void ActionList_UpdateApplicationCaption(Channel ch, string fname);
        void ActionList_OnSubtitleChangeStatus();
        void ActionList_ShowGuiChannelList();
        void ActionList_SelectChannelInTree(Node ch_node);
        void ActionList_ResetFocus(IntPtr wnd, Point screen_point);
        void ActionList_RestoreFromMinizidIfNeed();
        void ActionList_WaitCursorOn(bool allForms, bool on);
        bool ActionList_CheckAndShowLimitMessage();
        bool ActionList_StopEngineBeforePowerOff();
        bool ActionList_SetSuspendState(PowerState ps);
        bool ActionList_Exit();
        void ActionList_Scanner(List<global::Providers.Provider> list);
        void ActionList_DoReminder(CPC.Scheduler.SReminderParams p);
    }
}
