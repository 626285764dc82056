/*
 * TurkmenistanBaseCustom hides most menus and sources and enables g_VelrenorTV.
 * TurkmenistanIptvCustom2 adds a caption map and an OS-info check, and TurkmenistanIptvCustom adds
 * key defaults, a record path and a MAC/serial check. With an empty channel list at start, the
 * base queues a forced channel-list update and shows a waiting page. The import handler, hooked
 * once in OnAfterEngineInit, links each HD channel to its plain counterpart's URL and then leaves
 * that page. A failed device check closes the app without a dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace CPC.Customization
{
    class TurkmenistanBaseCustom : BaseCustom
    {
        public TurkmenistanBaseCustom()
        {
            UIC.GlobalUI.IsAdsVersion2 = false;
            Core.GlobalCPC.NewVersionNotification = Core.GlobalCPC.ENewVersionNotification.None;

            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_VelrenorTV.m_bEnabled = true;
        }
        /// <summary>
        /// Called at the end of OnAfterEngineInit. It is empty here, and subclasses override it
        /// with a device check.
        /// </summary>
        protected virtual void Helper()
        {
        }
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.TvSourcesOnFirstStart:
                    return true;
                case EHideFlags.ChListManual_PAM:
                    return true;
                case EHideFlags.OpenURL:
                    return true;
                case EHideFlags.AboutMe_Rate:
                    return true;
                case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu:
                    return true;
                case EHideFlags.SplashAds:
                    return true;
                case EHideFlags.HideSplashProVersionBanner:
                    return true;
                case EHideFlags.AllOptions:
                    return true;
                case EHideFlags.TvSources:
                    return true;
            }
            return base.IsHide(f);
        }
        /// <summary>
        /// Always sets defMenu to the TV/radio channel list. Returns true only when ChannelList._m
        /// exists and holds no channels. In that case, unless _bImportChannelsInited is set, it
        /// applies the record path and asks g_VelrenorTV for forced-start tasks covering the
        /// channel list but not EPG. If any tasks come back, the UI switches to WaitingUpdateOfList
        /// before they are queued, which is the page OnAsyncImportChannel later leaves.
        /// </summary>
        public override bool IsCustomFirstPanelAfterStart(ref UIC.LeftSide.ELeftSideMode defMenu)
        {
            //Write: переход в список каналов при пустом списке каналов, хотя список активен
            defMenu = UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio;
            if (CPC.ChList.ChannelList._m != null && CPC.ChList.ChannelList._m.GetChannelsCount() == 0)
            {
                if (!_bImportChannelsInited)
                {
                    SetCustomRecordPath();
                    var pr = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_VelrenorTV.m_BaseDeviceID.m_ID);

                    if (pr != null)
                    {
                        ExchangeHub.UpdateProviderRequestParams _params = new ExchangeHub.UpdateProviderRequestParams(ExchangeHub.Task.EForceMode.ForceStart);
                        _params.bNeedChannelList = true;
                        _params.bNeedEpg = false;
                        pr.GetTaskListForProviderUpdate(_params);
                        if (_params.Result.Count > 0)
                        {
                            CPC.UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.WaitingUpdateOfList, UIC.RightSide.ERightSideMode.NoneExt2, new UIC.DialogPanels.DlgPanelInitParams());
                            CPC.ExchangeHub.TaskManager._m.AddTasks(_params.Result);
                        }
                    }
                }
                return true;
            }
            return false;
        }
        protected virtual void SetCustomRecordPath()
        {
        }
        bool _bImportChannelsInited;
        /// <summary>
        /// The flag stops the static import event from getting a second handler if this runs again,
        /// while Helper runs on every call.
        /// </summary>
        public override void OnAfterEngineInit()
        {
            if (!_bImportChannelsEvent)
            {
                _bImportChannelsEvent = true;
                CPC.ChList.ChannelList.OnAsyncImportChannelButBeforeSave += OnAsyncImportChannel;
            }
            Helper();
        }
        /// <summary>
        /// Maps a plain caption to the caption of its HD counterpart; TurkmenistanIptvCustom2's
        /// constructor fills it.
        /// </summary>
        protected Dictionary<String, String> _ChannelName = new Dictionary<string, string>();
        protected virtual void OnAsyncImportChannel(CPC.ChList.ImportChannelsParams _params)
        {
            if (_params.Channels == null)
            {
                return;
            }
            // The map goes from HD caption to plain URL. Two passes are needed because an HD
            // channel may come before its plain counterpart. If a plain caption appears twice, the
            // later channel's URL wins.
            Dictionary<String, String> _map = new Dictionary<string, string>();
            foreach (BaseTypes.Channel ch in _params.Channels)
            {
                ch.ArchiveRecordTime = TimeSpan.FromDays(2);

                String s;
                if (_ChannelName.TryGetValue(ch.m_Caption, out s))
                {
                    _map[s] = ch.m_Url;
                }
            }
            foreach (BaseTypes.Channel ch in _params.Channels)
            {
                String s;
                if (_map.TryGetValue(ch.m_Caption, out s))
                {
                    ch.m_Url = ch.m_Url + "@@@" + s;
                }
            }

            // Exceptions from the UI calls are swallowed, so they never abort the import.
            try
            {
                if (UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode() == UIC.LeftSide.ELeftSideMode.WaitingUpdateOfList)
                {
                    // The mode switch and history clearing go through UIRunAsync. The focus
                    // command is posted from inside that callback by a second UIRunAsync, so it is
                    // issued after the channel-list page is set.
                    CPC.PlatformDepended.Sync.UIRunAsync(delegate
                    {
                        CPC.UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio, UIC.RightSide.ERightSideMode.NoneExt2, new UIC.DialogPanels.DlgPanelInitParams());

                        UIC.AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.Clear();

                        CPC.PlatformDepended.Sync.UIRunAsync(delegate
                        {
                            UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.FocusToFirstItem);
                        });
                    });

                }
            }
            catch { }
        }
        private bool _bImportChannelsEvent;
    }
    /// <summary>
    /// Its constructor runs after those of TurkmenistanBaseCustom and TurkmenistanIptvCustom2, so
    /// the caption map is already filled here.
    /// </summary>
    class TurkmenistanIptvCustom : TurkmenistanIptvCustom2
    {
        public TurkmenistanIptvCustom()
        {
            Providers.VelrenorTvProvider.g_SkipGuide = true;
            EPG.Data.EpgEvent.g_ArchiveListStep = TimeSpan.FromMinutes(30);


            // SetCustomRecordPath casts Current back to TurkmenistanIptvCustomCPC, so that cast
            // succeeds only while this instance is still installed.
            CpcEnginesCustomManager.Current = new TurkmenistanIptvCustomCPC();
        }
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.EpgContextMenu:
                    return true;
                case EHideFlags.PermissionsDialog:
                    return true;
                case EHideFlags.HideChannelListsOption:
                    return true;
                case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu:
                    return true;

                case EHideFlags.ChannelFormatInOSDChannelInfo:
                    return true;
                case EHideFlags.EpgToolbar:
                    return true;
                case EHideFlags.SearchByNumber:
                    return true;
                case EHideFlags.ListOfTrees:
                    return true;
            }
            return base.IsHide(f);
        }
        /// <summary>
        /// Replaces TurkmenistanIptvCustom2's OS-info check without calling it. This edition only
        /// requires /system/bin/iplock to exist and otherwise closes without a dialog.
        /// </summary>
        protected override void Helper()
        {
            if (!System.IO.File.Exists("/system/bin/iplock"))
            {
                UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
                return;
            }
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.HighVisibleColorScheme:
                    return true;

                case EBool.ChannelListOnFirstTap:
                    return true;
                case EBool.DefaultCyclicMoving:
                    return true;
                case EBool.LeftKeyForBack:
                    return false; //у нас это перемотка
                case EBool.NoExitFromWaitingOfChannelListUpdatePage:
                    return true;
                case EBool.AlwaysToShowTime:
                    return true;
            }
            return base.GetDefault_BoolValue(v);
        }
        public override string GetAdditionSplashInfo()
        {
            return CPC.PlatformDepended.PlatformDeviceInfo.GetMAC();
        }
        public override UIC.Actions.MyKeycode GetDefault_GuideKey()
        {
            return UIC.Actions.MyKeycode.Num0;
        }
        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Timeshift;
        }
        public override UIC.Actions.EAction GetDefault_LongPressOnTVAction()
        {
            return UIC.Actions.EAction.Guide;
        }
        public override UIC.OptionsElements.EpgGridSettings.EGuideMode GetDefault_EpgGridMode()
        {
            return UIC.OptionsElements.EpgGridSettings.EGuideMode.List;
        }
        public override UIC.Options.EColorScheme GetDefault_ColorScheme()
        {
            return UIC.Options.EColorScheme.Black;
        }
        protected override void SetCustomRecordPath()
        {
            // Copies the detected storage directory into the record setting; it is empty when none
            // is found.
            CPC.Engines.Settings.EnginesSettings.Record.RecordPath_ForCustom = ((TurkmenistanIptvCustomCPC)CpcEnginesCustomManager.Current).GetDefault_RecordPath();
        }
        /// <summary>
        /// The base call runs first, hooking the import event and running Helper. Then colons are
        /// stripped from the MAC and its hex digits are parsed as one Int64 and written in decimal,
        /// so MAC digits worth 0x1F need serial "31". An empty MAC or a failed parse leaves mac2 at
        /// 0, so the serial must then be "0". An empty or mismatched serial closes the app.
        /// </summary>
        public override void OnAfterEngineInit()
        {
            base.OnAfterEngineInit();
            String mac = PlatformDepended.PlatformDeviceInfo.GetMAC();
            long mac2 = 0;
            if (!String.IsNullOrEmpty(mac))
            {
                mac = mac.Replace(":", "");
                Int64.TryParse(mac, NumberStyles.HexNumber, null, out mac2);
            }
            String s = PlatformDepended.PlatformDeviceInfo.GetSerialNumber();
            if (String.IsNullOrEmpty(s) || s.ToLower() != mac2.ToString().ToLower())
            {
                CPC.UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
                return;
            }
        }
        //------------------------------------------------------------- TurkmenistanIptvCustomCPC
        public class TurkmenistanIptvCustomCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Only Audio_mpeg_mp4a_latm is forced to FFMpeg; other codec classes keep the base
            /// choice.
            /// </summary>
            public override BaseTypes.EPlayerWay GetDefault_PlaybackWay(Engines.Settings.EChannelCodecClass id, ref string codec)
            {
                if (id == Engines.Settings.EChannelCodecClass.Audio_mpeg_mp4a_latm)
                {
                    return BaseTypes.EPlayerWay.FFMpeg;
                }
                return base.GetDefault_PlaybackWay(id, ref codec);
            }
            /// <summary>
            /// Returns the first directory under /storage whose name contains a hyphen, in the
            /// order the file system lists them. It returns an empty string when there is none or
            /// the lookup throws.
            /// </summary>
            public override String GetDefault_RecordPath()
            {
                try
                {
                    String[] dirs = Directory.GetDirectories("/storage", "*-*");
                    if (dirs != null && dirs.Length > 0)
                    {
                        return dirs[0];
                    }
                }
                catch
                { }
                return "";
            }
            public override bool GetDefault_BoolValue(CpcEnginesBaseCustom.ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.Recognition_StepOnOther:
                        return true;
                }
                return base.GetDefault_BoolValue(v);
            }
            /// <summary>
            /// Logging is OnAndFile only when a Logs.on file exists in the record directory, e.g.
            /// /storage/X-Y/Logs.on. A missing directory or any error leaves it Off.
            /// </summary>
            public override BaseEngine.ELogMode GetDefault_LogMode()
            {
                try
                {
                    bool bOn = false;
                    String s = GetDefault_RecordPath();
                    if (!String.IsNullOrEmpty(s))
                    {
                        s = s + "/Logs.on";
                        bOn = File.Exists(s);
                    }

                    return bOn ? BaseEngine.ELogMode.OnAndFile : BaseEngine.ELogMode.Off;
                }
                catch { }
                return BaseEngine.ELogMode.Off;
            }
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }
    }
    class TurkmenistanIptvCustom2 : TurkmenistanBaseCustom
    {
        /// <summary>
        /// Keys must match imported captions exactly, including case and the ş and ü letters,
        /// because the dictionary uses the default comparer.
        /// </summary>
        public TurkmenistanIptvCustom2()
        {
            _ChannelName["Altyn Asyr"] = "Altyn Asyr HD";
            _ChannelName["Yaşlyk"] = "Yaşlyk HD";
            _ChannelName["Miras"] = "Miras HD";
            _ChannelName["Türkmenistan"] = "Türkmenistan HD";
            _ChannelName["Aşgabat"] = "Aşgabat HD";
            _ChannelName["Türkmen Sport"] = "Türkmen Sport HD";
            _ChannelName["Owaz"] = "Owaz HD";
        }
        /// <summary>
        /// Closes the app without a dialog unless the OS description that AddOSInfo writes contains
        /// the fixed substring checked here.
        /// </summary>
        protected override void Helper()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            PlatformDepended.PlatformDeviceInfo.AddOSInfo(sb, true);
            if (sb.ToString().IndexOf("Amlogic - Xcruiser") < 0)
            {
                CPC.UIC.PopupDialogs.MessageBox._bForceCloseWithoutDialog = true;
                CPC.PlatformDepended.Application.RaiseClosingApp();
            }
        }
        public override bool IsHide(EHideFlags f)
        {
            return base.IsHide(f);
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.ChannelListOnFirstTap:
                    return true;
            }
            return base.GetDefault_BoolValue(v);
        }
        /// <summary>
        /// TurkmenistanIptvCustom overrides this Volume default with Timeshift.
        /// </summary>
        public override UIC.Options.ELeftRightActions GetDefault_LeftRightActions()
        {
            return UIC.Options.ELeftRightActions.Volume;
        }
    }
}
