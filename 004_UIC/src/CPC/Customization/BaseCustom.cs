using CPC.BWrapper;
using CPC.Helpers;
using CPC.Loc;
using CPC.PEWrapper;
using CPC.PlatformDepended;
using CPC.Providers;
using CPC.Tools;
using CPC.UIWrapper;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using ExchangeHub.Task;
using NoPCL;
using ProvidersEngine;
using System;
using System.Collections.Generic;
using System.IO;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Engines;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels;
using UIC.Options;
using UIC.OptionsElements;

namespace CPC.Customization
{
    /// <summary>
    /// If you want to release your own version, you need to create your own customization class here. This is the base class for all.
    /// </summary>
    public class BaseCustom
    {
        private DateTime _StartTime = DateTime.UtcNow;
        /// <summary>
        /// Is this a custom version or standard
        /// </summary>
        public virtual bool IsCustomVersion { get { return true; } }
        /// <summary>
        /// Some versions may add custom configuration files that will replace old ones at startup.
        /// Conditions to start: 1) Custom version; 2) The custom version contains a non-empty list of files for replacement.
        /// </summary>
        public virtual bool ExtractConfigsIfNeed()
        {
            // Without an owner there is nowhere to extract to, so nothing is done and false is
            // returned.
            if (NoPCL.API.Owner == null) return false;
            // Only releases whose provider mode differs from Normal carry replacement configs;
            // ResetToStdVersion sets Normal and so turns this step off.
            if (GlobalCPC.ExtProvidersMode == GlobalCPC.EExtProvidersMode.Normal)
                return false;
            // These two Linux platforms never get configs extracted here.
            if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia ||
                GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.LINUX_MIPS)
                return false;
            // An empty or null archive means this release ships no replacement files.
            if (string.IsNullOrEmpty(ZipConfigStore.g_InitCfgZip)) return false;
            var folder = MyFolders.GetDataPath();
            // The CRC of the last extracted archive is kept in ProgTV.ini under Custom/dlt. When
            // it matches, the same archive was already applied, so the files the user changed
            // since then are not overwritten again.
            if (folder.FileExists("ProgTV.ini"))
            {
                var memIni = new NetIniFile(folder.OpenFileInfo("ProgTV.ini"));
                if (memIni.ReadString("Custom", "dlt") == ZipConfigStore.g_InitCfgZipCRC)
                {
                    return false;
                }
            }
            // The archive is stored as Base64 text and unzipped over the data folder, so files of
            // the same name are replaced.
            try
            {
                using (var mem = new MemoryStream(Convert.FromBase64String(ZipConfigStore.g_InitCfgZip)))
                {
                    MyFileFunctions.ZipStreamToFolder(folder.GetPath(), mem);
                }
            }
            catch (Exception err)
            {
                // A failed extraction is only logged. Startup goes on and the CRC below is still
                // written.
                UILog.Log($"ExtractConfigs error! {err}");
            }
            {
                var memIni = new NetIniFile(folder.OpenFileInfo("ProgTV.ini"), true);
                memIni.WriteString("Custom", "dlt", ZipConfigStore.g_InitCfgZipCRC);
            }
            return true;
        }
        /// <summary>
        /// Features a release can hide. IsHide decides per flag, and every flag not handled there
        /// is visible by default.
        /// </summary>
        public enum EHideFlags
        {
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
            NotAskParentControlPswForTvSources,
            ListOfTrees,
            OpenURL,
            Edit,
            Site,
            ChListManual_PAM,
            TvSources_Import,
            TimelineTV,
            Timeline,
            OptionsForTV,
            HideTvModeOnlyRadio,
            Grid_nowLine,
            EpgContextMenu,
            EpgToolbar,
            HideSplashProVersionBanner,
            UpgradeToProfessional,
            ShowCW,
            Chromecast,
            Dislike,
            PhoneStatePermission,
            UISounds,
            Vostok_TVSourcesOnStartIfNoChannels,
            Vostok_AdvTVSources,
            NDI_SignalLebelInPlaceOfEpg,
            DisableSourceButton,
            PopupBackgroundВarkening,
            AlwaysShowAccountPassword,
            NoLongOrDoubleBack
        }
        /// <summary>
        /// Works only for UIC
        /// </summary>
        public virtual bool IsHide(EHideFlags f)
        {
            // Only the flags listed here differ from the default of visible.
            switch (f)
            {
                case EHideFlags.TimelineTV:
                    // The TV timeline is hidden on the MAG platform and when the UI background is
                    // transparent.
                    return GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia || GlobalUI.bTransparentUiBackground;
                case EHideFlags.Dislike:
                case EHideFlags.PhoneStatePermission:// We don't use such permission in this app.
                    return true;
                case EHideFlags.AboutMe_SupportEmail:
                    return false;
                case EHideFlags.TvSources_Import://in magic this is duplicate import
                    return GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia;
                case EHideFlags.ShowCW:
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Returns a text that a custom version can replace.
        /// </summary>
        public virtual string GetStringValue(EString s)
        {
            switch (s)
            {
                case EString.Channels:
                    return Loc.g.GetString("Channels");
                case EString.GuideMenu:
                    return Loc.g.GetString("Guide");
                case EString.TvSources:
                    return Loc.g.GetString("TV Sources");
                case EString.UserAccountOrEmpty:
                    return "";
            }
            // For values not listed, the enum name itself is returned as the text.
            return s.ToString();
        }
        /// <summary>
        /// Returns whether the UIC flag is set for this version.
        /// </summary>
        public virtual bool IsUicFlag(EUicFlag flag)
        {
            return false;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_LongPressOnTVAction
        /// </summary>
        public virtual EAction GetDefault_LongPressOnTVAction()
        {
            return EAction.ContextMenu;
        }
        /// <summary>
        /// Boolean settings whose defaults a release can change through GetDefault_BoolValue.
        /// </summary>
        public enum EBool
        {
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
            StoreArchive2Weeks
        }
        /// <summary>
        /// Works only for UIC
        /// </summary>
        public virtual bool GetDefault_BoolValue(EBool v)
        {
            // The defaults here may depend on the platform and the display: TV2 format, slow CPU
            // and the 24-hour locale.
            switch (v)
            {
                case EBool.LeftKeyForBack:
                    return true;
                case EBool.CustomTVSources:
                    return false;
                case EBool.DefaultIs24HMode:
                    return TimeFormat.IsDefault24Mode();
                case EBool.DefaultCyclicMoving:
                    return false;
                case EBool.VolumeInCenter:
                    return false;
                case EBool.GuideIfFirstInContextMenu:
                    return false;
                case EBool.ForceUpdateAllOnStart:
                    return false;
                case EBool.PossibleDisableIptvUrlGenProvider:
                    return false;
                case EBool.HighVisibleColorScheme:
                    return false;
                case EBool.ChannelListOnFirstTap:
                    return false;
                case EBool.NoExitFromWaitingOfChannelListUpdatePage:
                    return false;
                case EBool.AlwaysToShowTime:
                    return false;
                case EBool.StartApplicationAfterBoot:
                    return false;
                case EBool.FormatInChInfo:
                    return GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia;
                case EBool.ForceOneColumnList:
                    return DisplayState.DisplayFormat2 == EDisplayFormat.TV2;
                case EBool.ForceRightDescriptionWithoutGuide:
                    return false;
                case EBool.ForceAudioControlSystem:
                    return false;
                case EBool.UiAnimation:
                    return !SystemFunctions.IsSlowCPU();
                case EBool.DefaultAppTopMenu:
                    return GlobalUI.bDefaultTopMenu;
                case EBool.NextChannelByUpKey:
                    return true;
            }
            // Every value not listed, StoreArchive2Weeks included, defaults to true.
            return true;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_GetDefault_RcKeyboardMode
        /// </summary>
        public virtual InputTypeManager.ETextInputType GetDefault_RcKeyboardMode()
        {
            return InputTypeManager.ETextInputType.VirtualKeyboard;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_ColorScheme
        /// </summary>
        public virtual EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Blue;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_LeftRightActions
        /// </summary>
        public virtual ELeftRightActions GetDefault_LeftRightActions()
        {
            return ELeftRightActions.List_Properties;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_SetLastChannelMode
        /// </summary>
        public virtual ESetLastChannelMode GetDefault_SetLastChannelMode()
        {
            return ESetLastChannelMode.SetLastChannel;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_CloseListAfterSetChannelMode
        /// </summary>
        public virtual ECloseListAfterSetChannelMode GetDefault_CloseListAfterSetChannel()
        {
            return ECloseListAfterSetChannelMode.Close;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_ShowTimeshiftForTV
        /// </summary>
        public virtual EEnabledOrAuto GetDefault_ShowTimeshiftForTV()
        {
            return EEnabledOrAuto.Auto;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_LetterBox
        /// </summary>
        public virtual BaseTypes.ELetterBox GetDefault_LetterBox()
        {
            return BaseTypes.ELetterBox.None;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_FontSize
        /// </summary>
        public virtual int GetDefault_FontSize()
        {
            // TV2 displays start with a larger font, 115 against 100, which is taken to be a
            // percentage.
            if (DisplayState.DisplayFormat2 == EDisplayFormat.TV2)
                return 115;
            return 100;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_ChannelInfoAutoHideDelay
        /// </summary>
        public virtual int GetDefault_ChannelInfoAutoHideDelay()
        {
            // The value is in milliseconds: 5 * 1000 = 5000, which is 5 seconds.
            return 5 * 1000;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_MenuAutoHideDelay
        /// </summary>
        public virtual int GetDefault_MenuAutoHideDelay()
        {
            // The value is in milliseconds: 8 * 1000 = 8000, which is 8 seconds.
            return 8 * 1000;
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_GetDefault_EpgGridMode
        /// </summary>
        public virtual EpgGridSettings.EGuideMode GetDefault_EpgGridMode()
        {
            return EpgGridSettings.GetNotCustomDefaultGridMode();
        }
        /// <summary>
        /// Called from GlobalUI.GetDefault_GuideKey
        /// </summary>
        public virtual MyKeycode GetDefault_GuideKey()
        {
            return MyKeycode.Guide;
        }
        /// <summary>
        /// Allows you to remove the progress bar during loading for empty EPG, depending on how the timeshift is implemented,
        /// since with timeshift, the program in the EPG lasts for the entire duration. We don't want to delay this.
        /// </summary>
        public virtual TimeSpan GetEmptyEpgArchiveItemsDuration()
        {
            // The length given to placeholder archive items when the EPG is empty.
            return TimeSpan.FromMinutes(15);
        }
        /// <summary>
        /// Called from GlobalUI.GetDefaultLockOrientation
        /// </summary>
        public virtual ELockOrientation GetDefaultLockOrientation()
        {
            return ELockOrientation.None;
        }
        /// <summary>
        /// Returns a fixed code for TV sources and options or null.
        /// </summary>
        public virtual string GetFixedCodeForTvSourcesAndOptions()
        {
            return null;
        }
        /// <summary>
        /// Shows the new version notification, but only during the first 10 minutes after start.
        /// </summary>
        public virtual void OnVersionFromSiteEvent(VersionParams vp)
        {
            // Notices that arrive more than 10 minutes after this object was created are dropped.
            // _StartTime is set when the customization is constructed.
            if (DateTime.UtcNow - _StartTime > TimeSpan.FromMinutes(10))
                return;
            Dialogs.ShowNewVersionNotificator(vp);
        }
        /// <summary>
        /// When pressed, call TvSources where with devID exceeds deviceID.
        /// We only return true if we use our RightTvSources window. Otherwise, you need to return false.
        /// </summary>
        public virtual bool OnShowTvSources(BaseTypes.DeviceID devID)
        {
            // Returns true only when a window is available and was switched. Any exception is
            // logged and gives false, so the caller can fall back to its own handling.
            try
            {
                if (AppWindowsManager.WindowForCustom != null)
                {
                    // IsGoodForRightSideTvSources reads WindowForCustom, so it may only be called
                    // after the null check above.
                    if (IsGoodForRightSideTvSources())//in portrait mode or small landcape screen
                    {
                        AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.RightTvSources,
                           new DlgPanelInitParams(EMenuMode.TVSourcesRoot)
                           {
                               DeviceID = devID
                           });
                    }
                    else
                    {
                        // Narrow or portrait screens use the older TvSources2 panel on the left
                        // side.
                        var par = new DlgPanelInitParams()
                        {
                            DeviceID = devID
                        };
                        AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(ELeftSideMode.TvSources2, UIC.RightSide.ERightSideMode.NoneExtOrRadio, par);
                    }
                    return true;
                }
            }
            catch (Exception err)
            {
                UILog.Log($"OnShowTvSources {err.ToString()}");
            }

            return false;
        }
        /// <summary>
        /// In a custom version, you can enable windows with properties.
        /// </summary>
        public virtual ELeftSideMode GetDevicePropertisPanelID() { return ELeftSideMode.Unknow; }
        /// <summary>
        /// After very other checks there is an option to override this method and specifiy custom registration state.
        /// </summary>
        /// <returns>Custom state. If null, then regular procedure will be used.</returns>
        public virtual string GetCustomRegistrationStateOrNull() { return null; }
        /// <summary>
        /// return AppEdition for about dialog
        /// </summary>
        /// <returns></returns>
        public virtual string GetAppEdition()
        {
            // The order matters. A DEBUG build wins over everything, then Windows uses the
            // engine's extension name, and only after that is the beta mark added.
            if (UIC.PlatformDepended.IFrameworkFunctions.bIsDEBUGVersion)
                return "DEBUG !!!";
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                var ei = ProgEngine.EngineParamsCache.AboutEngineInfo;
                // Non-empty results start with a space, so they can be appended directly after the
                // app name.
                if (ei?.m_ExtName != null)
                    return " " + ei.m_ExtName;
                return "";
            }
            if (GlobalCPC.BetaType == GlobalCPC.EBetaType.Beta)
                return " BETA";
            return "";
        }

        /// <summary>
        /// Return additional info about the version that is displayed in Options tab.
        /// </summary>
        public virtual string GetVersionExtText()
        {
            return "";
        }
        /// <summary>
        /// Additional info for the splash screen.
        /// </summary>
        public virtual string GetAdditionSplashInfo()
        {
            return "";
        }
        /// <summary>
        /// Can return list of used devices for UI. It is used only in windows until the engine is updated.
        /// </summary>
        /// <returns></returns>
        public virtual List<BaseTypes.DeviceIDWT> GetCustomDeviceListOrNull()
        {
            return null;
        }
        /// <summary>
        /// Default menu width for the collection. Negative - not set.
        /// </summary>
        public virtual float GetDefaultMenuWidthCollection()
        {
            return -1f;
        }
        /// <summary>
        /// Description of the application edition or null.
        /// </summary>
        public virtual string GetAppEditionDesсription()
        {
            return null;
        }
        /// <summary>
        /// Engine name or null.
        /// </summary>
        public virtual string GetEngineName()
        {
            return null;
        }
        /// <summary>
        /// Hint that is shown on URL errors.
        /// </summary>
        public virtual string GetUrlErrorHint()
        {
            return Loc.g.GetString("ErrorHint.Url");
        }
        /// <summary>
        /// Credits text for the about dialog.
        /// </summary>
        public virtual string GetCredits()
        {
            return UIC.PlatformDepended.API.AppResources.ReadTextResource(UIC.PlatformDepended.IAppResources.TxtСredits);
        }

        /// <summary>
        /// Switches the provider mode to Normal. After this, ExtractConfigsIfNeed always returns
        /// false.
        /// </summary>
        protected void ResetToStdVersion()
        {
            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.Normal;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns>true - continue startup, false - need to close, for example, if the device is not supported</returns>
        public virtual bool CheckDevice()
        {
            return true;
        }
        /// <summary>
        /// Some devices are not supported. These devices will be hidden from user.
        /// </summary>
        public virtual bool IsHideThisDevice(BaseTypes.DeviceID devID)
        {
            return false;
        }
        /// <summary>
        /// It is called after checks and inits in CpcEngines. It can show some URL to setup IPTV provvider.
        /// </summary>
        public virtual void OnAfterEngineInit()
        {
        }
        /// <summary>
        /// Used in ProgMusic.
        /// </summary>
        public virtual bool IsCustomFirstPanelAfterStart(ref ELeftSideMode defMenu)
        {
            return false;
        }

        /// <summary>
        /// If OnCustomSplashTemp() returns true, then standard Splash is noy starting.
        /// </summary>
        public virtual bool OnCustomSplashTemp()
        {
            return false;
        }

        /// <summary>
        /// With the window narrower than 600 or in Portrait mode we use the old panel Sources2.
        /// </summary>
        public static bool IsGoodForRightSideTvSources()
        {
            // True only for a landscape window wider than 600 dip. Requires WindowForCustom to be
            // non-null.
            return AppWindowsManager.WindowForCustom.DisplayState.ScreenWidthDip > 600 &&
                !AppWindowsManager.WindowForCustom.DisplayState.IsPortrait;
        }
        /// <summary>
        /// Our class for After TV Source result action
        /// </summary>
        protected class MyAfterTVSourceResultAction : DialogResultAction
        {
            private Provider _Provider;
            public MyAfterTVSourceResultAction(Provider p) : base(null)
            {
                _Provider = p;
            }

            /// <summary>
            /// 
            /// </summary>
            public override void Action(bool result)
            {
                // On confirmation, a channel list and EPG update is queued for the provider, even
                // without internet. Cancelling queues nothing.
                if (result)
                {
                    var prms = new UpdateProviderRequestParams(EForceMode.AlsoIfNoInternet)
                    {
                        bNeedChannelList = true,
                        bNeedEpg = true
                    };
                    _Provider.GetTaskListForProviderUpdate(prms);
                    // GetTaskListForProviderUpdate fills prms.Result. That result is what gets
                    // queued.
                    TaskManager._m.AddTasks(prms.Result);
                }
                // The base action runs in both cases, after the update tasks are queued.
                base.Action(result);
            }
        }

        /// <summary>
        /// Return application language. null - always auto on device.
        /// </summary>
        public virtual string GetDefault_Localization(string s)
        {
            // The language passed in is returned unchanged. Releases can force their own.
            return s;
        }

        /// <summary>
        /// Return main site URL or null, to find new version.
        /// </summary>
        public virtual string GetDefault_Update_HistoryUrlOrNull()
        {
            return null;
        }
        /// <summary>
        /// If the application has its own update base name.
        /// </summary>
        /// <returns></returns>
        public virtual string GetDefault_Update_BaseNameOrNull()
        {
            return null;
        }
        public enum EString
        {
            Channels,
            GuideMenu,
            TvSources,
            UserAccountOrEmpty
        }
        /// <summary>
        /// Called from UIC.
        /// </summary>
        public virtual bool IsForcedVisibleOfBackButton()
        {
            return false;
        }
        /// <summary>
        /// If the back button is pressed, what to do should be resolved here.
        /// </summary>
        /// <param name="prev">History item</param>
        /// <param name="currentVPM">Current right side panel</param>
        /// <param name="menuPanelMode">Current left side panel</param>
        public virtual void OnBackPressed(UIC.AppWindows.MenuHistory.Item prev, UIC.RightSide.ERightSideMode currentVPM, ELeftSideMode menuPanelMode)
        {
        }
        /// <summary>
        /// Allows in custom version to add or change context menu for a channel. Not used.
        /// </summary>
        public virtual bool GetChannelContextMenu(UicMenuItemList list, BaseTypes.Channel ch) { return false; }
        /// <summary>
        /// Called from UIH.MenuModel.GetMainMenu
        /// </summary>
        public virtual bool GetMainMenu(UicMenuItemList list) { return false; }
        /// <summary>
        /// Called from UIH.MenuModel.GetOptionsRoot
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="isGuiMenu">used for show replace TV Sources setting</param>
        public virtual bool GetOptionsRoot(UicMenuItemList list, bool isGuiMenu) { return false; }
        /// <summary>
        /// Used in ProgMusic to return custom menus.
        /// </summary>
        public virtual void CreateCustomMenu(UicMenuItemList list, EMenuMode mode) { }
        /// <summary>
        /// Used in ProgMusic to get header caption. (5.5.8.2)
        /// </summary>
        public virtual string GetCustomMenuCaption(EMenuMode mode) { return mode.ToString(); }

        /// <summary>
        /// If the offset in seconds is returned
        /// </summary>
        public virtual int GetTimeShiftStepInSeconds()
        {
            // Timeshift step: 60 seconds on MAG and 30 seconds elsewhere.
            if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia)
            {
                return 60;
            }
            return 30;
        }

        /// <summary>
        /// Maximum duration of a TV program for storing the timeline cursor position in the seci
        /// </summary>
        public virtual int GetTimeShiftMaxScaleDurationInSeconds()
        {
            // 4 * 60 * 60 = 14400 seconds on MAG, and 8 * 60 * 60 = 28800 seconds elsewhere.
            return (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Linux_MagMedia ? 4 : 8) * 60 * 60;
        }
        public enum EUicFlag
        {
            NotSetChannelListAfterCloseChannel,
            SingleProviderMode,
            NotClearHistoryForVOD,
            NotDestroyVodProcessorWhenCloseVodUI,
            SingleLevelVOD,
            NotGroupEpgList,
            MMTV_UseMediaButtonsForPositionInList,
        }
    }
}
