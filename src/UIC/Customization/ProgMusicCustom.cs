/*
 * Configures the application for a music edition by overriding BaseCustom hooks. The constructor
 * writes process-wide settings in GlobalCPC, GlobalUI, Options and the engine customization
 * manager and switches off player backends, recording, VOD and other features, so it should run
 * before any UI is built from those settings. The overrides then decide hidden options and
 * devices, label strings, menus and defaults. GetOptionsRoot reads those same globals and
 * Manager.Current.IsHide when it assembles the options menu.
 */
namespace UIC.Customization
{
    using CPC;
    using CPC.Customization;
    using CPC.Loc;
    using UIC.Drawings;
    using UIC.Helpers;
    using UIC.LeftSide;
    using UIC.MenuModels;
    using UIC.MenuModels.PageMenus;
    using UIC.RightSide;
    using static BaseTypes.EStreamingProtocolConnectionMode;
    using static UIC.Options;
    using static UIC.Drawings.DrawHelpers;
    using static Providers.Devices.DeviceList;
    using static Providers.Devices.DeviceLogins;
    using static Providers.Devices.NetProviders;

    using static CPC.Loc.g;

    class ProgMusicCustom : BaseCustom
    {
        /// <summary>
        /// pkgID selects the provider mode and the history file name; every assignment below
        /// overrides any earlier value for the whole process.
        /// </summary>
        public ProgMusicCustom(string pkgID)
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            CPC.Customization.CpcEnginesCustomManager.Current = new ProgMusicCustomCPC();

            // Only the exact package ID "com.meldatra.progmusic.gp" gets no external providers;
            // any other ID, including null, gets all advanced ones.
            GlobalCPC.ExtProvidersMode = pkgID == "com.meldatra.progmusic.gp" ? GlobalCPC.EExtProvidersMode.NoExtProviders : GlobalCPC.EExtProvidersMode.AllAdvancedExtProviders;
            Options.ProVersionRegistred = Options.EProVersionRegistredState.CustomPro;
            CpcEnginesCustomManager.EngineCustomMode = EEngineCustomMode.MusicProgTV;
            // Same exact-match rule: only "com.meldatra.progmusic" uses the plain history file,
            // every other package ID uses the store one.
            GlobalCPC.VersionHistoryFileName = pkgID == "com.meldatra.progmusic" ? "prog.music.history.txt" : "prog.music.store.history.txt";
            // Config prefix and update page used for this edition's version check.
            GlobalUI.LastVersionOnSiteCfgPrefix = "droid_music";
            UIC.Helpers.StartUrls.MeldaTra_Com_Update = "https://updates.example/html/progmusic_update.html";

            // GetOptionsRoot later checks bRecordPossible, so with it false here the record
            // options entry is left out unless something else sets it back.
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
            GlobalUI.bHideChannelTypeLogos = true;
        }

        public override bool IsCustomVersion => false;

        public override EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Blue;
        }

        /// <summary>
        /// Forces the audio control system on by default; every other flag uses the base default.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v)
        {
            if (v == EBool.ForceAudioControlSystem)
                return true;

            return base.GetDefault_BoolValue(v);
        }

        /// <summary>
        /// Unlike TordetraSimpleCustom, unlisted flags return false here instead of falling back to
        /// base.IsHide, so base-hidden items reappear unless listed.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashDelay: return true;
                case EHideFlags.OpenURL: return true;

                case EHideFlags.ChListManual_PAM: return true;

                case EHideFlags.ParentControlOptions: return true;
                // Guide, Scheduler and ParentControlOptions returning true is what GetOptionsRoot
                // checks through Manager.Current when this customization is active.
                case EHideFlags.Guide: return true;
                case EHideFlags.Scheduler: return true;
                case EHideFlags.Options_Timeshift: return true;
                case EHideFlags.Options_Video: return true;
                case EHideFlags.Options_Subtitles: return true;
                case EHideFlags.Options_Network: return true;
                case EHideFlags.Options_Player: return true;
                case EHideFlags.TvSources_Import: return true;
                case EHideFlags.OptionsForTV: return true;
                case EHideFlags.HideTvModeOnlyRadio: return true;

                // Listed explicitly as false, which is also what the default case gives.
                case EHideFlags.Dislike: return false;
                case EHideFlags.PhoneStatePermission: return false;

                case EHideFlags.AboutMe_BasedOnProgTV: return true;
                case EHideFlags.AboutMe_Rate: return true;

                default: return false;
            }
        }

        /// <summary>
        /// A device is shown only if it is a network device, is not an OTT provider and is not one
        /// of the providers listed below. Example: a non-network device returns true at the first
        /// check and is hidden.
        /// </summary>
        public override bool IsHideThisDevice(BaseTypes.DeviceID devID)
        {
            if (!devID.IsNetDevice)
                return true;

            if (Providers.Devices.NetProviders.IsOttProvider(devID))
                return true;

            switch (devID.NetProviderID)
            {
                case Providers.Devices.ENetProvID.WinkRus: return true;
                case Providers.Devices.ENetProvID.RamblerTV: return true;
                case Providers.Devices.ENetProvID.AllTV: return true;
                case Providers.Devices.ENetProvID.TVPlusRus: return true;
                case Providers.Devices.ENetProvID.Cydanor: return true;
                case Providers.Devices.ENetProvID.RTLTVi: return true;
                case Providers.Devices.ENetProvID.WinkRuTV: return true;
                case Providers.Devices.ENetProvID.TViPVezdeTV: return true;
                case Providers.Devices.ENetProvID.PlayToday: return true;
                case Providers.Devices.ENetProvID.EfirPlusTv: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Renames the Channels and TV sources labels through localization keys; all other strings
        /// come from the base.
        /// </summary>
        public override string GetStringValue(EString s)
        {
            switch (s)
            {
                case EString.Channels: return g.GetString("Epg_List");
                case EString.TvSources: return g.GetString("Sources");
                default: return base.GetStringValue(s);
            }
        }

        /// <summary>
        /// Time shift moves in 15-second steps.
        /// </summary>
        public override int GetTimeShiftStepInSeconds() => 15;

        /// <summary>
        /// Builds the main menu in a fixed order: channel list, separator, TV sources shortcut, UI
        /// options, update, about, separator, exit. Each action captures appWnd, so it switches
        /// modes on the window that owns the list.
        /// </summary>
        public override bool GetMainMenu(UicMenuItemList list)
        {
            var appWnd = list.OwnerAppWindow;
            list.Add(new UicMenuItem(appWnd, this.GetStringValue(EString.Channels), () => { MenuPanelFunctions.ShowTvChannelList(appWnd); }));
            list.AddSeparatorMark();
            list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.SettingsTVSources);
            list.Add(new UicMenuItem(appWnd, g.GetString("UI Options"), UIC.Actions.MenuHotKeysActions.UicOptionsMenuHotKeyAction.ShowOptionsDialog));
            // Starts the update, then switches the left side to the updating status view and
            // leaves the right side unchanged.
            list.Add(new UicMenuItem(appWnd, g.GetString("Update"), () => { ShortFunctions.Update(); appWnd.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, null); }));
            list.Add(new UicMenuItem(appWnd, g.GetString("AboutMe"), () => { appWnd.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe, ERightSideMode.NoChange, null); }));
            list.AddSeparatorMark();
            list.Add(new UicMenuItem(appWnd, g.GetString("Exit"), () => { UIC.PopupDialogs.MessageBox.CloseApplicationDialog(); }));
            return true;
        }

        /// <summary>
        /// Always adds the user interface, controls, channel list and audio entries. Record, guide,
        /// scheduler, parent control and the advanced entries depend on globals,
        /// Options.AdvancedMode, isGuiMenu and Manager.Current.IsHide.
        /// </summary>
        public override bool GetOptionsRoot(UicMenuItemList list, bool isGuiMenu)
        {
            list.Add(new UicMenuItem(list.OwnerAppWindow,
                g.GetString("Options_UserInterface"),
                () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_UI)));

            list.Add(new UicMenuItem(list.OwnerAppWindow,
                g.GetString("Options_Controls"),
                () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Controls)));


            list.Add(new UicMenuItem(list.OwnerAppWindow,
                g.GetString("Epg_List"),
                () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ChannelList)));

            if (GlobalCPC.bRecordPossible)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow,
                    g.GetString("Options_Record"),
                    () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Record)));
            }
            list.Add(new UicMenuItem(list.OwnerAppWindow,
                g.GetString("Options_Audio"),
                () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AudioParams)));


            // Guide and scheduler entries need advanced mode or the GUI menu, and the scheduler
            // also needs automatic new version notification. When this class is Manager.Current,
            // IsHide hides Guide, so neither entry is added.
            if (Options.AdvancedMode || isGuiMenu)
            {
                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Guide))
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow,
                    g.GetString("GuideUrlLabel"),
                        () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_MeldaTraGuide)));

                    if (GlobalCPC.NewVersionNotification == GlobalCPC.ENewVersionNotification.Automaticaly &&
                        !Manager.Current.IsHide(BaseCustom.EHideFlags.Scheduler))
                    {
                        list.Add(new UicMenuItem(list.OwnerAppWindow,
                            g.GetString("Scheduler"),
                            () => { PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Scheduler); }));
                    }
                }
            }

            // Also skipped when this class is Manager.Current, since IsHide returns true for
            // ParentControlOptions.
            if (!Manager.Current.IsHide(BaseCustom.EHideFlags.ParentControlOptions))
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow,
                 g.GetString("Parent control"),
                     () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ParentControl)));
            }

            // Advanced entries need file operations allowed plus advanced mode or the GUI menu;
            // otherwise a single More options entry is shown instead.
            if ((Options.AdvancedMode || isGuiMenu) && GlobalCPC.IsAllowedFileOperation)
            {
                if (!GlobalUI.bFixedLogsAndNoExportImport && !Manager.Current.IsHide(BaseCustom.EHideFlags.ImportExport))
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow,
                       g.GetString("App data"),
                        () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AppData)));
                }

                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.DebugOptions) && GlobalCPC.IsAllowedFileOperation)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow,
                        g.GetString("Debug and repair"),
                        () => PagesRootMenu.SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Debug)));
                }

                // The GUI menu gets no toggle back to simple mode.
                if (!isGuiMenu)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow,
                        g.GetString("Simple mode"),
                        () =>
                        {
                            // Flips the flag and reopens the options root, so this method runs
                            // again with the new mode.
                            Options.AdvancedMode = !Options.AdvancedMode;
                            list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams(EMenuMode.OptionsRoot2));
                        }));
                }
            }
            else
            {
                // Example: with AdvancedMode false and not a GUI menu, this entry follows the
                // basic ones; choosing it sets AdvancedMode true and reopens the menu, which then
                // lists the App data and Debug entries if file operations are allowed and they are
                // not hidden. This branch is also taken in advanced mode when file operations are
                // not allowed, and choosing it then turns advanced mode off.
                list.Add(new UicMenuItem(list.OwnerAppWindow,
                    g.GetString("More options"),
                    () =>
                    {
                        Options.AdvancedMode = !Options.AdvancedMode;
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams(EMenuMode.OptionsRoot2));
                    }));
            }

            return true;
        }

    }
}
