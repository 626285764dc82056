/*
 * Shows the scheduler's command menu: new recording task, new reminder, clear all tasks, the
 * guide, and, during playback, a return to the channel. Both "new" commands prefill a
 * SchedulerItem that starts now on the channel being played back and open the matching dialog,
 * while SendSimpleCommand lets other code show or hide the clear-all item and put focus back on
 * the menu.
 */
using System;
using System.Text;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Scheduler;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.LeftSide.ServicePages.Sheduler;
using UIC.MenuModels;
using UIC.Actions.Items;
using UIC.MultiChannel;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.UIElementModels;

namespace UIC.LeftSide.OtherPages
{
    public class SchedulerCommandsPage : LeftSideBasePage
    {
        MenuItemModel _NewRecordTask;
        MenuItemModel _NewReminderTask;
        MenuItemModel _ClearAll;
        MenuItemModel _EPG;
        MenuItemModel _BackToChannel;

        public SchedulerCommandsPage(object parentView, ContextParams cp) : base(cp)
        {
            _NewRecordTask = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Scheduler_new_task"), NewTaskClick));
            _NewReminderTask = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Set a reminder"), NewReminderClick));

            _ClearAll = new MenuItemModel(this, 1, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Clear all tasks"), ClearAllTaskClick));
            _EPG = new MenuItemModel(this, 2, new UicMenuItem(OwnerAppWindow, CPC.Customization.Manager.Current.GetStringValue(BaseCustom.EString.GuideMenu), GuideClick));

            // The back-to-channel item is created only during playback, so _BackToChannel stays
            // null otherwise.
            if (ProgTVMultiChannelManager._m.IsPlayback)
            {
                _BackToChannel = new MenuItemModel(this, 3, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Back to channel"), () => { LastChannel.BackToChannelClick(); }));
            }
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Scheduler");
        }

        public override bool IsNeedButtons()
        {
            return false;
        }

        void ClearAllTaskClick()
        {
            // SchedulerProcessor.Clear is only handed to the message box as its callback; this
            // method itself clears nothing.
            MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), Loc.g.GetString("Do you wish to clear all tasks"),() =>
                {
                    SchedulerProcessor.Clear();
                }, OwnerAppWindow);
        }

        void GuideClick()
        {
            SwitchToGuide.ShowGuide(false);
        
        }

        void NewTaskClick()
        {
            // Start time is the current UTC time. The channel comes from the last playback
            // parameters only when their operation is Playback; otherwise a default ChannelID is
            // used. The dialog opens as a new record task.
            SchedulerItem item = new SchedulerItem();
            item.m_UtcStartTime = DateTime.UtcNow;
            SetChannelParams currentPlaybackChannel = CurrentChannelStore.GetLastNotStopedPlaybackParams();
            item.m_ChannelID = (currentPlaybackChannel != null && currentPlaybackChannel.Opeation == SetChannelParams.EOpeation.Playback ? currentPlaybackChannel.Channel.m_ID : new BaseTypes.ChannelID());
            item.m_Type = CPC.Scheduler.EType.Record;

            DialogParams dp = new DialogParams(OwnerAppWindow);
            dp.SchedulerItem = item;
            dp.isNew = true;
            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.SchedulerTask, dp);
        }

        void NewReminderClick()
        {
            // Same prefill as NewTaskClick, but typed Reminder and opened in the reminder
            // properties dialog.
            SchedulerItem item = new SchedulerItem();
            item.m_UtcStartTime = DateTime.UtcNow;
            SetChannelParams currentPlaybackChannel = CurrentChannelStore.GetLastNotStopedPlaybackParams();
            item.m_ChannelID = (currentPlaybackChannel != null && currentPlaybackChannel.Opeation == SetChannelParams.EOpeation.Playback ? currentPlaybackChannel.Channel.m_ID : new BaseTypes.ChannelID());
            item.m_Type = CPC.Scheduler.EType.Reminder;

            DialogParams dp = new DialogParams(OwnerAppWindow);
            dp.SchedulerItem = item;
            dp.isNew = true;
            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.ReminderPropertiesTask, dp);
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            // NoTasks and AnyTasks hide or show the clear-all item, and BackFocusToMenuPanel
            // focuses item 0. Any other command goes to the base page.
            switch (cmd)
            {
                case EUICSimpleCommands.NoTasks:
                    _ClearAll._View.SetVisible(false);
                    Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange(); //Не работает - после появится заново
                    return true;

                case EUICSimpleCommands.AnyTasks:
                    _ClearAll._View.SetVisible(true);
                    Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
                    return true;

                case EUICSimpleCommands.BackFocusToMenuPanel:
                    Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(0);
                    return true;
            }

            return base.SendSimpleCommand(cmd);
        }
    }
}
