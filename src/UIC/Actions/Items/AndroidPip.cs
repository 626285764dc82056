using UIC.AppWindows;
using UIC.RightSide;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Puts the playing video into the picture-in-picture mode of the OS.
    /// </summary>
    public class AndroidPip : BaseAction
    {
        public AndroidPip()
        {
            bGoodForNotPlayback = true;
        }

        public override string GetCaption() { return g.GetString("Action_PIP"); }
        public override EAction GetID() { return EAction.AndroidPiP; }
        public override EActionType GetActionType() { return EActionType.Window; }
        public override string GetECommandString() { return ECommandStrings.AndroidPip; }

        public static bool IsPossible(AppWindow wnd)
        {
            return OsPictureInPicture != null && OsPictureInPicture.IsPossible() && CPC.Engines.Main.IsAnyPlayback()
                && RightSideMode.IsPlayback(wnd.IUIMainApi_VideoPanel_GetMode());
        }

        public override void Execute(ExecuteParam prm)
        {
            if (IsPossible(ActionsWindow))
                OsPictureInPicture.EnterPipMode();
            else
                UiSounds.PlayError();
        }
    }
}
