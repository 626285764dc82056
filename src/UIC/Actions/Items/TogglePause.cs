using CPC.Engines;
using CPC.Engines.Storage;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Pauses or continues timeshift playback; with nothing playing it goes back one channel in
    /// history.
    /// </summary>
    public class TogglePause : BaseAction
    {
        public TogglePause()
        {
            _BindKey_OS = MyKeycode.MediaPlayPause;
            _BindKey_User = MyKeycode.Space;
            _RcKey = "Pause";
        }

        public override string GetCaption() { return g.GetString("Action_Pause"); }
        public override EAction GetID() { return EAction.TogglePause; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.TogglePause; }

        /// <summary>
        /// The separate play and pause media keys toggle too.
        /// </summary>
        public override bool IsGoodKeyCode(MyKeycode key)
        {
            return base.IsGoodKeyCode(key) || key == MyKeycode.MediaPlay || key == MyKeycode.MediaPause;
        }

        public override void Execute(ExecuteParam prm)
        {
            if (!Main.IsAnyPlayback())
            {
                if (!ChannelsHistory._m.Back(1))
                    UiSounds.PlayError();
            }
            else
            {
                // Without timeshift there is nothing to pause.
                if (!HybridTimeShift._m.Enabled)
                    return;
                HybridTimeShift._m.Pause();
                if (ActionsWindow.OSD != null)
                    ActionsWindow.OSD.ShowTimeshift(false);
            }
            ProgDVB.ProgDVB_UpdateControlsState();
        }
    }
}
