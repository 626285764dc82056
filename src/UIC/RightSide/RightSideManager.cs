/*
 * Runs the right-hand area of an app window. RightSideManager stores the current ERightSideMode
 * and passes back, menu, command and lifecycle calls to whatever UicRightSideUiFragment is set,
 * and a null fragment means nothing is handled. ChRightDescriptionPanelManager opens and closes a
 * channel description panel. All of that panel's state is guarded by one lock, and it listens for
 * current-channel changes only while the panel exists. A mode change goes through SetMode, which
 * calls the CreateAndSetPanel hook and then tells the owner window that the video mode changed.
 */
using System;
using UIC.LeftSide;
using UIC.AppWindows;
using BaseTypes;
using ChList;
using UIC.DialogPanels;
using UIC.UIElementModels;


namespace UIC.RightSide
{
    public class RightSideMode
    {
        /// <summary>
        /// Lets callers test for all three EPG layouts (list, normal grid, TV grid) with one check.
        /// </summary>
        public static bool IsEpgPanel(ERightSideMode m) => m == ERightSideMode.EPG_List || (m == ERightSideMode.EPG_GridNormal || m == ERightSideMode.EPG_GridTV);
        public static bool IsPlayback(ERightSideMode m) => m == ERightSideMode.Video2 || m == ERightSideMode.RadioOnRight || m == ERightSideMode.RadioOnTop2;
    }

    /// <summary>
    /// Every hook here does nothing, and the bool hooks return false, which RightSideManager treats
    /// as "not handled" and passes on to its own caller.
    /// </summary>
    public class UicRightSideUiFragment
    {
        public AppWindow OwnerAppWindow;
        public UicRightSideUiFragment(AppWindow w)
        {
            OwnerAppWindow = w;
        }
        public virtual void AfterCreatePanel()
        {
        }
        public virtual bool OnBackPressed(EBackType bt, bool isHardwareKey) => false;

        public virtual bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result) => false;

        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args) => false;
        public virtual void LeftSideShowOnRight(ELeftSideMode m, DlgPanelInitParams p)
        {
        }

        public virtual void OnBeforeDestroyView()
        {
        }
        public virtual void OnAfterDestroyView()
        {
        }

        public virtual void OnSuspend()
        {
        }
        public virtual void OnResume()
        {
        }
        public virtual bool IsNotTransparent() => false;
    }


    /// <summary>
    /// Update may receive a null EPG channel (no guide or no events), a null node (channel-change
    /// events), or three nulls when the list selection is not a channel.
    /// </summary>
    public abstract class ChRightDescriptionPanelBase
    {
        public abstract bool IsVisible();
        public abstract void Hide();
        public abstract void Update(Channel ch, EPG.Data.EpgChannel epgChannel, ChList.Node chnode);
        public abstract void RequestFocus();
    }


    public class ChRightDescriptionPanelManager
    {

        /// <summary>
        /// The argument is true only when the panel was closed by a back press. Showing the panel
        /// and every other hide pass false.
        /// </summary>
        public delegate void BoolEventHandler(bool HideFromBack);
        public event BoolEventHandler OnVisibleChanged = null;

        private AppWindow OwnerAppWindow;

        /// <summary>
        /// The panel is allowed only in landscape and when the channel list is not in EPG mode.
        /// </summary>
        public bool IsPossible() => !OwnerAppWindow.DisplayState.IsPortrait && !OwnerAppWindow.ChannelListState.bEpgMode;

        /// <summary>
        /// Visibility follows whether _Panel is set, not the panel's own IsVisible, and this read
        /// takes no lock.
        /// </summary>
        public bool IsVisible() => _Panel != null;

        /// <summary>
        /// This boxed int serves only as the lock object for every access to _Panel below. Monitor
        /// locks are re-entrant, so Switch can call Hide while it already holds the lock.
        /// </summary>
        object _CsPanel = 1;
        ChRightDescriptionPanelBase _Panel = null;

        public ChRightDescriptionPanelManager(AppWindow o)
        {
            OwnerAppWindow = o;
        }

        /// <summary>
        /// Decides whether a channel deserves the panel, and fills epgChannel as a side result.
        /// With the ForceRightDescriptionWithoutGuide setting on, every non-null channel qualifies,
        /// and missing EPG is replaced by an empty EpgChannel built from the channel. With it off,
        /// EPG that has zero events is dropped. The channel then needs a description longer than
        /// 100 characters, or the panel must already be visible. For example, no EPG, an
        /// 80-character description and a hidden panel gives false, while the same case with the
        /// panel shown gives true.
        /// </summary>
        bool IsNeed(Channel ch, ref EPG.Data.EpgChannel epgChannel)
        {
            if (ch == null)
                return false;
            bool bForce = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ForceRightDescriptionWithoutGuide);
            epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
            if (epgChannel == null && bForce)
            {
                epgChannel = new EPG.Data.EpgChannel(ch, null);
            }
            if (epgChannel != null && epgChannel.Events.Events.Count == 0 && !bForce)
            {
                epgChannel = null;
            }
            if (epgChannel != null)
                return true;
            if (ch.m_Description == null)
                return false;
            return ch.m_Description.Length > 100 || _Panel != null && _Panel.IsVisible();

        }


        /// <summary>
        /// Toggles the panel open or closed. Any exception inside is swallowed, so a failed toggle
        /// leaves the state as it was when the exception happened.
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
                        // Checked again because Show leaves _Panel as whatever
                        // CreateChRightDescriptionPanel returned.
                        if (_Panel != null)
                        {
                            Node node = OwnerAppWindow.LeftSideManager.GetCurrentNodeIfChannelList();
                            if (node != null && node.Type == Node.EType.Channel)
                            {
                                // Here empty EPG is always dropped, whatever the force setting,
                                // and IsNeed's description-length rule is not applied.
                                EPG.Data.EpgChannel epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);
                                if (epgChannel != null && epgChannel.Events.Events.Count == 0)
                                    epgChannel = null;
                                _Panel.Update(node.Channel, epgChannel, node);
                            }
                            else
                            {
                                _Panel.Update(null, null, null);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null channel closes the panel. Only a call with isFirst set can open it; other calls
        /// just refresh a panel that is already open, and only if IsPossible and IsNeed both pass.
        /// </summary>
        public void OnSetChannel(Channel ch, bool isFirst, Node node)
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
        /// The first call creates the panel, raises OnVisibleChanged(false) and subscribes to
        /// channel changes. A call while the panel is open only moves focus to it, so the handler
        /// is never added twice.
        /// </summary>
        private void Show()
        {
            if (_Panel == null)
            {
                _Panel = OwnerAppWindow.CreateChRightDescriptionPanel();
                if (OnVisibleChanged != null) OnVisibleChanged(false);

                CPC.Engines.CurrentChannelStore.CurrentChannelChanged += this.CurrentChannelChanged;
            }
            else
                _Panel.RequestFocus();
        }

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
                    // Unsubscribed here, paired with the subscription in Show, so the handler is
                    // attached only while a panel exists.
                    CPC.Engines.CurrentChannelStore.CurrentChannelChanged -= this.CurrentChannelChanged;

                    _Panel.Hide();
                    _Panel = null;
                    if (OnVisibleChanged != null) OnVisibleChanged(fromBack);
                }
            }
        }

        /// <summary>
        /// Keeps an open panel in step with the current channel. No list node is available from
        /// this event, so null is passed as the node.
        /// </summary>
        private void CurrentChannelChanged(CPC.Engines.SetChannelParams scp)
        {

            lock (_CsPanel)
            {
                if (_Panel != null)
                {

                    EPG.Data.EpgChannel epgChannel = null;

                    Channel ch = scp.Channel;

                    if (ch != null)
                    {
                        epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                        if (epgChannel != null && epgChannel.Events.Events.Count == 0)
                            epgChannel = null;
                    }

                    _Panel.Update(scp.Channel, epgChannel, null);
                }
            }
        }

    }


    public class RightSideManager
    {
        protected MyBundle _InstanceState;
        public AppWindow OwnerAppWindow;

        public RightSideManager(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
            // Only the main window creates the shared ProgTVMultiChannelManager._m.
            // OnBeforeDestroy2, OnResume and OnSuspend repeat the same check before using it.
            if (wnd.WindowClassID == MultiAppWindow.EWCID.Main)
            {
                MultiChannel.ProgTVMultiChannelManager._m = new MultiChannel.ProgTVMultiChannelManager(wnd);
            }
        }

        private ERightSideMode _RightSideMode = ERightSideMode.Unknow;
        public ERightSideMode RightSideMode => _RightSideMode;
        /// <summary>
        /// True only when HybridTimeShift reports a limited duration while Video2 is the right-side
        /// mode.
        /// </summary>
        public bool IsTimeshiftNavigationMode() => CPC.Engines.HybridTimeShift._m.IsLimitedDuration && RightSideMode == ERightSideMode.Video2;

        protected UicRightSideUiFragment _UiFragment = null;

        public bool IsPanelPresent => _UiFragment != null;

        public void OnSaveInstanceState(MyBundle state)
        {
            // Saved as an int under "RightSideMode". OnRestoreInstanceState only keeps the bundle
            // and does not read this key back.
            state.PutInt("RightSideMode", (int)RightSideMode);
        }

        public void OnRestoreInstanceState(MyBundle state)
        {
            _InstanceState = state;
        }

        public bool OnBackPressed2(EBackType bt, bool isHardwareKey)
        {
            // In NoneExt2 mode the fragment is not asked, so back is never consumed here.
            if (_UiFragment != null && _RightSideMode != ERightSideMode.NoneExt2)
            {
                if (_UiFragment.OnBackPressed(bt, isHardwareKey))
                    return true;
            }

            return false;
        }
        public bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            if (_UiFragment == null)
                return false;
            return _UiFragment.OnMenuButton(menuEventParams, ref result);
        }

        public bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args = null)
        {
            if (_UiFragment != null)
            {
                return _UiFragment.SendSimpleCommand(cmd, args);
            }
            return false;
        }

        public virtual void LeftSideShowOnRight(ELeftSideMode m, DlgPanelInitParams p)
        {
            if (_UiFragment != null)
            {
                _UiFragment.LeftSideShowOnRight(m, p);
            }
        }

        /// <summary>
        /// Subclass hook for building the fragment for a mode. This base version leaves _UiFragment
        /// null.
        /// </summary>
        protected virtual void CreateAndSetPanel(ERightSideMode mode, DlgPanelInitParams imps)
        {
        }

        /// <summary>
        /// Setting the same mode again returns false, creating no panel and raising no event. The
        /// field is updated before CreateAndSetPanel, so an override already sees the new
        /// RightSideMode.
        /// </summary>
        public bool SetMode(ERightSideMode mode, DlgPanelInitParams imps)
        {
            if (_RightSideMode == mode)
                return false;
            _RightSideMode = mode;
            CreateAndSetPanel(mode, imps);
            OwnerAppWindow.RaiseChangedVideoMode();
            return true;
        }

        public void OnBeforeDestroy2()
        {
            if (_UiFragment != null)
                _UiFragment.OnBeforeDestroyView();

            if (OwnerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main)
            {
                MultiChannel.ProgTVMultiChannelManager._m.OnDestroy();
            }
        }

        public void OnAfterDestroy()
        {
            if (_UiFragment != null)
                _UiFragment.OnAfterDestroyView();
        }

        public void OnResume()
        {
            if (OwnerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main)
            {
                MultiChannel.ProgTVMultiChannelManager._m.OnResume();
            }
            if (_UiFragment != null)
                _UiFragment.OnResume();
        }
        public void OnSuspend()
        {
            // As in OnResume, only the main window suspends the multichannel manager.
            if (OwnerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main)
            {
                MultiChannel.ProgTVMultiChannelManager._m.OnSuspend();
            }
            if (_UiFragment != null)
                _UiFragment.OnSuspend();
        }

        /// <summary>
        /// Returns to Unknow with empty init params. If the mode is already Unknow, SetMode does
        /// nothing.
        /// </summary>
        public void OnReset()
        {
            SetMode(ERightSideMode.Unknow, new DlgPanelInitParams());
        }
    }




}
