/*
 * Builds a per-channel combo box of playback ways. The choices come from the static
 * CollectPossibleModesForChannel, which adds ChannelTagItem entries based on stream kind, device
 * type and platform flags. ChannelTagItem pairs a player way with the caption shown to the user.
 * The UI value is a caption, so GetValue, OnOK and the popup helper all map captions back to
 * items. OnOK writes the channel's playback tag and switches the channel through
 * PlaybackEnginesManager.
 */
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    class ChannelContextPlaybackWayCombobox : BaseModel
    {
        /// <summary>
        /// Caption and tooltip are supplied by the caller and returned unchanged by GetCaption and
        /// GetToolTip.
        /// </summary>
        string _Caption;
        string _ToolTip;
        List<ChannelTagItem> _Modes = new List<ChannelTagItem>();
        BaseTypes.Channel _Channel;

        public ChannelContextPlaybackWayCombobox(BaseDlgPanel context, BaseTypes.Channel channel, string caption, string tooltip = "") : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            _Channel = channel;

            // Any exception while collecting modes is swallowed. Items added before the failure
            // stay in the list, and the view is still created.
            try
            {
                // This call always passes isTS true and no codec class, so the per-codec
                // MediaCodecs entries are never produced for this combo box.
                CollectPossibleModesForChannel(_Modes, true, _Channel, CPC.Engines.Settings.EChannelCodecClass.None);
            }
            catch
            {
            }
            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        
        public static void CollectPossibleModesForChannel(List<ChannelTagItem> tagList, bool isTS, BaseTypes.Channel channel, CPC.Engines.Settings.EChannelCodecClass codecType)
        {
            // Default is always the first entry, whatever the other arguments are.
            tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.Default));

            if (isTS)
            {
                // MediaPlayer and Exoplayer are offered for transport streams only when there is
                // no channel or the channel's device is a network device.
                if(channel == null || channel.m_ID.m_DevID.IsNetDevice)
                {
                    if(CPC.Customization.GlobalCPC.IsMediaPlayerPossible)
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MediaPlayer));

                    if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.Exoplayer));
                }

                if (CPC.Customization.GlobalCPC.IsOpenMAXPossible)
                {
                    if (isTS)
                    {
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.OpenMax));
                    }
                }

                if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
                {
                    // On iOS platforms, the FFmpeg flag adds the VideoToolbox variant (when
                    // possible) and ProgDVB. On other platforms it adds plain FFmpeg and, when
                    // possible, the hardware variant.
                    if (CPC.Customization.GlobalCPC.IsAnyIOSPlatform ||  CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Apple_iOSiPad_arm64)
                    {
                        if (CPC.Customization.GlobalCPC.IsVideoToolboxPossible)
                        {
                            tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.FFMpeg_HW1));
                        }

                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.ProgDVB));
                    }
                    else
                    {
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.FFMpeg));

                        if (CPC.Customization.GlobalCPC.IsFFMpegHardwarePossible)
                        {
                            tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.FFMpegHardware));
                        }
                    }
                }

                if (isTS)
                {
                    if (CPC.Customization.GlobalCPC.IsMPPlusPossible)
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MPlusPlus));

                    if(CPC.Customization.GlobalCPC.IsMPPlusHLSPossible)
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MPlusPlusHLS));
                }

                if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
                {
                    // When a codec class is given, each decoder name the platform returns becomes
                    // its own MediaCodecs item, with the decoder name as caption. A null list adds
                    // nothing. With no codec class, a single generic MediaCodecs item is added.
                    if(codecType != CPC.Engines.Settings.EChannelCodecClass.None)
                    {
                        List<string> codeclist = CPC.PlatformDepended.PlatformDeviceInfo.GetCodecList(codecType);
                        if (codeclist != null)
                        {
                            foreach (var mediacodec in codeclist)
                            {
                                tagList.Add(new ChannelTagItem(codecType, mediacodec));
                            }
                        }
                    }
                    else
                    {
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MediaCodecs));
                    }
                }

                // A failure while querying the engine's codec capabilities only skips the H264
                // entry. It does not stop the later entries from being added.
                try
                {
                    if ((UIC.Helpers.ShortFunctions.GetEngineCodecsCaps() & CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpeg) == CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpeg)
                    {
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.H264));
                    }
                }
                catch
                {

                }
            }
            else
            {
                // For non-transport streams, MediaPlayer is always offered, while FFmpeg, the
                // hardware variant, MediaCodecs and Exoplayer each depend on their flags.
                if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
                    tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.FFMpeg));

                if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
                {
                    if (CPC.Customization.GlobalCPC.IsFFMpegPossible)
                        tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.FFMpegHardware));

                    tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MediaCodecs));
                }

                tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.MediaPlayer));

                if (CPC.Customization.GlobalCPC.IsExoplayerPossible)
                    tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.Exoplayer));
            }

            // External, ProgDVB (only on Win32 Windows platforms) and LibVLC are appended last,
            // whatever the stream kind.
            if(CPC.Customization.GlobalCPC.IsExternalPossible)
                tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.External));

            if(CPC.Customization.GlobalCPC.IsProgDVBEnginePossible && CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.ProgDVB));
            }

            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                tagList.Add(new ChannelTagItem(BaseTypes.EPlayerWay.LibVLC));
            }
        }

        /// <summary>
        /// One popup entry. For codec-specific entries, the caption is the decoder name, and the
        /// codec class is kept in _WayID.
        /// </summary>
        public class ChannelTagItem
        {
            internal BaseTypes.EPlayerWay Tag;
            internal string Caption;
            CPC.Engines.Settings.EChannelCodecClass _WayID = CPC.Engines.Settings.EChannelCodecClass.None;

            internal ChannelTagItem(BaseTypes.EPlayerWay tag)
            {
                Tag = tag;
                Caption = CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(tag);
            }

            internal ChannelTagItem(CPC.Engines.Settings.EChannelCodecClass wayID, string mediacodec)
            {
                Tag = BaseTypes.EPlayerWay.MediaCodecs;
                _WayID = wayID;
                Caption = mediacodec;
            }

            /// <summary>
            /// Both branches compare the entry's playback tag with the channel's stored tag. Every
            /// entry sharing a Tag therefore matches the same channel, and GetValue picks the first
            /// such entry.
            /// </summary>
            internal bool IsCurrent(BaseTypes.Channel ch)
            {
                if(Tag == BaseTypes.EPlayerWay.MediaCodecs)
                {
                   return CPC.Engines.PlaybackEnginesManager.PlayerWayToTag(Tag) == CPC.Engines.PlaybackEnginesManager.GetChannelPlaybackTag(ch);
                }
                else
                {
                    return CPC.Engines.PlaybackEnginesManager.PlayerWayToTag(Tag) == CPC.Engines.PlaybackEnginesManager.GetChannelPlaybackTag(ch);
                }
            }
        }

        public override EApplyDialogResult OnOK()
        {
            string cap = GetValueFromUI();
            foreach (var v in _Modes)
            {
                if (v.Caption == cap)
                {
                    // The channel is switched only when the selected way's tag differs from the
                    // channel's stored tag, cast to byte for the comparison. The first entry whose
                    // caption matches decides the result, and a caption with no match gives
                    // NoChanged.
                    if ((byte)CPC.Engines.PlaybackEnginesManager.PlayerWayToTag(v.Tag) != _Channel.m_PlaybackTag)
                    {
                        CPC.Engines.PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(new CPC.Engines.SetChannelParams(_Channel, false), v.Tag);
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                    break;
                }
            }

            return EApplyDialogResult.NoChanged;
        }

        protected override string GetValue()
        {
            foreach (var v in _Modes)
            {
                if (v.IsCurrent(_Channel))
                    return v.Caption;
            }
            // Returns an empty caption when no entry matches the channel's current tag.
            return "";
        }

        protected override string GetValueName()
        {
            return "Options_" + "Codecs";
        }

        protected override string GetCaption()
        {
            return _Caption;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // Marks the entry equal to the UI's current text, not the currentValue argument. With
            // duplicate captions, the last match wins.
            string cur = GetValueFromUI();
            foreach (var v in _Modes)
            {
                list.Add(v.Caption);
                if (cur == v.Caption)
                    current = list.Count - 1;
            }
        }
    }
}
