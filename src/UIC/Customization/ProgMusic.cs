/*
 * Two customization profiles that reconfigure the application through global flags and overrides
 * of BaseCustom. The music profile's constructor switches off video, recording, VOD and related
 * features and installs its engine customization. Its overrides then hide option pages, device
 * types and providers, and build a reduced main menu and options menu. The other profile enables
 * one provider, turns off new-version notification and installs an engine customization that adds
 * no meta providers; it hides a few flags and leaves the rest to the base class. Both constructors
 * write global state.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Customization;
using Providers.Devices;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.MenuModels.PageMenus;
using UIC.PopupDialogs;
using UIC.RightSide;
using GUILanguage = CPC.Loc.g;

namespace UIC.Customization
{
    /// <summary>
    /// Audio-only profile; the package ID passed in chooses only the external-provider mode and the
    /// history file name.
    /// </summary>
    class ProgMusicCustom : BaseCustom
    {
        public ProgMusicCustom(string pkgID)
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;

            CpcEnginesCustomManager.Current = new ProgMusicCustomCPC();

            // Any package ID other than "com.meldatra.progmusic.gp" gets Strong2 external-provider
            // mode; only that ID falls back to Base.
            GlobalCPC.ExtProvidersMode = pkgID != "com.meldatra.progmusic.gp" ? GlobalCPC.EExtProvidersMode.Strong2 : GlobalCPC.EExtProvidersMode.Base;

            Options.ProVersionRegistred = Options.EProVersionRegistredState.CustomPro;

            CpcEnginesCustomManager.EngineCustomMode =  EEngineCustomMode.ProgMusic;


            // Only the exact ID "com.meldatra.progmusic" reads the plain history file; every other
            // ID, including the ".gp" one, reads the store history file.
            GlobalCPC.VersionHistoryFileName = pkgID == "com.meldatra.progmusic" ? "prog.music.history.txt" : "prog.music.store.history.txt";
            GlobalUI.LastVersionOnSiteCfgPrefix = "droid_music";
            StartUrls.MeldaTra_Com_Update = "https://www.meldatra.com/html/progmusic_update.html";

            // All player back ends, DVB, recording, multi-channel, VOD, sleep and global volume
            // are turned off; GetOptionsRoot reads bRecordPossible later, so the record page stays
            // out while it is false.
            GlobalCPC.IsMediaPlayerPossible = false;
            GlobalCPC.IsDVB = false;
            GlobalCPC.IsExoplayerPossible = false;
            GlobalCPC.IsExternalPossible = false;
            GlobalCPC.IsMPPlusPossible = false;
            GlobalCPC.IsMPPlusHLSPossible = false;
            GlobalCPC.IsOpenMAXPossible = false;
            GlobalCPC.IsLibVlcPossible = false;
            GlobalCPC.bRecordPossible = false;
            GlobalCPC.bSupportMultiChannel2 = false;
            GlobalCPC.bVODPossible = false;
            GlobalUI.bPossibleSleep = false;
            GlobalUI.IsGlobalAudioVolumePossible = false;
            // Channel-type logos are hidden in lists.
            GlobalUI.bHideChannelTypeLogos = true;
        }

        public override bool IsCustomVersion
        {
            // Returns false, so this profile does not report itself as a custom version.
            get { return false; }
        }

        public override Options.EColorScheme GetDefault_ColorScheme()
        {
            return Options.EColorScheme.Blue;
        }

        /// <summary>
        /// Only ForceAudioControlSystem defaults to true here; every other flag keeps the base
        /// default.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v)
        {

            switch (v)
            {
                case EBool.ForceAudioControlSystem:
                    return true;

            }

            return base.GetDefault_BoolValue(v);
        }

        /// <summary>
        /// Unlike the other profile, this never consults the base class: unlisted flags such as
        /// ImportExport and DebugOptions give false, and Dislike and PhoneStatePermission are
        /// listed explicitly as not hidden.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay:
                case EHideFlags.OpenURL:
                case EHideFlags.ChListManual_PAM:
                case EHideFlags.ParentControlOptions:
                case EHideFlags.Guide:
                case EHideFlags.Scheduler:
                case EHideFlags.Options_Timeshift:
                case EHideFlags.Options_Video:
                case EHideFlags.Options_Subtitles:
                case EHideFlags.Options_Network:
                case EHideFlags.Options_Player:
                case EHideFlags.TvSources_Import:
                case EHideFlags.OptionsForTV:
                case EHideFlags.HideTvModeOnlyRadio:
                    return true;
                case EHideFlags.Dislike:
                    return false;
                case EHideFlags.PhoneStatePermission:
                    return false;
                case EHideFlags.AboutMe_BasedOnProgTV:
                case EHideFlags.AboutMe_Rate:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Hides every non-network device, every OTT provider and the listed network provider IDs;
        /// any other network device stays visible.
        /// </summary>
        public override bool IsHideThisDevice(DeviceID devID)
        {
            if (devID.IsNetDevice == false)
            {
                return true;
            }

            if (Providers.Devices.NetProviders.IsOttProvider(devID))
            {
                return true;
            }

            switch (devID.NetProviderID)
            {
                case ENetProvID.Ngenix___1:
                case ENetProvID.Unknown___3:
                case ENetProvID.Megogo___19:
                case ENetProvID.__ZONADO__36:
                case ENetProvID.comingsoon_37://37
                case ENetProvID.YouTube_3___10:
                case ENetProvID.YouTubeEoS___11:
                case ENetProvID.Kinopoisk_3___21:
                case ENetProvID.IMDb___31:
                case ENetProvID.UNKNOWN___517:
                    return true;
            }

            
   return false;
        }

        /// <summary>
        /// Renames the channel and TV source labels; all other strings come from the base class.
        /// </summary>
        public override string GetStringValue(EString s)
        {
            switch (s)
            {
                case EString.Channels: return GUILanguage.GetString("Epg_List");
                case EString.TvSources:return GUILanguage.GetString("Sources");
            }

            return base.GetStringValue(s);
        }
        
        /// <summary>
        /// Each time-shift step moves 15 seconds.
        /// </summary>
        public override int GetTimeShiftStepInSeconds()
        {
            return 15;
        }

        /// <summary>
        /// Builds the main menu in a fixed order: channel list, separator, sources shortcut, UI
        /// options, update, about, separator, exit. The update item starts the update and then
        /// switches the left panel to the update status without changing the right side.
        /// </summary>
        public override bool GetMainMenu(UicMenuItemList list)
        {
            var appWnd = list.OwnerAppWindow;

            list.Add(new UicMenuItem(appWnd, GetStringValue(BaseCustom.EString.Channels),
                () =>
                {
                    MenuPanelFunctions.ShowTvChannelList(appWnd);
                }));

            list.AddSeparatorMark();

            list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.SettingsTVSources);

            list.Add(new UicMenuItem(appWnd, GUILanguage.GetString("UI Options"), UIC.Actions.MenuHotKeysActions.UicOptionsMenuHotKeyAction.ShowOptionsDialog));

            list.Add(new UicMenuItem(appWnd,
                GUILanguage.GetString("Update"),
                () =>
                {
                    ShortFunctions.Update();
                    appWnd.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, null);
                }));

            list.Add(new UicMenuItem(appWnd,
                GUILanguage.GetString("AboutMe"),
                () =>
                {
                    appWnd.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe, ERightSideMode.NoChange, null);
                }));

            list.AddSeparatorMark();

            list.Add(new UicMenuItem(appWnd, GUILanguage.GetString("Exit"),
                () =>
                {
                    MessageBox.CloseApplicationDialog();
                }));

            return true;
        }

        /// <summary>
        /// The user interface, controls, channel list and audio pages are always listed; the
        /// record, guide, scheduler, parent control, app data and debug pages depend on global
        /// flags, hide flags and advanced mode.
        /// </summary>
        public override bool GetOptionsRoot(UicMenuItemList list,bool isGuiMenu)
        {
            list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Options_UserInterface"),
                () =>
                {
                    PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_UI);
                }));

            list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Options_Controls"),
                () =>
                {
                    PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Controls);
                }));

            list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Epg_List"),
                () =>
                {
                    PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ChannelList);
                }));

            if (GlobalCPC.bRecordPossible)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Options_Record"),
                    () =>
                     PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Record)));
            }

            list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Options_Audio"),
                () =>
                {
                    PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AudioParams);
                }));

            // Guide and scheduler items need advanced mode or the GUI menu and a visible Guide
            // flag; the scheduler item also needs scheduler-type notification and a visible
            // Scheduler flag.
            if ((Options.AdvancedMode || isGuiMenu) && (Manager.Current.IsHide(EHideFlags.Guide) == false))
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("GuideUrlLabel"),
                    () =>
                    {
                        PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_MeldaTraGuide);
                    }));

                if (GlobalCPC.NewVersionNotification == GlobalCPC.ENewVersionNotification.Scheduler &&
                    Manager.Current.IsHide(EHideFlags.Scheduler) == false)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Scheduler"),
                        () =>
                    {
                        PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Scheduler);
                    }));
            }

            if (Manager.Current.IsHide(EHideFlags.ParentControlOptions) == false)
                list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Parent control"),
                    () =>
                    {
                        PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ParentControl);
                    }));

            // Advanced pages also need file operations to be allowed; if they are not, or outside
            // advanced mode and the GUI menu, a single More options item is offered instead.
            if ((Options.AdvancedMode || isGuiMenu) && GlobalCPC.IsAllowedFileOperation)
            {
                if (GlobalUI.bFixedLogsAndNoExportImport == false &&
                    Manager.Current.IsHide(EHideFlags.ImportExport) == false)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("App data"),
                        () =>
                        {
                            PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AppData);
                        }));
                }

                if (Manager.Current.IsHide(EHideFlags.DebugOptions) == false && GlobalCPC.IsAllowedFileOperation)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Debug and repair"),
                        () =>
                        {
                            PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Debug);
                        }));

                   // The GUI menu gets no mode toggle; elsewhere Simple mode flips the flag and
                   // reopens the options root, so the list is rebuilt in the new mode.
                   if(!isGuiMenu)
                list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("Simple mode"),
                    () =>
                    {
                        Options.AdvancedMode = !Options.AdvancedMode;
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange,
                            new DlgPanelInitParams(EMenuMode.OptionsRoot2));
                    }));
            }
            else
            {
                // Same toggle as Simple mode, reached from the reduced list; reopening
                // OptionsRoot2 rebuilds the list in the toggled mode.
                list.Add(new UicMenuItem(list.OwnerAppWindow, GUILanguage.GetString("More options"),
                    () =>
                    {
                        Options.AdvancedMode = !Options.AdvancedMode;
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange,
                            new DlgPanelInitParams(EMenuMode.OptionsRoot2));
                    }));
            }

            return true;
        }
    }

    /// <summary>
    /// Profile that enables one network provider, disables new-version notification and returns
    /// fixed labels for the edition and the registration state.
    /// </summary>
    class TordetraSimpleCustom : BaseCustom
    {
        public TordetraSimpleCustom()
        {
            NetProviders.g_TolkunTV.m_bEnabled = true;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disabled;

            CpcEnginesCustomManager.Current = new MyCustomCPC();
        }

        public override string GetAppEdition()
        {
            // The edition text begins with a space, unlike the registration state label.
            return " TORDETRA";
        }
        public override string GetCustomRegistrationStateOrNull()
        {
            return "TORDETRA";
        }
        /// <summary>
        /// Hides the splash delay, the upgrade prompt and the rating item; all other flags fall
        /// through to BaseCustom.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay:
                    return true;
                case EHideFlags.UpgradeToProfessional:
                    return true;
                case EHideFlags.AboutMe_Rate:
                    return true;
            }

            return base.IsHide(f);
        }

        /// <summary>
        /// Engine customization whose meta provider hook leaves the list it receives unchanged.
        /// </summary>
        class MyCustomCPC : CpcEnginesBaseCustom
        {
            public override void AddCustomMetaProviders(List<NetProviders.MetaProvider> list)
            {
            }
        }
    }

    
    
}
