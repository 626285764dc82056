/*
 * Audio and subtitle track selection for the current channel. Execute only opens the audio streams
 * menu, and only while the video panel is in Video2 mode. The static setters apply a chosen stream
 * to the current graph, if there is one, and record it through Tools.AudioTypes with the current
 * UI channel attached. Both setters first check whether the engine can switch tracks.
 */
using BaseEngine;
using CPC.Engines;
using CPC.Engines.Settings;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Opens the audio track menu over the video.
    /// </summary>
    public class SwitchAudioTrack : BaseAction
    {
        public SwitchAudioTrack()
        {
            // On Windows CPC platforms the dedicated audio-track media key is bound, elsewhere the
            // A key.
            _BindKey_User = CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform ? MyKeycode.MediaAudioTrack : MyKeycode.A;
            _RcKey = "ChangeAudio";
        }

        public override string GetCaption() { return g.GetString("Action_SwitchAudioTrack"); }
        public override EAction GetID() { return EAction.SwitchAudioTrack; }
        public override EActionType GetActionType() { return EActionType.Sound; }
        public override string GetECommandString() { return ECommandStrings.ChangeAudio; }

        /// <summary>
        /// Applies the track to the current graph and remembers it for the current channel.
        /// </summary>
        public static void SetAudioTrack(StreamItem item)
        {
            if (!Main.Engine_IsAudioSwitchPossible())
                return;
            var gr = Main.GetCurrentGraph();
            if (gr != null)
                gr.Graph_SetAudioTrack(item);
            // The item is tagged with the current channel and recorded even when no graph exists;
            // item must not be null here.
            item.Channel = CurrentChannelStore.UI_GetCurrent_Channel();
            Tools.AudioTypes.SetCurrentStream(item);
        }

        /// <summary>
        /// Null turns subtitles off.
        /// </summary>
        public static void SetSubtitlesTrack(StreamItem item)
        {
            // The flag is set before the capability check, so the setting changes even when the
            // engine cannot switch subtitles now.
            EnginesSettings.bEnableSubtitles = item != null;
            if (!Main.Engine_IsSubtitlesPossible())
                return;
            var gr = Main.GetCurrentGraph();
            if (gr != null)
                gr.Graph_SetSubtitlesTrack(item);
            // With null, nothing is recorded, and the engine platform API is told to turn
            // subtitles off.
            if (item != null)
            {
                item.Channel = CurrentChannelStore.UI_GetCurrent_Channel();
                Tools.AudioTypes.SetCurrentStream(item);
            }
            else
                CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetSubtitles(false, -1, false);
        }

        public override void Execute(ExecuteParam prm)
        {
            if (!Main.Engine_IsAudioSwitchPossible())
                return;
            // In any other right-side mode nothing happens and no error sound plays.
            if (ActionsWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2)
                ActionsWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.AudioStreams));
        }
    }
}
