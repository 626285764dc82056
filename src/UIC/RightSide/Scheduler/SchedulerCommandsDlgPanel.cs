/*
 * Builds the scheduler's command menu and handles its clicks. New recording and New reminder each
 * make a SchedulerItem that starts now, on the channel of the last playing playback, and open the
 * matching editor popup with BoolParam true so that editor adds the item rather than updating it.
 * Clear all asks for confirmation first. SendSimpleCommand receives scheduler notices to show or
 * hide Clear all and relayout the menu, and can move focus back to the menu. Back to channel is
 * built only during playback in the main window.
 */
using System;
using CPC.Scheduler;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.MultiChannel;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.RightSide.Scheduler
{
	/// <summary>
	/// Scheduler command menu: new recording, new reminder, clear all, guide, and back to channel
	/// during playback in the main window.
	/// </summary>
	public class SchedulerCommandsDlgPanel : BaseDlgPanel
	{
		/// <summary>
		/// Kept as fields so SendSimpleCommand can later reach _ClearAll's view.
		/// </summary>
		MenuItemModel _NewRecordTask, _NewReminderTask, _ClearAll, _EPG;
		/// <summary>
		/// Stays null unless the playback check in the constructor passes.
		/// </summary>
		MenuItemModel _BackToChannel = null;
		public SchedulerCommandsDlgPanel(ContextParams cp)
			: base(cp)
		{
			_NewRecordTask = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Scheduler_new_task"), () => NewTaskClick()), -1);
			_NewReminderTask = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Set a reminder"), () => NewReminderClick()), -1);
			_ClearAll = new MenuItemModel(this, 1, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Clear all tasks"), () => ClearAllTaskClick()), -1);

			// This caption comes from the customization manager, not from the localized strings
			// like the other items.
			_EPG = new MenuItemModel(this, 2, new UicMenuItem(OwnerAppWindow, CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.GuideMenu), () => GuideClick()), -1);

			// the desktop window has no UIC playback panels (no manager), as the guide's menu allows for
			if (ProgTVMultiChannelManager._m != null && ProgTVMultiChannelManager._m.IsPlayback && OwnerAppWindow.WindowClassID == AppWindows.MultiAppWindow.EWCID.Main)
			{
				_BackToChannel = new MenuItemModel(this, 3, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Back to channel"), () => Actions.Items.LastChannel.BackToChannelClick()), -1);
			}
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Scheduler");
		}
		/// <summary>
		/// The panel is a plain menu, so it reports that it needs no dialog buttons.
		/// </summary>
		public override bool IsNeedButtons()
		{
			return false;
		}

		private void ClearAllTaskClick()
		{
			// SchedulerProcessor.Clear runs only from the confirm callback; dismissing the box
			// leaves the tasks as they are.
			UIC.PopupDialogs.MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"), CPC.Loc.g.GetString("Do you wish to clear all tasks"),
				() =>
				{
					SchedulerProcessor.Clear();
				}
				, OwnerAppWindow
				);
		}
		private void GuideClick()
		{
			Actions.Items.SwitchToGuide.ShowGuide(false);
		}


		private void NewTaskClick()
		{
			SchedulerItem it = new SchedulerItem();
			// default values
			it.m_UtcStartTime = DateTime.UtcNow;
			// The channel is taken from the playback only when its operation is Play; otherwise a
			// default-constructed ChannelID is used.
			var sp = CPC.Engines.CurrentChannelStore.GetLastNotStoppedPlaybackParams();
			it.m_ChannelID = (sp != null && sp.Operation == CPC.Engines.SetChannelParams.EOperation.Play) ? sp.Channel.m_ID : new BaseTypes.ChannelID();
			it.m_Type = CPC.Scheduler.EType.Record;
			DlgPanelInitParams ipl = new DlgPanelInitParams();
			ipl.SchedulerItem = it;
			// Marks the item as new so the editor adds it instead of updating it.
			ipl.BoolParam = true;
			// SchedulerTask is the recording editor mode; NewReminderClick uses
			// ReminderPropertiesTask instead.
			OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.SchedulerTask, ipl);
		}
		private void NewReminderClick()
		{
			SchedulerItem it = new SchedulerItem();
			// default values
			it.m_UtcStartTime = DateTime.UtcNow;
			var sp = CPC.Engines.CurrentChannelStore.GetLastNotStoppedPlaybackParams();
			it.m_ChannelID = (sp != null && sp.Operation == CPC.Engines.SetChannelParams.EOperation.Play) ? sp.Channel.m_ID : new BaseTypes.ChannelID();
			it.m_Type = CPC.Scheduler.EType.Reminder;
			DlgPanelInitParams ipl = new DlgPanelInitParams();
			ipl.SchedulerItem = it;
			// Same new-item flag as in NewTaskClick.
			ipl.BoolParam = true;
			OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ReminderPropertiesTask, ipl);
		}

		public override bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd, UIC.AppWindows.UICSimpleCommandsArgs args)
		{
			switch (cmd)
			{
				// The scheduler reports whether tasks exist; Clear all is shown only when there
				// are some, and the menu is relaid out after the change.
				case AppWindows.EUICSimpleCommands.NoTasks:
					_ClearAll._View.SetVisible(false);
					// A visibility change alone does not move the other items, so the owner is
					// asked to relayout.
					Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
					return true;
				case AppWindows.EUICSimpleCommands.AnyTasks:
					_ClearAll._View.SetVisible(true);
					Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
					return true;

				case AppWindows.EUICSimpleCommands.BackFocusToMenuPanel:
					// Index 0 puts focus on the first menu entry.
					Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(0);
					return true;
			}
			// Any other command goes to the base panel.
			return base.SendSimpleCommand(cmd, args);
		}
	}
}
