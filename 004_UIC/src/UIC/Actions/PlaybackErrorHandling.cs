/*
 * When a URL HTTP RTV channel reports a playback error under the ProgDVB engine, playback moves on
 * to the next channel. The failed channel's skip counter is raised when its provider needs that.
 * Channel-switch events track the last, last-good and first-failing channel IDs. The first-failing
 * ID stops the skipping once the cycle returns to the channel that failed first.
 * _bNotSupportedInProcess blocks further reactions until the next channel change has finished.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using ChList.Storage;
using CPC.Engines;
using CPC.PlatformDepended;
using Providers.Devices;
using System.Threading.Tasks;

namespace UIC.Actions
{
    class PlaybackErrorHandling
    {
        public PlaybackErrorHandling()
        {
            Main.OnSetChannelOrFile += Main_OnSetChannelOrFile;
            Main.OnAfterChannelOrFileChange += Main_OnAfterChannelOrFileChange;
            GraphStatus.OnPlaybackStatusChanged += GraphStatus_OnPlaybackStatusChanged;
        }

        ChannelID LastChannelID, LastGoodChannelID, FirstErrorChannelID;

        /// <summary>
        /// Runs before each switch. DoNextChannelOrFile clears LastGoodChannelID just before it
        /// switches, so only a switch made some other way resets FirstErrorChannelID and ends the
        /// error chain.
        /// </summary>
        private void Main_OnSetChannelOrFile(BaseTypes.Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
        {
            if (LastGoodChannelID.IsEmpty() == false)
                FirstErrorChannelID = new ChannelID();

            LastGoodChannelID = LastChannelID;
            if (channel != null)
                LastChannelID = channel.m_ID;
        }

        private void Main_OnAfterChannelOrFileChange(GraphID graph, Channel ch, string fname, bool is_file, bool isCurrentChannel, bool usedEngine)
        {
            _bNotSupportedInProcess = false;
        }

        private void GraphStatus_OnPlaybackStatusChanged(ENetworkConnectionStatus status)
        {
            // Status values ordered at or above NoError are not errors. One skip is handled at a
            // time.
            if (status >= ENetworkConnectionStatus.NoError || _bNotSupportedInProcess == true)
                return;
            if (Main.EngineMode != EPlaybackEngineType.ProgDVB_Engine)
                return;

            var prms = CurrentChannelStore.CurrentPlaybackChannelParams;
            var ch = prms?.Channel;
            if (ch == null)
                return;
            if (ch.m_TunerType == ETunerType.UrlHttpRTV)
            {
                _bNotSupportedInProcess = true;
                Log.WriteLine("Status: try next file. status " + status.ToString());
                DoNextChannelOrFile(ch);
            }
        }

        bool _bNotSupportedInProcess;

        /// <summary>
        /// Example: A fails, so FirstErrorChannelID becomes A and playback goes to B; B fails and
        /// goes to C. When the cycle reaches A again and A fails, the skipping stops here instead
        /// of looping.
        /// </summary>
        private void DoNextChannelOrFile(Channel ch)
        {
            LastGoodChannelID = new BaseTypes.ChannelID();

            if (FirstErrorChannelID.IsEmpty() == true)
                FirstErrorChannelID = ch.m_ID;
            else
            if (ch.m_ID.CompareIDes(FirstErrorChannelID) == 0)
            {
                Log.WriteLine("Skip DoNextChannelOrFile");
                return;
            }

            // Looks up the list's own channel object, so the incremented counter is the one that
            // gets saved.
            ch = ChannelList._m.FindChannel(ch.m_ID);   // skip counter должен фиксироваться от исходного канала
            if (ch != null && NetProviders.IsNeedSkipCounter(ch.m_ID.m_DevID))
            {
                ch.m_SkipCounter++;
                ChannelList._m.TrySaveSingleChannelFromBase(ch, ch.m_ID, ChannelsStorage.EQickSaveFields.SkipCounter); 
            }
            ActionsManager._m.Execute(EAction.ChannelPlus);
        }

        void TryOpenSameChannelWithOtherEngine(SetChannelParams prms)
        {
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(1000);
                Sync.UIRunAsync(() =>
                {
                    var nd_engine = CPC.Engines.Settings.EnginesSettings.GetDefaultEngineIfProgDVBEngineNotPossible();
                    if (nd_engine != CPC.Engines.Settings.EnginesSettings.EEngine.eNotSet)
                    {
                        prms.ForcePlaybackWay = PlaybackEnginesManager.EngineType2PlaybackType(nd_engine);
                        Main.SetCurrentChannel(prms);
                    }
                });
            });
        }

    }
}
