/*
 * Implements the CPC dialogs interface with the UI's own message boxes, popup panels and OSD
 * messages. Error and plain messages go through MessageBox_Dlg on the default dialog window.
 * Reminders and newly added network channels raise popup panels that carry their object in
 * DlgPanelInitParams. Download notices go to the playback window's OSD. Several members are
 * virtual, and the prompt and options-after-error members have empty bodies here.
 */
using System;
using static CPC.Loc;
using CPC.Engines;

namespace UIC.PD
{
	public class UicImplementOfCpcDialogs : CPC.PlatformDepended.IDialogs
	{
		public UicImplementOfCpcDialogs()
		{
		}

		public virtual void ShowPromptDialog(string txt)
		{
		}

		public virtual void ErrorMessageBox(string error)
		{
			UIC.Helpers.ShortFunctions.MessageBox_Dlg(g.GetString("Caption_Error"), error, null, UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

		public virtual void MessageBox(string caption, string text, NoPCL.SimpleEventHandler ev)
		{
			UIC.Helpers.ShortFunctions.MessageBox_Dlg(caption, text, ev, UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

		public void ShowRecordErrorMessage(BaseEngine.ERecordResult rr, string fname)
		{
			// OK means there is no error, so nothing is shown.
			if (rr == BaseEngine.ERecordResult.OK) return;
			// The error goes through CPC.PlatformDepended.Dialogs rather than calling
			// ErrorMessageBox on this instance directly.
			CPC.PlatformDepended.Dialogs.ErrorMessageBox(GetRecordErrorText(rr, fname));
		}

		string GetRecordErrorText(BaseEngine.ERecordResult rr, string fname)
		{
			string text = g.GetString("Record_Error");
			// An access error appends its own text, and a file name, when one is given, goes on a
			// new line.
			if (rr == BaseEngine.ERecordResult.AccessError)
				text += g.GetString("Record_AccessError");
			if (!string.IsNullOrEmpty(fname))
				text = text + "\n" + fname;
			return text;
		}

		public void ShowNotSupportError(bool ac3, string typeOrNull)
		{
			string caption = g.GetString("Caption_Error");
			// Every "AC3" in the localized message is replaced with typeOrNull; if that is null,
			// String.Replace removes the text.
			string text = g.GetString("Type not supported Msg").Replace("AC3", typeOrNull);
			// The first button does nothing. The manual button opens the AC3 manual when ac3 is
			// true and the general manual otherwise.
			UIC.PlatformDepended.API.PlatformDialogs.MessageBox_WithCustom(caption, text,
				new NoPCL.SimpleEventHandler(() => { }),
				g.GetString("Short manual"),
				new NoPCL.SimpleEventHandler(() => CPC.PlatformDepended.SystemFunctions.OpenURL(ac3 ? UIC.Helpers.StartUrls.MeldaTra_Com_Manual_ac3 : UIC.Helpers.StartUrls.MeldaTra_Com_Manual)));
		}

		public virtual void ShowOptionsAfterError(CPC.PlatformDepended.EOptionsPages page)
		{
		}

		public void ShowSpeedResult(int frames, int durationMS, int scale100ms)
		{
			string text = GenSpeedResultText(frames, durationMS, scale100ms);
			// The current window goes back first, without exiting, and only then is the result
			// message shown.
			UIC.AppWindows.AppWindowsManager.CurrentWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.OK, false);
			UIC.Helpers.ShortFunctions.MessageBox_Dlg("", text, null, UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

		public static string GenSpeedResultText(int frames, int durationMS, int scale100ms)
		{
			// fps holds frames per second times 1000. Example: 300 frames in 10000 ms gives 30000,
			// shown as 30.000, and the duration is shown as 10.000.
			int fps = (int)(frames * 1e+06 / durationMS);
			string fpsText = string.Format("{0}.{1:000}", fps / 1000, fps % 1000);
			string durationText = string.Format("{0}.{1:000}", durationMS / 1000, durationMS % 1000);
			string result = string.Format(g.GetString("Speed test result"), frames, durationText, fpsText);
			if (scale100ms > 0)
			{
				// percent is scale100ms times 2.5, truncated and printed with two decimals.
				// Example: 150 prints as 1.50ms and percent 375 prints as 3.75%. A scale of zero
				// or below omits this line.
				int percent = (int)(scale100ms * 2.5);
				string scaleText = string.Format("\n[scale {0}.{1:00}ms {2}.{3:00}%]", scale100ms / 100, scale100ms % 100, percent / 100, percent % 100);
				result += scaleText;
			}
			return result;
		}

		public virtual void ShowReminder(CPC.Scheduler.SReminderParams p)
		{
			// CompareIDes returning 0 means the current graph is already on the reminder's
			// channel, so the reminder is only logged.
			if (CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current()).CompareIDes(p.m_ChannelID) == 0)
			{
				Log.WriteLine("Skip reminder becase already on channel");
			}
			else
			{
				var prm = new UIC.DialogPanels.DlgPanelInitParams();
				prm.ObjectParam = p;
				UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.DoReminder, prm);
			}
		}

		public void OnNewNetworkChannel(BaseTypes.Channel channel)
		{
			// The channel properties panel opens only while the URL-opening flow is waiting to add
			// the channel, and BoolParam is set true for that panel.
			if (CPC.Engines.Storage.OpenUrlManager.bWaitingAddChannelToList)
			{
				var prm = new UIC.DialogPanels.DlgPanelInitParams();
				prm.ObjectParam = channel;
				prm.BoolParam = true;
				UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.ChannelProperties, prm);
			}
		}

		public virtual void OnClipDownload(string url)
		{
			if (UIC.AppWindows.AppWindowsManager.PlaybackWindow.OSD != null)
			{
				// Without a playback OSD the download notice is dropped.
				UIC.AppWindows.AppWindowsManager.PlaybackWindow.OSD.ShowMsgInfoTextIfPossible(g.GetString("Downloading") + " " + url, UIC.OSD.OSDManager.ETextInfoType.Downloading, true, true);
			}
		}

		public void ShowNewVersionNotificator(ExchangeHub.AppUpdate.VersionParams vp)
		{
			UIC.DialogPanels.UpdateDlgPanels.NewVersionNotificatorDlgPanel.Do(vp);
		}
	}
}
