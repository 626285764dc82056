/*
 * Header button that returns the main window to its plain video view. A click switches the left
 * side to None and the right side to Video2, or to VOD_Video2 when the current channel is a VOD
 * channel, and then clears the menu history. Visibility is recomputed whenever
 * Main.OnSetChannelOrFile fires, using the window's current menu and video-panel modes. The button
 * can only be on in the main window class, while something is playing and edit mode is off.
 */
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Loc;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.VODs.VodModels;
using UIC.LeftSide;

namespace UIC.UIElementModels.TopButtons
{

    public class TopButtonClose : TopButtonBase
    {


        public TopButtonClose(IGroup group, TopButtonsParams prms) :
            base(group, prms)
        {
            Main.OnSetChannelOrFile += Main_OnPlayback;
        }

        public override void OnDestroy()
        {
            Main.OnSetChannelOrFile -= Main_OnPlayback;
        }

        public override string GetImageName()
        {
            return "toolbar_tv";
        }

        public override string GetToolTipText()
        {
            return g.GetString("Close");
        }

        protected override bool IsForceVisible()
        {
            return true;
        }

        public override void OnClick()
        {
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            // A null current channel counts as non-VOD, so plain Video2 is chosen.
            bool vod = ch != null && ch.ChannelType == EChannelType.VOD;
            this._ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, vod ? ERightSideMode.VOD_Video2 : ERightSideMode.Video2, new DialogPanels.DlgPanelInitParams());
            // History is cleared after the switch, so no earlier menu state stays on the stack.
            this._ButtonBaseParams.OwnerAppWindow.MenuHistory.Clear();
        }



        private void Main_OnPlayback(Channel channel, string fname, ESetChildChannelMode mode)
        {
            OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), _ButtonBaseParams.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
        }

        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            if (_ButtonBaseParams.OwnerAppWindow.WindowClassID != AppWindow.EWindowClass.Main)
            {
                _bEnabled = false;
            }
            else
            {

                // Primary rule: all-screen display or a VOD left side, together with edit mode
                // off, a right side that is not one of the two radio modes, and active playback.
                bool h = (_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode || m == ELeftSideMode.VOD || m == ELeftSideMode.VODInfo) && 
                    !this._ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled && vm != ERightSideMode.RadioOnRight && vm != ERightSideMode.RadioOnTop2 && Main.IsAnyPlayback();

                // With touch input there is a fallback: the button also shows over an empty right
                // side or an EPG grid while a channel list or nothing is on the left. For example,
                // vm EPG_GridTV with m None and playback active gives true.
                if (!h && UIC.Managers.InputTypeManager.bTouchPressent)
                {
                    if ((vm == ERightSideMode.NoneNone || vm == ERightSideMode.EPG_GridNormal || vm == ERightSideMode.EPG_GridTV) &&
                        (UIC.LeftSide.LeftSideMode.IsChannelList(m) || m == ELeftSideMode.None))
                    {
                        h = !this._ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled && Main.IsAnyPlayback();
                    }
                }

                _bEnabled = h;
            }
            ApplyVisible();
        }

    }
}
