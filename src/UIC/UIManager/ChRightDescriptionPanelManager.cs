/*
 * Static controller for at most one right description panel, where a non-null _Panel means
 * visible. Show creates the panel, raises OnVisibleChanged(false) and subscribes to current
 * channel changes. Hide undoes these steps and raises the event with its fromBack flag. Switch
 * toggles the panel, and OnSetChannel opens it on a first channel only when there is EPG or a long
 * description. Every change to the panel runs under _CsPanel.
 */
namespace UIC.UIManager;

public class ChRightDescriptionPanelManager
{
    public delegate void BoolEventHandler(bool HideFromBack);
    public static event BoolEventHandler OnVisibleChanged;

    /// <summary>
    /// A boxed value used only as the lock for all static methods. Monitor locks are reentrant, so
    /// Hide can lock again inside Switch.
    /// </summary>
    private static object _CsPanel = 1;
    private static ChRightDescriptionPanelBase _Panel = null;

    public static bool IsPossible()
    {
        // Portrait layout or EPG mode rules the panel out.
        if (DisplayState.IsPortret || CPC.UI.UIChList.State.bEpgMode)
        {
            return false;
        }

        return true;
    }
    public static bool IsVisible()
    {
        return _Panel != null;
    }

    /// <summary>
    /// Sets epgChannel as a side output, treating EPG data with zero events as none. For example,
    /// with no EPG a 150-character description returns true, while a 50-character one returns true
    /// only if a panel is already visible.
    /// </summary>
    private static bool IsNeed(BaseTypes.Channel ch, ref EPG.Data.EpgChannel epgChannel)
    {
        if (ch is null)
        {
            return false;
        }

        epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
        if (epgChannel is not null && epgChannel.Events.Count == 0)
        {
            epgChannel = null;
        }

        if (epgChannel is not null)
        {
            return true;
        }

        if (ch.m_Description is null)
        {
            return false;
        }

        if (ch.m_Description.Length > 100)
        {
            return true;
        }

        return _Panel is not null && _Panel.IsVisible();
    }

    public static void Switch()
    {
        // Any exception in the toggle is swallowed.
        try
        {
            lock (_CsPanel)
            {
                if (_Panel is not null)
                {
                    Hide(false);
                }
                else
                {
                    Show();

                    // Rechecked because Show stores whatever the factory returned.
                    if (_Panel is not null)
                    {
                        EPG.Data.EpgChannel epgChannel = null;

                        ChList.Node chnode = MainUIManager.LeftMenuPanelManager.GetCurrentNodeIfChannelList();
                        // Only a tv/radio node supplies channel content. Otherwise the panel is
                        // updated with nulls.
                        if (chnode is not null && chnode.Type == ChList.Node.EType.tvOrRadio)
                        {
                            BaseTypes.Channel ch = chnode.Channel;
                            epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                            if (epgChannel is not null && epgChannel.Events.Count == 0)
                            {
                                epgChannel = null;
                            }
                            _Panel.Update(ch, epgChannel, chnode);
                        }
                        else
                        {
                            _Panel.Update(null, epgChannel, null);
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    public static void OnSetChannel(BaseTypes.Channel ch, bool isFirst, ChList.Node node)
    {
        if (ch is null)
        {
            Hide(false);
            return;
        }

        EPG.Data.EpgChannel epgChannel = null;

        if (IsPossible() && IsNeed(ch, ref epgChannel))
        {
            lock (_CsPanel)
            {
                // Only the first channel opens the panel. Later calls just refresh an open one and
                // do nothing when it is closed.
                if (isFirst)
                {
                    Show();
                }

                if (_Panel is not null)
                {
                    _Panel.Update(ch, epgChannel, node);
                }
            }
        }
    }

    private static void Show()
    {
        if (_Panel is null)
        {
            _Panel = UicApi.Owner.CreateChRightDescriptionPanel();
            OnVisibleChanged?.Invoke(false);
            CPC.Engines.CurrentChannelStore.CurrentChannelChanged += CurrentChannelChanged;
        }
        else
        {
            // An existing panel is only refocused, not recreated.
            _Panel.RequestFocus();
        }
    }

    public static bool OnBackPressed()
    {
        lock (_CsPanel)
        {
            if (_Panel is not null)
            {
                // Back closes the panel and consumes the key.
                Hide(true);
                return true;
            }
        }

        return false;
    }
    public static void Hide(bool fromBack)
    {
        lock (_CsPanel)
        {
            if (_Panel is not null)
            {
                // Unsubscribing before clearing _Panel pairs with the subscription in Show.
                CPC.Engines.CurrentChannelStore.CurrentChannelChanged -= CurrentChannelChanged;
                _Panel.Hide();
                _Panel = null;
                OnVisibleChanged?.Invoke(fromBack);
            }
        }
    }

    private static void CurrentChannelChanged(CPC.Engines.SetChannelParams scp)
    {
        lock (_CsPanel)
        {
            if (_Panel is not null)
            {

                EPG.Data.EpgChannel epgChannel = null;
                BaseTypes.Channel ch = scp.Channel;
                if (ch is not null)
                {
                    epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                    if (epgChannel is not null && epgChannel.Events.Count == 0)
                    {
                        epgChannel = null;
                    }
                }

                // The store event carries no list node, so null is passed.
                _Panel.Update(scp.Channel, epgChannel, null);
            }
        }
    }
}
