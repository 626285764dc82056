using CPC;
using CPC.Engines.Storage;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using UIC.MultiChannel;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Goes back to the channel played before the current one.
    /// </summary>
    public class LastChannel : BaseAction
    {
        public LastChannel()
        {
            _BindKey_User = MyKeycode.LastChannel;
            _RcKey = "Last channel";
        }

        public override string GetCaption() { return g.GetString("Action_LastChannel"); }
        public override EAction GetID() { return EAction.LastChannel; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.LastChannel; }

        /// <summary>
        /// Returns from a guide or menu to the panel mode playback last had.
        /// </summary>
        public static void BackToChannelClick()
        {
            ERightSideMode pmode = ProgTVMultiChannelManager.PlaybackUI_LastPanelMode();
            ActionsWindow.IUIMainApi_SwitchMode(pmode == ERightSideMode.Video2 ? ELeftSideMode.ChannelList_TvRadio : ELeftSideMode.Menu, pmode, new DlgPanelInitParams());
        }

        public override void Execute(ExecuteParam prm)
        {
            string s = ChannelsHistory._m.DoLastChannel();
            UILog.Log("DoLastChannel: " + s);
            // An exclamation mark in the result means failure.
            if (s.IndexOf('!') >= 0)
                UiSounds.PlayError();
        }
    }
}
