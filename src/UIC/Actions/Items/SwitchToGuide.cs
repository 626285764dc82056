using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using UIC.OptionsElements;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Opens the guide over playback, or goes back to the channel when the guide is shown.
    /// </summary>
    public class SwitchToGuide : BaseAction
    {
        public SwitchToGuide()
        {
            _BindKey_OS = MyKeycode.Guide;
            _BindKey_User = MyKeycode.G;
            bGoodForNotPlayback = true;
            _RcKey = "EPG";
        }

        public override string GetCaption() { return g.GetString("Action_Guide"); }
        public override EAction GetID() { return EAction.Guide; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.EPG_OSD; }

        /// <summary>
        /// The key works over playback, or in the guide where it acts as a way back.
        /// </summary>
        public override bool IsGoodKeyCode(MyKeycode key)
        {
            if (!base.IsGoodKeyCode(key)) return false;
            ERightSideMode vpm = ActionsWindow.IUIMainApi_VideoPanel_GetMode();
            return RightSideMode.IsPlayback(vpm) || RightSideMode.IsEpgPanel(vpm);
        }

        /// <summary>
        /// Shows the guide in its set mode; without force nothing happens when that mode is
        /// already shown.
        /// </summary>
        public static void ShowGuide(bool force)
        {
            AppWindow wnd = ActionsWindow;
            ERightSideMode m = EpgGridSettings.EpgMode(wnd);
            if (!force && wnd.IUIMainApi_VideoPanel_GetMode() == m) return;
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, m, new DlgPanelInitParams());
        }

        /// <summary>
        /// With no channel playing: the channel list with the guide, or without it when show is
        /// false.
        /// </summary>
        public static void ShowGuideWithoutVideoPanel(AppWindow wnd, bool show)
        {
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, show ? EpgGridSettings.EpgMode(wnd) : ERightSideMode.NoneNone, new DlgPanelInitParams());
        }

        public override void Execute(ExecuteParam prm)
        {
            if (RightSideMode.IsEpgPanel(ActionsWindow.IUIMainApi_VideoPanel_GetMode()))
                LastChannel.BackToChannelClick();
            else
                ShowGuide(false);
        }
    }
}
