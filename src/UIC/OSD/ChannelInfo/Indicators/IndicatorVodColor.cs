/*
 * Channel-info status and action indicators for record, favorites, dislike, adult, crypted and DVB
 * EPG. Record, favorites and dislike act on click; adult, crypted and DVB EPG only show state.
 * Favorites and dislike cache in _LastValue the state last used to pick the image, and during the
 * visibility check they redraw the button when the channel's state differs. Crypted and DVB EPG
 * subscribe to static events in their constructors, remove the handlers in OnDestroy, and queue
 * redraws through Sync.UIRunAsync.
 */
using System;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Storage;
using CPC.PlatformDepended;
using Providers.Devices;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.RightSide.UicVOD;
using VOD;

namespace UIC.OSD.ChannelInfo.Indicators {
  internal class IndicatorStartStopRecord : IndicatorBase
  {
    public IndicatorStartStopRecord(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_record";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Options_Record");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Visible unless Record.IsPossibleRecord answers No for the current graph. p.RP is passed by
      // ref, so the call can write into it.
      return Record.IsPossibleRecord(BaseEngine.GraphID.Current(), ref p.RP) != Record.EIsPossibleRecord.No;
    }

    public override void OnClick()
    {
      if (!IsVisible2)
        return;
      ActionsManager._m.Execute(EAction.SwitchRecord);
    }
  }



  internal class IndicatorFavorites : IndicatorBase
  {
    /// <summary>
    /// Favorite state last used to choose the image; IsItRequiredToShow compares it with the
    /// channel's flag.
    /// </summary>
    private bool _LastValue;
    public IndicatorFavorites(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      Channel ch1 = CurrentChannelStore.UI_GetCurrent_Channel();
      // For a VOD device, the state comes from the VOD favorites list. For other channels, any
      // nonzero Favorites value counts as favorite.
      if (ch1 != null && NetProviders.IsVodDeviceID(ch1.m_ID.m_DevID))
      {  //fix bug-vod: when selecting ch1-fav->ch2-not fav ->ch1-fav->ch2-must be in fav.list
        _LastValue = IsVodFavorites();
      }else
        _LastValue = ch1 != null && ch1.Favorites != 0;
      if ( !_LastValue )
        return "list_favorite_disabled";
      return "list_favorite";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("ChannelListCaption_Favorites");
    }

    private bool IsVodFavorites()
    {
      // Returns false at the first missing link: playback params, VOD node, VOD manager, processor
      // or favorites list.
      SetChannelParams scp = CurrentChannelStore.GetLastNotStopedPlaybackParams();
      if ( scp == null )
        return false;
      VodNode n = scp.VodNode;
      if ( n == null )
        return false;

      if (UicVodManager._m == null  ||   UicVodManager._m.VodProcessor == null)
        return false;
      IVodFavorites lst = UicVodManager._m.VodProcessor.GetVodFavoritesList();
      if ( lst == null )
        return false;

      return lst.Contains(n);
    }


    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      if (p.Channel == null)
        return false;
      // Channels from a VOD device hide this button.
      if ( NetProviders.IsVodDeviceID ( p.Channel.m_ID.m_DevID ))
        return false;
      // A mismatch between the cached image state and the channel's flag triggers a redraw, so a
      // change made elsewhere shows on the next visibility pass; the button still reports visible.
      if (_LastValue  !=  ( p.Channel.Favorites != 0)  &&  _Button != null)
        _Button.UpdateLogoImageAndVisible();      //ВНЕШНЕЕ ИЗМЕНЕНИЕ!
      return true;
    }

    public override void OnClick()
    {
      if (!IsVisible2)
        return;
      // Toggles the favorite bit at m_CurrentFavoriteBitIndex, then redraws so that GetResourceID
      // reads the new state.
      FavoriteStateSwitch.SwitchFavoriteStateAndSave(null, ChList.ChListOptions._m.m_CurrentFavoriteBitIndex);
      if (_Button != null)
        _Button.UpdateLogoImageAndVisible();
    }
  }



  internal class IndicatorDislike : IndicatorBase
  {
    private bool _LastValue;
    public IndicatorDislike(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) {}

    public override string GetResourceID()
    {
      Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
      // The dislike state is recomputed and cached on every image request.
      _LastValue = ( ch != null && ChannelsCountersManager.IsDislikeChannel(ch));
      if ( !_LastValue )
        return UIImages.list_dislike_disabled;
      return "list_dislike";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Dislike");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      if (p.Channel == null)
        return false;
      // Dislike is only for MeldaTra channels whose device allows skip counters.
      if (p.Channel.m_TunerType != BaseTypes.ETunerType.MeldaTra)
        return false;
      if ( !NetProviders.IsNeedSkipCounter ( p.Channel.m_ID.m_DevID ))
        return false;

      // Same redraw-on-mismatch check as the favorites indicator, using the dislike state.
      if (_LastValue != ChannelsCountersManager.IsDislikeChannel(p.Channel)  &&  _Button != null)
        _Button.UpdateLogoImageAndVisible();      //ВНЕШНЕЕ ИЗМЕНЕНИЕ!
      return true;
    }

    public override void OnClick()
    {
      if ( !IsVisible2)
        return;
      ActionsManager._m.Execute(EAction.ToggleDislike);
      if (_Button != null)
        _Button.UpdateLogoImageAndVisible();
    }
  }





  internal class IndicatorAdult : IndicatorBase
  {
    public IndicatorAdult(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "lock_parent_control";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Adult channel");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      return p.Channel != null  &&  p.Channel.IsFlag(EChFlags.Adult);
    }

    public override void OnClick() { }
  }



  internal class IndicatorCrypted : IndicatorBase
  {
    /// <summary>
    /// Starts true, so the lock_crypted image is used until a NoKeyChanged value arrives.
    /// </summary>
    private bool _bNoKey = true;

    public IndicatorCrypted(Object parent, IIndicatorButtonFactory factory) : base(parent, factory)
    {
      GraphPlaybackInfo.NoKeyChanged += GraphPlaybackInfo_NoKeyChanged;
    }

    public override void OnDestroy()
    {
      GraphPlaybackInfo.NoKeyChanged -= GraphPlaybackInfo_NoKeyChanged;
      base.OnDestroy();
    }

    private void GraphPlaybackInfo_NoKeyChanged(bool value)
    {
      // Redraws only on a change, queued to the UI thread with any exception swallowed.
      if (_bNoKey != value)
      {
        _bNoKey = value;
        Sync.UIRunAsync(delegate
        {
          try
          {
            if (_Button != null)
              _Button.UpdateLogoImageAndVisible();
          }
          catch {}
        });
      }
    }

    public override string GetResourceID()
    {
      // When _bNoKey is false the disabled lock image is used; when it is true, lock_crypted.
      if (!_bNoKey)
        return UIImages.lock_crypted_disabled;
      return "lock_crypted";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Traffic crypted");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Hidden for MeldaTra channels and when no playback info or no encryption is reported.
      if (p.Channel == null  ||  p.Channel.m_TunerType == BaseTypes.ETunerType.MeldaTra)
        return false;
      GraphPlaybackInfo LastValue = GraphPlaybackInfo.LastValue;
      if ( LastValue == null )
        return false;
      if ( !LastValue.bIsCrypted2)
        return false;
      // A _bNoKey that disagrees with the last playback info is resynced through the same handler,
      // which also queues a redraw.
      if ( _bNoKey != LastValue.bNoKey )
        GraphPlaybackInfo_NoKeyChanged(LastValue.bNoKey);
      return true;
    }

    public override void OnClick() { }
  }




  internal class IndicatorDvbEpg : IndicatorBase
  {
    public IndicatorDvbEpg(Object parent, IIndicatorButtonFactory factory) : base(parent, factory)
    {
      // The handler stays subscribed for the button's lifetime; OnDestroy removes it.
      StaticEngineEvents.DvbEpgPresent += OnDvbEpgPresent;
    }

    public override void OnDestroy()
    {
      StaticEngineEvents.DvbEpgPresent -= OnDvbEpgPresent;
    }

    private void OnDvbEpgPresent()
    {
      // On the UI thread, recomputes visibility with null params, which this class's
      // IsItRequiredToShow does not read, then redraws the button.
      Sync.UIRunAsync(delegate
      {
        UpdateVisible2(null);
        _Button.UpdateLogoImageAndVisible();
      });
    }

    public override string GetResourceID()
    {
      return "menu_ind_report";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("DVB");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // Visibility follows ProgEngine.EngineBackApi._bDvbEpgPresent alone, and clicking does
      // nothing.
      return ProgEngine.EngineBackApi._bDvbEpgPresent;
    }

    public override void OnClick() { }
  }
}
