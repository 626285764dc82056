/*
 * Maps between teletext code pages and the languages of a channel's streams. GetCodePageByChannel
 * reads a channel's stream list and turns language names into a code page through
 * TryGetCodePageByLng. It tries teletext streams first, then teletext-type subtitles, then any
 * audio or subtitle stream. SetCodePageByChannel goes the other way: it turns a code page into a
 * three-letter code with TryGetLngByCodePage, writes it into each teletext stream and asks the
 * channel list to save the channel.
 */
using BaseEngine;
using ChList;
using ChList.Storage;
using BaseTypes;

namespace UIC.Teletext
{
	public class TeletextFunctions
	{
        /// <summary>
        /// Returns false only when the channel, its MPEG block or its stream list is null.
        /// Otherwise it saves the channel and returns true, even when no stream is of teletext type
        /// and nothing was changed.
        /// </summary>
        public static bool SetCodePageByChannel(Channel channel, TeletextApi.ECodePage cp)
        {
            if (channel == null || channel.Mpeg == null || channel.Mpeg.m_LngStreams == null)
                return false;
            for (int i = 0; i < channel.Mpeg.m_LngStreams.Length; i++)
            {
                if (channel.Mpeg.m_LngStreams[i].m_StreamType == EStreamTypes.Teletext)
                {
                    // Every teletext stream gets the same code, so a channel with two teletext
                    // streams ends with both set to "ger" when the code page is German.
                    string lng = TryGetLngByCodePage(cp);
                    channel.Mpeg.m_LngStreams[i].m_LanguageID.SetLanguageID3(lng);
                }
            }

            // Saves once, after the loop, whether or not any stream was changed.
            ChList.ChannelList._m.TrySaveSingleChannelFromBase(channel, ChannelsStorage.EQickSaveFields.None, true);
            return true;
        }

        /// <summary>
        /// Returns Unknow when the channel, its MPEG block or its stream list is null, or when no
        /// candidate stream's language maps to a code page.
        /// </summary>
        public static TeletextApi.ECodePage GetCodePageByChannel(Channel channel)
        {
            TeletextApi.ECodePage res = TeletextApi.ECodePage.Unknow;
            if (channel == null || channel.Mpeg == null)
                return res;

            Channel0.MpegBlock mpeg = channel.Mpeg;

            if (mpeg.m_LngStreams == null)
                return res;

            // First pass: teletext streams only, and the first one whose language maps wins. If
            // the teletext language is unmapped and the audio is German, this pass and the next
            // find nothing, and the third pass returns German.
            foreach (ChannelLngStream l in mpeg.m_LngStreams)
            {
                if (l.m_StreamType == EStreamTypes.Teletext)
                {
                    res = TryGetCodePageByLng(l.m_LanguageID);
                    if (res != TeletextApi.ECodePage.Unknow) return res;
                }
            }

            //from subtitles
            foreach (ChannelLngStream l in mpeg.m_LngStreams)
            {
                if (l.m_StreamType == EStreamTypes.Subtitle && l.m_SubType == (int)ESubtitleSubTypes.Teletext)
                {
                    res = TryGetCodePageByLng(l.m_LanguageID);
                    if (res != TeletextApi.ECodePage.Unknow) return res;
                }
            }

            //from audio/subtitles
            foreach (ChannelLngStream l in mpeg.m_LngStreams)
            {
                // Last resort: any audio or subtitle stream, in list order.
                if (l.m_StreamType == EStreamTypes.Audio || l.m_StreamType == EStreamTypes.Subtitle)
                {
                    res = TryGetCodePageByLng(l.m_LanguageID);
                    if (res != TeletextApi.ECodePage.Unknow) return res;
                }
            }

            return res;
        }

        /// <summary>
        /// Matches on the first name the language ID reports. A C# string switch is exact and
        /// case-sensitive, so any name outside this list gives Unknow.
        /// </summary>
        public static TeletextApi.ECodePage TryGetCodePageByLng(LanguageID lngID)
        {
            switch(lngID.GetName(0))
            {
                case "French": return TeletextApi.ECodePage.French;
                case "Czech": return TeletextApi.ECodePage.Czech;
                // Languages that share a character set share a code page: Norwegian maps to Danish
                // and Finnish to Swedish. Going back through TryGetLngByCodePage therefore gives
                // "dan" for a Norwegian stream.
                case "Norwegian": case "Danish": return TeletextApi.ECodePage.Danish;
                case "Estonian": return TeletextApi.ECodePage.Estonian;
                case "German": return TeletextApi.ECodePage.German;
                case "Italian": return TeletextApi.ECodePage.Italian;
                case "Lithuanian": return TeletextApi.ECodePage.Lithuanian;
                case "Polish": return TeletextApi.ECodePage.Polish;
                case "Portuguese": return TeletextApi.ECodePage.Portuguese;
                case "Russian": return TeletextApi.ECodePage.Russian;
                case "Romanian": return TeletextApi.ECodePage.Romaian;
                case "Finnish": case "Swedish": return TeletextApi.ECodePage.Swedish;
                case "Turkish": return TeletextApi.ECodePage.Turkish;
                case "Arabic": return TeletextApi.ECodePage.Arabic;
                case "Slovak": return TeletextApi.ECodePage.Slovak;
                default: return TeletextApi.ECodePage.Unknow;
            }
        }

        /// <summary>
        /// Inverse of TryGetCodePageByLng, giving three-letter ISO 639-2 codes for SetLanguageID3.
        /// Each shared page comes back only as its named language, Danish as "dan" and Swedish as
        /// "swe".
        /// </summary>
        public static string TryGetLngByCodePage(TeletextApi.ECodePage cp)
        {
            switch (cp)
            {
                case TeletextApi.ECodePage.French: return "fra";
                case TeletextApi.ECodePage.Czech: return "ces";
                case TeletextApi.ECodePage.Danish: return "dan";
                case TeletextApi.ECodePage.Estonian: return "est";
                case TeletextApi.ECodePage.German: return "ger";
                case TeletextApi.ECodePage.Italian: return "ita";
                case TeletextApi.ECodePage.Lithuanian: return "lit";
                case TeletextApi.ECodePage.Polish: return "pol";
                case TeletextApi.ECodePage.Portuguese: return "por";
                case TeletextApi.ECodePage.Russian: return "rus";
                case TeletextApi.ECodePage.Romaian: return "rum";
                case TeletextApi.ECodePage.Swedish: return "swe";
                case TeletextApi.ECodePage.Turkish: return "tur";
                case TeletextApi.ECodePage.Arabic: return "ara";
                case TeletextApi.ECodePage.Slovak: return "slo";
                default: return "";
            }
        }
    }
}
