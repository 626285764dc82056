/*
 * Builds the About panel as a column of elements: the version line, a label for the newest version
 * on the site, the registration status and optional device text. Buttons for credits, site,
 * support email and rating follow, and each is left out when the customization hides it. After the
 * left panel exists, AfterCreateLeftPanel shows a version the notifier already knows, or queues a
 * check task whose callback NewVersionFounded fills that label. On Windows desktop platforms the
 * constructor subscribes a global key hook. BeforeDestroy removes that hook and cancels any
 * pending check task.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UIC.Helpers;
using UIC.Actions;
using UIC.LeftSide;
using UIC.UIElementModels;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using static CPC.Loc;
using CPC.Customization;
using static CPC.PlatformDepended;
using CPC.Engines;
using CPC.Engines.Settings;

namespace UIC.DialogPanels.Other
{
	public class AboutMeDlgPanel : BaseDlgPanel
	{
		/// <summary>
		/// Created with empty text. AfterCreateLeftPanel makes it open the update page on click and
		/// decides whether it is shown.
		/// </summary>
		LabelModel _LastVersionOnSiteView = null;
		/// <summary>
		/// Set only when AfterCreateLeftPanel queues a new check, and kept so BeforeDestroy can
		/// cancel it. It stays null when a version was already known or checking is off.
		/// </summary>
		HistoryBaseDownloaderTask m_CheckVersionTask = null;
		/// <summary>
		/// Each of the site, email and rate buttons overwrites this, so it ends up as the
		/// bottom-most of them, or null when all three are hidden.
		/// </summary>
		ButtonModel _LastButton = null;
		/// <summary>
		/// Together with _PrevKey1 it holds the two latest key-down codes from the global hook,
		/// with the newest in _PrevKey1. Any key-up resets both.
		/// </summary>
		MyKeycode _PrevKey2 = MyKeycode.Unknown;
		MyKeycode _PrevKey1 = MyKeycode.Unknown;

		public AboutMeDlgPanel(ContextParams cp, ref int focusedIndex) :
			base(cp)
		{
			{
				string ver = AppVersion.GetFullVersionString();
				// When the original app name lacks "ProgTV" and the flag is not hidden, `ver`
				// becomes "Powered by ProgTV". The email subject below is built from this same
				// `ver`, so it changes too.
				if (Manager.OriginalAppName.IndexOf("ProgTV") < 0)
				{
					if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_BasedOnProgTV))
					{
						ver = "Powered by ProgTV";
					}
				}

				LabelModel lmVersion = new LabelModel(this, Creator.RootGroup, ver, true, false, false);

				_LastVersionOnSiteView = new LabelModel(this, Creator.RootGroup, "", true, false, true);

				string str = CPC.PlatformDepended.AppBilling.GetRegistrationTextStatus();
				LabelModel lmReg = new LabelModel(this, Creator.RootGroup, str, true, false, false);
				// When an upgrade is offered, clicking the registration label raises the upgrade
				// flow.
				if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
				{
					lmReg.AddOnClick(() => CPC.PlatformDepended.AppBilling.RaiseUpgrateToPro());
				}

				StringBuilder sb;
				// GenText returns either the edition description or device info. The divider and
				// label are added only when it produced some text.
				sb = GenText();
				if (sb.Length > 0)
				{
					UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
					new LabelModel(this, Creator.RootGroup, sb.ToString(), false, true, false);
				}

				UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

				if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_Credits))
				{
					new ButtonModel(this, Creator.RootGroup, g.GetString("Credits"), "",
						delegate (object sender, EventArgs ev)
						{
							OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe_Credits, UIC.RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
						}, false, false
					);

					UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
				}

				if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Site))
				{
					string strShowUrl = StartUrls.MeldaTra_Com_Root;
					int index = strShowUrl.IndexOf("://");
					if (index >= 0)
						strShowUrl = strShowUrl.Substring(index + 3);
					if (strShowUrl.Length > 4 && strShowUrl.Substring(0, 4) == "www.")
						strShowUrl = strShowUrl.Substring(4);

					_LastButton = new ButtonModel(this, Creator.RootGroup,
							g.GetString("Site and forum") + " - " + strShowUrl, "",
							(object sender, EventArgs ev) => SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root), false, false
						);
					// Attaches another click handler to the registration label, this one opening
					// the site.
					if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
					{
						lmReg.AddOnClick(() => { SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root); });
					}
				}

				if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_SupportEmail))
				{
					_LastButton = new ButtonModel(this, Creator.RootGroup,
							StartUrls.EMail, "",
							delegate (object sender, EventArgs ev)
							{
								// The subject is built from the platform and the `ver` value
								// captured at construction time.
								string subject = "ProgTV " + GlobalCPC.CpcPlatform + " " + ver;
								string mail = string.Format("mailto:{0}?subject={1}", StartUrls.EMail, subject);
								CPC.PlatformDepended.SystemFunctions.OpenURL(mail);
							}, false, false
						);
				}
			}

			if (Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_Rate) == false)
			{
				// The rate button is created only when the store page URL constant is non-empty.
				if (!string.IsNullOrEmpty(StartUrls.GoogleProgTVPage))
				{
					_LastButton = new ButtonModel(this, Creator.RootGroup,
							g.GetString("Rate if you like this app"), "",
							delegate (object sender, EventArgs ev)
							{
								SystemFunctions.OpenURL(StartUrls.GoogleProgTVPage);
							}, false, false
						);
				}
			}

			// BeforeDestroy checks the same three platforms, so that every subscription made here
			// is removed.
			if (GlobalCPC.CpcPlatform == ECpcPlatform.Win_X64WinForms || GlobalCPC.CpcPlatform == ECpcPlatform.Win_X86WinForms || GlobalCPC.CpcPlatform == ECpcPlatform.Win_X64WPF)
			{
				ActionsManager.GlobalKeyHookEvent += new ActionsManager.GlobalKeyHookEventHandler(DoGlobalKeyHookProc);
			}

			// Focuses the last child added. That is a divider when no site, email or rate button
			// was created.
			focusedIndex = Creator.RootGroup.GetChildCount() - 1;
		}

		public override void AfterCreateLeftPanel()
		{
			if (_LastVersionOnSiteView == null)
				return;

			_LastVersionOnSiteView.AddOnClick(() =>
			{
				SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
				return;
			}
			);

			// Version checking runs only when the site is not hidden and new-version notification
			// is not set to NoCheck. Otherwise the label stays hidden.
			if (Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Site) == false && GlobalCPC.NewVersionNotification != GlobalCPC.ENewVersionNotification.NoCheck)
			{
				if (TaskManager._m.NewVersionNotificator.IsNewVersionAvailable())
				{
					string v = TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite;
					SetVersionOnSite(v);
				}
				else
				{
					_LastVersionOnSiteView.SetVisible(false);

					List<Task> list = new List<Task>();
					// Create2 appends the checker task to `list`, and NewVersionFounded is its
					// callback. Element 0 is taken to be that task so it can be cancelled later.
					VersionCheckerCreator._m.Create2(list, Task.EForceMode.NoForce, NewVersionFounded);
					m_CheckVersionTask = (HistoryBaseDownloaderTask)list[0];
					TaskManager._m.AddTasks(list);
				}
			}
			else
			{
				_LastVersionOnSiteView.SetVisible(false);
			}
		}

		/// <summary>
		/// Only records key history and always returns false.
		/// </summary>
		private bool DoGlobalKeyHookProc(MyKeycode code, bool isDown)
		{
			if (isDown)
			{
				_PrevKey2 = _PrevKey1;
				_PrevKey1 = code;
			}
			else
			{
				_PrevKey2 = MyKeycode.Unknown;
				_PrevKey1 = MyKeycode.Unknown;
			}

			return false;
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd, AppWindows.UICSimpleCommandsArgs args)
		{
			switch (cmd)
			{
				// Requests for the first and for the last item both focus _LastButton. With no
				// such button the method returns false.
				case AppWindows.EUICSimpleCommands.FocusToFirstItem:
				case AppWindows.EUICSimpleCommands.FocusToLastItem:
					if (_LastButton != null)
					{
						_LastButton.RequestFocus();
						return true;
					}
					break;

				default: break;
			}

			return false;
		}

		/// <summary>
		/// A null or empty version hides the label, and a non-empty one shows "Last version on
		/// site" followed by the version.
		/// </summary>
		private void SetVersionOnSite(string ver)
		{
			if (!string.IsNullOrEmpty(ver))
			{
				_LastVersionOnSiteView.SetText(g.GetString("Last version on site") + " " + ver);
				_LastVersionOnSiteView.SetVisible(true);
			}
			else
			{
				_LastVersionOnSiteView.SetVisible(false);
			}
		}

		/// <summary>
		/// Callback from the version-check task. An empty version is ignored, and any exception
		/// from updating the label is swallowed.
		/// </summary>
		internal void NewVersionFounded(VersionParams vp)
		{
			try
			{
				if (!string.IsNullOrEmpty(vp.LastVersionOnSite))
				{
					SetVersionOnSite(vp.LastVersionOnSite);
				}
			}
			catch
			{
			}
		}

		public override string GetCaption()
		{
			return Manager.OriginalLongAppName;
		}

		/// <summary>
		/// A non-empty edition description is returned alone. Otherwise the text holds OS info, and
		/// when `more` is set also the display type, region, channel count and EPG event count.
		/// </summary>
		private StringBuilder GenText()
		{
			StringBuilder sb = new StringBuilder();

			string app = CPC.Customization.Manager.Current.GetAppEditionDesсription();
			if (!string.IsNullOrEmpty(app))
			{
				sb.Append(app);
				return sb;
			}
			else
			{

				// Extended info needs both the OS-info flag not hidden and logging enabled.
				bool more = Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_OSInfo) == false && CpcEnginesOptions.bLogEnabled;

				StringBuilder sbOldLast = sb;

				PlatformDeviceInfo.AddOSInfo(sb, more);

				if (!object.ReferenceEquals(sbOldLast, sb))
				{
					sb.AppendLine("");
				}

				if (more)
				{
					sb.AppendLine("Display type: " + DisplayState.DisplayFormat2.ToString());

					if (CpcEnginesOptions.bLogEnabled == true)
					{
						sb.AppendLine();
						sb.AppendFormat("region: {0}", CPC.PlatformDepended.Localization.GetLocalRegion());
						sb.AppendLine();
					}

					sb.AppendLine("");
					// Example output: "120 channels" on one line, then "5000 Guide items" with no
					// trailing newline.
					sb.AppendLine(ChList.ChannelList._m.GetChannelsCount().ToString() + " channels");
					sb.Append(string.Format("{0} Guide items", EPG.EpgInstance.MainStorage.GetTotalEventsCount()));
				}

				return sb;
			}
		}

		public override void BeforeDestroy()
		{
			if (GlobalCPC.CpcPlatform == ECpcPlatform.Win_X64WinForms || GlobalCPC.CpcPlatform == ECpcPlatform.Win_X86WinForms || GlobalCPC.CpcPlatform == ECpcPlatform.Win_X64WPF)
			{
				// Removing a freshly built delegate works because delegate equality compares the
				// target and the method.
				ActionsManager.GlobalKeyHookEvent -= new ActionsManager.GlobalKeyHookEventHandler(DoGlobalKeyHookProc);
			}

			if (m_CheckVersionTask != null)
			{
				m_CheckVersionTask.Cancel();
			}

			base.BeforeDestroy();
			return;
		}
	}
}
