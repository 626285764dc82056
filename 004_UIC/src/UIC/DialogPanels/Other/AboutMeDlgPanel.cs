/*
 * Builds the About panel as a vertical stack of labels and buttons, each present or absent
 * according to customization hide flags, billing state and platform. The constructor creates the
 * elements and gives initial focus to the last child of the root group. AfterCreateLeftPanel later
 * fills the site-version label, either from a newer version already known or by queuing a version
 * check task whose callback, NewVersionFounded, sets the text through SetVersionOnSite. On three
 * Windows platforms the panel hooks global key events for its lifetime, and BeforeDestroy removes
 * that hook and aborts any pending version check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.Actions;
using CPC.Customization;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.PlatformDepended.API;
using ExchangeHub.AppUpdate;
using ExchangeHub;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using EPG;

namespace UIC.DialogPanels.Other
{
    public class AboutMeDlgPanel : BaseDlgPanel
    {
        /// <summary>
        /// Created empty in the constructor; AfterCreateLeftPanel and SetVersionOnSite fill its
        /// text and switch its visibility.
        /// </summary>
        UIC.UIElementModels.LabelModel _LastVersionOnSiteView;

        /// <summary>
        /// Set only when AfterCreateLeftPanel has to start a new version check; stays null
        /// otherwise, and BeforeDestroy aborts it when set.
        /// </summary>
        HistoryBaseDownloaderTask m_CheckVersionTask = null;
        /// <summary>
        /// Holds the most recently created of the site, support e-mail and rate buttons, since each
        /// later one overwrites it; stays null when all three are hidden.
        /// </summary>
        ButtonModel _LastButton = null;
        /// <summary>
        /// The two most recent key-down codes seen by DoGlobalKeyHookProc, with the newest in
        /// _PrevKey1.
        /// </summary>
        MyKeycode _PrevKey2 = MyKeycode.Unknown;
        MyKeycode _PrevKey1 = MyKeycode.Unknown;

        public AboutMeDlgPanel(BaseDlgPanel.ContextParams cp, ref int focusedIndex)
            : base(cp)
        {
            {
                string ver = UIC.Helpers.AppVersion.GetFullVersionString();

                // When the original app name lacks the base product name and the hide flag is off,
                // the version text is replaced with a fixed "powered by" line. The replaced text
                // is also what the support e-mail subject uses further down.
                if (CPC.Customization.Manager.OrigenalAppName.IndexOf("ProgTV") < 0 && !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_BasedOnProgTV))
                {
                    ver = "Powered by ProgTV";
                }

                new LabelModel(this, Creator.RootGroup, ver, true, false, false);

                // Starts with empty text; AfterCreateLeftPanel decides whether it becomes visible.
                _LastVersionOnSiteView = new LabelModel(this, Creator.RootGroup, "", true, false, true);

                string regs = CPC.PlatformDepended.AppBilling.GetRegistrationTextStatus();
                var proTexts = new LabelModel(this, Creator.RootGroup, regs, true, false, false);

                // When billing needs an upgrade menu, tapping the registration status line starts
                // the upgrade flow.
                if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
                {
                    proTexts.AddOnClick(() => CPC.PlatformDepended.AppBilling.RaiseUpgrateToPro());
                }

                StringBuilder text = GenText();

                // GenText can return an empty builder, in which case neither the divider nor the
                // info label is added.
                if (text.Length > 0)
                {
                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);
                    new LabelModel(this, Creator.RootGroup, text.ToString(), false, true, false);
                }

                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);

                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_Credits))
                {
                    var button = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Credits"), "", (sender, ev) =>
                    {
                        OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.AboutMe_Credits, UIC.RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
                    }, false, false);

                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);
                }

                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Site))
                {
                    string caption = StartUrls.MeldaTra_Com_Root;
                    int ind = caption.IndexOf("://");
                    if (ind >= 0)
                        caption = caption.Substring(ind + 3);

                    if (caption.Length > 4 && caption.Substring(0, 4) == "www.")
                        caption = caption.Substring(4);

                    _LastButton = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Site and forum") + " - " + caption, "", (sender, ev) =>
                        {
                            CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root);

                        }, false, false);

                    // When the site is shown and an upgrade menu is needed, the registration
                    // status line also gets a click action that opens the site.
                    if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
                    {
                        proTexts.AddOnClick(() => CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root));
                    }
                }

                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_SupportEmail))
                {
                    // The subject combines the platform and the version text, so it carries the
                    // "powered by" line instead of the version when that replacement happened
                    // above.
                    string subj = string.Format("ProgTV {0} {1}", CPC.Customization.GlobalCPC.CpcPlatform, ver);
                    _LastButton = new ButtonModel(this, Creator.RootGroup, StartUrls.EMail, "", (sender, ev) =>
                            {
                                string s = string.Format("mailto:{0}?subject={1}", StartUrls.EMail, subj);
                                CPC.PlatformDepended.SystemFunctions.OpenURL(s);

                            }, false, false);
                }

            }

            // The rate button needs both the hide flag off and a non-empty store page link.
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_Rate) && !string.IsNullOrEmpty(StartUrls.GoogleProgTVPage))
            {
                _LastButton = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Rate if you like this app"), "", (sender, ev) =>
                        {
                            CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.GoogleProgTVPage);

                        }, false, false);
            }


            // BeforeDestroy removes the hook under the same three-platform test, so both
            // conditions must stay identical or the handler is left attached or never added.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinStore || 
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinARM || 
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinRivaTvDVB)
            {
                UIC.Actions.ActionsManager.GlobalKeyHookEvent += new UIC.Actions.ActionsManager.GlobalKeyHookEventHandler(DoGlobalKeyHookProc);
            }

            // Focuses the last child added to the root group; for example, with 9 children the
            // focused index is 8.
            focusedIndex = Creator.RootGroup.GetChildCount() - 1;
            
        }

        
        /// <summary>
        /// Runs after the panel is built and wires the site-version label, which is shown only when
        /// a newer version is known or found.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            // Guards against the label not having been created.
            if (_LastVersionOnSiteView == null)
                return;

            // Clicking the label opens the update page; the handler is attached even when the
            // label ends up hidden.
            _LastVersionOnSiteView.AddOnClick(() => CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update));

            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Site) && CPC.Customization.GlobalCPC.NewVersionNotification != CPC.Customization.GlobalCPC.ENewVersionNotification.Disabled)
            {
                // A newer version already detected by the notificator is shown directly, with no
                // new request.
                if (TaskManager._m.NewVersionNotificator.IsNewVersionAvailable())
                {
                    string res = TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite;
                    SetVersionOnSite(res);
                }
                else
                {
                    // Hidden until the check task reports a non-empty version through
                    // NewVersionFounded.
                    _LastVersionOnSiteView.SetVisible(false);
                    List<ExchangeHub.Task> tasks = new List<ExchangeHub.Task>();
                    // Create2 fills the list, and the code takes the first entry as the check
                    // task, so Create2 must add at least one task and that task must be a
                    // HistoryBaseDownloaderTask, or the cast or index fails. ForceModeAlways is
                    // passed so the check is queued with that force mode.
                    VersionCheckerCreator._m.Create2(tasks, ExchangeHub.Task.EForceMode.ForceModeAlways, new HistoryBaseDownloaderTask.NewVersionEventHandler(NewVersionFounded));
                    m_CheckVersionTask = (HistoryBaseDownloaderTask)tasks[0];
                    TaskManager._m.AddTasks(tasks);
                }
            }
            else
            {
                _LastVersionOnSiteView.SetVisible(false);
            }
        }

        /// <summary>
        /// Key-down shifts the history by one and stores the new code; key-up clears both slots.
        /// Always returns false.
        /// </summary>
        bool DoGlobalKeyHookProc(MyKeycode code, bool isDown)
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

        /// <summary>
        /// Both first-item and last-item focus requests go to _LastButton; when no such button
        /// exists the method returns false without asking the base class.
        /// </summary>
        public override bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd, UIC.AppWindows.UICSimpleCommandsArgs args)
        {
            switch (cmd)
            {
                case UIC.AppWindows.EUICSimpleCommands.FocusToFirstItem:
                case UIC.AppWindows.EUICSimpleCommands.FocusToLastItem:
                    if (_LastButton != null)
                    {
                        _LastButton.RequestFocus();
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// A null or empty version hides the label; otherwise the label shows the localized prefix
        /// followed by the version.
        /// </summary>
        void SetVersionOnSite(string ver)
        {
            if (!string.IsNullOrEmpty(ver))
            {
                _LastVersionOnSiteView.SetText(CPC.Loc.g.GetString("Last version on site") + " " + ver);
                _LastVersionOnSiteView.SetVisible(true);
            }
            else
            {
                _LastVersionOnSiteView.SetVisible(false);
            }
        }

        /// <summary>
        /// Callback of the version check task. Empty results are ignored, so the label keeps its
        /// hidden state, and any exception is swallowed, leaving the label unchanged.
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
            catch { }
        }


        public override string GetCaption()
        {
            return CPC.Customization.Manager.OrigenalLongAppName;
        }

        /// <summary>
        /// A non-empty edition description is returned alone. Otherwise AddOSInfo writes OS info
        /// using the detail flag, and the display format, region, channel count and guide event
        /// count are added only when OS info is not hidden and logging is enabled. The result may
        /// be empty.
        /// </summary>
        StringBuilder GenText()
        {
            StringBuilder sb = new StringBuilder();

            string ed = CPC.Customization.Manager.Current.GetAppEditionDesсription();

            if (!string.IsNullOrEmpty(ed))
            {
                sb.Append(ed);
                return sb;
            }

            bool bIsPerDev = !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_OSInfo) && CpcEnginesOptions.bLogEnabled;

            var sb0 = sb;

            PlatformDeviceInfo.AddOSInfo(sb, bIsPerDev);

            if (!object.ReferenceEquals(sb0, sb))
            {
                sb.AppendLine("");
            }

            if (bIsPerDev)
            {
                sb.AppendLine("Display type: " + DisplayState.DisplayFormat2.ToString());

                if (CpcEnginesOptions.bLogEnabled)
                {
                    sb.AppendLine();

                    sb.AppendFormat("region: {0}", CPC.PlatformDepended.Localization.GetLocalRegion());

                    sb.AppendLine();
                }

                sb.AppendLine("");
                // ChannelList._m must be a ChannelsStorage, or this cast throws
                // InvalidCastException.
                sb.AppendLine(((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).GetChannelsCount().ToString() + " channels");
                sb.Append(string.Format("{0} Guide items", EpgInstance.MainStorage.GetTotalEventsCount()));
            }

            return sb;
        }

        /// <summary>
        /// Removes the key hook and aborts the version check before the base class tears the panel
        /// down.
        /// </summary>
        public override void BeforeDestroy()
        {
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinStore ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinARM ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.ECPCPlatform.WinRivaTvDVB)
            {
                UIC.Actions.ActionsManager.GlobalKeyHookEvent -= new UIC.Actions.ActionsManager.GlobalKeyHookEventHandler(DoGlobalKeyHookProc);
            }

            if (m_CheckVersionTask != null)
                m_CheckVersionTask.Abort();

            base.BeforeDestroy();
        }
    }
}
