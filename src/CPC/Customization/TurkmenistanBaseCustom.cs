/*
 * Drives a first start that fills an empty channel list from the VelrenorTV source without user
 * steps. IsCustomFirstPanelAfterStart queues a channel-list-only update and shows the waiting
 * page. OnAfterEngineInit registers OnAsyncImportChannel once. When the import lands, that handler
 * adds backup URLs and moves the UI from the waiting page to the channel list. Subclasses fill
 * _ChannelName and override Helper and SetCustomRecordPath, which this class calls at those two
 * points.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using CPC;

using Providers;

using ProvidersEngine;
using UIC;
using BaseTypes;
using static UIC.Options;
using UIC.OptionsElements;
using UIC.LeftSide;

namespace CPC.Customization
{
    /// <summary>
    /// Base for the locked-down set-top profiles. The channel list comes automatically from the
    /// VelrenorTV source, options and source menus are hidden, and backup links are merged into
    /// channel URLs.
    /// </summary>
    class TurkmenistanBaseCustom : BaseCustom
    {
        /// <summary>
        /// Maps one channel caption to another channel's caption; the second channel gets the first
        /// one's URL as a backup.
        /// </summary>
        protected Dictionary<string, string> _ChannelName = new Dictionary<string, string>();
        private bool _bImportChannelsInited = false;
        /// <summary>
        /// Guards the static event subscription so repeated OnAfterEngineInit calls add only one
        /// handler.
        /// </summary>
        private bool _bImportChannelsEvent = false;

        public TurkmenistanBaseCustom()
        {
            GlobalUI.IsAdsVersion2 = false;

            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disable;

            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_VelrenorTV.m_bEnabled = true;
        }

        /// <summary>
        /// Hook run at the end of every OnAfterEngineInit call; empty here.
        /// </summary>
        protected virtual void Helper()
        {
        }

        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.TvSourcesOnFirstStart:
                case EHideFlags.ChListManual_PAM:
                case EHideFlags.OpenURL:
                case EHideFlags.AboutMe_Rate:
                    return true;
                case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu:
                case EHideFlags.SplashAds:
                case EHideFlags.HideSplashProVersionBanner:
                    return true;
                case EHideFlags.AllOptions:
                case EHideFlags.TvSources:
                    return true;
            }

            return base.IsHide(f);
        }

        /// <summary>
        /// defMenu is set to the channel list whatever the outcome. Returns true only when the list
        /// object exists and is empty; a null list object gives false.
        /// </summary>
        public override bool IsCustomFirstPanelAfterStart(ref UIC.LeftSide.ELeftSideMode defMenu)
        {
            defMenu = UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio;
            if (ChList.ChannelList._m != null && ChList.ChannelList._m.GetChannelsCount() == 0)
            {
                if (!_bImportChannelsInited)
                {
                    // Runs before the update is queued, so a subclass can set the record path
                    // first.
                    SetCustomRecordPath();

                    Provider provider = ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_VelrenorTV.m_BaseDeviceID.m_ID);
                    if (provider != null)
                    {
                        // Asks the provider for channels only, with no guide; the tasks come back
                        // in prms.Result.
                        ExchangeHub.UpdateProviderRequestParams prms = new ExchangeHub.UpdateProviderRequestParams(ExchangeHub.Task.EForceMode.Normal);
                        prms.bNeedChannelList = true;
                        prms.bNeedEpg = false;
                        provider.GetTaskListForProviderUpdate(prms);
                        // With no tasks the waiting page is not shown, but true is still returned.
                        if (prms.Result.Count > 0)
                        {
                            UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(ELeftSideMode.WaitingUpdateOfList, UIC.RightSide.ERightSideMode.NoneExt2, new UIC.DialogPanels.DlgPanelInitParams());
                            ExchangeHub.TaskManager._m.AddTasks(prms.Result);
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

        public override void OnAfterEngineInit()
        {
            if (!_bImportChannelsEvent)
            {
                _bImportChannelsEvent = true;
                ChList.ChannelList.OnAsyncImportChannelButBeforeSave += OnAsyncImportChannel;
            }

            Helper();
        }

        protected virtual void OnAsyncImportChannel(ChList.ImportChannelsParams _params)
        {
            if (_params.Channels == null)
                return;

            Dictionary<string, string> backup_links = new Dictionary<string, string>();
            foreach (BaseTypes.Channel ch in _params.Channels)
            {
                // Every imported channel gets a two-day archive record time.
                ch.ArchiveRecordTime = TimeSpan.FromDays(2);
                string caption;
                if (_ChannelName.TryGetValue(ch.m_Caption, out caption))
                {
                    backup_links[caption] = ch.m_Url;
                }
            }

            foreach (BaseTypes.Channel ch in _params.Channels)
            {
                string link;
                if (backup_links.TryGetValue(ch.m_Caption, out link))
                {
                    ch.m_Url = ch.m_Url + @"@@@" + link;
                }
            }

            // Leaves the waiting page only if it is still shown; errors here are swallowed so they
            // don't interrupt the import.
            try
            {
                if (UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode() == UIC.LeftSide.ELeftSideMode.WaitingUpdateOfList)
                {
                    CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio, UIC.RightSide.ERightSideMode.NoneExt2, new UIC.DialogPanels.DlgPanelInitParams());
                        UIC.AppWindows.AppWindowsManager.WindowForCustom.MenuHistory.Clear();
                        // Queued from inside the first action, so focusing runs after the mode
                        // switch and history clear.
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            UIC.AppWindows.AppWindowsManager.WindowForCustom.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.FocusToFirstItem);
                        });
                    });
                }
            }
            catch { }
        }
    }
}
