using System;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    /// <summary>
    /// What Main.SetCurrentChannel is asked to do: play a channel, list node or url, or stop.
    /// </summary>
    public class SetChannelParams
    {
        public enum EOperation { Play, StopCurrent, StopAll, FileSpeedTest }
        /// <summary> the same values, under the name older callers use </summary>
        public enum EOpeation { Play, StopCurrent, StopAll, FileSpeedTest }
        public enum ECondition { None, AlwaysRunningTryAgain }

        /// <summary>
        /// Where in the channel list the channel was chosen.
        /// </summary>
        public class ChListPos
        {
            public ChList.Node Node;
            public bool bAllChannels;

            public ChList.Node GetNode(out bool allChannels)
            {
                allChannels = bAllChannels;
                return Node;
            }
        }

        public EOperation Operation = EOperation.Play;
        public ECondition Condition;
        public Channel Channel;
        public ChList.Node Node;
        public ChListPos ChListPosition;
        public VOD.VodNode VodNode;
        public bool bForceVodMode;
        public bool bAutorun;
        /// <summary> start time for archive playback; MinValue = live </summary>
        public DateTime utcTime = DateTime.MinValue;
        public EPlayerWay ForcePlaybackWay;
        public ESetChildChannelMode SetChildChannelMode = ESetChildChannelMode.Normal;
        public bool bForceShowChannelInfo;
        public TimeSpan RecordClipDuration;
        /// <summary> url or file name when no channel object is given </summary>
        public string Url;

        public EOpeation Opeation { get { return (EOpeation)Operation; } }

        public bool IsPlayback
        {
            get { return Operation == EOperation.Play && (Channel != null || !string.IsNullOrEmpty(Url)); }
        }

        public SetChannelParams(Channel ch, bool fAutorun)
        {
            Channel = ch;
            bAutorun = fAutorun;
        }

        public SetChannelParams(ChList.Node node, bool fAutorun)
            : this(node == null ? null : node.Channel, fAutorun)
        {
            Node = node;
            // a playlist entry (file or link) plays by its url
            Url = node == null ? null : node.Url;
            ChListPosition = new ChListPos { Node = node };
        }

        SetChannelParams(EOperation op)
        {
            Operation = op;
        }

        public static SetChannelParams ParamsForStopAll()
        {
            return new SetChannelParams(EOperation.StopAll);
        }

        public static SetChannelParams ParamsForStopCurrent()
        {
            return new SetChannelParams(EOperation.StopCurrent);
        }

        /// <summary>
        /// Plays the channel with this id from the channel list; everyTuner lets another
        /// source of the same channel be used.
        /// </summary>
        public static SetChannelParams ParamsForChannelID(ChannelID id, bool everyTuner)
        {
            Channel ch = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).FindChannel(id);
            return new SetChannelParams(ch, false) { bAutorun = everyTuner };
        }

        public static SetChannelParams PlaybackAnyUrl(string url, bool fAutorun = false)
        {
            return new SetChannelParams((Channel)null, fAutorun) { Url = url };
        }

        public static SetChannelParams ForSpeedPlayback(string fname)
        {
            return new SetChannelParams(EOperation.FileSpeedTest) { Url = fname };
        }
    }
}
