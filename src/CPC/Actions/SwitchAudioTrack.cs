/*
 * Lets the user pick the audio or subtitle stream of the playing channel. Execute only opens the
 * audio streams menu. The static setters apply a chosen stream to the current graph and store it
 * for the current channel.
 */
using System.Text;

namespace CPC.Actions
{
    public class SwitchAudioTrack : BaseAction
    {

        public SwitchAudioTrack()
        {
            // Windows gets the dedicated media key as the default binding, and other platforms get
            // the A key.
            this._BindKey_User = Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Windows ? MyKeycode.MediaAudioTrack : MyKeycode.A;
            _RcKey = "ChangeAudio";
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Action_SwitchAudioTrack");
        }

        public override EAction GetID()
        {
            return EAction.SwitchAudioStream;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Media;
        }

        public override string GetECommandString()
        {
            return "ChangeAudio";
        }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            if (!CPC.Engines.Main.Engine_IsAudioSwitchPossible())
                return;
            var ui = CpcApi.UICOwner.GetMainActivityApi();

            // The menu opens only in Video2 mode; in any other mode the action does nothing.
            if (ui.IUIMainApi_VideoPanel_GetMode() == UI.EVideoPanelMode.Video2)
                ui.IUIMainApi_SwitchMode(UI.ELeftPanelMode.Menu, UI.EVideoPanelMode.NoChange, new UI.MenuPanelInitParams(UI.EMenuMode.AudioStreams));
        }

        public static void SetAudioTrack(BaseEngineCP.StreamItem item)
        {
            if (!CPC.Engines.Main.Engine_IsAudioSwitchPossible())
                return;

            var gr = CPC.Engines.Main.GetCurrentGraph();
            if (gr != null)
                gr.Graph_SetAudioTrack(item);

            // The stream is tagged and stored even when no graph exists, and item must not be null
            // here.
            item.Channel = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            PritaRio.AudioTypes.SetCurrentStream(item);

        }

        public static void SetSubtitlesTrack(BaseEngineCP.StreamItem item)
        {
            // A null item turns subtitles off. The flag is set before the possibility check, so
            // the choice is recorded even when subtitles cannot be applied now.
            CPC.Engines.EnginesSettings.bEnableSubtitles = item != null;

            if (!CPC.Engines.Main.Engine_IsSubtitlesPossible())
                return;

            var gr = CPC.Engines.Main.GetCurrentGraph();
            if (gr != null)
                gr.Graph_SetSubtitlesTrack(item);

            if (item != null)
            {
                item.Channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                PritaRio.AudioTypes.SetCurrentStream(item);
            }
        }
    }

}
