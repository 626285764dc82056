/*
 * Runs a UI self test. It builds every menu through MenusTest on the calling thread. A background
 * task then opens each options page in turn, once with advanced mode off and once with it on, and
 * finally shows an "OK" message box on the UI thread.
 */
using System.Threading;
using System.Threading.Tasks;
using BaseTypes;
using CPC;
using static CPC.PlatformDepended;
using CPC.Customization;
using CPC.Engines;
using NoPCL;
using UIC.DialogPanels;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.PopupDialogs;
using UIC.RightSide;

namespace UIC.Managers
{
    public class UicSelfTestManager
    {
        public static void DoTest()
        {
            new MenusTest().CreateAll();

            // The options walk sleeps between steps, so it runs off the UI thread and sends each
            // switch back with Sync.UIRunAsync.
            Task.Run(() =>
            {
                TestOptionsDialog();

                // Queued after every page switch, so it appears once both passes have been sent to
                // the UI thread.
                Sync.UIRunAsync(() => { MessageBox.ShowMessageBox("Self test", "OK", null, AppWindowsManager.CurrentWindow); });
            });
        }

        private static void TestOptionsDialog()
        {
            // The 25 options pages opened in each pass.
            var modes = new[]
            {
                ELeftSideMode.Options_UI,
                ELeftSideMode.Options_ChannelList,
                ELeftSideMode.Options_Controls,

                ELeftSideMode.Options_Controls_Bind,

                ELeftSideMode.Options_AudioParams,
                ELeftSideMode.Options_AudioCodecs,
                ELeftSideMode.Options_Subtitles,

                ELeftSideMode.Options_VideoGeo,
                ELeftSideMode.Options_VideoColor,
                ELeftSideMode.Options_VideoCodecs,
                ELeftSideMode.Options_Video3D,

                ELeftSideMode.Options_Debug,
                ELeftSideMode.Options_Player,
                ELeftSideMode.Options_Codecs,
                ELeftSideMode.Options_Timeshift,
                ELeftSideMode.Options_Record,

                ELeftSideMode.Options_Scanner,
                ELeftSideMode.Options_Scheduler,
                ELeftSideMode.Options_Debug_MediaCodecs,
                ELeftSideMode.Options_MeldaTraOsdOptions,
                ELeftSideMode.Options_MeldaTraGuide,

                ELeftSideMode.Options_ResetAppConfics,
                ELeftSideMode.Options_Network,

                ELeftSideMode.Options_AppData,
                ELeftSideMode.Options_ParentControl,
            };

            // The current advanced-mode setting is restored after both passes.
            var oldAdvancedMode = Options.AdvancedMode;

            Options.AdvancedMode = false;
            foreach (var m in modes)
            {
                // Opens one page per second, so each pass takes about 25 seconds and the whole
                // walk about 50.
                Thread.Sleep(1000);

                // The switch is queued, not awaited, so the loop does not wait for the page to
                // open.
                Sync.UIRunAsync(() =>
                {
                    AppWindowsManager.CurrentWindow.
                        IUIMainApi_SwitchMode(m, ERightSideMode.NoneNone, new DlgPanelInitParams());
                });
            }

            // The second pass repeats the same pages with advanced mode on.
            Options.AdvancedMode = true;
            foreach (var m in modes)
            {
                Thread.Sleep(1000);

                Sync.UIRunAsync(() =>
                {
                    AppWindowsManager.CurrentWindow.
                        IUIMainApi_SwitchMode(m, ERightSideMode.NoneNone, new DlgPanelInitParams());
                });
            }
            Options.AdvancedMode = oldAdvancedMode;
        }

    }
}
