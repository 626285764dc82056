/*
 * Three playback actions, each bound to a remote-control key name and a default user key, which
 * act on the current graph and the current channel. The 3D action cycles the video window's 3D
 * format and saves the choice to the current channel's stored entry. The subtitle action flips a
 * global setting, shows an on-screen note and notifies the UI. The audio action steps to the next
 * stream in the current channel's list. Both the 3D and audio actions expose static setters that
 * other code can call with a chosen value.
 */
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using ProgDVB;
using IxroTor.Tools;
using UIC.Actions;
using UIC.OSD;
using UIC.PlatformDepended.API;

namespace ElmeVex
{
    namespace Actions
    {
        //----------------------------------------
        internal class C3DAction : UIC.Actions.BaseAction
        {
            public C3DAction() : base()
            {
                this._RcKey = "3D";
                this._BindKey_User = MyKeycode.I;
            }

            //--------------------------------------------
            public override UIC.Actions.EAction GetID()
            {
                return UIC.Actions.EAction.ACTION_CUSTOM_3D;
            }
            //--------------------------------------------
            public override EActionType GetActionType()
            {
                return EActionType.ACTION_TYPE_VALUE_3D;
            }
            //----------------------------
            public override string GetECommandString()
            {
                return "3D";
            }
            //----------------------------
            public override string GetCaption()
            {
                return PLoc.P.GetString("Action3D");
            }

            //---------------
            public override void Execute(ExecuteParam prm)
            {
                var gr = CPC.Engines.Main.GetCurrentGraph();
                // With no current graph there is no video window to change, so the action reports
                // failure through prm.BoolResult and stops.
                if (gr == null)
                {
                    prm.BoolResult = false;
                }
                else
                {
                    E3DFormat prev = gr.VideoWindow_Get3DFormat();
                    // The next format defaults to 2D normal, so any current format not matched
                    // below, including ones this switch does not list, resets to 2D.
                    E3DFormat next = E3DFormat.E3DFormat__2DNormal;
                    // The cycle is 2D normal to top-bottom and back. Half side-by-side is never
                    // entered by this toggle and only leads back to 2D. For example, pressing the
                    // key twice from 2D gives top-bottom, then 2D.
                    switch (prev)
                    {
                        case E3DFormat.E3DFormat__2DNormal:
                            next = E3DFormat.E3DFormat_3DTopBottom;
                            break;

                        case E3DFormat.E3DFormat_3DHalfSideBysize:
                            next = E3DFormat.E3DFormat__2DNormal;
                            break;
                        case E3DFormat.E3DFormat_3DTopBottom:
                            next = E3DFormat.E3DFormat__2DNormal;
                            break;
                    }

                    Set3DFormat(gr, next);

                    // Refreshes the program's control states after the switch so that they reflect
                    // the new format.
                    UIC.PlatformDepended.API.ProgDVB.ProgDVB_UpdateControlsState();
                }
            }

            //----------------------------
            public static void Set3DFormat(Graph gr, E3DFormat v)
            {
                // The graph receives the exact value passed in. Only the copy saved to the channel
                // below may be remapped.
                gr.VideoWindow_Set3DFormat(v);

                var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                if (ch != null)
                {
                    // The current channel is looked up again by its m_ID in the channel storage.
                    // The change is persisted only when both the current channel and its stored
                    // entry exist. Otherwise only the video window changes.
                    var b = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).FindChannel(ch.m_ID);
                    if (b != null)
                    {
                        // Half side-by-side is never stored for a channel. It is saved as
                        // top-bottom, so the graph and the stored value can differ.
                        if (v == E3DFormat.E3DFormat_3DHalfSideBysize)
                        {
                            v = E3DFormat.E3DFormat_3DTopBottom;
                        }
                        b.m_3DFormat = v;
                        // Marks the 3D format as changed by the user, then saves only that field
                        // of this one channel instead of the whole list.
                        b.SetUserChangedFlag(EUserChangedFlags.Changed3DFormat, true);

                        ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).TrySaveSingleChannelFromBase(b, ChList.Storage.ChannelsStorage.EQickSaveFields.Changed3DFormat, true);
                    }
                }
            }
        }

        //----------------------------------------
        internal class CSubtitleOnOffAction : UIC.Actions.BaseAction
        {
            public CSubtitleOnOffAction() : base()
            {
                this._RcKey = "Subtitles";
                this._BindKey_User = MyKeycode.N;
            }

            //--------------------------------------------
            public override UIC.Actions.EAction GetID()
            {
                return UIC.Actions.EAction.ACTION_CUSTOM_SUBTITLEONOFF;
            }
            //--------------------------------------------
            public override EActionType GetActionType()
            {
                return EActionType.ACTION_TYPE_SUBTITLE;
            }
            //----------------------------
            public override string GetECommandString()
            {
                return "SubtitleOnOff";
            }
            //----------------------------
            public override string GetCaption()
            {
                return PLoc.P.GetString("ActionSubtitleOnOff");
            }

            //---------------
            public override void Execute(ExecuteParam prm)
            {
                // The flag is global, not per channel, so toggling it affects every channel.
                CPC.Engines.Settings.EnginesSettings.bEnableSubtitles = !CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
                string info = CPC.Loc.g.GetString("Subtitles") + ": " + (CPC.Engines.Settings.EnginesSettings.bEnableSubtitles ? CPC.Loc.g.GetString("Enabled") : CPC.Loc.g.GetString("Disabled"));
                // The OSD window may be absent. In that case the status text is skipped, but the
                // setting change and the UI notification still happen.
                var w = ActionsWindow.OSD;
                if (w != null)
                    w.ShowMsgInfoTextIfPossible(info, OSDManager.ETextInfoType.Subtitle, false, true);

                // Runs after the flag is flipped, so the UI can read the new state.
                UIApi._m.ActionList_OnSubtitleChangeStatus();
            }
        }

        //----------------------------------------
        internal class CChangeAudioStreamAction : UIC.Actions.BaseAction
        {
            public CChangeAudioStreamAction() : base()
            {
                this._RcKey = "ChangeAudio";
                this._BindKey_User = MyKeycode.E;
            }

            //--------------------------------------------
            public override UIC.Actions.EAction GetID()
            {
                return UIC.Actions.EAction.ACTION_CUSTOM_CHANGE_AUDIO_STREAM;
            }
            //--------------------------------------------
            public override EActionType GetActionType()
            {
                return EActionType.ACTION_TYPE_AUDIO;
            }
            //----------------------------
            public override string GetECommandString()
            {
                return "ChangeAudio";
            }
            //----------------------------
            public override string GetCaption()
            {
                return PLoc.P.GetString("ActionChangeAudio");
            }

            //---------------
            public override void Execute(ExecuteParam prm)
            {
                var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

                int curAudioIdx;
                // curAudioIdx receives the position of the active stream within the returned list,
                // which the step below uses to pick the next one.
                var all1 = Tools.AudioTypes.GetAllAudioStreamsOfChannel(ch, null, out curAudioIdx, false, false);

                // With zero or one stream there is nothing to switch to, so failure is reported
                // and the current stream is left alone.
                if (all1.Count < 2)
                {
                    prm.BoolResult = false;
                }
                else
                {
                    // The index wraps around, so the last stream is followed by the first. For
                    // example, with 3 streams and curAudioIdx 2, (2 + 1) % 3 = 0.
                    var next = all1[(curAudioIdx + 1) % all1.Count];
                    SetCurrentStream(next);

                    var w = ActionsWindow.OSD;
                    if (w != null)
                    {
                        // The OSD shows the localized audio label followed by the chosen stream's
                        // Text. Nothing is shown when no OSD window exists.
                        string info = CPC.Loc.g.GetString("Options_Audio") + ": " + next.Text;
                        w.ShowMsgInfoText(info, OSDManager.ETextInfoType.Audio, false);
                    }
                }
            }

            public static void SetCurrentStream(StreamItem item)
            {
                // The selection is recorded first. The item's IsSubtitles flag then decides
                // whether the current graph gets it as a subtitle track or as an audio track.
                Tools.AudioTypes.SetCurrentStream(item);

                //update graph
                if(item.IsSubtitles)
                {
                    CPC.Engines.Main.GetGraph(GraphID.Current()).Graph_SetSubtitlesTrack(item);
                }else
                {
                    CPC.Engines.Main.GetGraph(GraphID.Current()).Graph_SetAudioTrack(item);
                }
            }
        }
    }
}
