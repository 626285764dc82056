/*
 * Implements the platform dialog interface for this UI layer. It sends error and message requests
 * to the shared message-box helper on the default dialog window, builds localized record-error and
 * speed-test texts, and raises popup dialog panels for reminders, new network channels and version
 * notices. The methods keep no state of their own and read app-wide objects such as the window
 * manager, engine stores and localization. ShowRecordErrorMessage passes its text to the
 * platform-level ErrorMessageBox rather than calling this class directly. Some methods are empty
 * virtual hooks for subclasses.
 */
using System;
using NoPCL;

namespace UIC.PD
{
    public class UicImplementOfCpcDialogs : CPC.PlatformDepended.IDialogs
    {
        #region Код из CPC.CPC.Dialogs

        /// <summary>
        /// Empty virtual hook: no prompt appears unless a subclass overrides it.
        /// </summary>
        public virtual void ShowPromptDialog(string txt)
        {
        }

        public virtual void ErrorMessageBox(string error)
        {
			// The caption is the localized "Caption_Error" string, and the null callback means
			// nothing runs when the box closes.
			UIC.Helpers.ShortFunctions.MessageBox_Dlg(CPC.Loc.g.GetString("Caption_Error"), error, null, AppWindows.AppWindowsManager.DefaultDialogWindow);
        }

        public virtual void MessageBox(string caption, string text, SimpleEventHandler ev)
        {
			UIC.Helpers.ShortFunctions.MessageBox_Dlg(caption, text, ev, AppWindows.AppWindowsManager.DefaultDialogWindow);
        }

        #endregion


		#region Код из ProgDVB.PD.Dialogs

		public void ShowRecordErrorMessage(BaseEngine.ERecordResult rr, string fname)
		{
			// A NoError result shows nothing, and every other result shows a single error box
			// built by GetRecordErrorText.
			if (rr == BaseEngine.ERecordResult.NoError)
				return;

			if (rr == BaseEngine.ERecordResult.NoAccessWrite)
			{
                CPC.PlatformDepended.Dialogs.ErrorMessageBox(GetRecordErrorText(rr, fname));

                return;
			}
			CPC.PlatformDepended.Dialogs.ErrorMessageBox(GetRecordErrorText(rr, fname));
		}

		/// <summary>
		/// Builds the text from the base "Record_Error" string, adds the access-error text only for
		/// NoAccessWrite, then adds the file name on its own line when it is not null or empty.
		/// </summary>
		string GetRecordErrorText(BaseEngine.ERecordResult rr, string fname)
		{
			string msg = CPC.Loc.g.GetString("Record_Error");

			if (rr == BaseEngine.ERecordResult.NoAccessWrite)
				msg += CPC.Loc.g.GetString("Record_AccessError");

			if (!string.IsNullOrEmpty(fname))
				msg += "\n" + fname;
			return msg;
		}

        public void ShowNotSupportError(bool ac3, string typeOrNull)
        {
            string title = CPC.Loc.g.GetString("Caption_Error");
            // The localized message holds the literal "AC3" as a placeholder, which is replaced by
            // the given type name.
            string msg = CPC.Loc.g.GetString("Type not supported Msg").Replace("AC3", typeOrNull);

            // The plain button does nothing. The "Short manual" button opens one of two manual
            // pages, chosen by the ac3 flag.
            PlatformDepended.API.PlatformDialogs.MessageBox_WithCustom(title, msg, delegate() { }, CPC.Loc.g.GetString("Short manual"), 
                delegate() { CPC.PlatformDepended.SystemFunctions.OpenURL(ac3
                    ? Helpers.StartUrls.ProgDVB_Com_Manual_ac3
                    : Helpers.StartUrls.ProgDVB_Com_Manual); });
        }

		public virtual void ShowOptionsAfterError(CPC.PlatformDepended.EOptionsPages page)
		{
		}

		public void ShowSpeedResult(int frames, int durationMS, int scale100ms)
		{
			string text = GenSpeedResultText(frames, durationMS, scale100ms);

			// The current window is stepped back with a NotExit back type before the result box
			// opens on the default dialog window.
			AppWindows.AppWindowsManager.CurrentWindow.IUIMainApi_Back(AppWindows.EBackType.NotExit, AppWindows.ELeftSideDialogButton.OK);
			Helpers.ShortFunctions.MessageBox_Dlg("", text, null, AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

		public static string GenSpeedResultText(int frames, int durationMS, int scale100ms)
		{
			// Frames per second are scaled by 1000 so the integer keeps three decimals. For
			// example, 250 frames over 10000 ms gives 25000, which prints as "25.000".
			int frPerSec = (int)((frames * 1000000.0) / durationMS);
			string s_frPerSec = string.Format("{0}.{1:000}", frPerSec / 1000, frPerSec % 1000);

			// Milliseconds are shown as seconds with three decimals, so 10500 becomes "10.500".
			string s_durationMS = string.Format("{0}.{1:000}", durationMS / 1000, durationMS % 1000);

			string text = string.Format(CPC.Loc.g.GetString("Speed test result"), frames, s_durationMS, s_frPerSec);

			// The scale line is added only for a positive scale given in hundredths of a
			// millisecond. The percentage is 2.5 times that value, also in hundredths: 150 prints
			// "1.50ms" and 375 prints "3.75%".
			if (scale100ms > 0)
			{
				int ptc = (int)(scale100ms * 2.5);
				string s = string.Format("\n[scale {0}.{1:00}ms {2}.{3:00}%]", scale100ms / 100, scale100ms % 100,
				                         ptc / 100, ptc % 100);
				text += s;
			}

			return text;
		}

		#endregion


		#region Код из ProgDVB.PD.Dialogs(без проверок)
        

		public virtual void ShowReminder(CPC.Scheduler.SReminderParams p)
		{
			// The reminder is skipped when the current channel of the current graph already has
			// the reminder's channel ID, which is when CompareIDes returns 0.
			if (CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current()).CompareIDes(p.m_ChannelID) == 0)
			{
				CPC.Engines.Log.WriteLine("Skip reminder becase already on channel");
				return;
			}

			// The reminder parameters travel in ObjectParam to the DoReminder popup panel.
			var ip = new DialogPanels.DlgPanelInitParams(); ip.ObjectParam = p;
			AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.DoReminder, ip);
        }

        public void OnNewNetworkChannel(BaseTypes.Channel channel)
		{
			// The channel-properties panel opens only while the open-URL manager waits to add a
			// channel to the list. The channel goes in ObjectParam and BoolParam is set to true.
			if (CPC.Engines.Storage.OpenUrlManager.bWaitingAddChannelToList)
			{
				var ip = new DialogPanels.DlgPanelInitParams();ip.ObjectParam = channel; ip.BoolParam = true;
				AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ChannelProperties, ip);
			}
		}

		public virtual void OnClipDownload(string url)
		{
			// The downloading notice appears only when the playback window has an OSD.
			if (AppWindows.AppWindowsManager.PlaybackWindow.OSD != null)
				AppWindows.AppWindowsManager.PlaybackWindow.OSD.ShowMsgInfoTextIfPossible(CPC.Loc.g.GetString("Downloading") + " " + url, OSD.OSDManager.ETextInfoType.Downloading, true, true);
		}
		#endregion

        #region About version and Upgrade

        public void ShowNewVersionNotificator(ExchangeHub.AppUpdate.VersionParams vp)
        {
            // All the work is done by the update notifier panel.
            DialogPanels.UpdateDlgPanels.NewVersionNotificatorDlgPanel.Do(vp);
        }
        #endregion
    }
}
