using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using ExchangeHub;
using Providers;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.RightSide;

namespace UIC
{
    /// <summary>
    /// Connects the engine to this interface layer. Its constructor registers the instance as the
    /// global owner.
    /// </summary>
    public class CpcOwnerInUIC : CpcApi2.ICpcOwnerApi
    {
        public static CpcOwnerInUIC g_CpcOwnerApi;

        public CpcOwnerInUIC(bool isRelease)
        {
            // The static field is set before CpcApi2.Init so that callbacks made during Init can
            // already reach it.
            g_CpcOwnerApi = this;
            CpcApi2.Init(g_CpcOwnerApi);
            IFrameworkFunctions.InitUIC(isRelease);
        }

        public virtual void OnResume()
        {
            CPC.Engines.Main.OnResume();
            // Audio restarts with the saved volume, mute state and step each time the app resumes.
            CPC.Engines.Audio._m.OnStart(CpcEnginesOptions.Volume100, CpcEnginesOptions.Mute, Options.VolumeStep);
        }

        public virtual bool GetChannelListStateIsAllChannels()
        {
            return AppWindowsManager.PlaybackWindow.ChannelListState.IsAllChannels;
        }

        /// <summary>
        /// Starts or queues a scan for each source. It changes the caller's list, leaving only the
        /// sources that need the interactive search panel.
        /// </summary>
        public virtual void DoScanProviders(List<Provider> providers)
        {
            bool flag = false;
            List<Task> list = new List<Task>();
            for (int i = 0; i < providers.Count; i++)
            {
                // When ScanOrUpdate returns true the work was added to the task list, so the
                // source is removed. The index steps back so that the next item is not skipped.
                if (providers[i].ScanOrUpdate(null, list, true))
                {
                    providers.RemoveAt(i--);
                    flag = true;
                }
            }
            // All queued tasks are handed over in one call, after the loop.
            TaskManager._m.AddTasks(list);
            // If every source was queued, only iOS switches to the update status panel. If any are
            // left, the search panel opens for the first one. If none started, an error sound
            // plays.
            if (flag && providers.Count == 0)
            {
                if (GlobalCPC.CpcPlatform == ECpcPlatform.iOS)
                {
                    AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, new DlgPanelInitParams());
                }
            }
            else if (providers.Count > 0)
            {
                DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                dlgPanelInitParams.Provider = providers[0];
                AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, dlgPanelInitParams);
            }
            else
            {
                UiSounds.PlayError();
            }
        }
    }
}
