/*
 * Sets up a build that is locked to one OTT provider, the one whose device ID comes from
 * ProviderMetaID. The constructor restores the standard settings and then overrides option
 * defaults. At first start, IsCustomFirstPanelAfterStart hooks channel-import events. If no login
 * is stored it opens the provider's login dialog; otherwise it queues an offline-first
 * channel-list update behind a waiting panel, and PelroFenCustom_OnFinishEvent later leaves that
 * panel and restores the last channel. OnAsyncImportChannel re-binds the playing channel after
 * that provider's list is reimported. The other overrides hide foreign providers and UI features
 * and build the menus; GetCustomMenuCaption and CreateCustomMenu share the same three custom
 * sub-menu modes.
 */
using ChList;
using static ChList.ParentControlStorage;
using CPC.Customization;
using CPC.Engines;
using System;
using System.Collections.Generic;
using Providers;
using Providers.OTTBase;
using UIC.Helpers;
using BaseTypes;
using Providers.Devices;
using UIC.Managers;
using static CPC.Loc;
using UIC.MenuModels.PageMenus;
using UIC.DialogPanels;
using UIC.MenuModels;
using CrossPlatformCpp;
using ProvidersEngine;
using CPC.PEWrapper;
using UIC.MenuModels.ChListMenuSubs;
using UIC.PopupDialogs;
using static Providers.Devices.NetProviders;
using Providers.LocalFiles;

namespace UIC.Customization
{
    public class PelroFenCustom : BaseCustom
    {
        #region SPECIAL MANAGER INIT
        /// <summary>
        /// Every device check in this class compares against m_BaseDeviceID of this meta provider,
        /// so changing it retargets the whole customization at once.
        /// </summary>
        static public MetaProvider ProviderMetaID { get { return g_DMichael; } }

        public PelroFenCustom()
        {
            // Called before the assignments below, so they are applied on top of the standard
            // settings.
            ResetToStdVersion();

            g_InternetTV.m_bEnabled = false;
            g_YouTube.m_bEnabled = false;
            GlobalCPC.bYoutubeVOD = false;
            // New installs start with this parent-control password, and the password is requested
            // on every protected access rather than once per session.
            g_DefParentPassword = "0000";
            g_AskPasswordEveryTime = true;
            GlobalUI.IsAdsVersion2 = false;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.No;
            Options.ProVersionRegistred = Options.EProVersionRegistredState.CustomPro;
            CpcEnginesCustomManager.EngineCustomMode = EEngineCustomMode.FreeWithAds;
            // Prefills the default provider entry with the locked provider's base device ID, a
            // display caption and a host.
            CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams
            {
                DeviceID = PelroFenCustom.ProviderMetaID.m_BaseDeviceID.m_ID,
                Caption = "GalnoTor.tv",
                Host = "http://stb.galnotor.example"
            };

        }

        public override void OnAfterEngineInit()
        {
        }
        #endregion

        #region Default options
        public override string GetDefault_Localization(string s) { return "ru"; }
        public override string GetDefault_Update_HistoryUrlOrNull() { return ""; }

        /// <summary>
        /// Guards the one-time startup work: the import hook and the first update. Without it, a
        /// repeated call would subscribe the handler twice and queue duplicate updates.
        /// </summary>
        bool _bImportChannelsInited = false;
        /// <summary>
        /// Returns true when this method has already chosen the first screen (login dialog or
        /// waiting panel); false lets the base startup panel show. defMenu is never changed here.
        /// </summary>
        public override bool IsCustomFirstPanelAfterStart(ref UIC.LeftSide.ELeftSideMode defMenu)
        {
            // If the channel list singleton does not exist yet, the flag stays false, so a later
            // call can still do the setup.
            if (ChList.ChannelList._m != null)
            {
                if (!_bImportChannelsInited)
                {
                    _bImportChannelsInited = true;
                    ChList.ChannelList._m.OnAsyncImportChannel += OnAsyncImportChannel;
                    var prov = Providers.ProvidersManager._m.FindProviderForDeviceID(ProviderMetaID.m_BaseDeviceID.m_ID);
                    if (prov != null)
                    {
                        OTTBaseProviderType dt = prov.GetProviderType() as OTTBaseProviderType;
                        // An empty login means the provider was never authorized, so the source
                        // dialog is shown instead of an update that could not succeed.
                        if (string.IsNullOrEmpty(dt.m_Login))
                        {
                            OnShowTvSources(DeviceID.Empty());
                            return true;
                        }
                        else
                        {                            
                            // Requests only the channel list in TryOffline mode and skips EPG, so
                            // the first start waits for the smallest possible update.
                            ExchangeHub.UpdateProviderRequestParams par = new ExchangeHub.UpdateProviderRequestParams( ExchangeHub.Task.EForceMode.TryOffline);
                            par.bNeedChannelList = true;
                            par.bNeedEpg = false;
                            prov.GetTaskListForProviderUpdate(par);
                            // When the provider returns no tasks, control falls through to return
                            // false and the default first panel appears.
                            if (par.Result.Count > 0)
                            {
                                // The waiting panel is set before the tasks are queued; the finish
                                // handler only acts while this mode is still active.
                                AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.WaitingUpdateOfList, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                                // Only the first task's completion is watched, so leaving the
                                // waiting panel depends on that task alone.
                                par.Result[0].OnFinishEvent += PelroFenCustom_OnFinishEvent;
                                ExchangeHub.TaskManager._m.AddTasks(par.Result);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        void PelroFenCustom_OnFinishEvent()
        {
            // If the user has already left the waiting panel, nothing is changed. The switch
            // itself is marshalled to the UI thread with UIRunAsync.
            if (AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode() == LeftSide.ELeftSideMode.WaitingUpdateOfList)
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                        // History is cleared so that Back cannot return to the waiting panel.
                        AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.Clear();
                        //после первой загрузки должны явно показать последний канал
                        LifeCycle.MainLifeCycle._m.PauseResumeUiStateManager.TrySetLastChannel(LifeCycle.PauseResumeUiStateManager.ETrySetLastChannelMode.AfterOptionsChanges);
                    });
        }

        /// <summary>
        /// Called after a channel import. It acts only when both the imported source and the
        /// channel now playing belong to the locked provider's network base, and it restarts
        /// playback on the freshly imported channel object.
        /// </summary>
        void OnAsyncImportChannel(ImportChannelsParams _params)
        {
            if (_params == null) return;
            
            if (_params.m_ScanPoint.m_DeviceID.IsSameNetBase2(ProviderMetaID.m_BaseDeviceID.m_ID))
            {
                CPC.Engines.SetChannelParams p = CurrentChannelStore.CurrentPlaybackChannelParams;
                if (p != null && p.Channel != null)
                {
                    if (p.Channel.m_ID.m_DevID.IsSameNetBase2(ProviderMetaID.m_BaseDeviceID.m_ID))
                    {
                        // Reimport replaces channel objects, so the channel is looked up again by
                        // ID. If it is no longer in the list, p.Channel becomes null and nothing
                        // is restarted.
                        p.Channel = ChList.ChannelList._m.FindChannel(p.Channel.m_ID);
                        if (p.Channel != null)
                        {
                            DateTime dt = BaseTypes.ChannelTime.UtcNow();
                            // The channel clock is compared with the system clock. For example, an
                            // archived channel whose clock is 10 s off resumes at channel time; a
                            // channel with no archive, or one within 5 s, gets MinValue instead.
                            if (p.Channel.ArchiveRecordTime != TimeSpan.Zero && (dt - DateTime.UtcNow).Duration() > TimeSpan.FromSeconds(5))
                                p.utcTime = BaseTypes.ChannelTime.UtcNow();
                            else
                                p.utcTime = DateTime.MinValue;
                            CPC.PlatformDepended.Sync.UIRunAsync(() =>
                                {
                                    CPC.Engines.Main.SetCurrentChannel(p);
                                });
                        }
                    }
                }
            }
        }

        #endregion

        #region Standart AppButtons and Icon
        public override string GetAppEdition() { return " pelroFen"; }
        #endregion

        #region Settings
        /// <summary>
        /// The device list holds only the locked provider's base device.
        /// </summary>
        public override System.Collections.Generic.List<DeviceIDWT> GetCustomDeviceListOrNull()
        {
            List<DeviceIDWT> l = new List<DeviceIDWT>();
            l.Add(ProviderMetaID.m_BaseDeviceID);
            return l;
        }

        /// <summary>
        /// Five startup and navigation defaults are fixed here; every other flag comes from the
        /// base class.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v) {
            switch (v)
            {
                case EBool.LeftKeyForBack: return false;
                case EBool.DefaultCyclicMoving: return true;
                case EBool.StartApplicationAfterBoot: return true;
                case EBool.NextChannelByUpKey: return false;
                case EBool.StoreArchive2Weeks: return true;
                default: return base.GetDefault_BoolValue(v); }
        
        }

        public override ELetterBox GetDefault_LetterBox() { return ELetterBox.LBM_16_9; }
        public override InputTypeManager.ETextInputType GetDefault_RcKeyboardMode() { return InputTypeManager.ETextInputType.OnlyNumbers; }

        public override Options.EEnabledOrAuto GetDefault_ShowTimeshiftForTV() { return Options.EEnabledOrAuto.Disabled; }
        #endregion

        #region Simple ACtions and Hooks

        /// <summary>
        /// Each listed flag hides its feature. Unlike GetDefault_BoolValue, unlisted flags return
        /// false here instead of falling back to the base.
        /// </summary>
        public override bool IsHide(CPC.Customization.BaseCustom.EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.ChListManual_PAM: return true;
                case EHideFlags.UrlsInReport: return true;
                case EHideFlags.OpenURL: return true;
                case EHideFlags.SearchChannels: return true;
                case EHideFlags.ChannelNumberSettings: return true;
                case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu: return true;
                case EHideFlags.ListOfTrees: return true;
                case EHideFlags.LongPressOnChannel: return true;
                case EHideFlags.HideChannelListsOption: return true;
                case EHideFlags.DebugOptions: return true;
                case EHideFlags.NotAskParentControlPswForTvSources: return true;
                case EHideFlags.HideSplashProVersionBanner: return true;
            }
            return false;
        }

        /// <summary>
        /// Any device from a different network provider is hidden, so only the locked provider's
        /// sources are visible.
        /// </summary>
        public override bool IsHideThisDevice(DeviceID devID)
        {
            if (devID.NetProviderID != ProviderMetaID.m_BaseDeviceID.m_ID.NetProviderID)
                return true;
            else
                return false;
        }

        /// <summary>
        /// When the locked provider is registered, its login dialog opens and the deviceID argument
        /// is not used. Otherwise the base behaviour handles the request. Also called from
        /// IsCustomFirstPanelAfterStart when no login is stored.
        /// </summary>
        public override bool OnShowTvSources(DeviceID deviceID)
        {
            Provider prov = ProvidersManager._m.FindProviderForDeviceID(ProviderMetaID.m_BaseDeviceID.m_ID);
            if (prov == null)
                return base.OnShowTvSources(deviceID);
            else
            {
                prov.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(
                    new CPC.PEWrapper.DialogOwner(null),
                    new GalnoTorMyAfterTVSourceResultAction(prov)));
            }
            return true;
        }

        /// <summary>
        /// Runs after the provider's login dialog closes. On success it queues a full update that
        /// includes EPG and rebuilds the menu history around the update-status panel. On cancel it
        /// starts without authorization and replays the current channel.
        /// </summary>
        protected class GalnoTorMyAfterTVSourceResultAction : DialogResultAction
        {
            Provider _Provider;
            public GalnoTorMyAfterTVSourceResultAction(Provider p) : base(null) { _Provider = p; }
            public override void Action(bool result)
            {
                if (result)
                {
                    ExchangeHub.UpdateProviderRequestParams par = new ExchangeHub.UpdateProviderRequestParams( ExchangeHub.Task.EForceMode.TryOffline);
                    par.bNeedChannelList = true;
                    par.bNeedEpg = true;
                    _Provider.GetTaskListForProviderUpdate(par);
                    ExchangeHub.TaskManager._m.AddTasks(par.Result);
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.Clear();
                    // History is rebuilt from scratch: the update-status panel first, then AboutMe
                    // on top.
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.UpdatingStatus, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams() { BoolParam = true });
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.AboutMe, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams());
                }
                else
                {
                    //стартуем без авторизации
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.Clear();
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams());
                    AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.AboutMe, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams());
                    // The stored playback parameters are passed back unchanged, so whatever was
                    // playing before the dialog restarts.
                    CPC.Engines.Main.SetCurrentChannel(CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams);
                }
                // The base action runs after either branch has rebuilt the history.
                base.Action(result);
            }
        }
        #endregion

        #region Custom Panels

        public override UIC.LeftSide.ELeftSideMode GetDevicePropertiesPanelID()
        {
            return LeftSide.ELeftSideMode.OTTProperties;
        }

        /// <summary>
        /// Back stays visible inside a folder and in the record or favorites lists, so the user can
        /// leave those views.
        /// </summary>
        public override bool IsForcedVisibleOfBackButton()
        {
            if (AppWindows.AppWindowsManager.WindowForCustom.ChannelListState.IsInFolder)
                return true;
            return AppWindows.AppWindowsManager.WindowForCustom.ChannelListState.IsRecordOrFavorites;
        }

        /// <summary>
        /// Leaving the record or favorites list rewrites the history item being returned to. The
        /// user stays on the channel list with the Properties sub-menu (CustomSubMenu2), and the
        /// list is switched back to the locked provider's channels.
        /// </summary>
        public override void OnBackPressed(UIC.AppWindows.MenuHistory.Item prev, UIC.RightSide.ERightSideMode currentVPM, UIC.LeftSide.ELeftSideMode menuPanelMode)
        {
            LeftSide.ELeftSideMode currentlm = AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode();

            if (currentlm == LeftSide.ELeftSideMode.ChannelList_TvRadio)
                if (AppWindows.AppWindowsManager.WindowForCustom.ChannelListState.IsRecordOrFavorites)
                {
                    prev.MenuPanelMode = LeftSide.ELeftSideMode.ChannelList_TvRadio;
                    prev.RightSideMode = RightSide.ERightSideMode.NoChange;
                    prev.DlgPanelInitParams = new DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu2);
                    AppWindows.AppWindowsManager.WindowForCustom.ChannelListState.SetChannelListByProvider(ProviderMetaID.m_BaseDeviceID.m_ID);
                }
        }
        
        /// <summary>
        /// With a null channel, the list stays empty but true is still returned.
        /// </summary>
        public override bool GetChannelContextMenu(UicMenuItemList list, Channel ch)
        {
            AppWindows.AppWindow mainapi = list.OwnerAppWindow;
            if (ch != null)
            {
                if (GlobalCPC.bVODPossible)
                {
                    // The VOD shortcut appears only when VOD is possible and at least one VOD
                    // source exists.
                    if (Providers.ProvidersManager._m.GetVodSourceList(false).Count > 0)
                    {
                        list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Vod);
                    }
                }
                list.AddSeparatorMark();

                GenChannelContextMenu.AddTimeShiftIfNeed(list, true);
                GenChannelContextMenu.AddGuideIfNeed(ch, list);

                // Set as soon as any favorites tree exists, whether or not ch is in it.
                bool bFavHaveChannel = false;
                foreach (ChannelTree tr in ChList.ChannelList._m.GetTreesList())
                {
                    if (tr is FavoritesTree)
                    {
                        bFavHaveChannel = true;
                        break;
                    }
                }
                if (bFavHaveChannel)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("ChannelListCaption_Favorites"), () => UIC.Actions.Items.SwitchToFavorites.DoSelectList()));

                // Opens CustomSubMenu1, which CreateCustomMenu builds through CreatorecordMenu.
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Start recording"), () => mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu1))));

                list.AddSeparatorMark();
                
                GenChannelContextMenu.AddVideoIfNeed(list, ch);
                GenChannelContextMenu.AddAudioIfNeed(list, ch, false);

                // Captions come from GetCustomMenuCaption, so these items match the titles of the
                // sub-menus they open.
                list.Add(new UicMenuItem(list.OwnerAppWindow,  GetCustomMenuCaption(LeftSide.EMenuMode.CustomSubMenu2), () => mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu2))));
                list.Add(new UicMenuItem(list.OwnerAppWindow,  GetCustomMenuCaption(LeftSide.EMenuMode.CustomSubMenu3), () => mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu3))));

                
                list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("VOD"), () => mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, RightSide.ERightSideMode.NoneNone, new DlgPanelInitParams())));
                list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("Main menu"), () => mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(LeftSide.EMenuMode.MainMenu))));


            }
            return true;
        }
        /// <summary>
        /// Builds the main menu. The VOD shortcut follows the same double check as in the context
        /// menu.
        /// </summary>
        public override bool GetMainMenu(UicMenuItemList list)
        {
            AppWindows.AppWindow api = list.OwnerAppWindow;
            
            list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("Channel list"), () => MenuPanelFunctions.ShowTvChannelList(AppWindows.AppWindowsManager.WindowForCustom)));

            if (GlobalCPC.bVODPossible)
                if (Providers.ProvidersManager._m.GetVodSourceList(false).Count > 0)
                {
                    list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Vod);
                }
            
            list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("UI Options"), () => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2))));
            // The update starts first, and then the left panel is closed.
            list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("Update"), () => { ShortFunctions.Update(); api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, null); }));
            PagesRootMenu.AddTvSourcesOverParentControl(list, "Cервера");
            list.Add(new UicMenuItem(list.OwnerAppWindow,  CPC.Loc.g.GetString("Parent control"), () => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_ParentControl, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams())));
            list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("AboutMe"), () => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.AboutMe, RightSide.ERightSideMode.NoChange, null)));
            list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Exit"), () => MessageBox.CloseApplicationDialog()));
            return true;
        }
        /// <summary>
        /// The five settings pages are added only when the MeldaTraEngine flag is not hidden. That
        /// flag is read through the current customization in Manager rather than this.IsHide. Debug
        /// and repair is always added.
        /// </summary>
        public override bool GetOptionsRoot(UicMenuItemList list, bool isGuiMenu)
        {
            AppWindows.AppWindow api = list.OwnerAppWindow;

            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.MeldaTraEngine))
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_UserInterface"), () => { api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_UI, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams()); }));
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_Controls"), () => { api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Controls, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams()); }));

                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_Video"), () => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_VideoGeo, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams())));
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_Audio"), () => { api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_AudioParams, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams()); }));

                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_Playback"), () => { api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Player, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams()); }));
            }
            list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Debug and repair"), () => { api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Debug, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams()); }));
            return true;
        }

        /// <summary>
        /// The three custom sub-menus get fixed captions; any other mode falls back to its enum
        /// name.
        /// </summary>
        public override string GetCustomMenuCaption(LeftSide.EMenuMode mode)
        {
            switch (mode)
            {
                case LeftSide.EMenuMode.CustomSubMenu1:
                    return CPC.Loc.g.GetString("Start recording");
                case LeftSide.EMenuMode.CustomSubMenu2: return CPC.Loc.g.GetString("Properties");
                case LeftSide.EMenuMode.CustomSubMenu3: return "Вид";
            }
            return mode.ToString();
        }

        /// <summary>
        /// Dispatches the three custom modes to their builders; any other mode leaves the list
        /// unchanged.
        /// </summary>
        public override void CreateCustomMenu(UicMenuItemList list, LeftSide.EMenuMode mode)
        {
            switch (mode)
            {
                case LeftSide.EMenuMode.CustomSubMenu1: CreatorecordMenu(list); break;
                case LeftSide.EMenuMode.CustomSubMenu2: CreateChannelProperties(list, false); break;
                case LeftSide.EMenuMode.CustomSubMenu3: CreateView(list); break;

            }
        }

        /// <summary>
        /// The recordings item switches to the channel list only when SelectRecordedList succeeds;
        /// otherwise it plays an error sound and stays put.
        /// </summary>
        void CreatorecordMenu(UicMenuItemList list)
        {
            GenChannelContextMenu.AddStartStopRecord(list, BaseEngine.GraphID.Current());
            list.Add(new UicMenuItem(list.OwnerAppWindow, "Посмотреть записи", () =>
                {
                    if (RecordedFilesProvider.SelectRecordedList())
                        AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_TvRadio, RightSide.ERightSideMode.NoChange, null);
                    else
                        UIC.PlatformDepended.API.UiSounds.PlayError();
                }));
            list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Scheduler"), () => AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.SchedulerCommandsMenu, RightSide.ERightSideMode.Scheduler, new DlgPanelInitParams())));

              }

        /// <summary>
        /// Adds nothing when no channel is current. guimenu is false on the CreateCustomMenu path.
        /// </summary>
        void CreateChannelProperties(UicMenuItemList list, bool guimenu)
        {
            Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

            if (ch != null)
            {
                GenChannelContextMenu.AddFavoritesMenu(list, null, guimenu);
                // The check mark mirrors the channel's AdultChannel flag at the time the menu is
                // built.
                list.AddProcItem(CPC.Loc.g.GetString("Adult channel"), () => ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow)).SetChecked(ch.IsFlag(EChFlags.AdultChannel));

                GenChannelContextMenu.AddinGraphCodecsIfPossible(list);
                var prms = CurrentChannelStore.CurrentPlaybackChannelParams;
                if (prms != null)
                {
                    // Playback-mode items need the current playback parameters, so they are
                    // skipped when none are stored.
                    GenChannelContextMenu.AddPlayBackMode(prms, list);
                }

                // Stop halts the current graph, records the manual stop in the menu history, and
                // then shows the EPG or the channel list.
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Stop"), () => { Actions.ActionsManager._m.Execute(Actions.EAction.Stop, BaseEngine.GraphID.Current()); AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.OnManualChannelStop(); UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(AppWindows.AppWindowsManager.WindowForCustom); }));
                string RationStr = CPC.Loc.g.GetString("Ratio");
                if (ch.m_Ratio.Value != BaseTypes.Ratio.Unknow().Value && ch.m_Ratio.Value != new BaseTypes.Ratio(4, 3).Value)
                    RationStr += " " + MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.GetRationCaption(ch.m_Ratio, true);
                RationStr = CPC.Loc.g.GetString("LetterBox");
                if (ch.m_LetterBox != BaseTypes.ELetterBox.LBM_NONE)
                    RationStr += " " + CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(ch.m_LetterBox);
            }
        }
        /// <summary>
        /// The view menu always offers resize. Group-by appears only when a current tree exists,
        /// and it is limited to grouping by frequency or by provider through ObjectParam.
        /// </summary>
        void CreateView(UicMenuItemList list)
        {
            AppWindows.AppWindow api = AppWindows.AppWindowsManager.WindowForCustom;
            {
                PagesRootMenu.CreateResizeMenuItem2(list, true);

                ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                if (tree != null)
                {
                    {
                        UicMenuItem it = new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("GroupBy"), () => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_GroupBy2, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams() { ObjectParam = new ChList.Tree.EGroupType[] { ChList.Tree.EGroupType.ByFreq, ChList.Tree.EGroupType.ByProvider } }));
                        list.Add(it);
                    }
                }
            }
        }

        #endregion
    }
}
