/*
 * Supplies the per-build customization hooks the UI queries for defaults, hidden features, labels
 * and startup behaviour. BaseCustom holds the shared defaults, and subclasses override only what
 * differs for their build. Startup calls ExtractConfigsIfNeed once, which unpacks an embedded zip
 * into the data folder and records a marker in an ini file so that later starts skip the work.
 * OnShowTvSources and the nested MyAfterTVSourceResultAction together open a source dialog and, on
 * confirmation, queue a channel-list and EPG update for that provider.
 */
using Tools;
using Providers;
using System;
using System.Collections.Generic;
using System.Text;
using UIC;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.OptionsElements;
using UIC.PlatformDepended;
using UIC.RightSide;
using UIC.AppWindows;
using BaseEngine;
using ProvidersEngine;
using NoPCL;
using System.IO;
using UIC.Managers;
using static UIC.Options;
using CPC;
using static CPC.Loc;
using static CPC.PlatformDepended;
using CPC.Helpers;
using CPC.UI;
using System.IO.Compression;
using UIC.Engines;
using BaseTypes;
using static UIC.AppWindows.MenuHistory;
using InputTypeManager = UIC.Managers.InputTypeManager;

namespace CPC.Customization
    {
    /// <summary>
    /// Base set of answers for every customization query. Each virtual member returns the stock
    /// value, so a subclass that overrides nothing behaves like the standard build, apart from
    /// IsCustomVersion, which stays true.
    /// </summary>
    public class BaseCustom
        {
        //-----------------------------------------------------------------------
        public enum EBool
            {
            /// <summary>
            /// Keys read through GetDefault_BoolValue. Any key without a case there falls into its
            /// default branch and yields true; StoreArchive2Weeks is one such key.
            /// </summary>
            LeftKeyForBack,
            CustomTVSources,
            DefaultIs24HMode,
            DefaultCyclicMoving,
            VolumeInCenter,
            GuideIfFirstInContextMenu,
            ForceUpdateAllOnStart,
            PossibleDisableIptvUrlGenProvider,
            HighVisibleColorScheme,
            ChannelListOnFirstTap,
            NoExitFromWaitingOfChannelListUpdatePage,
            AlwaysToShowTime,
            StartApplicationAfterBoot,

            FormatInChInfo,
            ForceOneColumnList,
            ForceRightDescriptionWithoutGuide,
            ForceAudioControlSystem,
            UiAnimation,
            DefaultAppTopMenu,
            NextChannelByUpKey,
            StoreArchive2Weeks,
            }
        public enum EHideFlags 
            {
            /// <summary>
            /// Keys passed to IsHide. In the base class almost every key answers false (shown);
            /// Dislike and PhoneStatePermission are hidden unconditionally.
            /// </summary>
            TvSources,
            TvSources_DevProperiesInPlaceOfSources2,
            TvSourcesOnFirstStart,

            AllOptions,
            Options_Video,            
            Options_Network,            
            Options_Subtitles,            
            Options_Timeshift,            
            Options_Player,            
            Options_AdvParentControl,

            Update,
            HideDisableOfNotifications,

            MeldaTraEngine,
            ImportExport,
            ParentControlOptions,
            DebugOptions,
            ResizeMenu,

            SearchChannels,
            Menu_EqualizarInTVMode,
            Menu_Timeshift,
            Menu_DeleteOrProperites,
            HideChannelListsOption,

            Scheduler,
            Guide,

            // about
            AboutMe_SupportEmail,
            AboutMe_Rate,
            AboutMe_OSInfo,
            AboutMe_BasedOnProgTV,
            AboutMe_Credits,

            SplashAds,
            SplashDelay,
            Splash_BasedOnProgTV,

            ChannelFormatInOSDChannelInfo,
            TrafficGraphInOSDChannelInfo,
            OSDIndicators,

            PermissionsDialog,

            ChannelListOnFirstStartInPlaceOfMainMenu,

            ChannelNumberSettings,

            LongPressOnChannel,
            TooltipsMessageBoxs,
            SearchByNumber,
            UrlsInReport,

            NotAskParentControlPswForTvSources, // используется для доступа к TV sources после старта приложения
            ListOfTrees,
            OpenURL,
            Edit,
            Site,
            ChListManual_PAM,
            TvSources_Import,

            TimelineTV, // compute UI flag
            Timeline,

            OptionsForTV,  //TvControls
            HideTvModeOnlyRadio,
            Grid_nowLine,
            EpgContextMenu,
            EpgToolbar,
            HideSplashProVersionBanner,
            UpgradeToProfessional,      // предложить перейти на про

            ShowCW,
            Chromecast,
            Dislike,
            PhoneStatePermission,
            UISounds,
            Vostok_TVSourcesOnStartIfNoChannels, // ignored if you have downloaded channel lists
            Vostok_AdvTVSources,
            NDI_SignalLebelInPlaceOfEpg,    //TvControls
            DisableSourceButton,
            PopupBackgroundВarkening,
            AlwaysShowAccountPassword,  // ignored for one-time password in phone number
            NoLongOrDoubleBack,
            }
        public enum EString
            {
            /// <summary>
            /// Keys resolved by GetStringValue.
            /// </summary>
            Channels,
            GuideMenu,
            TvSources,
            UserAccountOrEmpty,
            }
        public enum EUicFlag 
            { 
            /// <summary>
            /// Keys queried through IsUicFlag, which answers false for all of them unless a
            /// subclass overrides it.
            /// </summary>
            NotSetChannelListAfterCloseChannel,
            SingleProviderMode,
            NotClearHistoryForVOD,
            NotDestroyVodProcessorWhenCloseVodUI,
            SingleLevelVOD,
            NotGroupEpgList,
            MMTV_UseMediaButtonsForPositionInList,
            }

        //-----------------------------------------------------------------------
        DateTime _StartTime = DateTime.UtcNow;
        public BaseCustom() { } 
       
        public virtual bool IsCustomVersion { get { return true; } }
        /// <summary>
        /// Returns true only when it reached the extraction step. It returns false early when any
        /// of these hold: no owner is set, the engine is not loaded, the platform is a player-only
        /// or casting win32 variant, there is no embedded zip, or the marker already matches.
        /// </summary>
        public virtual bool  ExtractConfigsIfNeed()
            {
            // Each guard returns before the data folder is touched, so nothing is written when any
            // of them stops the call.
            if(!NoPCL.API.Owner.IsSet)
                return false;
            if(GlobalCPC.ExtProvidersMode== GlobalCPC.EExtProvidersMode.NotLoadEngine)
                    return false;

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_chromecast)
                return false;

            if (string.IsNullOrEmpty(ZipConfigStore.g_InitCfgZip))
                return false;
            var fold = MyFolders.GetDataPath();
            // The Custom/dlt value in the ini file stores the CRC of the last zip that was
            // extracted. An embedded zip with a different CRC therefore extracts again over the
            // folder, while an equal CRC skips it.
            if (fold.FileExists("ProgTV.ini"))
                {
                var iniFile = new NetIniFile(fold.OpenFileInfo("ProgTV.ini"));
                if (iniFile.ReadString("Custom", "dlt", "") == ZipConfigStore.g_InitCfgZipCRC)
                    return false; // already done
                }

                // extract folder
 
            try 
                {
                // The embedded zip is kept as Base64 text. It is decoded into memory and unpacked
                // straight into the data folder, with no temporary file.
                byte[] bytes = Convert.FromBase64String(ZipConfigStore.g_InitCfgZip);
                                                using (var ms = new MemoryStream(bytes))
                                                    {
                                                    MyFileFunctions.ZipStreamToFolder(fold.GetPath(), ms);
                                                    }
                bytes = null;
                }
            catch (Exception ex)
                {
                // A failed decode or unzip is only logged. Execution then continues to the marker
                // write below.
                CPC.UILog.Log("ExtractConfigs error! " + ex.ToString());
                }

            // mark it done
            var iniFile2 = new NetIniFile(fold.OpenFileInfo("ProgTV.ini"), true);
            iniFile2.WriteString("Custom", "dlt", ZipConfigStore.g_InitCfgZipCRC);
            return true;
            }
        /// <summary>
        /// Base visibility rules. Only the listed keys have specific answers, and every other key
        /// is shown (false).
        /// </summary>
        public virtual bool IsHide(EHideFlags f) 
            {
            switch(f)
                {
                // TimelineTV is computed rather than configured. It is hidden on the player-only
                // win32 build or whenever the UI is drawn over a transparent background.
                case EHideFlags.TimelineTV: return GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly || GlobalUI.bTransparentUiBackground; // hide on transparent background
                case EHideFlags.Dislike:
                    return true;
                case EHideFlags.PhoneStatePermission:
                    return true;
                case EHideFlags.AboutMe_SupportEmail:
                    return false;
                case EHideFlags.TvSources_Import:
                    return GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly;
                case EHideFlags.ShowCW:
                    return false;
                default:
                    break;
                }
            return false; 
            }

        /// <summary>
        /// UserAccountOrEmpty yields an empty string. Any key not listed falls back to the enum
        /// member's own name, so a new key shows its identifier until it gets a case.
        /// </summary>
        public virtual string GetStringValue(EString s) 
            {
            switch (s)
                {
                case EString.Channels: return g.GetString("Channels");
                case EString.GuideMenu: return g.GetString("Guide");
                case EString.TvSources: return g.GetString("TV Sources");
                case EString.UserAccountOrEmpty: return "";

                default:return s.ToString();
                }
            }
        public virtual bool IsUicFlag(EUicFlag flag) { return false; }
        /// <summary>
        /// Setting NotLoadEngine also makes a later ExtractConfigsIfNeed return false at its second
        /// guard.
        /// </summary>
        protected void ResetToStdVersion()
            {
            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.NotLoadEngine;  
            }

        // DebugOptions stuff
        public virtual bool CheckDevice(){ return true; }
        public virtual bool IsHideThisDevice(DeviceID devID) {return false;}


        // uic overrides
        public virtual void OnAfterEngineInit() { }
        /// <summary>
        /// The base leaves defMenu unchanged and returns false, so the caller keeps its own default
        /// first panel.
        /// </summary>
        public virtual bool IsCustomFirstPanelAfterStart(ref ELeftSideMode defMenu)
            {
            return false;
            }
        public virtual bool OnCustomSplashTemp(){ return false;}        // false if standart splash Temp
       
        /// <summary>
        /// The right-side layout needs more than 600 dip of width and a landscape orientation. For
        /// example, 800 dip in landscape gives true, the same width in portrait gives false, and
        /// 600 dip exactly gives false.
        /// </summary>
        public static bool IsGoodForRightSideTvSources() => AppWindowsManager.WindowForCustom.DisplayState.ScreenWidthDip > 600 && !AppWindowsManager.WindowForCustom.DisplayState.IsPortrait; 

        /// <summary>
        /// Returns true once the window has switched mode. It returns false when no custom window
        /// exists or when the switch throws, and that exception is logged.
        /// </summary>
        public virtual bool OnShowTvSources(DeviceID devID)
            {
            try
                {
                if (AppWindowsManager.WindowForCustom != null)
                    {
                    // Wide landscape screens open the sources as a right panel next to the
                    // sources-root menu. Otherwise the sources take over the left side and the
                    // right side is set to its none/radio mode. Both paths carry the requested
                    // device ID.
                    if (IsGoodForRightSideTvSources())
                        AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.RightTvSources, new DlgPanelInitParams(UIC.LeftSide.EMenuMode.TVSourcesRoot) { DeviceID = devID });
                    else
                        {
                        var init = new DlgPanelInitParams() { DeviceID = devID };
                        AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(ELeftSideMode.TvSources2, ERightSideMode.NoneExtOrRadio, init);
                        }
                    return true;
                    }
                }
            catch (Exception ex)
                {
                UILog.Log("OnShowTvSources " + ex.ToString());
                }
            return false;
            }
        // TV sources overrides
        public virtual ELeftSideMode GetDevicePropertiesPanelID() { return ELeftSideMode.None; }
        public virtual string GetCustomRegistrationStateOrNull() {return null;}

        // about stuff
        public virtual string GetAppEdition() 
            {
            // Precedence is a debug build marker, then the engine's extension name on win32
            // builds, then a beta suffix. Non-empty results start with a space so they can be
            // appended directly to the app name.
            if (IFrameworkFunctions.bIsDEBUGVersion) return "DEBUG !!!";
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                var inf = UIC.Engines.ProgEngine.EngineParamsCache.AboutEngineInfo;
                // Missing engine info or a missing name yields an empty string rather than null.
                if (inf == null) return "";
                return inf.m_ExtName == null ? "" : " " + inf.m_ExtName;
                }
            return GlobalCPC.BetaType == GlobalCPC.EBetaType.BetaLocal ? " BETA" : "";
            }
        public virtual string GetVersionExtText() { return ""; }
        public virtual string GetAdditionSplashInfo() { return ""; }
        public virtual List<DeviceIDWT> GetCustomDeviceListOrNull() { return null; }


        // uic standart overrides
        public virtual float GetDefaultMenuWidthCollection() { return -1; }

        public virtual string GetAppEditionDesсription() { return null; }   // ignored for null

        public virtual string GetEngineName() { return null; }

        public virtual string GetUrlErrorHint()
            {  
            return g.GetString("ErrorHint.Url"); 
            }
        public virtual string GetCredits() 
            {
            return UIC.PlatformDepended.API.AppResources.ReadTextResource(IAppResources.TxtСredits);
            }
        public virtual bool IsForcedVisibleOfBackButton() { return false; }
        public virtual void OnBackPressed(MenuHistory.Item prev, ERightSideMode currentVPM, ELeftSideMode menuPanelMode){}

        // context menu for channel
        public virtual bool GetChannelContextMenu(UicMenuItemList list, Channel ch)
            {
            return false;
            }
        public virtual bool GetMainMenu(UicMenuItemList list)
            { return false; }   // false if MainMenu unused
        public virtual bool GetOptionsRoot(UicMenuItemList list, bool isGuiMenu) 
            {return false; }
        public virtual void CreateCustomMenu(UicMenuItemList list, UIC.LeftSide.EMenuMode mode) { }
        public virtual string GetCustomMenuCaption(UIC.LeftSide.EMenuMode mode) { return mode.ToString(); }

        public virtual string GetDefault_Localization(string s) { return s; }
        public virtual string GetDefault_Update_HistoryUrlOrNull() { return null; }
        public virtual string GetDefault_Update_BaseNameOrNull() { return null; }
        /// <summary>
        /// Seek step in seconds: 60 on the player-only win32 build and 30 elsewhere.
        /// </summary>
        public virtual int GetTimeShiftStepInSeconds() { return GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly ? 60 : 30; } // step for flight
        /// <summary>
        /// The result is 4 × 3600 = 14400 seconds on the player-only win32 build and 8 × 3600 =
        /// 28800 seconds elsewhere.
        /// </summary>
        public virtual int GetTimeShiftMaxScaleDurationInSeconds() { return (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly ? 4 : 8) * 60 * 60; } // timeshift duration in TV mode

        //global Options overrides
        public virtual bool GetDefault_BoolValue(EBool v)
            {
            // Each case returns the factory default for one option. Some defaults are computed at
            // call time from the platform, the display format or the CPU speed, so the answer can
            // differ between devices.
            switch(v)
                {
                case EBool.LeftKeyForBack: return true;
                case EBool.CustomTVSources: return false;
                case EBool.DefaultIs24HMode: return TimeFormat.IsDefault24Mode();
                case EBool.DefaultCyclicMoving: return false;
                case EBool.VolumeInCenter: return false;
                case EBool.GuideIfFirstInContextMenu: return false;
                case EBool.ForceUpdateAllOnStart: return false;
                case EBool.PossibleDisableIptvUrlGenProvider: return false;
                case EBool.HighVisibleColorScheme: return false;
                case EBool.ChannelListOnFirstTap: return false;
                case EBool.NoExitFromWaitingOfChannelListUpdatePage: return false;
                case EBool.AlwaysToShowTime: return false;
                case EBool.StartApplicationAfterBoot: return false;
                case EBool.FormatInChInfo:return GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.win32_playerOnly; // without [tuner]/[iptv]
                // TV-format displays default to a single-column list.
                case EBool.ForceOneColumnList: return UIC.DisplayState.DisplayFormat2 == UIC.EDisplayFormat.TV2;
                case EBool.ForceRightDescriptionWithoutGuide: return false;
                case EBool.ForceAudioControlSystem: return false;
                case EBool.UiAnimation: return !PlatformDepended.SystemFunctions.IsSlowCPU();
                case EBool.DefaultAppTopMenu: return GlobalUI.bDefaultTopMenu;
                case EBool.NextChannelByUpKey: return true;
                // Covers StoreArchive2Weeks and any key added later, so new keys default to true.
                default: return true;
                }
            }
        public virtual InputTypeManager.ETextInputType GetDefault_RcKeyboardMode() { return InputTypeManager.ETextInputType.VirtualKeyboard; }
        public virtual EColorScheme GetDefault_ColorScheme() { return EColorScheme.Blue; }
        public virtual ELeftRightActions GetDefault_LeftRightActions() { return ELeftRightActions.List_Properties; }
        public virtual EAction GetDefault_LongPressOnTVAction() { return EAction.ContextMenu; }        
        public virtual ESetLastChannelMode GetDefault_SetLastChannelMode() { return ESetLastChannelMode.SetLastChannel; }
        public virtual ECloseListAfterSetChannelMode GetDefault_CloseListAfterSetChannel() { return ECloseListAfterSetChannelMode.Close; }
        public virtual EEnabledOrAuto GetDefault_ShowTimeshiftForTV() { return EEnabledOrAuto.Auto; }
        public virtual ELetterBox GetDefault_LetterBox() { return ELetterBox.LBM_SuperZoom; }           
        /// <summary>
        /// Percent font scale: 115 on TV-format displays and 100 otherwise.
        /// </summary>
        public virtual int GetDefault_FontSize() { return UIC.DisplayState.DisplayFormat2 == UIC.EDisplayFormat.TV2 ? 115 : 100; }

        /// <summary>
        /// Both delays are in milliseconds: 5000 here and 8000 for the menu.
        /// </summary>
        public virtual int GetDefault_ChannelInfoAutoHideDelay() { return 1000 * 5; }            
        public virtual int GetDefault_MenuAutoHideDelay() { return 1000 * 8; }
        public virtual EpgGridSettings.EGuideMode GetDefault_EpgGridMode() { return EpgGridSettings.GetNotCustomDefaultGridMode(); }
        public virtual MyKeycode GetDefault_GuideKey() { return MyKeycode.Guide; }
        public virtual TimeSpan GetEmptyEpgArchiveItemsDuration() { return TimeSpan.FromMinutes(15); }
        public virtual ELockOrientation GetDefaultLockOrientation() { return ELockOrientation.None; }
        public virtual string GetFixedCodeForTvSourcesAndOptions() { return null; }
        /// <summary>
        /// The new-version notifier is shown only if the site reply arrives within 10 minutes after
        /// this object was created, as recorded in _StartTime. Later replies are dropped silently.
        /// </summary>
        public virtual void OnVersionFromSiteEvent(ExchangeHub.AppUpdate.VersionParams vp)
            {
            if (DateTime.UtcNow - _StartTime > TimeSpan.FromMinutes(10))
                return;
            PlatformDepended.Dialogs.ShowNewVersionNotificator(vp);
            }
        /// <summary>
        /// Dialog callback bound to one provider. Confirming builds an update request that needs
        /// both the channel list and the EPG; the provider fills in the task list, and that list is
        /// queued with the task manager. base.Action runs in every case, whether the dialog was
        /// confirmed or not.
        /// </summary>
        protected class MyAfterTVSourceResultAction: DialogResultAction
            {
            Provider _Provider;
            public MyAfterTVSourceResultAction(Provider p)
                :base(null)
                {
                _Provider = p;
                }
            public override void Action(bool result)
                {
                if (result)
                   {
                    // NotOneStart is passed as the force mode of this request, and the request is
                    // then marked as needing the channel list and EPG.
                    ExchangeHub.UpdateProviderRequestParams urp = new ExchangeHub.UpdateProviderRequestParams(ExchangeHub.Task.EForceMode.NotOneStart);
                    urp.bNeedChannelList = true;
                    urp.bNeedEpg = true;
                    _Provider.GetTaskListForProviderUpdate(urp);
                    ExchangeHub.TaskManager._m.AddTasks(urp.Result);
                    }
                base.Action(result);
                 }
            }
        }


    /// <summary>
    /// Customization used when no package-specific class applies. It differs from the base only in
    /// reporting a non-custom version and in hiding listed unsupported devices.
    /// </summary>
    class NormalVersion : BaseCustom
        {
        public override bool IsCustomVersion { get { return false; } }

        public override bool IsHide(EHideFlags f)
            {
            return base.IsHide(f);
            }

        /// <summary>
        /// With a null list no device is hidden. Otherwise the first entry for which IsSameNetBase2
        /// matches devID hides it.
        /// </summary>
        public override bool IsHideThisDevice(DeviceID devID)
            {
            if (GlobalUI.NotSupportedDevices == null)
                return false;
            foreach (DeviceID d in GlobalUI.NotSupportedDevices)
                {
                if(d.IsSameNetBase2(devID) )
                    {
                    return true;
                    }
                }
            return false;
            }
        }
    /// <summary>
    /// Adds no overrides, so every answer comes from BaseCustom.
    /// </summary>
    class ElravikCustom : BaseCustom
        {
        }
    }
