using UIC.RightSide;
using UIC.Managers;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Shows the channel info over the video, or hides it when shown.
    /// </summary>
    public class ChannelInfo : BaseAction
    {
        public ChannelInfo()
        {
            _BindKey_OS = MyKeycode.Info;
            _BindKey_User = MyKeycode.I;
            _RcKey = "Info";
        }

        public override string GetCaption() { return g.GetString("Action_ChannelInfo"); }
        public override EAction GetID() { return EAction.ChannelInfo; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.ChannelInfo; }

        /// <summary>
        /// The key counts only over the full video.
        /// </summary>
        public override bool IsGoodKeyCode(MyKeycode key)
        {
            return base.IsGoodKeyCode(key) && ActionsWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2;
        }

        public override void Execute(ExecuteParam prm)
        {
            var osd = ActionsWindow.OSD;
            if (osd == null) return;
            switch (osd.GetCurrentTapMode())
            {
                case VideoTapMode.EVideoTapModeOSD.None:
                    osd.OnManualShowInfoPanel();
                    break;
                case VideoTapMode.EVideoTapModeOSD.OSD:
                    osd.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                    break;
            }
        }
    }
}
