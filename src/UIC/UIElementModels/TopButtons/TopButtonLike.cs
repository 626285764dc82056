/*
 * Two touch-only header buttons, shown over Video2 playback, share a visibility rule in
 * TopButtonBaseLikeLock. One opens the guide and swaps its icon with the right description panel.
 * The other toggles AutoHideLeftSide.bLockButtonValue and shows a pinned or unpinned icon. Lock
 * instances attach to one static dispatcher, so among several lock buttons only the first that
 * wants to be shown passes _bEnabled. Each subclass subscribes to window events in its constructor
 * and unsubscribes in OnDestroy.
 */
using CPC.PlatformDepended;
using CPC.Loc;
using NoPCL;
using UIC.AppWindows;
using UIC.Managers;
using UIC.RightSide;
using UIC.UIElementModels.List;

namespace UIC.UIElementModels.TopButtons
{

    /// <summary>
    /// Abstraction for lock and description buttons
    /// </summary>
    public abstract class TopButtonBaseLikeLock : TopButtonBase
    {
        public TopButtonBaseLikeLock(IGroup group, TopButtonsParams prms)
            : base(group, prms)
        {
        }

        /// <summary>
        /// Set by TopButtonLock's constructor; it turns on the portrait-mobile exclusion below.
        /// </summary>
        protected bool isLockButton = false;

        protected bool bInToolBar
        {
            get
            {
                // Read from the window's header API on every access.
                return _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
            }
        }


        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            // Every condition is required: touch input, a Video2 right side, no minimum OSD info
            // and edit mode off; the portrait-mobile exclusion applies only to the lock button.
            _bEnabled =
                InputTypeManager.bTouchPressent && 
                vm == ERightSideMode.Video2 &&
                !_ButtonBaseParams.OwnerAppWindow.DisplayState.bMinimumOsdInfo &&
                (!isLockButton || !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsMobilePortraitMode) &&
                !_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled;

            if (_bEnabled && bInToolBar)
            {
                // In the header, a portrait layout shows the button only in all-screen mode; e.g.
                // portrait without all-screen gives false, and landscape keeps the earlier result.
                _bEnabled = !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait || _ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode;
            }


            ApplyVisible();
        }

        public override bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            return base.ITopPanelItem_UpdateWidthPull(ref parentWidth);
        }



    }


    /// <summary>
    /// Right descripton button
    /// </summary>
    public class TopButtonRightDescription : TopButtonBaseLikeLock
    {
        private TopButtonLock _TopButtonLock = null;

        public TopButtonRightDescription(IGroup group,
            TopButtonsParams prms, TopButtonLock l)
            : base(group, prms)
        {
            _TopButtonLock = l;
            _ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged += ChRightDescriptionPanelManager_OnVisibleChanged;
        }

        /// <summary>
        /// This class never attaches to a dispatcher, so only the event subscription is undone
        /// here.
        /// </summary>
        public override void OnDestroy()
        {
            _ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged -= ChRightDescriptionPanelManager_OnVisibleChanged;
        }

        public override string GetImageName()
        {
            // The icon follows the description panel's visibility and is refreshed by the
            // OnVisibleChanged handler.
            if (!_ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible())
                return "menu_guide";

            return "toolbar_tv";
        }

        public override string GetToolTipText()
        {
            return g.GetString("GridDescription");
        }

        public override bool IsNeedLongClick()
        {
            return true;
        }

        public override void OnLongClick(EClickSource eClickSource)
        {
            ShowEpg();
        }

        private void ShowEpg()
        {
            UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
        }

        /// <summary>
        /// Short and long clicks both open the guide.
        /// </summary>
        public override void OnClick()
        {
            ShowEpg();
        }

        private void ChRightDescriptionPanelManager_OnVisibleChanged(bool hideFromBack)
        {
            _TopButtonView.ITopButtonView_UpdateImage(false);
        }

        /// <summary>
        /// In VOD playback the button is always hidden.
        /// </summary>
        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            // This check runs before the shared rule, so VOD playback hides the button regardless
            // of touch or side mode.
            if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                _bEnabled = false;
                ApplyVisible();
            }
            else base.OnUpdateVisible(m, vm);
        }
    }

    /// <summary>
    /// Lock button
    /// </summary>
    public class TopButtonLock : TopButtonBaseLikeLock
    {
        private bool _bWorking = true;
        /// <summary>
        /// Rewritten from the lock value each time GetImageName runs.
        /// </summary>
        private bool _bLastTimeDefaultImg = true;

        public TopButtonLock(IGroup group, TopButtonsParams prms)
            : base(group, prms)
        {
            isLockButton = true;
            if (!_bLastTimeDefaultImg)
                _TopButtonView.ITopButtonView_UpdateImage(false);

            _ButtonBaseParams.OwnerAppWindow.ChangedVideoMode += OnChangedVideoMode;
            _ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.Changed += OnLockChanged;
            // The dispatcher is static, so all lock instances compete for a single active slot.
            AttachToDispacher();
        }

        protected override TopButtonDispacher _Dispacher
        {
            get => g_Dispacher;
            set => g_Dispacher = value;
        }

        /// <summary>
        /// Shared by every TopButtonLock instance.
        /// </summary>
        private static TopButtonDispacher g_Dispacher = null;

        public override void OnDispacherActiveChanged(bool active)
        {
            // On gaining activity it recomputes the full rule, since _bEnabled was masked while
            // inactive; on losing it, it only reapplies the now-masked visibility.
            if (active)
            {
                AppWindow a = _ButtonBaseParams == null ? null : _ButtonBaseParams.OwnerAppWindow;
                if (a != null)
                {
                    OnUpdateVisible(a.LeftSideManager.LeftSideMode, a.RightSideManager.RightSideMode);
                    return;
                }
            }
            ApplyVisible();
        }

        private void OnLockChanged(object sender, bool value)
        {
            _TopButtonView.ITopButtonView_UpdateImage(false);
        }

        private void OnChangedVideoMode()
        {
            // Only the Video2 check is applied here; the full rule runs in OnUpdateVisible.
            bool inV2 = _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2;
            bool bSame = _bEnabled == inV2;
            if (!bSame)
            {
                _bEnabled = inV2;
                // _bWorking is read when the queued action runs, so a destroyed button leaves its
                // view alone; exceptions from the view are caught and dropped.
                Sync.UIRunAsync(() => {
                    try
                    {
                        if (_bWorking)
                            _TopButtonView.ITopButtonView_SetVisible(_bEnabled);
                    }
                    catch { }
                });
            }
        }

        public override void OnDestroy()
        {
            // Cleared first so that still-queued visibility actions skip the view.
            _bWorking = false;
            _ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.Changed -= OnLockChanged;
            _ButtonBaseParams.OwnerAppWindow.ChangedVideoMode -= OnChangedVideoMode;

            // With no header visible, the lock value is reset to false when the button goes away.
            if (!_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
            {
                _ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = false;
            }
            // Detaches from the shared dispatcher, so another lock button can become active.
            base.OnDestroy();
        }

        public override string GetImageName()
        {
            _bLastTimeDefaultImg = !_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue; 
            if (!_bLastTimeDefaultImg)
                return "menu_pined";
            else
                return "menu_unpined";
        }

        public override string GetToolTipText()
        {
            return "";
        }

        /// <summary>
        /// Sets the lock to a given value instead of toggling it, then refreshes the image.
        /// </summary>
        public void DoLock(bool l)
        {
            _ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = l;
            _TopButtonView.ITopButtonView_UpdateImage(false);
        }

        public override void OnClick()
        {
            _ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = !_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue;
            _TopButtonView.ITopButtonView_UpdateImage(true);
        }
    }


}
