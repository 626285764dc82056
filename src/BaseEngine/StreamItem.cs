/*
 * Describes one selectable audio or subtitle stream of a channel, backed either by a language
 * stream or by an extra URL. The index-based constructor builds a synthetic language stream whose
 * PID is 100 plus the index, and IndexFromPid reverses this. For example, index 2 gives PID 102,
 * and IndexFromPid then returns 2.
 */
using BaseTypes;

namespace BaseEngine
{
    public class StreamItem
    {
        public string Text;
        public bool IsSubtitles;
        public Channel Channel;
        public ChannelLngStream LngStream;
        public AdditionStreamUrl Url;

        public int IndexFromPid
        {
            get
            {
                return LngStream.m_Pid - 100;
            }
        }


        public StreamItem(Channel ch, string text, ChannelLngStream lngstream)
        {
            Channel = ch;
            Text = text;
            LngStream = lngstream;
            // Only the Subtitle stream type marks the item as subtitles; every other type counts
            // as audio.
            IsSubtitles = lngstream.m_StreamType == EStreamTypes.Subtitle;
        }

        public StreamItem(Channel ch, string text, AdditionStreamUrl url)
        {
            Channel = ch;
            Text = text;
            Url = url;
            IsSubtitles = false;
        }

        public StreamItem(Channel ch, string text, int index, bool isSubtitles)
        {
            Channel = ch;
            Text = text;
            Url = null;
            IsSubtitles = isSubtitles;
            LngStream = new ChannelLngStream();
            LngStream.m_Pid = (ushort)(100 + index);
            LngStream.m_StreamType = isSubtitles ? EStreamTypes.Subtitle : EStreamTypes.Audio;
        }
    }


}
