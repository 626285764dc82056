using UIC.Actions;
using BaseTypes;
using BaseEngine;
using CPC.Engines;
using CPC;
using ChList;
using ChList.Storage;
using ProvidersEngine;
using Providers.Devices;
using CPC.Customization;
using static CPC.PlatformDepended;
using Tools;

namespace UIC.Actions
{
  /// <summary>
  /// переключение каналов при ошибках
  /// </summary>
  class PlaybackErrorHandling
  {
    /// <summary>
    /// Subscribes to static events and never unsubscribes, so each instance is kept alive for the
    /// life of the process.
    /// </summary>
    public PlaybackErrorHandling()
    {
      Main.OnSetChannelOrFile += new Main.OnPlaybackHandler(Main_OnSetChannelOrFile);
      Main.OnAfterChannelOrFileChange += new Main.OnAfterChannelOrFileChangeHandler(Main_OnAfterChannelOrFileChange);
      GraphStatus.OnPlaybackStatusChanged += new GraphStatus.PlaybackStatusChangedHandler(GraphStatus_OnPlaybackStatusChanged);
    }
    /// <summary>
    /// The last channel started, the one before it, which counts as good, and the first channel
    /// that failed in the current run of skips.
    /// </summary>
    ChannelID LastChannelID;
    ChannelID LastGoodChannelID;
    ChannelID FirstErrorChannelID;

    void Main_OnSetChannelOrFile(Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
    {
      // A start that follows a good channel ends the previous failure run, so loop detection
      // begins again.
      if (!this.LastGoodChannelID.IsEmpty())
        this.FirstErrorChannelID = new ChannelID();
      this.LastGoodChannelID = this.LastChannelID;
      if (channel != null)
        this.LastChannelID = ((Channel0)channel).m_ID;
    }
    bool _bNotSupportedInProcess = false;
    void Main_OnAfterChannelOrFileChange(GraphID graph, Channel ch, string fname, bool is_file,
      bool isCurrentChannel, bool usedEngine)
    {
      // A finished channel change allows the error handler to skip once more.
      _bNotSupportedInProcess = false;
    }

    void GraphStatus_OnPlaybackStatusChanged(ENetworkConnectionStatus status)
    {
      // Only negative statuses count as errors, and a skip already in progress is not repeated.
      if (status >= 0 || _bNotSupportedInProcess) return;
      if (CPC.Engines.Main.EngineMode != EPlaybackEngineType.MeldaTraEngine) return;
      SetChannelParams parms = CurrentChannelStore.CurrentPlaybackChannelParams;
      Channel current = parms == null ? null :  parms.Channel;
      if (current == null) return;
      // Only file entries are skipped automatically; other tuner types stay on the failing
      // channel.
      if (((Channel0)current).m_TunerType == ETunerTypes.MPEG2)
      {
        _bNotSupportedInProcess = true;
        CPC.Engines.Log.WriteLine("Status: try next file. status " + status.ToString());
        DoNextChannelOrFile(current);
      }
    }

    /// <summary>
    /// Steps to the next channel after an error, counting the skip for providers that track skips,
    /// and stops once the run of errors comes back around to its first failed channel.
    /// </summary>
    void DoNextChannelOrFile(Channel ch)
    {
      // A following start then leaves the first error channel in place, so looping through failing
      // entries can be detected.
      this.LastGoodChannelID = new ChannelID(); // forget last good channel for select prev 
      if (this.FirstErrorChannelID.IsEmpty())
        this.FirstErrorChannelID = ((Channel0)ch).m_ID;
      else if (((Channel0)ch).m_ID.CompareIDes(this.FirstErrorChannelID) == 0)
      { //we can loop on some links with player options auto add VLC m3u
        CPC.Engines.Log.WriteLine("Skip DoNextChannelOrFile");
        return;
      }
      // The stored channel is looked up again so that the skip counter is raised and saved on the
      // list's own copy.
      ch = ChList.ChannelList._m.FindChannel(((Channel0)ch).m_ID);
      if (ch != null && NetProviders.IsNeedSkipCounter(((Channel0)ch).m_ID.m_DevID))
      {
        ch.m_SkipCounter++;
        ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch, ((Channel0)ch).m_ID, ChannelsStorage.EQickSaveFields.SkipCounter);
      }
      ActionsManager._m.Execute(EAction.ChannelPlus);  
    }

    /// <summary>
    /// test playing program with VLC engine. for Android
    /// </summary>
    /// <param name="prms"></param>
    void TryOpenSameChannelWithOtherEngine(SetChannelParams prms)
    {
      System.Threading.Tasks.Task.Run(()=> {
        // The one second wait comes before the retry, which is then run on the UI thread.
        System.Threading.Thread.Sleep(1000);
        Sync.UIRunAsync(() => {
          CPC.Engines.Settings.EnginesSettings.EEngine e = CPC.Engines.Settings.EnginesSettings.GetDefaultEngineIfMeldaTraEngineNotPossible();
          // Unknown means there is no other engine to use, so nothing is retried.
          if (e == CPC.Engines.Settings.EnginesSettings.EEngine.Unknown)
            return;
          prms.ForcePlaybackWay = CPC.Engines.PlaybackEnginesManager.EngineType2PlaybackType(e);
          CPC.Engines.Main.SetCurrentChannel(prms);
        });
      });
    }

  }
}
