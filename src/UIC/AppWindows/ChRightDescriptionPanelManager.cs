/*
 * Shows, refreshes and removes a right-hand description panel for the current channel, which is
 * built by the owner window. Switch toggles the panel, and OnSetChannel opens it only on a first
 * call when the layout allows it and the channel has enough to show. Other calls refresh an open
 * panel. While the panel exists, the manager listens to CurrentChannelStore so the panel follows
 * channel changes. Hide removes that subscription again. Every change to _Panel happens under a
 * lock on _CsPanel, and OnVisibleChanged reports each show and hide.
 */
using System;


using Helper = CPC;

namespace UIC.AppWindows
{
  public class ChRightDescriptionPanelManager
  {
    /// <summary>
    /// The argument is false when the panel appears and carries Hide's fromBack flag when it
    /// disappears.
    /// </summary>
    public delegate void BoolEventHandler(bool HideFromBack);
    public event BoolEventHandler OnVisibleChanged;

    private ChRightDescriptionPanelBase _Panel;
    private AppWindow OwnerAppWindow;
    
    /// <summary>
    /// The panel is allowed only in landscape and outside the channel list's EPG mode.
    /// </summary>
    public bool IsPossible()
    {
      return ! OwnerAppWindow.DisplayState.IsPortrait  &&  ! OwnerAppWindow.UIChListState.bEpgMode;
    }

    public bool IsVisible() { return (_Panel != null); }

    /// <summary>
    /// A boxed object used only as the lock that guards _Panel and the event subscription.
    /// </summary>
    private object _CsPanel = 1;

    public ChRightDescriptionPanelManager(AppWindow o)
    {
      OwnerAppWindow = o;
    }

    /// <summary>
    /// Returns true when there is guide data with events, or when the
    /// ForceRightDescriptionWithoutGuide default is on; in that case a guide entry with no events
    /// is built if none is found. Otherwise the decision rests on the plain description. epgChannel
    /// comes back null when it has no events and the flag is off, so callers never get an empty
    /// guide unless the flag asks for one.
    /// </summary>
    private bool IsNeed(BaseTypes.Channel ch, ref EPG.Data.EpgChannel epgChannel)
    {
      if (ch == null)
        return false;

      bool withoutGuide = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ForceRightDescriptionWithoutGuide);

      epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
      if (epgChannel == null  &&  withoutGuide)
      {
        epgChannel = new EPG.Data.EpgChannel(ch, null);
      }

      if (epgChannel != null)
      {
        if (epgChannel.Events.Events.Count == 0  &&  ! withoutGuide)
          epgChannel = null;
      }
      if (epgChannel != null)
        return true;

      if (ch.m_Description == null)
        return false;

      // For example, an 80-character description gives false unless the panel is already showing,
      // and a 150-character one gives true.
      return ch.m_Description.Length > 100  ||  (_Panel != null  &&  _Panel.IsVisible());
    }

    /// <summary>
    /// The panel is hidden if it exists; otherwise it is created and filled from the channel-list
    /// node under the cursor. Any other node, or none, gives an empty panel.
    /// </summary>
    public void Switch()
    {
      try
      {
        lock (_CsPanel)
        {
          if (_Panel != null)
          {
            Hide(false);
          }
          else
          {
            Show();
            if (_Panel != null)
            {
              // Show may leave _Panel null, which is why the check above comes first.
              var node = OwnerAppWindow.LeftMenuPanelManager.GetCurrentNodeIfChannelList();
              if (node != null  &&  node.Type == ChList.Node.EType.Channel)
              {
                EPG.Data.EpgChannel epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);
                if (epgChannel != null   &&   epgChannel.Events.Events.Count == 0)
                  epgChannel = null;
                _Panel.Update(node.Channel, epgChannel, node);
              }
              else
                _Panel.Update(null, null, null);
            }
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// A null channel always closes the panel. Only a call with isFirst creates the panel; later
    /// calls just refresh a panel that is already open.
    /// </summary>
    public void OnSetChannel(BaseTypes.Channel ch, bool isFirst, ChList.Node node)
    {
      if (ch == null)
      {
        Hide(false);
        return;
      }
      EPG.Data.EpgChannel epgChannel = null;
      if (IsPossible()  &&  IsNeed(ch, ref epgChannel))
      {
        lock (_CsPanel)
        {
          // If the panel already exists, Show only moves focus to it.
          if (isFirst)
          {
            Show();
          }
          if (_Panel != null)
          {
            _Panel.Update(ch, epgChannel, node);
          }
        }
      }
    }

    /// <summary>
    /// A new panel raises OnVisibleChanged(false) and subscribes to channel changes exactly once.
    /// Hide is the only place that removes the subscription, so creation and removal stay paired.
    /// </summary>
    private void Show()
    {
      if (_Panel == null)
      {
        _Panel = OwnerAppWindow.CreateChRightDescriptionPanel();
        if (OnVisibleChanged != null)
          OnVisibleChanged(false);

        CPC.Engines.CurrentChannelStore.CurrentChannelChanged += new CPC.Engines.CurrentChannelStore.CurrentChannelChangedHandler(CurrentChannelChanged);
      }
      else
      {
       // If no RequestFocus() then when user use mouse or keyboard and Description visible then dont forvard up-down to channel list window 
       _Panel.RequestFocus();
      }
    }

    /// <summary>
    /// Returns true when Back was used to close the panel, so the caller stops handling the key.
    /// </summary>
    public bool OnBackPressed()
    {
      lock (_CsPanel)
      {
        if (_Panel != null)
        {
          Hide(true);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Unsubscribes before dropping the panel, so no channel change can reach a panel that is gone.
    /// fromBack is passed on to OnVisibleChanged.
    /// </summary>
    public void Hide(bool fromBack)
    {
      lock (_CsPanel)
      {
        if (_Panel != null)
        {
          CPC.Engines.CurrentChannelStore.CurrentChannelChanged -= CurrentChannelChanged;
          _Panel.Hide();
          _Panel = null;
          if (OnVisibleChanged != null)
            OnVisibleChanged(fromBack);
        }
      }
    }

    /// <summary>
    /// Runs on each current-channel change while the panel exists. The panel is given the new
    /// channel and its guide data, with no list node; a guide without events is sent as null.
    /// </summary>
    void CurrentChannelChanged(CPC.Engines.SetChannelParams scp)
    {
      lock (_CsPanel)
      {
        if (_Panel != null)
        {
          EPG.Data.EpgChannel epgChannel = null;

          if (scp.Channel != null)
          {
            epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(scp.Channel.m_ID);
            if (epgChannel != null   &&   epgChannel.Events.Events.Count == 0)
              epgChannel = null;
          }
          _Panel.Update(scp.Channel, epgChannel, null);
        }
      }
    }
  }
}
