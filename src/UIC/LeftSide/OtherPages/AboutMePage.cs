/*
 * Builds the about page of the left panel: a version line, a hidden label for the newest published
 * version, the registration status, an optional block of edition or device text, and buttons for
 * credits, the site, a support mail and a rating page, each dropped when its hide flag is set.
 * After the panel exists, AfterCreateLeftPanel either shows a version the notifier already knows
 * or queues a version-check task whose callback fills the label later. On the three WPF platforms
 * the page also listens to a global key hook. BeforeDestroy must unhook it and abort any pending
 * check so no callback reaches a destroyed page.
 */
using CPC;
using CPC.Customization;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using System.Collections.Generic;
using System.Text;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;

namespace UIC.LeftSide.OtherPages
{
    public class AboutMePage : LeftSideBasePage
    {
        /// <summary>
        /// Label for the newest published version; created with empty text, filled and shown by
        /// SetVersionOnSite, and hidden whenever no version string is known.
        /// </summary>
        UIC.UIElementModels.LabelModel _LastVersionOnSiteView;
        /// <summary>
        /// Set only when AfterCreateLeftPanel has to queue a new check; BeforeDestroy aborts it if
        /// present.
        /// </summary>
        HistoryBaseDownloaderTask m_CheckVersionTask;
        /// <summary>
        /// The last button created among site, support mail and rate; null when all three were
        /// skipped, in which case SendSimpleCommand does not handle the focus commands.
        /// </summary>
        UIC.UIElementModels.ButtonModel _LastButton;
        /// <summary>
        /// _PrevKey2 and _PrevKey1 hold the two most recent key-down codes seen by the hook, the
        /// older one in _PrevKey2; any key-up resets both to Unknown.
        /// </summary>
        MyKeycode _PrevKey2;
        MyKeycode _PrevKey1;


        public AboutMePage(object parentView, ContextParams cp, ref int focusedIndex) : base(cp)
        {
            {
                string ver = AppVersion.GetFullVersionString();
                // When the original app name lacks the product name and the flag is not hidden,
                // the full version string is replaced by a fixed credit line; this same text later
                // goes into the support mail subject.
                if (Manager.OrigenalAppName.IndexOf("ProgTV") < 0 && !Manager.Current.IsHide(BaseCustom.EHideFlags.AboutMe_BasedOnProgTV))
                {
                    ver = "Powered by ProgTV";
                }

                LabelModel appInfoLabel = new LabelModel(this, this.Creator.RootGroup, ver, true, false, false);
                _LastVersionOnSiteView = new LabelModel(this, this.Creator.RootGroup, "", true, false, true);
                string regStr = CPC.PlatformDepended.AppBilling.GetRegistrationTextStatus();
                LabelModel labelReg = new LabelModel(this, this.Creator.RootGroup, regStr, true, false, false);
                // The registration text becomes clickable only when billing reports that an
                // upgrade is offered.
                if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
                {
                    labelReg.AddOnClick(CPC.PlatformDepended.AppBilling.RaiseUpgrateToPro);
                }
                // GenText may return an empty builder; the divider and text label are added only
                // when there is something to show.
                StringBuilder sb = GenText();
                if (sb.Length > 0)
                {
                    UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);
                    new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, sb.ToString(), false, true, false);

                }
                UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(this.Creator.RootGroup);

                if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_Credits))
                {
                    new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, Loc.g.GetString("Credits"), "", delegate(object sender, System.EventArgs ev)
                    {
                        OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.AboutMe_Credits, UIC.RightSide.ERightSideMode.NoChange, null);
                    }, false, false);
                }
                if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Site))
                {
                    string url = StartUrls.MeldaTra_Com_Root;
                    int pos = url.IndexOf("://");
                    if (pos >= 0)
                    {
                        url = url.Substring(pos + 3);
                    }
                    this._LastButton = new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, Loc.g.GetString("Site and forum"), url, delegate(object sender, System.EventArgs ev)
                    {
                        CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root);
                    }, false, false);
                }
                if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_SupportEmail))
                {
                    this._LastButton = new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, Loc.g.GetString("Send support email"), StartUrls.EMail, delegate(object sender, System.EventArgs ev)
                    {
                        // Subject is the product name, the platform enum name and the top version
                        // text, which may be the credit line; it is inserted into the mailto link
                        // without escaping.
                        string subj = "ProgTV "+GlobalCPC.CpcPlatform.ToString()+" " + ver;
                        string s = string.Format("mailto:{0}?subject={1}", StartUrls.EMail, subj );
                        CPC.PlatformDepended.SystemFunctions.OpenURL(s);
                    }, false, false);
                }
            }
            if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_Rate))
            {
                // The rate button is skipped when the store page address is empty, so _LastButton
                // keeps its earlier value.
                if (!string.IsNullOrEmpty(StartUrls.GoogleProgTVPage))
                {
                    this._LastButton = new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, Loc.g.GetString("Rate if you like this app"), "", delegate(object sender, System.EventArgs ev)
                    {
                        CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.GoogleProgTVPage);
                    }, false, false);
                }
            }
            // BeforeDestroy unsubscribes for exactly these three platforms, so the two checks must
            // stay in step.
            if (GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net40
                || GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.Net20_WPF
                || GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net45)
            {
                ActionsManager.GlobalKeyHookEvent += new ActionsManager.GlobalKeyHookEventHandler( this.DoGlobalKeyHookProc );
            }
            // Initial focus goes to the last child of the root group: the last button created, or
            // the last label or divider when no button was added.
            focusedIndex = this.Creator.RootGroup.GetChildCount() - 1;
        }

        public override void AfterCreateLeftPanel()
        {
            // Runs after the panel exists; the label gets a click that opens the update page
            // before any visibility decision.
            if (this._LastVersionOnSiteView == null)
            {
                return;
            }
            this._LastVersionOnSiteView.AddOnClick(delegate 
            {
                CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            } );
            // With the site hidden the label stays hidden and no version check is started.
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.Site))
            {
                this._LastVersionOnSiteView.SetVisible(false);
                return;
            }
            if (GlobalCPC.NewVersionNotification != GlobalCPC.ENewVersionNotification.Disable)
            {
                // A newer version already known to the notifier is shown directly and no new check
                // is queued.
                if (TaskManager._m.NewVersionNotificator.IsNewVersionAvailable())
                {
                    string lastVersionOnSite = TaskManager._m.NewVersionNotificator.GetLastVersionOnSite().LastVersionOnSite;
                    this.SetVersionOnSite(lastVersionOnSite);
                    return;
                }
                // Create2 fills newTasks; its first entry is kept so BeforeDestroy can abort it,
                // and the cast throws if that entry is of another type.
                this._LastVersionOnSiteView.SetVisible(false);
                List<Task> newTasks = new List<Task>();
                VersionCheckerCreator._m.Create2(newTasks, Task.EForceMode.Normal, new HistoryBaseDownloaderTask.NewVersionEventHandler(this.NewVersionFounded));
                m_CheckVersionTask = (HistoryBaseDownloaderTask)newTasks[0];
                TaskManager._m.AddTasks(newTasks);
                return;
            }
            else
            {
                this._LastVersionOnSiteView.SetVisible(false);
            }
        }

        /// <summary>
        /// Detects key combinations while this page is open: with at most one earlier key down
        /// (_PrevKey2 still Unknown), a left shoulder press, or F11 right after right shoulder or
        /// F12, re-initialises the template directory in the data path. Example: F12 down sets
        /// _PrevKey1 to F12; F11 down while F12 is held finds _PrevKey2 Unknown and _PrevKey1 F12,
        /// so it fires. A third key down or any key-up breaks the sequence. It returns false in
        /// every case.
        /// </summary>
        private bool DoGlobalKeyHookProc( MyKeycode code, bool isDown )
        {
            if ( isDown )
            {
                if ( _PrevKey2 == MyKeycode.Unknown )
                {
                    if ( code == MyKeycode.GamepadLeftShoulder  ||
                        (code == MyKeycode.F11 && (_PrevKey1 == MyKeycode.GamepadRightShoulder || _PrevKey1 == MyKeycode.F12)) )
                    {
                        MyFolders.CheckOrInitTvSourcesTemplateDirectory(MyFolders.GetDataPath(), true);
                    }                    
                }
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

        public override bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd)
        {
            // Both first-item and last-item focus land on _LastButton; false lets the caller
            // handle the command when no such button exists.
            if (cmd == UIC.AppWindows.EUICSimpleCommands.FocusToFirstItem || cmd == UIC.AppWindows.EUICSimpleCommands.FocusToLastItem)
            {
                if (this._LastButton != null)
                {
                    this._LastButton.RequestFocus();
                    return true;
                }
            }
            return false;
        }

        private void SetVersionOnSite(string ver)
        {
            // An empty or null version hides the label instead of showing the bare caption.
            if (!string.IsNullOrEmpty(ver))
            {
                this._LastVersionOnSiteView.SetText(Loc.g.GetString("Last version on site") + " " + ver);
                this._LastVersionOnSiteView.SetVisible(true);
                return;
            }
            this._LastVersionOnSiteView.SetVisible(false);
        }

        /// <summary>
        /// Callback of the version-check task; empty versions are ignored, and any exception from
        /// updating the label is swallowed.
        /// </summary>
        internal void NewVersionFounded(VersionParams vp)
        {
            try
            {
                if ( !string.IsNullOrEmpty( vp.LastVersionOnSite ) )
                {
                    SetVersionOnSite( vp.LastVersionOnSite );
                }
            }
            catch
            {
            }
        }

        public override string GetCaption()
        {
            return Manager.OrigenalLongAppName;
        }

        /// <summary>
        /// An edition description, when present, replaces all other text. Otherwise OS info is
        /// appended, and display type, region, channel count and guide item count follow only when
        /// OS info is not hidden and logging is enabled.
        /// </summary>
        private StringBuilder GenText()
        {
            StringBuilder sb = new StringBuilder();
            string s = Manager.Current.GetAppEditionDesсription();
            if (!string.IsNullOrEmpty(s))
            {
                sb.Append(s);
                return sb;
            }
            bool bShowDebugInfo = (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.AboutMe_OSInfo)
                && CPC.Engines.Settings.CpcEnginesOptions.bLogEnabled);
            StringBuilder sbPrev = sb;
            CPC.PlatformDepended.PlatformDeviceInfo.AddOSInfo(sb, bShowDebugInfo);
            if (sbPrev != sb) sb.AppendLine("");
            if (bShowDebugInfo)
            {
                sb.AppendLine("Display type: " + DisplayState.DisplayFormat2.ToString());

                if (CPC.Engines.Settings.CpcEnginesOptions.bLogEnabled)
                {
                    sb.AppendLine();
                    sb.AppendFormat("region: {0}", CPC.PlatformDepended.Localization.GetLocalRegion() );
                    sb.AppendLine();
                }
                sb.AppendLine("");
                sb.AppendLine(ChList.ChannelList._m.GetChannelsCount() + " channels");
                sb.Append( string.Format( "{0} Guide items",  EPG.EpgInstance.MainStorage.GetTotalEventsCount() ) );
            }
            return sb;
        }

        public override void BeforeDestroy()
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method; the check task is aborted before the base cleanup runs.
            if ((GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.Net20_WPF || GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net45) ||
                (GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net40))
            {
                ActionsManager.GlobalKeyHookEvent -= new ActionsManager.GlobalKeyHookEventHandler(this.DoGlobalKeyHookProc);
            }
            if (this.m_CheckVersionTask != null)
            {
                this.m_CheckVersionTask.Abort();
            }
            base.BeforeDestroy();
        }
    }
}
