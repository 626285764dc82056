/*
 * Maps a left-side mode value to the dialog panel object that displays it. Create first offers
 * each request to whatever handler is attached to the static CreateHook event, and falls back to
 * its own switch only when no handler is attached or the handler returns null. Most panels get the
 * shared ContextParams that CreateParams builds in its constructor, and many also get the init
 * params. The other methods build per-mode meta objects, choose between the channel and local-file
 * properties panels, and send a fixed set of modes to a platform popup instead of an in-window
 * panel.
 */
using System.Collections.Generic;

namespace UIC.DialogPanels
{
    public class DlgPanelsFactory
    {
        /// <summary>
        /// Carries every input that Create and the panel constructors need. The constructor also
        /// derives the shared ContextParams from the same state, creator and window, so the panels
        /// and the factory see one consistent context.
        /// </summary>
        public class CreateParams
        {
            /// <summary>
            /// Built by the constructor, and most panel constructors below receive only this
            /// object. It is a public field, so replacing it after construction changes what those
            /// panels receive.
            /// </summary>
            public BaseDlgPanel.ContextParams cp;			    //Context params
            public LeftSide.ELeftSideMode LeftSideMode;			//Dialog id
            public DlgPanelInitParams Imps;						//Dialog params
            public UIC.UIElementModels.MyBundle State;          //Restore state params
            public UIC.UIElementModels.UIElementModelsViewCreator Creator;      //Restore state method
            public AppWindows.AppWindow OwnerAppWindow;
            /// <summary>
            /// The constructor copies this flag into cp.bRightOptionsMode once. Because it is a
            /// bool copied by value, setting this field after construction does not reach cp.
            /// </summary>
            public bool bRightOptionsMode;						//OSD options page params (focused page is determinated by MenuMode)
            /// <summary>
            /// Create passes this field by ref to the AboutMe, Menu and
            /// ChannelsRelationsCommandMenu panels, so their constructors can write a new focus
            /// index back into this object.
            /// </summary>
            public int FocusedItem;									//Focused item of list(If 0 than pagem-depended first item)
            
            public CreateParams(LeftSide.ELeftSideMode leftSideMode, DlgPanelInitParams imps, UIC.UIElementModels.MyBundle state, 
                UIC.UIElementModels.UIElementModelsViewCreator creator, AppWindows.AppWindow wnd, bool bRightOptionsMode, int focusedItem)
            {
                LeftSideMode = leftSideMode;
                Imps = imps;
                State = state;
                Creator = creator;
                OwnerAppWindow = wnd;
                this.bRightOptionsMode = bRightOptionsMode;
                FocusedItem = focusedItem;
                
                // Creator was assigned just above, so it is the same value as the creator
                // argument. The context is built from the restore state, the creator and the owner
                // window.
                cp = new BaseDlgPanel.ContextParams(state, Creator, wnd);
                // This has to run after cp is created, because ContextParams is given only the
                // state, creator and window by its constructor, and the options-mode flag is then
                // set on it separately.
                cp.bRightOptionsMode = this.bRightOptionsMode;
            }
        }

        //Create dlg panel by id
        public delegate BaseDlgPanel CreateHookHandler(CreateParams p);
        /// <summary>
        /// The event is static, so every handler attached anywhere sees every Create call. If
        /// several handlers are attached, invoking the multicast delegate returns only the last
        /// handler's result.
        /// </summary>
        public static event CreateHookHandler CreateHook;
        public static BaseDlgPanel Create(CreateParams cp, DlgPanelInitParams pip)
        {
			// The hook goes first, so a non-null panel from it overrides any mode, including modes
			// the switch below handles. A null result falls through to the built-in mapping.
			if (CreateHook != null)
			{
				BaseDlgPanel dlg=CreateHook(cp);
				if (dlg != null)
					return dlg;
			}
            // Built-in mapping. A mode with no case here, or one of the grouped ProgDVB modes
            // further down, leaves the switch and makes Create return null.
            switch (cp.LeftSideMode)
            {
                //Opretions
                case LeftSide.ELeftSideMode.Options_AudioParams: return new OptionsDlgPanels.AudioOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_AudioCodecs: return new OptionsDlgPanels.AudioCodecsOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Subtitles: return new OptionsDlgPanels.SubtitlesOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Controls: return new OptionsDlgPanels.ControlsOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_UI: return new OptionsDlgPanels.UiPageOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_ChannelList: return new OptionsDlgPanels.ChannelListOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_VideoGeo: return new OptionsDlgPanels.VideoOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_VideoCodecs: return new OptionsDlgPanels.VideoCodecsOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_VideoColor: return new OptionsDlgPanels.VideoColorsOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Video3D: return new OptionsDlgPanels.Video3DOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Controls_Bind: return new OptionsDlgPanels.BindPageOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_ResetAppConfics: return new OptionsDlgPanels.ResetAppOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_ProgDvbOsdOptions: return new OptionsDlgPanels.ProgDvbOsdOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_ProgDvbGuide: return new OptionsDlgPanels.ProgDvbGuideOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Scanner: return new OptionsDlgPanels.ScannerOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Scheduler: return new OptionsDlgPanels.SchedulerOptions(cp.cp);
                case LeftSide.ELeftSideMode.ProgDVB_Playback: return new OptionsDlgPanels.MeldaTraPlaybackOptions(cp.cp);
                case LeftSide.ELeftSideMode.ProgDVB_ChannelList: return new OptionsDlgPanels.ProgDvbChannelListOptions(cp.cp);
                case LeftSide.ELeftSideMode.ProgDvb_ParentControl: return new OptionsDlgPanels.MeldaTraParentControlOptions(cp.cp);
                // These four modes share one outer case label. The inner switch then dispatches
                // again on the same value to pick the panel.
                case LeftSide.ELeftSideMode.Options_Player:
                case LeftSide.ELeftSideMode.Options_Codecs:
                case LeftSide.ELeftSideMode.Options_Timeshift:
                case LeftSide.ELeftSideMode.Options_Record:
                    switch (cp.LeftSideMode)
                    {
                        case LeftSide.ELeftSideMode.Options_Player: return new OptionsDlgPanels.PlayersOptions(cp.cp);
                        case LeftSide.ELeftSideMode.Options_Codecs: return new OptionsDlgPanels.CodecsOptions(cp.cp);
                        case LeftSide.ELeftSideMode.Options_Timeshift: return new OptionsDlgPanels.TimeshiftOptions(cp.cp);
                        case LeftSide.ELeftSideMode.Options_Record: return new OptionsDlgPanels.RecordOptions(cp.cp);
                    }
                    break;
                case LeftSide.ELeftSideMode.Options_Modules: return new OptionsDlgPanels.ModulesOptions(cp.cp);
                case LeftSide.ELeftSideMode.AppRegistration: return new PD.WinLicense.AppRegistrationPage(cp.cp);
                // The panel gets FocusedItem by ref, so whatever index its constructor writes ends
                // up back in the CreateParams the caller passed in.
                case LeftSide.ELeftSideMode.AboutMe: return new Other.AboutMeDlgPanel(cp.cp, ref cp.FocusedItem);
                case LeftSide.ELeftSideMode.AboutMe_Credits: return new Other.AboutCreaditsDlgPanel(cp.cp);
                case LeftSide.ELeftSideMode.UpdatingStatus: return new UpdateDlgPanels.UpdatingStatusDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.Options_ParentControl: return new OptionsDlgPanels.ParentControlOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_AppData: return new OptionsDlgPanels.AppDataOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Debug: return new OptionsDlgPanels.DebugOptions(cp.cp);
                // DebugInfo2 produces the same DebugOptions panel as Options_Debug.
                case LeftSide.ELeftSideMode.DebugInfo2: return new OptionsDlgPanels.DebugOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Debug_MediaCodecs: return new OptionsDlgPanels.DebugMediaCodecsOptions(cp.cp);
                case LeftSide.ELeftSideMode.Options_Network: return new OptionsDlgPanels.NetworkOptions(cp.cp);
                case LeftSide.ELeftSideMode.IPTV_Properties: return new TVSourcesDlgPanels.ProvidersDlg.IPTVProviderProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.IPTV_IptvOrg: return new TVSourcesDlgPanels.ProvidersDlg.IptvOrgProviderProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.DVB_OverIP: return new TVSourcesDlgPanels.ProvidersDlg.DvbOverIpProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.YoutubeProviderProperties: return new TVSourcesDlgPanels.ProvidersDlg.YouTubeProviderProperties(cp.cp, cp.Imps);
				case LeftSide.ELeftSideMode.InternetTVProperties: return new TVSourcesDlgPanels.ProvidersDlg.InternetTVProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.OTTProperties: return new TVSourcesDlgPanels.ProvidersDlg.OttProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.IPTV_GenUrl: return new TVSourcesDlgPanels.ProvidersDlg.IptvGenUrlProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.M3U_Template: return new TVSourcesDlgPanels.ProvidersDlg.M3uTemplateProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.ProgMediaClientProperties: return new TVSourcesDlgPanels.ProvidersDlg.ProgMediaClientProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.XtreamCustom: return new TVSourcesDlgPanels.ProvidersDlg.XtreamCustomProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.Sat2IpProperties: return new TVSourcesDlgPanels.ProvidersDlg.DVB.SatIpProperties(cp.cp, cp.Imps);
                // Unlike its neighbours, this panel receives the whole CreateParams rather than
                // only the ContextParams and init params.
                case LeftSide.ELeftSideMode.DVBTunerProperties: return new TVSourcesDlgPanels.ProvidersDlg.DVB.DvbTunerProperties(cp);
                case LeftSide.ELeftSideMode.LnbProperties: return new TVSourcesDlgPanels.ProvidersDlg.DVB.LnbProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.SatPositionsProperties: return new TVSourcesDlgPanels.ProvidersDlg.DVB.SatelliteListProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.PositionerProperties: return new TVSourcesDlgPanels.ProvidersDlg.DVB.PositionerProperties(cp.cp, cp.Imps); 
                case LeftSide.ELeftSideMode.BlindSearchParams: return new TVSourcesDlgPanels.ProvidersDlg.BlindSearchProperties(cp.cp, cp.Imps);
                // Imps is dereferenced here, so it must not be null for this mode. Only a
                // PelroFenProvider gets the M3U variant; any other provider object, or a null
                // Provider, gets the OTT variant.
                case LeftSide.ELeftSideMode.IPTV_PelroFen: 
                    if (cp.Imps.Provider is Providers.PelroFenProvider)
                        return new TVSourcesDlgPanels.ProvidersDlg.PelroFenPropertiesM3U(cp.cp, cp.Imps);
                    return new TVSourcesDlgPanels.ProvidersDlg.PelroFenPropertiesOTT(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.IPTV_VodList: return new TVSourcesDlgPanels.ProvidersDlg.VodListProperties(cp.cp, cp.Imps);
				case LeftSide.ELeftSideMode.IPTV_VodFilesFolder: return new TVSourcesDlgPanels.ProvidersDlg.VodFilesFolderProperties(cp.cp, cp.Imps);
				case LeftSide.ELeftSideMode.LocalFolderProperties:
					return new TVSourcesDlgPanels.ProvidersDlg.LocalFolderProperties(cp.cp, cp.Imps);
				case LeftSide.ELeftSideMode.IPTV_Tricolor: return new TVSourcesDlgPanels.ProvidersDlg.TricolorReceiverProperties(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.GlobalGuideLinks: return new TVSourcesDlgPanels.Helpers.GlobalGuideLinks(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.TvSources2: return new TVSourcesDlgPanel.TvSourcesSettingsDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.WaitingUpdateOfList: return new Other.WaitingOfChannelListUpdateDlgPanel(cp.cp);
                case LeftSide.ELeftSideMode.WaitingSavingData: return new Other.WaitingSavingDataPage (cp.cp);
                // Imps must not be null here, because its MenuMode is read directly. FocusedItem
                // goes by ref, as it does for AboutMe.
                case LeftSide.ELeftSideMode.Menu: return new Other.MenuDlgPanel(cp.cp, cp.Imps.MenuMode, cp.Imps, ref cp.FocusedItem);
                case LeftSide.ELeftSideMode.SchedulerCommandsMenu: return new RightSide.Scheduler.SchedulerCommandsDlgPanel(cp.cp);
                case LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu: return new Other.ChannelsRelationsCommandDlgPanel(cp.cp, ref cp.FocusedItem);
                case LeftSide.ELeftSideMode.TeletextMenu: return new Teletext.TeletextCommandPage(cp.cp);
                case LeftSide.ELeftSideMode.VOD: return new RightSide.UicVOD.UicVodPage(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.VODInfo: return new RightSide.UicVOD.UicVodFilmInfoPage(cp.cp, cp.Imps);
                // This case and the next accept a null Imps, which makes the flag false. A
                // non-null Imps passes its BoolParam through.
                case LeftSide.ELeftSideMode.ChannelList_TvRadio: return new ChListDlgPanels.ChannelListPageModel(cp, cp.Imps != null && cp.Imps.BoolParam);
                case LeftSide.ELeftSideMode.ChannelList_Undelete: return new ChListDlgPanels.ChannelListUndeleteDlgPanel(cp, cp.Imps != null && cp.Imps.BoolParam);
                case LeftSide.ELeftSideMode.ChannelSearching: return new Other.ScannerPageModel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.LeftMenuEpgList: return new RightSide.Epg.List.LeftMenuEpgListDlgPanel(cp.cp);
                case LeftSide.ELeftSideMode.ChFormatInfo: return new Other.ChannelFormatInfoDlgPanel(cp.cp);
                // Which properties panel is created depends on the object in Imps.ObjectParam; see
                // CreateChannelOrFilePropertiesDialog.
                case LeftSide.ELeftSideMode.ChannelProperties: return CreateChannelOrFilePropertiesDialog(cp.cp, cp.Imps);
				case LeftSide.ELeftSideMode.NewVersionNotify: return new UpdateDlgPanels.NewVersionNotificatorDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.AccessAuthentication: return new OtherDlgPanels.AccessAuthenticationDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.ChannelList_Properties: return new ChListDlgPanels.ChannelListPropertiesDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.ChannelList_RemoveChannelsFromBase: return new ChListDlgPanels.RemoveChannelsFromBaseDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.PresetupOnFirstStart: return new Other.PresetupOnFirstStartDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.DownloadInstaller: return new UpdateDlgPanels.DownloadingInstallerDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.OpenURL: return new OtherDlgPanels.PopupOpenURLDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.Rename: return new ChListDlgPanels.ChannelProperies.RenameDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.ParentControl: return new OtherDlgPanels.ParentControlDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.AskPassword: return new OtherDlgPanels.PopupAskPasswordDlg(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.LearnKey:
                    // Imps must not be null. When a PopupOKEvent handler is set, the popup
                    // learn-key variant is used; otherwise the in-window panel is built.
                    if (cp.Imps.PopupOKEvent != null)
                        return new OtherDlgPanels.PopupLearnKeyDlg2(cp.cp, cp.Imps);                    
                    return new OtherDlgPanels.LearnKeyDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.SchedulerTask:    
                    // When the billing check returns false, no scheduler panel is built and Create
                    // returns null. Callers therefore have to handle a null panel for this mode,
                    // just as they do for unmatched modes.
                    if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
                        return null;
                    return new RightSide.Scheduler.SchedulerRecordTaskPropertiesDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.ReminderPropertiesTask: return new RightSide.Scheduler.ReminderTaskPropertiesDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.DoReminder: return new RightSide.Scheduler.DoReminderDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.MessageBox:  return new PopupDialogs.MessageBox(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.SleepTimer: return new Managers.SleepTimerMessageBox(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.PurchasesDlg: return new OtherDlgPanels.InAppBillingPurchasesDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.DownloadSkin: return new UpdateDlgPanels.DownloadingSkinsDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.RecordingInfoDlg: return new Other.RecordingInfoDlgPanel(cp.cp, cp.Imps);
                case LeftSide.ELeftSideMode.RecordingEditDlg: return new OtherDlgPanels.RecordingEditDlgPanel(cp.cp, cp.Imps);

                // These modes are named only so they fall through to the break and yield null,
                // unless the hook has already supplied a panel.
                case LeftSide.ELeftSideMode.ProgDVB_TvSourcesAdvanced:
                case LeftSide.ELeftSideMode.ProgDVB_DoBack:
                case LeftSide.ELeftSideMode.ProgDVB_TvRecordFormatWmv:
                case LeftSide.ELeftSideMode.ProgDVB_TransponderList:
                case LeftSide.ELeftSideMode.ProgDvb_PositionerCommandsDialog:
                    break;
            }
            // Reached for any mode not matched above. A null here means no panel exists for the
            // requested mode.
            return null;
        }

        /// <summary>
        /// Never returns null. Only MessageBox receives the init params; RecordingEditDlg and
        /// RecordingInfoDlg get their own meta types, and every other mode gets a plain
        /// BaseMetaDlgPanel.
        /// </summary>
        public static DlgPanelsMetaParams.BaseMetaDlgPanel CreateMetaDlgPanel(LeftSide.ELeftSideMode id, DlgPanelInitParams pip)
        {
            switch (id)
            {
                case LeftSide.ELeftSideMode.MessageBox: return new PopupDialogs.DlgPanelsMetaParams.MessageBoxMetaDlgPanel(pip);
                case LeftSide.ELeftSideMode.RecordingEditDlg: return new OtherDlgPanels.DlgPanelsMetaParams.RecordingEditDlgPanelMetaDlgPanel();
                case LeftSide.ELeftSideMode.RecordingInfoDlg: return new Other.DlgPanelsMetaParams.PopupRecordingInfoMetaDlgPanel();
            }
            return new DlgPanelsMetaParams.BaseMetaDlgPanel();
        }

        /// <summary>
        /// Accepts three tag shapes: a Channel, a Node whose type is Channel, or a list of Nodes
        /// whose first element is a Channel node. Only the first list element is checked, so a list
        /// whose first node is not a channel yields null even if later nodes are channels. Null, an
        /// empty list or any other type also yield null.
        /// </summary>
        static BaseTypes.Channel GetChannelIfPossible (object tag)
        {
            BaseTypes.Channel c = tag as BaseTypes.Channel;
            if (c != null)
                return c;

            ChList.Node n = tag as ChList.Node;
            if (n != null && n.Type == ChList.Node.EType.Channel)
                return n.Channel;

            List<ChList.Node> ln = tag as List<ChList.Node>;
            if (ln != null && ln.Count>0 && ln[0].Type == ChList.Node.EType.Channel)
                return ln[0].Channel;

            return null;
        }
        public static BaseDlgPanel CreateChannelOrFilePropertiesDialog(BaseDlgPanel.ContextParams cp, DlgPanelInitParams ip)
        {
            // ip is dereferenced, so callers must pass non-null init params even when ObjectParam
            // itself is null.
            BaseTypes.Channel c=GetChannelIfPossible(ip.ObjectParam);
            // The local-file panel is chosen only when a channel was found and its tuner type is
            // MPEG2. A missing channel or any other tuner type gets the ordinary channel
            // properties panel.
            if (c == null || c.m_TunerType != BaseTypes.ETunerTypes.MPEG2)
                return new ChListDlgPanels.ChannelProperies.ChannelPropertiesDlgPanel(cp, ip);
            return new ChListDlgPanels.ChannelProperies.LocalFilePropertiesDlgPanel(cp, ip);
        }

        /// <summary>
        /// Returns true only when the mode was handed to the platform popup. A false result,
        /// returned for every unlisted mode and for small portrait windows, tells the caller to
        /// show the panel the usual way.
        /// </summary>
        public static bool CreatePopupDlgPanelIfNeed(LeftSide.ELeftSideMode m, DlgPanelInitParams pip, AppWindows.AppWindow wnd)
        {
            switch (m)
            {
                case LeftSide.ELeftSideMode.AccessAuthentication:
                case LeftSide.ELeftSideMode.OpenURL:
                case LeftSide.ELeftSideMode.DownloadInstaller:
                case LeftSide.ELeftSideMode.DownloadSkin:
                case LeftSide.ELeftSideMode.PurchasesDlg:
                case LeftSide.ELeftSideMode.MessageBox:
                case LeftSide.ELeftSideMode.SleepTimer:
                case LeftSide.ELeftSideMode.ChFormatInfo:
                case LeftSide.ELeftSideMode.NewVersionNotify:
                case LeftSide.ELeftSideMode.Rename:
                case LeftSide.ELeftSideMode.ParentControl:
                case LeftSide.ELeftSideMode.AskPassword:
                case LeftSide.ELeftSideMode.LearnKey:
                case LeftSide.ELeftSideMode.SchedulerTask:
                case LeftSide.ELeftSideMode.ReminderPropertiesTask:
                case LeftSide.ELeftSideMode.DoReminder:
                case LeftSide.ELeftSideMode.MMTV_ChannelNumberPopup:
                case LeftSide.ELeftSideMode.RecordingInfoDlg:
                case LeftSide.ELeftSideMode.RecordingEditDlg:
                case LeftSide.ELeftSideMode.AboutMe_Credits:
                    // Both conditions must hold before the popup is skipped. SizeMode is compared
                    // with <=, so Small and any mode ordered below it count as small. A small
                    // window in landscape, or a larger window in portrait, still gets the popup.
                    if (wnd.DisplayState.SizeMode <= DisplayState.ESizeMode.Small && wnd.DisplayState.IsPortrait)
                        return false;
                    // A fresh params object is created only so the owner window can be attached.
                    // The caller's own variable stays null because pip is passed by value.
                    if (pip == null) pip = new DlgPanelInitParams();
                    // The owner window is stored on the params before the platform call, so the
                    // popup receives it together with the mode.
                    pip.OwnerAppWindowForPpopup = wnd;
                    PlatformDepended.API.PlatformDialogs.PopupBaseUIElementsDlg(m, pip);
                    return true;
            }
            return false;
        }
    }
}
