/*
 * Caches the media properties of the current playback graph and republishes them through its own
 * MediaPropertiesChanged event. Engine-wide notifications are filtered to the current graph ID
 * under a lock supplied by the owner. OnTimer polls the graph while nothing is cached or the
 * cached audio channel count is zero, and GetMediaInfo fills the cache on demand. GetInfoText
 * turns a channel and its properties into the OSD format string, optionally followed by a
 * playback-mode caption. Dispose must be called to unhook the static engine event.
 */
using System;
using CPC.Helpers;
using CPC.Engines;
using CPC.Customization;
using RightSide = UIC.RightSide;

namespace UIC.OSD.ChannelInfo
{
  public class MediaPropertiesState : IDisposable
  {
    /// <summary>
    /// Supplied by the owner, which passes itself, so the engine handler and Reset serialise with
    /// code that locks the owner. OnTimer and GetMediaInfo do not take it.
    /// </summary>
    object _Lock;
    BaseEngine.MediaProperties _LastMediaType = null;
    public event MediaPropertiesChangedHandler MediaPropertiesChanged;

    public delegate void MediaPropertiesChangedHandler(BaseEngine.MediaProperties mp);

    public MediaPropertiesState(object lck)
    {
      _Lock = lck;
      StaticEngineEvents.MediaPropertiesChanged += OnMediaPropertiesChanged;

    }

    public void Dispose()
    {
      // Subscribers are dropped before the static handler is removed.
      MediaPropertiesChanged = null;
      StaticEngineEvents.MediaPropertiesChanged -= OnMediaPropertiesChanged;
    }

    void OnMediaPropertiesChanged(BaseEngine.GraphID graphID, BaseEngine.MediaProperties mp)
    {
      lock (_Lock)
      {
        // Notifications for graphs other than the current one are ignored.
        if (Main.IsCurrentGraphID(graphID))
        {
          _LastMediaType = mp;
          if (MediaPropertiesChanged != null) MediaPropertiesChanged(mp);
        }
      }
    }

    public void OnTimer()
    {
      // A zero audio channel count counts as incomplete, so polling continues until the graph
      // reports properties with audio channels.
      if (_LastMediaType == null || _LastMediaType.m_AudioChannels == 0)
      {
        BaseEngine.MediaProperties mpTmp2 = Main.CurrentGraph_GetMediaInfo();
        if (mpTmp2 != null)
        {
          _LastMediaType = mpTmp2;
          if (MediaPropertiesChanged != null) MediaPropertiesChanged(mpTmp2);
        }
      }
    }

    public BaseEngine.MediaProperties GetMediaInfo()
    {
      if (_LastMediaType == null)
      {
        _LastMediaType = Main.CurrentGraph_GetMediaInfo();
      }
      return _LastMediaType;
    }

    public void Reset()
    {
      lock (_Lock)
      {
        _LastMediaType = null;
      }
    }

    /// <summary>
    /// Returns "" when customization hides the channel format. A null emi falls back to the cache.
    /// </summary>
    public string GetInfoText(BaseTypes.Channel channel, BaseEngine.MediaProperties emi, bool isFile, 
      CPC.Helpers.GetChannelDescription.EAmountOrInformation aoi)
    {
      {
        string r = "";
        if (!Manager.Current.IsHide(BaseCustom.EHideFlags.ChannelFormatInOSDChannelInfo))
        {
          GraphStatus gs = GraphStatus.g_CurrentStatus;

          {
            if (emi == null) emi = GetMediaInfo();
            r = CPC.Helpers.GetChannelDescription.MakeChannelFormatDescription(
              channel,
              "",
              emi,
              aoi);
            // The playback-mode suffix is added at Long detail or above, or for any non-radio
            // channel.
            if (aoi >= CPC.Helpers.GetChannelDescription.EAmountOrInformation.Long ||
                channel != null && channel.ChannelType != BaseTypes.EChannelType.Radio)
            {
              BaseTypes.EPlayerWay pid3 = PlaybackEnginesManager.GetCurrentPlaybackMode();
              if (channel != null)
              {

                if (channel.ChannelType == BaseTypes.EChannelType.Tv)
                {
                  // For TV, the DLNA and MRL modes count as standard; for other channel types
                  // VideoForRadioMube does. A standard mode adds nothing. Example: format "R" and
                  // a non-standard caption "C" give "R, C", or "R, C*" when m_PlaybackTag is
                  // non-zero.
                  if (pid3 ==  BaseTypes.EPlayerWay.MediaDlna || pid3 ==  BaseTypes.EPlayerWay.MediaMrl) pid3 =  BaseTypes.EPlayerWay.Standart;
                }
                else
                {
                  if (pid3 ==  BaseTypes.EPlayerWay.VideoForRadioMube) pid3 =  BaseTypes.EPlayerWay.Standart;
                }
              }
              if (pid3 !=  BaseTypes.EPlayerWay.Standart)
              {
                string s2 = PlaybackModesConsts.GetPlaybackModeCaption(pid3, CPC.Engines.Settings.EChannelCodecClass.Default, false);
                if (!String.IsNullOrEmpty(s2))
                {
                  if (!String.IsNullOrEmpty(r)) r += ", ";
                  r += s2;
                  if (channel != null)
                  {
                    if (channel.m_PlaybackTag != 0)
                    {
                      r += "*";
                    }
                  }
                }
              }
            }
          }
        }
        return r;
      }
    }
  }
}
