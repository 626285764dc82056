/*
 * Keeps at most one right-hand description panel for a channel, shared through static state. The
 * panel is created by UicApi.Owner, and a non-null _Panel is what visible means here. Show
 * subscribes to current-channel changes and Hide unsubscribes, so the panel follows channel
 * switches only while it is open. Each change to _Panel runs under the _CsPanel lock.
 * OnVisibleChanged fires with false on show, and with the fromBack flag on hide.
 */
using CPC;
using CPC.Engines;
using CPC.UI;
using UIC.UIManager;

namespace UIC.Managers
{
    public abstract class ChRightDescriptionPanelBase
    {
        public abstract bool IsVisible();
        public abstract void Hide();
        public abstract void Update(BaseTypes.Channel ch, EPG.Data.EpgChannel epgChannel, ChList.Node chnode);
        public abstract void RequestFocus();
    }

    public class ChRightDescriptionPanelManager
    {
        /// <summary>
        /// Lock object for _Panel, the event subscription and Update calls.
        /// </summary>
        static object _CsPanel = 1;
        static ChRightDescriptionPanelBase _Panel = null;
        public delegate void BoolEventHandler(bool HideFromBack);
        public static event BoolEventHandler OnVisibleChanged;

        public static bool IsPossible()
        {
            return !DisplayState.IsPortret && !UIChList.State.bEpgMode;
        }

        public static bool IsVisible()
        {
            return _Panel != null;
        }

        /// <summary>
        /// Decides whether a channel has enough to show. Non-empty EPG data is enough. Otherwise
        /// the description must be over 100 characters, unless the panel is already open and
        /// reports itself visible. Example: with an 80-character description, no events and a
        /// closed panel, the result is false. epgChannel is returned through ref, and an EPG
        /// channel with zero events is reported as null.
        /// </summary>
        private static bool IsNeed(BaseTypes.Channel ch, ref EPG.Data.EpgChannel epgChannel)
        {
            if (ch == null) return false;

            epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
            if (epgChannel != null && epgChannel.Events.Count == 0) epgChannel = null;
            if (epgChannel != null) return true;

            if (ch.m_Description == null) return false;
            return (ch.m_Description.Length > 100) || ((_Panel != null) && _Panel.IsVisible());
        }

        /// <summary>
        /// Toggles the panel. On opening, it fills the panel from the left menu's channel-list node
        /// when that node is a channel, and otherwise updates with all nulls. Exceptions are caught
        /// and dropped.
        /// </summary>
        public static void Switch()
        {
            try
            {
                lock (_CsPanel)
                {
                    if (_Panel != null)
                    {
                        // Hide takes _CsPanel again on the same thread, which a C# lock allows.
                        Hide(false);
                    }
                    else
                    {
                        Show();
                        if (_Panel != null)
                        {
                            var node = MainUIManager.LeftMenuPanelManager.GetCurrentNodeIfChannelList();
                            if (node != null && node.Type == ChList.Node.EType.CHANNEL)
                            {
                                var epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);
                                if (epgChannel != null && epgChannel.Events.Count == 0) epgChannel = null;

                                _Panel.Update(node.Channel, epgChannel, node);
                            }
                            else _Panel.Update(null, null, null);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Called on a channel set. A null channel always hides the panel. The panel is created
        /// only when isFirst is true, so later calls just refresh a panel that is already open.
        /// Nothing happens in portrait or EPG mode, or when IsNeed says false.
        /// </summary>
        public static void OnSetChannel(BaseTypes.Channel ch, bool isFirst, ChList.Node node)
        {
            if (ch == null)
            {
                Hide(false);
                return;
            }

            EPG.Data.EpgChannel epgChannel = null;
            if (IsPossible() && IsNeed(ch, ref epgChannel))
            {
                lock (_CsPanel)
                {
                    if (isFirst) Show();
                    if (_Panel != null) _Panel.Update(ch, epgChannel, node);
                }
            }
        }

        /// <summary>
        /// Must be called with _CsPanel held. If the panel already exists, it only asks it to take
        /// focus.
        /// </summary>
        private static void Show()
        {
            if (_Panel == null)
            {
                _Panel = UicApi.Owner.CreateChRightDescriptionPanel();
                if (OnVisibleChanged != null) OnVisibleChanged(false);
                CurrentChannelStore.CurrentChannelChanged += CurrentChannelChanged;
            }
            else _Panel.RequestFocus();
        }

        /// <summary>
        /// Returns true when the back press closed the panel, so the caller can treat the press as
        /// handled.
        /// </summary>
        public static bool OnBackPressed()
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

        public static void Hide(bool fromBack)
        {
            lock (_CsPanel)
            {
                if (_Panel != null)
                {
                    CurrentChannelStore.CurrentChannelChanged -= CurrentChannelChanged;
                    _Panel.Hide();
                    _Panel = null;
                    if (OnVisibleChanged != null) OnVisibleChanged(fromBack);
                }
            }
        }

        /// <summary>
        /// Refreshes the open panel with the new channel, using the same empty-EPG rule. It passes
        /// no list node.
        /// </summary>
        private static void CurrentChannelChanged(SetChannelParams scp)
        {
            lock (_CsPanel)
            {
                if (_Panel != null)
                {
                    EPG.Data.EpgChannel epgChannel = null;
                    var ch = scp.Channel;
                    if (ch != null)
                    {
                        epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                        if (epgChannel != null && epgChannel.Events.Count == 0) epgChannel = null;
                    }
                    _Panel.Update(scp.Channel, epgChannel, null);
                }
            }
        }
    }
}
