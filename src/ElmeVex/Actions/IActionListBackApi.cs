/*
 * Declares the callbacks that actions use to reach the main window. They cover channel switching,
 * window modes, picture-in-picture, focus and cursor, power state, reminders, recording prompts,
 * dialogs and scanning. EPipToggleMode chooses what the picture-in-picture callback does.
 */
using System;
using ProgDvbNet.Win.Scheduler;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex.ChList;
using MinoBex;
using ElmeVex.Providers;


namespace ElmeVex.Actions
{
	public enum EPipToggleMode
	{
		EnableOrSwitchWindow,
		EnableOrDisable,
		Disable,
		AddPipWindows
	}

	public interface IActionListBackApi
	{
		/// <summary>
		/// Receives the whole parameter object, so a switch can be described by a channel ID, by a
		/// URL and caption, or by a tree node.
		/// </summary>
		CGraph ActionList_SetChannel(CSetChannelParams p);
		void ActionList_UpdateControlsState();
		void ActionList_PlaybackFileName(string fname);
		bool ActionList_SetMainWindowMode(EMainFormMode mode);
		EMainFormMode ActionList_GetMainWindowMode(); 
		void ActionList_SelectChannelInTree(Node node);
		bool ActionList_IsKeyUsedByGUI(IntPtr wnd, bool keyboard, Keys key, Message msg);
		void ActionList_OnSubtitleChangeStatus();
		CGraph ActionList_GetCurrentGraph();
		bool ActionList_IsPressentGraphForChannel(MinoBex.BaseTypes.ChannelID id, bool bSetFocusIfFound);
		Size ActionList_GetVideoPanelSize();
		/// <summary>
		/// The mode value selects one of four picture-in-picture actions: enable or switch windows,
		/// enable or disable, disable, or add windows.
		/// </summary>
		void ActionList_PipRealization(EPipToggleMode mode);
		void ActionList_WaitCursorOn(bool on);
		bool ActionList_Exit();
		bool ActionList_SetSuspendState(PowerState ps);
		bool ActionList_DoReminder(SReminderParams param);
		IWin32Window ActionList_GetDialogParent();
		BaseTypes.ISyncController ActionList_GetSyncController();
		void ActionList_RestoreFromMinizidIfNeed();
		void ActionList_ResetFocus(IntPtr wnd, Point p);
		void ActionList_Scanner(System.Collections.Generic.List<Provider> lis);
		RecordFileNameGenerator.EpgParams ActionList_GetEpgItemForRecord(BaseTypes.ChannelID chID, DateTime utctime);
		bool ActionList_ShowStartRecordOSD(bool isSnapShort, BaseTypes.Channel channel, string filename);
		bool ActionList_CheckAndShowLimitMessage();
		bool ActionList_ShowOptionsDialog(string s);
	}
}
