/*
 * Shows and hides a channel description panel next to the channel list in landscape. The app
 * window creates the panel on Show, and while it exists the manager listens for current-channel
 * changes to refresh it. Hide unsubscribes, drops the panel and raises OnVisibleChanged with
 * whether Back caused it. OnSetChannel opens the panel on the first channel only when a guide or a
 * long description exists, and Switch toggles it on request. All panel access locks on one object,
 * so channel events and UI calls do not interleave.
 */
using BaseEngine.Interface;
using CPC;
using CPC.Engines;
using CPC.Menu;
using CPC.MyDrawing;
using CPC.PlatformDepended;
using Draw;
using EPG;
using EPG.Data;
using NoPCL;
using System;
using UIC;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.RightSide;
using UIC.RightSide.UicVOD;
using UIC.UIElementModels;
using UIC.Utils;

namespace UIC.RightSide
{
    /// <summary>
    /// The panel the window creates; the manager uses only these four calls on it.
    /// </summary>
    public abstract class ChRightDescriptionPanelBase
    {
        public abstract bool IsVisible();
        public abstract void Hide();
        public abstract void RequestFocus();
        public abstract void Update(BaseTypes.Channel ch, EpgChannel epgChannel, ChList.Node chnode);
    }

    public class ChRightDescriptionPanelManager
    {
        public delegate void BoolEventHandler(bool HideFromBack);
        /// <summary>
        /// Raised with false when the panel appears, and with the fromBack value when it is hidden.
        /// </summary>
        public event BoolEventHandler OnVisibleChanged;

        /// <summary>
        /// A boxed value used only as the lock object.
        /// </summary>
        private object _CsPanel = 1;
        private ChRightDescriptionPanelBase _Panel;

        private UIC.AppWindows.AppWindow OwnerAppWindow;

        public ChRightDescriptionPanelManager(UIC.AppWindows.AppWindow o)
        {
            OwnerAppWindow = o;
        }

        /// <summary>
        /// Not possible in portrait or while the channel list is in EPG mode.
        /// </summary>
        public bool IsPossible()
        {
            var ds = OwnerAppWindow.DisplayState;
            if (ds.IsPortrait)
                return false;

            if (OwnerAppWindow.ChannelListState.bEpgMode)
                return false;

            return true;
        }

        public bool IsVisible()
        {
            return _Panel != null;
        }

        /// <summary>
        /// Decides whether a channel needs the panel and returns its guide through epgChannel. With
        /// ForceRightDescriptionWithoutGuide, a missing guide becomes an empty EpgChannel and a
        /// guide without events is kept; without the flag, such a guide is dropped. Without a
        /// guide, the description must be over 100 characters, unless the panel is already visible:
        /// an 80-character description gives false with the panel hidden and true with it shown.
        /// </summary>
        bool IsNeed(BaseTypes.Channel ch, ref EpgChannel epgChannel)
        {
            if (ch == null)
                return false;

            bool forceWithoutEpg = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ForceRightDescriptionWithoutGuide);

            epgChannel = EpgInstance.MainStorage.FindGlobal(ch.m_ID);
            if (epgChannel == null && forceWithoutEpg)
                epgChannel = new EpgChannel(ch, null);

            if (epgChannel != null && epgChannel.Events.Events.Count == 0 && !forceWithoutEpg)
                epgChannel = null;

            if (epgChannel != null)
                return true;

            if (ch.m_Description == null)
                return false;

            return (ch.m_Description.Length > 100 || (_Panel != null && _Panel.IsVisible()));
        }

        /// <summary>
        /// Closes an open panel, or opens one and fills it from the left side's current node when
        /// that node is a channel, or empty otherwise. Any exception is swallowed.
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
                        return;
                    }

                    Show();
                    if (_Panel != null)
                    {
                        var node = OwnerAppWindow.LeftSideManager.GetCurrentNodeIfChannelList();
                        if(node != null && node.Type == ChList.Node.EType.Channel)
                        {
                            var epgChannel = EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);
                            if (epgChannel != null && epgChannel.Events.Events.Count == 0)
                                epgChannel = null;

                            _Panel.Update(node.Channel, epgChannel, node);
                        }
                        else
                            _Panel.Update(null, null, null);
                    }


                }
            }
            catch { }
        }

        public void OnSetChannel(BaseTypes.Channel ch, bool isFirst, ChList.Node node)
        {
            // A null channel hides the panel. Only the first channel opens it; later calls just
            // update a panel that is already open.
            if (ch == null)
            {
                Hide(false);
                return;
            }

            EpgChannel epgChannel = null;
            if (!IsPossible() || !IsNeed(ch, ref epgChannel))
                return;

            lock (_CsPanel)
            {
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

        void Show()
        {
            // Subscribes to channel changes once per created panel; if the panel already exists,
            // it only takes focus.
            if (_Panel == null)
            {
                _Panel = OwnerAppWindow.CreateChRightDescriptionPanel();
                if (OnVisibleChanged != null)
                    OnVisibleChanged(false);

                CPC.Engines.CurrentChannelStore.CurrentChannelChanged += CurrentChannelChanged;
            }
            else
            {
                _Panel.RequestFocus();
            }
        }

        /// <summary>
        /// Back closes an open panel and consumes the key.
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
        /// Updates without a list node; a guide with no events is passed as null.
        /// </summary>
        private void CurrentChannelChanged(SetChannelParams scp)
        {
            lock (_CsPanel)
            {
                if (_Panel != null)
                {
                    EpgChannel epgChannel = null;
                    var ch = scp.Channel;
                    if (ch != null)
                    {
                        epgChannel = EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                        if (epgChannel != null && epgChannel.Events.Events.Count == 0)
                            epgChannel = null;
                    }
                    _Panel.Update(scp.Channel, epgChannel, null);
                }
            }
        }
    }
}
