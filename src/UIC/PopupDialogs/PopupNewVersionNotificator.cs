/*
 * Notifies the user that a newer version exists and offers actions depending on build type and
 * customization. The actions include download, store or website, skip, and what's new. Only one
 * instance is allowed at a time: the static Do checks and sets _IsPressent under a lock, and
 * BeforeDestroy clears it. If no release notes were passed, InitElements starts a version-check
 * task. Its static callback fills the notes into the dialog stored in the static _Dlg.
 * BeforeDestroy also applies the notification setting before tearing down.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Customization;
using CPC.Engines.ProgEngine;
using CPC.Loc;
using CPC.PlatformDepended;
using CPC.Tools;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using Layout;
using LayoutHelpers;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
namespace UIC.PopupDialogs
{
	public class PopupNewVersionNotificator : PopupLeftSideBasePage
	{
		private NewVersionNotificator _NewVersionNotificator;

		private ButtonModel _MoreDetails;

		private ButtonModel _HowDisableNotification;

		private LabelModel _DetailsText;

		private VersionParams vp;

		private HistoryBaseDownloaderTask m_CheckVersionTask;

		private string _Caption;

		/// <summary>
		/// Set by Do and cleared by BeforeDestroy. While it is true, further Do calls return
		/// without opening a second dialog.
		/// </summary>
		private static bool _IsPressent = false;

		/// <summary>
		/// This lets the static version-check callback reach the open dialog. It is null once the
		/// dialog is destroyed.
		/// </summary>
		private static PopupNewVersionNotificator _Dlg = null;

		private static object _cs = new object();

		public PopupNewVersionNotificator(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			vp = p.vp;
			_Caption = Loc.g.GetString("New version is available").Replace("{0}", TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite);
		}

		public override string GetCaption()
		{
			return _Caption;
		}

		/// <summary>
		/// For beta builds, the choice is Download, or no caption when APK install is disabled. For
		/// other builds, the choice is no OK button when install is disabled. Otherwise it is the
		/// Play Store caption when the customization gives no update template, and Download when it
		/// does.
		/// </summary>
		public override string GetOKButtonCaptionOrNull()
		{
			if (GlobalCPC.BetaType != 0)
			{
				if (GlobalUI.bDisableInstallApk)
				{
					return null;
				}
				return Loc.g.GetString("Download");
			}
			if (GlobalUI.bDisableInstallApk)
			{
				return LeftSideBasePage.NO_OK_BUTTON;
			}
			if (CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull() == null)
			{
				return Loc.g.GetString("Button_GooglePlay");
			}
			return Loc.g.GetString("Download");
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_WebSite");
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return Loc.g.GetString("Button_Skip");
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			if (GlobalCPC.CpcPlatform != CPC.Customization.CpcPlatform.PhoneGapWinPhone8)
			{
				_MoreDetails = new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Whats new"), "", MoreDetails_Click);
			}
			string text = "";
			// With no release notes available, a version check is queued. The first task that
			// Create2 adds to the list is taken as the downloader, and NewVersionFounded fills the
			// text later.
			if (vp.Comments == null || vp.Comments.Count == 0)
			{
				List<Task> list = new List<Task>();
				VersionCheckerCreator._m.Create2(list, Task.EForceMode.None, NewVersionFounded);
				m_CheckVersionTask = (HistoryBaseDownloaderTask)list[0];
				TaskManager._m.AddTasks(list);
			}
			else
			{
				text = MakeDetailsText(vp.Comments);
			}
			_DetailsText = new LabelModel(this, Creator.RootGroup, text, bHasFormatTags: true, bHasWordWrap: false, bScrollable: true);
			_Dlg = this;
			// The notes start hidden wherever the What's new button exists to toggle them. On the
			// one platform without that button, they are shown from the start.
			if (GlobalCPC.CpcPlatform != CPC.Customization.CpcPlatform.PhoneGapWinPhone8)
			{
				_DetailsText.SetVisible(value: false);
			}
			// Beta builds get the notification-settings control only when this customization's
			// hide flag is set. Otherwise, except on Win32, they get a button that explains how to
			// disable notifications.
			if (GlobalCPC.BetaType != 0)
			{
				if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideDisableOfNotifications))
				{
					_NewVersionNotificator = new NewVersionNotificator(this);
				}
				else if (!GlobalCPC.IsWin32WindowsCpcPlatform)
				{
					_HowDisableNotification = new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("How to disable of notifications"), "", OnHowDisableNotifi);
				}
			}
			else
			{
				Creator.bLastControlInBottom = true;
				_NewVersionNotificator = new NewVersionNotificator(this);
			}
		}

		private void OnHowDisableNotifi(object sender, EventArgs e)
		{
			MessageBox.ShowMessageBox(Loc.g.GetString("How to disable of notifications"), Loc.g.GetString("How to disable of notifications text"), null, OwnerAppWindow);
		}

		public override bool OnCancel()
		{
			SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
			return false;
		}

		/// <summary>
		/// Depending on build and template, it either closes the popup and shows the installer
		/// download, or opens the store or update page and returns Normal.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (GlobalCPC.BetaType != 0 && GlobalUI.IsGoogleTV)
			{
				_PopupOwner.IPopupLeftSideBasePageOwner_Close();
				DownloadApk();
				return EResult.NoClose;
			}
			if (CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull() == null)
			{
				SystemFunctions.OpenURL((GlobalCPC.BetaType == CPC.Customization.GlobalCPC.EBetaType.NoBeta) ? StartUrls.GoogleProgTVPage : StartUrls.MeldaTra_Com_Update);
				return EResult.Normal;
			}
			_PopupOwner.IPopupLeftSideBasePageOwner_Close();
			DownloadApk();
			return EResult.NoClose;
		}

		private void DownloadApk()
		{
			string text = CPC.Customization.Manager.Current.GetDefault_Update_BaseNameOrNull();
			if (text == null)
			{
				text = "https://files.example/progtv_android/progtv.beta.{0}.apk";
			}
			// The template's {0} is filled with the site version. For example, a template
			// "app.{0}.apk" with version "5.1" gives "app.5.1.apk".
			vp.InstallerUrl = string.Format(text, vp.LastVersionOnSite);
			DialogParams dialogParams = new DialogParams(UIC.AppWindows.AppWindowsManager.MainWindow);
			dialogParams.Url = vp.InstallerUrl;
			UIC.PlatformDepended.API.PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.DownloadInstaller, dialogParams);
		}

		public override bool DoCustomButton()
		{
			// Records the skip through the task manager's notificator. The button returns false.
			TaskManager._m.NewVersionNotificator.DoSkip();
			return false;
		}

		/// <summary>
		/// Joins the lines with line breaks and trims the end. For example, ["a","b"] gives "a", a
		/// line break, then "b". A null or empty list gives "".
		/// </summary>
		private string MakeDetailsText(List<string> details)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (details != null)
			{
				foreach (string detail in details)
				{
					stringBuilder.AppendLine(detail);
				}
			}
			return stringBuilder.ToString().Trim();
		}

		/// <summary>
		/// Runs outside the UI thread, so the label update is posted to it. An empty version string
		/// means nothing is updated. Exceptions are swallowed, so a failed check leaves the dialog
		/// as it was.
		/// </summary>
		private static void NewVersionFounded(VersionParams vp)
		{
			try
			{
				if (!string.IsNullOrEmpty(vp.LastVersionOnSite))
				{
					Sync.UIRunAsync(delegate
					{
						if (_Dlg != null)
						{
							_Dlg._DetailsText.SetText(_Dlg.MakeDetailsText(vp.Comments));
						}
					});
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Toggles between the release notes and the notification-settings control, so only one of
		/// them is visible at a time.
		/// </summary>
		private void MoreDetails_Click(object sender, EventArgs e)
		{
			if (_DetailsText.IsVisible)
			{
				_DetailsText.SetVisible(value: false);
				if (_NewVersionNotificator != null)
				{
					_NewVersionNotificator.SetVisible(value: true);
				}
			}
			else
			{
				_DetailsText.SetVisible(value: true);
				if (_NewVersionNotificator != null)
				{
					_NewVersionNotificator.SetVisible(value: false);
				}
			}
		}

		public override void BeforeDestroy()
		{
			if (_NewVersionNotificator != null)
			{
				// Applies the notification-settings control's choice before the dialog is torn
				// down.
				_NewVersionNotificator.OnOK();
			}
			base.BeforeDestroy();
			_Dlg = null;
			_IsPressent = false;
		}

		public static void Do(VersionParams vp)
		{
			// The lock makes check-and-set of _IsPressent atomic, so concurrent callers open at
			// most one dialog.
			lock (_cs)
			{
				if (_IsPressent)
				{
					return;
				}
				_IsPressent = true;
				DialogParams dialogParams = new DialogParams(UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
				dialogParams.vp = vp;
				UIC.PlatformDepended.API.PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.VersionNotification, dialogParams);
			}
		}
	}
}
