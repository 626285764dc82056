/*
 * Builds readable text that describes a channel's video and audio format at three levels of
 * detail. When MediaProperties are available, the video and audio builders append their parts to a
 * shared StringBuilder. Parameters are separated by "/" and bitrates are set off by " - ". Without
 * MediaProperties, the text comes from the channel's format pack string, read value by value with
 * single-letter keys through Tools.MediaInfoString.GetValue. For a channel with an active
 * sub-stream, the format pack of the matching additional link is used instead of the channel's
 * own.
 */
using System;
using System.Linq;
using System.Text;
using BaseTypes;
using BaseEngine;
using CPC;
using Tools;
using CPC.Customization;

namespace CPC.Helpers
{
    public class GetChannelDescription
    {
        /// <summary>
        /// Declaration order is relied on by the &gt;= comparisons, so Short &lt; Long &lt;
        /// Detailed, and each level includes what the lower ones show.
        /// </summary>
        public enum EAmountOrInformation { Short, Long, Detailed }

        private const string PARAMS_DIV = "/";

        /// <summary>
        /// One and two channels get localized names, three to eight get fixed layout labels, and
        /// any other count, including 0 or a negative one, is returned as its plain number.
        /// </summary>
        public static string GetAudioTypeByChannels(int nch)
        {
            switch (nch)
            {
                case 1: return Loc.g.GetString("Mono");
                case 2: return Loc.g.GetString("Stereo");
                case 3: return "3Ch";
                case 4: return "4Ch";
                case 5: return "5.0Ch";
                case 6: return "5.1Ch";
                case 7: return "6.1Ch";
                case 8: return "7.1Ch";
            }
            return nch.ToString();
        }

        /// <summary>
        /// Appends to the caller's builder without clearing it. Detailed adds the PID prefix, the
        /// aspect ratio, the profile and the bitrate. Long and up add the frame rate and the
        /// format.
        /// </summary>
        public static void MakeVideoDescription(System.Text.StringBuilder sb, MediaProperties emi, EAmountOrInformation aoi)
        {
            if (emi == null)
                return;

            if(emi.m_bTSModeTransport && emi.m_VideoPid > 0 && aoi >= EAmountOrInformation.Detailed)
                sb.AppendFormat("#{0} - ", emi.m_VideoPid);


            // Becomes true once any video parameter has been appended, so each later parameter is
            // preceded by PARAMS_DIV.
            bool first = false;
            if (emi.m_Width > 0)
            {
                // Long writes the size. Detailed also writes the cropped size when either cropped
                // side is non-zero and differs, for example 1920x1088(1920x1080). Short writes
                // only a quality label.
                switch (aoi)
                {
                    case EAmountOrInformation.Long:
                        sb.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);
                        break;
                       
                    case EAmountOrInformation.Detailed:
                        sb.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);
                        if (aoi == EAmountOrInformation.Detailed)
                        {
                            if ((
                                (emi.m_WidthAfterCut != emi.m_Width && emi.m_WidthAfterCut != 0)
                                ||
                                (emi.m_HeightAfterCut != emi.m_Height && emi.m_HeightAfterCut != 0)
                                ))
                            {
                                sb.AppendFormat("({0}x{1})", emi.m_WidthAfterCut, emi.m_HeightAfterCut);
                            }
                        }
                        break;

                    case EAmountOrInformation.Short:
                        // Height up to 400 is LQ and up to 900 is SD. Height 1080 to 1088 with
                        // width 1440 to 2560 is HD. Sizes outside these ranges, such as a height
                        // of 1000, add no label.
                        if (emi.m_Height <= 900)
                        {
                            sb.Append(emi.m_Height <= 400 ? "LQ" : "SD");
                        }
                        else if (emi.m_Height >= 1080 && emi.m_Height <= 1088)
                        {
                            if (emi.m_Width >= 1440 && emi.m_Width <= 2560)
                            {
                                sb.Append("HD");
                            }
                        }
                        else if (emi.m_Width >= 3656 && emi.m_Width <= 4096 && emi.m_Height >= 1716 && emi.m_Height <= 3072)
                        {
                            sb.Append("4K");
                        }
                        break;
                }
                first = true;
            }

            if (aoi >= EAmountOrInformation.Detailed && emi.m_AspectRatio.Value > 0)
            {
                if (first)
                {
                    sb.Append(PARAMS_DIV);
                }
                first = true;
                sb.Append(emi.m_AspectRatio.ToLocSting());
            }
            if(aoi >= EAmountOrInformation.Long)
            {
                if (!String.IsNullOrEmpty(emi.m_FrameRate))
                {
                    if (first)
                    {
                        sb.Append(PARAMS_DIV);
                    }
                    first = true;
                    sb.Append(emi.m_FrameRate);
                }
                if (!String.IsNullOrEmpty(emi.m_VideoFormat))
                {
                    // This rewrites the format name on the passed MediaProperties itself, so the
                    // shortened name stays on that object after the call.
                    emi.m_VideoFormat = emi.m_VideoFormat.Replace("H.264/AVC", "H.264");
                    if (first)
                    {
                        sb.Append(PARAMS_DIV);
                    }
                    first = true;
                    sb.Append(emi.m_VideoFormat);
                }
                if (aoi >= EAmountOrInformation.Detailed && emi.m_VideoProfile != 0)
                {
                    if (first)
                    {
                        sb.Append(PARAMS_DIV);
                    }
                    first = true;
                    // The profile and level are joined by a dot, for example profile 100 with
                    // level 41 gives "100.41", followed by the pixel format in parentheses when
                    // one is known.
                    sb.AppendFormat("{0}.{1}", emi.m_VideoProfile, emi.m_VideoLevel);
                    if (!String.IsNullOrEmpty(emi.m_VideoPixelFormat))
                    {
                        sb.AppendFormat("({0})", emi.m_VideoPixelFormat);
                    }
                }
            }

            if (aoi >= EAmountOrInformation.Detailed && emi.m_VideoBitrate > 0)
            {
                // The separator check uses the builder's whole length, so text appended by the
                // caller, such as "V: ", also causes " - " to be added.
                if (sb.Length > 0)
                    sb.Append(" - ");
                // The bitrate is divided by 1000 with integer division, so 3,500,999 is shown as
                // 3500 followed by the localized Kbit word.
                sb.Append((emi.m_VideoBitrate / 1000).ToString() + " " + KbitString);
            }
        }

        private static string g_KbitString;
        /// <summary>
        /// The localized Kbit word is fetched on first use and reused afterwards.
        /// </summary>
        private static string KbitString
        {
            get
            {
                if (g_KbitString == null)
                {
                    g_KbitString = Loc.g.GetString("Kbit");
                }
                return g_KbitString;
            }
        }


        /// <summary>
        /// Here the flag is true until the first parameter is written, which is the reverse of the
        /// video builder's flag. Every parameter after the first is preceded by PARAMS_DIV.
        /// </summary>
        private static void AddParam(StringBuilder sb, string param, ref bool firstAudioParam)
        {
            if (!firstAudioParam)
            {
                sb.Append(PARAMS_DIV);
            }
            sb.Append(param);
            firstAudioParam = false;
        }

        public static void MakeAudioDescription(System.Text.StringBuilder sb, MediaProperties emi, bool isRadio, EAmountOrInformation aoi)
        {
            if (emi == null)
                return;

            bool firstAudioParam = true;
            // Radio and Detailed show the PID, channel layout, sample rate and bit depth. Other TV
            // descriptions show only the channel layout.
            if (isRadio || aoi >= EAmountOrInformation.Detailed)
            {
                // The PID prefix leaves firstAudioParam unchanged, so the first parameter after it
                // gets no "/".
                if (emi.m_bTSModeTransport)
                    sb.AppendFormat("#{0} - ", emi.m_AudioPid);
                if (emi.m_AudioChannels > 0)
                {
                    AddParam(sb, GetAudioTypeByChannels(emi.m_AudioChannels), ref firstAudioParam);
                }
                if (emi.m_AudioSampleRate > 0)
                {
                    if (aoi >= EAmountOrInformation.Detailed)
                    {
                        AddParam(sb, emi.m_AudioSampleRate.ToString(), ref firstAudioParam);
                    }
                    else
                    {
                        // Below Detailed, the rate is shown in kHz with at most one decimal: 48000
                        // gives "48", 44100 gives "44.1" (44100/100 = 441, and 441 % 10 = 1), and
                        // 22050 gives "22.0".
                        if (emi.m_AudioSampleRate % 1000 == 0)
                            AddParam(sb, (emi.m_AudioSampleRate / 1000).ToString(), ref firstAudioParam);
                        else
                            AddParam(sb, (emi.m_AudioSampleRate / 1000) + "." + (emi.m_AudioSampleRate / 100 % 10), ref firstAudioParam);
                    }
                }
                if (emi.m_AudioBitsPerSample > 0)
                {
                    AddParam(sb, emi.m_AudioBitsPerSample.ToString(), ref firstAudioParam);
                }
            }
            else if (emi.m_AudioChannels > 0)
            {
                //только короткое описание, и ТВ
                AddParam(sb, GetAudioTypeByChannels(emi.m_AudioChannels), ref firstAudioParam);
            }
            if (!String.IsNullOrEmpty(emi.m_AudioFormat))
            {
                //для того чтобы не было AAC+ AAC - не пишем AAC
                if (aoi >= EAmountOrInformation.Long || isRadio || emi.m_AudioFormat != "AAC")
                    AddParam(sb, emi.m_AudioFormat, ref firstAudioParam);
            }
            if ((aoi >= EAmountOrInformation.Detailed || isRadio) && emi.m_AudioBitrate > 0)
            {
                // " - " is added only if AddParam has written something, because the PID prefix
                // alone does not count.
                if (!firstAudioParam)
                    sb.Append(" - ");
                sb.Append((emi.m_AudioBitrate / 1000).ToString());
                sb.Append(" ");
                sb.Append(KbitString);
            }
        }

        /// <summary>
        /// A stream counts as radio when it has no positive video PID and its audio channel count
        /// is not negative, so zero channels still count as radio. A null value gives false.
        /// </summary>
        private static bool IsRadio(MediaProperties emi)
        {
            if (emi == null)
                return false;
            return emi.m_VideoPid <= 0 && !(emi.m_AudioChannels < 0);
        }

        /// <summary>
        /// Both helpers build Detailed text in a new builder. For audio, IsRadio decides the radio
        /// flag.
        /// </summary>
        public static string GetAudioMaxFormatInfo(MediaProperties emi)
        {
            StringBuilder sb = new StringBuilder();
            MakeAudioDescription(sb, emi, IsRadio(emi), EAmountOrInformation.Detailed);
            return sb.ToString();
        }

        public static string GetVideoMaxFormatInfo(MediaProperties emi)
        {
            StringBuilder sb = new StringBuilder();
            MakeVideoDescription(sb, emi, EAmountOrInformation.Detailed);
            return sb.ToString();
        }

        private static string MakeChannelFormatDescription2(string MediaInfoString, string descr, MediaProperties emi, EAmountOrInformation aoi)
        {
            // An empty format string with a non-empty description returns the description alone,
            // and the MediaProperties are ignored even when present. A null format string does not
            // take this shortcut.
            if (MediaInfoString == "" && !String.IsNullOrEmpty(descr))
                return descr;

            StringBuilder sbRes = new StringBuilder();

            bool isRadio = IsRadio(emi);

            // At Detailed level the transport name goes on its own first line.
            if (aoi >= EAmountOrInformation.Detailed && emi != null && !String.IsNullOrEmpty(emi.m_Transport))
            {
                if (sbRes.Length > 0)
                    sbRes.AppendLine();
                sbRes.AppendLine(emi.m_Transport);
            }

            // When MediaProperties are present, the result is built from them alone, and neither
            // the format string nor descr is used.
            if (emi != null)
            {
                if (aoi >= EAmountOrInformation.Detailed)
                {
                    // Detailed puts the video and audio on separate lines labelled "V: " and "A:
                    // ".
                    sbRes.Append("V: ");
                    MakeVideoDescription(sbRes, emi, aoi);
                    sbRes.AppendLine();
                    sbRes.Append("A: ");
                    MakeAudioDescription(sbRes, emi, isRadio, aoi);
                    sbRes.AppendLine();
                }
                else
                {
                    MakeVideoDescription(sbRes, emi, aoi);

                    // Audio is built in its own builder so that ", " is inserted only when both
                    // the video part and the audio part have text.
                    StringBuilder sbResAudio = new StringBuilder();
                    MakeAudioDescription(sbResAudio, emi, isRadio, aoi);
                    if (sbRes.Length > 0 && sbResAudio.Length > 0)
                    {
                        sbRes.Append(", ");
                    }
                    sbRes.Append(sbResAudio);
                }
                return sbRes.ToString();
            }

            // From here on, the text comes from the format string: 'b' holds the bitrate, followed
            // by the localized Kbit word.
            string sValuet = Tools.MediaInfoString.GetValue('b', MediaInfoString);
            if (sValuet != null)
            {
                sbRes.Append(sValuet);
                sbRes.Append(" ");
                sbRes.Append(Loc.g.GetString("Kbit"));
            }
            if (isRadio)
            {
                sValuet = Tools.MediaInfoString.GetValue('c', MediaInfoString);

                if (sValuet != null)
                {
                    int nch = sValuet.SafeToInt();
                    if (nch == 1 || nch == 2)
                    {
                        if (sbRes.Length > 0)
                            sbRes.Append(", ");
                        sbRes.Append(GetAudioTypeByChannels(nch));
                    }
                }
            }
            else
            {
                if (emi != null && emi.m_Width > 0)
                {
                    if (sbRes.Length > 0)
                        sbRes.Append(", ");
                    sbRes.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);
                }
                else
                {
                    // 's' holds a ready-made size text that is appended as it is.
                    sValuet = Tools.MediaInfoString.GetValue('s', MediaInfoString);
                    if (sValuet != null)
                    {
                        if (sbRes.Length > 0)
                            sbRes.Append(", ");
                        sbRes.Append(sValuet);
                    }
                }
                sValuet = Tools.MediaInfoString.GetValue('r', MediaInfoString);
                if (sValuet != null)
                {
                    if (sbRes.Length > 0)
                        sbRes.Append(", ");
                    // Only the first character of the 'r' value is read, and it selects one of
                    // four aspect ratios. Any other character adds no ratio text.
                    switch (sValuet[0])
                    {
                        case '3':
                            sbRes.Append("4:3");
                            break;
                        case '9':
                            sbRes.Append("16:9");
                            break;
                        case '0':
                            sbRes.Append("16:10");
                            break;
                        case '5':
                            sbRes.Append("11:5");
                            break;
                    }
                }
            }



            // The 'a' and 'v' values are appended directly after "/a" and "/v", with no ", "
            // separator.
            sValuet = Tools.MediaInfoString.GetValue('a', MediaInfoString);
            if (sValuet != null)
            {
                sbRes.Append("/a");
                sbRes.Append(sValuet);
            }
            sValuet = Tools.MediaInfoString.GetValue('v', MediaInfoString);
            if (sValuet != null)
            {
                sbRes.Append("/v");
                sbRes.Append(sValuet);
            }

            // ". - " separates the built text from a non-empty description, for example "256 Kbit,
            // 720x576, 16:9. - News".
            if (sbRes.Length > 0 && descr != "")
                sbRes.Append(". - ");

            sbRes.Append(descr);

            return sbRes.ToString();
        }

        /// <summary>
        /// Starts from the channel's own format pack. When sub-streams are present with a non-zero
        /// sub-channel ID, the format pack of the matching additional link is used instead. A null
        /// channel gives "", which makes a non-empty descr the whole result.
        /// </summary>
        public static string MakeChannelFormatDescription(Channel ch, string descr, MediaProperties emi, EAmountOrInformation aoi)
        {
            string fp = "";
            if (ch != null)
            {
                fp = ch.m_FormatPack;
                if (ch.SubStreams != null && ch.SubStreams.m_SubChannelID != 0)
                    fp = GetCurrentFormatString2(ch);
            }
            return MakeChannelFormatDescription2(fp, descr, emi, aoi);
        }

        /// <summary>
        /// Searches the additional links in order for the first one whose ID equals the sub-channel
        /// ID. It falls back to the channel's own format pack when no link matches, and returns ""
        /// when there is no channel or no sub-streams.
        /// </summary>
        private static string GetCurrentFormatString2(Channel ch)
        {
            if (ch == null || ch.SubStreams == null)
                return "";
            if (ch.SubStreams.m_SubChannelID != 0)
            {
                if (ch.SubStreams != null && ch.SubStreams.m_SubChannelID != 0)
                    for (int i = 0; i < ch.SubStreams.m_AdditionLinks.Count; i++)
                    {
                        if (ch.SubStreams.m_AdditionLinks[i].m_ID == ch.SubStreams.m_SubChannelID)
                            return ch.SubStreams.m_AdditionLinks[i].m_FormatPack;
                    }
            }
            return ch.m_FormatPack;
        }
    }
}
