/*
 * Coordinates one application window made of a left panel (menus, channel lists, command menus)
 * and a right panel (video, radio, EPG, options and similar), and routes mode switches, back
 * requests, key presses and lifecycle events to them. A mode request enters IUIMainApi_SwitchMode,
 * which may be cancelled by the hook, opened in another window or shown as a popup, and otherwise
 * goes to intApplyMode. intApplyMode normalizes the left/right pair in FixNewMode, applies it to
 * both side managers and records it in MenuHistory. Back requests run through a fixed chain of
 * handlers and end in TryBackByMenuHistory or in closing the window. DispatchKeyEvent filters each
 * key through hooks, dialogs, OSD, resize mode and actions, and back keys it leaves unconsumed
 * reach FinalDispatchNotProcessedKeyEvent.
 */
using System;
using System.Text;
using UIC.MenuModels;
using UIC.Managers;
using CPC.Engines;
using CPC.Customization;
using UIC.LeftSide;
using UIC.RightSide;
using CPC.Helpers;
using BaseEngine;
using ChList;
using UIC.UIElementModels.TopButtons;
using UIC.PlatformDepended;
using CPC.UI;
using CPC;
using EMenuMode = UIC.LeftSide.EMenuMode;

namespace UIC.AppWindows
{
    /// <summary>
    /// Base window. Its virtual methods do nothing or return null, so platform behaviour comes from
    /// subclasses. The side managers and the layout are public fields that the constructor leaves
    /// unset.
    /// </summary>
    public class AppWindow
    {
        /// <summary>
        /// Created in the constructor with a back reference to this window; its orientation change
        /// event is wired to OnRotate.
        /// </summary>
        public DisplayState DisplayState;

        public UIC.PlatformDepended.IAppMainWindow PlatformDependedWindowApi = new UIC.PlatformDepended.IAppMainWindow();
        public UIC.PlatformDepended.IMouse PlatformDependedMouseApi = new UIC.PlatformDepended.IMouse();
        /// <summary>
        /// Starts as a NoTopMainMenu instance rather than null, because OnClose calls OnDestroy on
        /// it without checking.
        /// </summary>
        public UIC.PlatformDepended.ITopMainMenu TopMainMenuApi = new UIC.PlatformDepended.NoTopMainMenu();
        /// <summary>
        /// Starts as a NoAppWindowHeader instance rather than null.
        /// </summary>
        public UIC.PlatformDepended.IAppWindowHeader AppWindowHeaderApi = new UIC.PlatformDepended.NoAppWindowHeader();

        /// <summary>
        /// Stays null until something assigns it; every use in this class checks for null first.
        /// </summary>
        public UIC.OSD.OSDManager OSD = null;

        /// <summary>
        /// Not assigned by the constructor. OnReset, OnClose and IUIMainApi_GetMenuMode check it
        /// for null, but the mode switching, back and key paths use it directly, so it must be set
        /// before those run.
        /// </summary>
        public LeftSideManager LeftSideManager;
        public UIC.LeftSide.AutoHideLeftSide AutoHideLeftSide;
        /// <summary>
        /// Same precondition as LeftSideManager. Several queries return NoneNone or do nothing when
        /// it is null, but FixNewMode and intApplyMode dereference it.
        /// </summary>
        public RightSideManager RightSideManager;

        /// <summary>
        /// DispatchKeyEvent returns false while this is null. intApplyMode,
        /// IUIMainApi_SendSimpleCommand and IUIMainApi_GetChListPanelWidth use it without a check.
        /// </summary>
        public PanelsLayoutManager PanelsLayout;
        /// <summary>
        /// Target of IUIMainApi_SetMenuCaption; captions are dropped while it is null.
        /// </summary>
        public UIC.Layouts.ToolBarLayoutBase LeftMenuPanelCaptionModel;
        public UIC.RightSide.ChRightDescriptionPanelManager ChRightDescriptionPanelManager;

        public UIC.ChannelList.Search.AppWindowSearchManager AppWindowSearchManager;

        /// <summary>
        /// Public backing field that DispatchKeyEvent reads directly to move focus onto the back
        /// button when arrow keys arrive.
        /// </summary>
        public UIC.UIElementModels.TopButtons.IBackButton _BackButton = null;

        public UIC.UIElementModels.TopButtons.IBackButton BackButton
        {
            get { return _BackButton; }
            set { _BackButton = value; }
        }

        /// <summary>
        /// Receives every state applied by intApplyMode and is popped by TryBackByMenuHistory;
        /// several paths clear it after starting playback.
        /// </summary>
        public MenuHistory MenuHistory;

        public UIC.ChannelList.AppWindowChannelListStates.EditModeManager EditModeManager;

        /// <summary>
        /// Used without a null check by IUIMainApi_Back and DispatchKeyEvent, so a subclass must
        /// set it before keys or back requests arrive.
        /// </summary>
        public UIC.AppWindows.AppWindow.IDispatchKeyEventBack DispatchKeyEventBack { get; protected set; }
        public UIC.Managers.VideoTapMode VideoTapMode;

        public UIC.Managers.MouseManager MouseManager;

        /// <summary>
        /// Set once in the constructor. Main windows build their own channel list state, keep
        /// NoneExt2 as a right mode and close the whole application on exit; other windows share
        /// the main window's channel list state, turn NoneExt2 into NoneNone and close only
        /// themselves.
        /// </summary>
        public MultiAppWindow.EWCID WindowClassID { get; private set; }

        /// <summary>
        /// Subscribers may rewrite both modes by ref; returning true cancels the switch.
        /// IUIMainApi_Back also calls it with the MeldaTra_DoBack left mode to offer the hook the
        /// back request.
        /// </summary>
        public delegate bool SwitchModeHookHandler(ref UIC.LeftSide.ELeftSideMode leftSideMode, ref UIC.RightSide.ERightSideMode vmode, UIC.DialogPanels.DlgPanelInitParams imps);
        public event SwitchModeHookHandler SwitchModeHook = null;
        /// <summary>
        /// Notified of every simple command except Resize, before the side managers see it; the
        /// handler cannot consume the command.
        /// </summary>
        public delegate void VideoPanelCommandHookHandler(EUICSimpleCommands cmd);
        public event VideoPanelCommandHookHandler VideoPanelCommandHook = null;

        public NoPCL.SimpleEventHandler ChangedVideoMode = null;
        public delegate void ModeSwitchedHandler(UIC.LeftSide.ELeftSideMode lm, UIC.RightSide.ERightSideMode vm);
        /// <summary>
        /// Raised by intApplyMode only when a side manager reports that a panel actually changed,
        /// with the modes the managers ended up in rather than the requested ones.
        /// </summary>
        public ModeSwitchedHandler ModeSwitched = null;

        /// <summary>
        /// For a main window this state is built from the edit mode manager alone. Any other window
        /// builds it from the main window's state, so the main window must already exist.
        /// </summary>
        public UIC.ChannelList.AppWindowChannelListStates.ChannelListState ChannelListState = null;

        public UIC.ChannelList.Search.SearchTextPanelController CurrentSearchPanel;
        public NoPCL.SimpleEventHandler OnSkinChange;

        /// <summary>
        /// Invokes the handler only when one is attached.
        /// </summary>
        internal void RaiseChangedVideoMode()
        {
            if (ChangedVideoMode != null)
                ChangedVideoMode();
        }

        /// <summary>
        /// Offers a left mode to the switch hook with an empty right mode (NoneNone) and default
        /// parameters. The hook's return value and any ref changes are discarded. The event is
        /// invoked without a null check, so a handler must already be attached.
        /// </summary>
        internal void DoSwitchModeHook(ELeftSideMode m)
        {
            ERightSideMode r = ERightSideMode.NoneNone;
            SwitchModeHook(ref m, ref r, new DialogPanels.DlgPanelInitParams());
        }

        /// <summary>
        /// Order matters: EditModeManager must exist before ChannelListState, which receives it.
        /// The helper managers all take this window, and the orientation handler is attached last,
        /// once the state OnRotate reads has been created.
        /// </summary>
        public AppWindow(MultiAppWindow.EWCID id)
        {
            WindowClassID = id;
            DisplayState = new DisplayState(this);
            EditModeManager = new UIC.ChannelList.AppWindowChannelListStates.EditModeManager(this);
            ChannelListState = (id == MultiAppWindow.EWCID.Main) ?
                new UIC.ChannelList.AppWindowChannelListStates.ChannelListState(EditModeManager) :
                new UIC.ChannelList.AppWindowChannelListStates.ChannelListState(AppWindowsManager.MainWindow.ChannelListState, EditModeManager);
            MenuHistory = new MenuHistory(this);
            AutoHideLeftSide = new UIC.LeftSide.AutoHideLeftSide(this);
            ChRightDescriptionPanelManager = new UIC.RightSide.ChRightDescriptionPanelManager(this);
            VideoTapMode = new UIC.Managers.VideoTapMode(this);
            AppWindowSearchManager = new UIC.ChannelList.Search.AppWindowSearchManager(this);
            MouseManager = new UIC.Managers.MouseManager(this);
            DisplayState.OnChangeOrientation += OnRotate;
        }

        /// <summary>
        /// Empty activation hook for subclasses.
        /// </summary>
        public virtual void OnActive()
        {
        }

        /// <summary>
        /// Screen size is stored first so that the layout recalculation that follows reads the new
        /// dimensions.
        /// </summary>
        public virtual void OnResize(double width, double height)
        {
            DisplayState.UpdateScreenSize(width, height);

            if(PanelsLayout!=null)
                PanelsLayout.OnMainScreenResize();
        }

        /// <summary>
        /// Resets the right side before the left; either manager may be absent.
        /// </summary>
        public void OnReset()
        {
            if (RightSideManager != null)
                RightSideManager.OnReset();
            if (LeftSideManager != null)
                LeftSideManager.OnReset();
        }

        /// <summary>
        /// Only the right side is told about suspension.
        /// </summary>
        public void OnSuspend()
        {
            if (RightSideManager != null)
                RightSideManager.OnSuspend();
        }

        /// <summary>
        /// Restarts the auto-hide timer, resumes the right side and OSD, and recalculates the
        /// layout for the current screen. It then reapplies the background for the right mode that
        /// is still active, and finally resumes the UpdateIndManager singleton.
        /// </summary>
        public void OnResume()
        {
            AutoHideLeftSide.Start();
            if (RightSideManager != null)
                RightSideManager.OnResume();
            if (OSD != null)
                OSD.OnResume();

            if(PanelsLayout!=null)
                PanelsLayout.OnMainScreenResize();

            if (RightSideManager != null)
                BackgroundManager_OnChangeMode(RightSideManager.RightSideMode);

            UpdateIndManager._m.OnResume();
        }

        /// <summary>
        /// Mirror of OnResume: stops auto-hide, pauses the OSD and the UpdateIndManager singleton.
        /// The side managers are not notified.
        /// </summary>
        public void OnPause()
        {
            AutoHideLeftSide.Stop();
            if (OSD != null)
                OSD.OnAppPause();
            UpdateIndManager._m.OnPause();
        }

        /// <summary>
        /// Teardown order: the top menu is destroyed first, then the right side gets a
        /// before-destroy call, the left side is destroyed, and the right side gets an
        /// after-destroy call. Right-side teardown is therefore split around the destruction of the
        /// left side.
        /// </summary>
        public virtual void OnClose()
        {
            TopMainMenuApi.OnDestroy();

            if (RightSideManager != null)
                RightSideManager.OnBeforeDestroy2();
            if (LeftSideManager != null)
                LeftSideManager.OnDestroy();
            if (RightSideManager != null)
                RightSideManager.OnAfterDestroy();
        }

        /// <summary>
        /// Called by CloseWindowOrApp for non-main windows; the base version does nothing, so such
        /// a window stays open unless a subclass overrides this.
        /// </summary>
        public virtual void AsyncCloseWindow()
        {
        }

        public virtual void ApplySkinAndTheme()
        {
        }

        /// <summary>
        /// Empty hook for subclasses, receiving the size after rotation.
        /// </summary>
        public virtual void AfterRotate(double width, double height)
        {
        }

        #region platform depended for base main activity render

        /// <summary>
        /// Base factory returns null; platform subclasses supply the real panel.
        /// </summary>
        public virtual RightSide.ChRightDescriptionPanelBase CreateChRightDescriptionPanel()
        {
            return null;
        }

        /// <summary>
        /// Base factory returns null for both radio and TV panels.
        /// </summary>
        public virtual UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase CreatePlaybackPanel(bool isRadio)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Empty or null captions are ignored, so this path cannot clear a caption, and nothing is
        /// shown while no caption model is attached.
        /// </summary>
        public void IUIMainApi_SetMenuCaption(string s, UIC.Layouts.ToolBarLayoutCaptionModelController.ECaptionSource src)
        {
            if (!string.IsNullOrEmpty(s))
            {
                if (LeftMenuPanelCaptionModel != null)
                {
                    LeftMenuPanelCaptionModel.SetCaption(s, src);
                }
            }
        }

        /// <summary>
        /// With no forced mode, the right side is asked first and the left side only when the right
        /// declines; a forced mode skips both because cmr already carries it. If the result mode is
        /// still None, nothing is shown. A keyboard request opens the menu as the left panel
        /// through a normal mode switch, while a pointer request shows a popup context menu built
        /// from the menu models.
        /// </summary>
        public void IUIMainApi_DoContextMenu(MenuEventParams menuEventParams, EMenuMode forceMenuMode = EMenuMode.None)
        {
            MenuListResult cmr = new MenuListResult(forceMenuMode);

            if (forceMenuMode == EMenuMode.None)
            {
                if (!RightSideManager.OnMenuButton(menuEventParams, ref cmr))
                {
                    LeftSideManager.OnMenuButton(menuEventParams, ref cmr);
                }
            }
            if (cmr.MenuMode != EMenuMode.None)
            {
                if (menuEventParams.IsKeyboard)
                {
                    IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new    DialogPanels.DlgPanelInitParams(cmr.MenuMode)
                    {
                        ObjectParam = cmr.SetChannelParams,
                        BoolParam = cmr.IsBindKey
                    });
                }
                else
                {
                    int outI = -1;
                    var list = MenuModelsFactory.CreateMenus3(this, cmr.MenuMode, new DialogPanels.DlgPanelInitParams() { ObjectParam = cmr.IsBindKey }, out outI, true);
                    // The popup is offset by the size of the button that opened it.
                    double ofs = menuEventParams.ButtonSize;
                    PlatformDepended.API.Menus.ShowContextMenu(list, this, GraphID.Current(), menuEventParams.View, null, 0, ofs);

                }
            }
        }

        #region right/left bg picture managers

        /// <summary>
        /// Called after every right-mode change in intApplyMode and on resume; the base version
        /// does nothing.
        /// </summary>
        public virtual void BackgroundManager_OnChangeMode(ERightSideMode mode)
        {
        }

        #endregion

        /// <summary>
        /// Normalizes a requested left/right pair into one the managers can show, using the current
        /// modes as context. Example: Home asks for Menu/NoneExtOrRadio with the main menu. When no
        /// radio panel is showing, NoneExtOrRadio becomes NoneExt2. The Menu left mode keeps the
        /// later fallbacks away, so a main window ends with Menu/NoneExt2, and a secondary window
        /// ends with Menu/NoneNone.
        /// </summary>
        protected virtual void FixNewMode(ref ELeftSideMode LeftSideMode, ref ERightSideMode vmode, ref DialogPanels.DlgPanelInitParams imps)
        {
            // Unknow means the caller keeps the current left panel.
            if (LeftSideMode == ELeftSideMode.Unknow)
                LeftSideMode = LeftSideManager.LeftSideMode;
            
            // When the TV sources panel is on the right, any request that keeps the right side,
            // except opening the TV sources root menu, replaces it with NoneExt2.
            if(vmode==ERightSideMode.NoChange&&
                RightSideManager.RightSideMode== ERightSideMode.RightTvSources&&
                (LeftSideMode!=ELeftSideMode.Menu||imps.MenuMode!= EMenuMode.TVSourcesRoot))
            {
                vmode = ERightSideMode.NoneExt2;
            }

            // After this line vmode is NoChange only if the right manager itself reports NoChange,
            // so the block below runs only in that case.
            vmode = (vmode == ERightSideMode.NoChange) ? RightSideManager.RightSideMode : vmode;
            if (vmode== ERightSideMode.NoChange)
            {
                if (RightSideMode.IsEpgPanel(RightSideManager.RightSideMode) && 
                    LeftSideMode != ELeftSideMode.ChannelList_TvRadio &&
                    LeftSideMode!=ELeftSideMode.Menu)
                {
                    vmode = ERightSideMode.NoneExt2;
                }
                else if(RightSideManager.RightSideMode == ERightSideMode.Scheduler&&
                    LeftSideMode!= ELeftSideMode.TeletextMenu &&
                    LeftSideMode != ELeftSideMode.SchedulerCommandsMenu &&
                    LeftSideMode != ELeftSideMode.ChannelsRelationsCommandMenu)
                {
                    vmode = ERightSideMode.NoneExt2;
                }
                else
                    vmode = RightSideManager.RightSideMode;
            }

            // In picture-in-picture only Video2 or the smallest info panel may stay on the right,
            // and the left panel is hidden.
            if (PlatformDepended.API.OsPictureInPicture!=null && PlatformDepended.API.OsPictureInPicture.IsPipMode())
            {
                if (vmode != ERightSideMode.Video2 && vmode != ERightSideMode.SmallestInfoForAndroidPiP)
                    vmode = ERightSideMode.SmallestInfoForAndroidPiP;

                LeftSideMode = ELeftSideMode.None;
            }

            // Command menus force their matching right panel, so the Teletext, Scheduler and
            // ChannelsRelations menus always pair with Teletext, Scheduler and ChannelsRelations.
            switch (LeftSideMode)
            {
                case ELeftSideMode.TeletextMenu:
                    vmode = ERightSideMode.Teletext;
                    break;
                case ELeftSideMode.SchedulerCommandsMenu:
                    vmode = ERightSideMode.Scheduler;
                    break;
                case ELeftSideMode.ChannelsRelationsCommandMenu:
                    vmode = ERightSideMode.ChannelsRelations;
                    break;

                // Reached with NoChange only in the case described above, where the manager
                // reports NoChange; the mode becomes NoneExt2 only when the right panel is
                // NoneNone.
                case ELeftSideMode.Menu:
                    if (RightSideManager.RightSideMode == ERightSideMode.NoneNone)
                        if (vmode == ERightSideMode.NoChange)
                            vmode = ERightSideMode.NoneExt2;
                    break;
            }

            // NoneExtOrRadio keeps the radio panel when one is showing and otherwise becomes
            // NoneExt2. When a radio panel is showing, the value is passed on unchanged.
            if (vmode == ERightSideMode.NoneExtOrRadio)
            {
                if (RightSideManager.RightSideMode != ERightSideMode.RadioOnRight && RightSideManager.RightSideMode != ERightSideMode.RadioOnTop2)
                {
                    vmode = ERightSideMode.NoneExt2;
                }
            }

            // In mobile portrait, radio or video is never shown with no left panel: the current
            // left panel and its parameters are kept when it is neither None nor ToolBar, and
            // otherwise the channel list is opened.
            if(DisplayState.IsMobilePortraitMode)
            {
                if(vmode==ERightSideMode.RadioOnTop2 || vmode == ERightSideMode.RadioOnRight || vmode == ERightSideMode.Video2)
                {
                    if(LeftSideMode==ELeftSideMode.None)
                    {
                        if (LeftSideManager.LeftSideMode != ELeftSideMode.None && LeftSideManager.LeftSideMode!= ELeftSideMode.ToolBar)
                        {
                            LeftSideMode = LeftSideManager.LeftSideMode;
                            imps = LeftSideManager.CurrentMenuPanelParam;

                        }else
                            LeftSideMode = ELeftSideMode.ChannelList_TvRadio;
                    }
                }
            }

            // RightOptions2 is kept only next to an options or menu panel. An empty right side
            // with no left panel falls back to the playback panel mode the detector reports, which
            // may itself be none.
            switch (vmode)
            {
                case ERightSideMode.RightOptions2:
                    if (!UIC.LeftSide.LeftSideMode.IsOptionsOrMenu(LeftSideMode))                        
                        vmode = MultiChannel.PlaybackChannelTypeDetector.GetPlaybackVideoPanelModeOrNone();
                    break;

                case ERightSideMode.NoneNone:
                case ERightSideMode.NoneExt2:
                    if (LeftSideMode == ELeftSideMode.None)
                        vmode = MultiChannel.PlaybackChannelTypeDetector.GetPlaybackVideoPanelModeOrNone();
                    break;

            }

            // Either radio mode is replaced by the one that fits the orientation: top in portrait,
            // right in landscape. A channel list is added when no left panel was chosen.
            if (vmode == ERightSideMode.RadioOnTop2 || vmode == ERightSideMode.RadioOnRight)
            {
                vmode = DisplayState.IsPortrait ? ERightSideMode.RadioOnTop2 : ERightSideMode.RadioOnRight;
                if(LeftSideMode==ELeftSideMode.None)
                    LeftSideMode = ELeftSideMode.ChannelList_TvRadio;
            }
            // EPG grids hide the left panel unless it is a menu.
            if ((vmode == ERightSideMode.EPG_GridNormal || vmode == ERightSideMode.EPG_GridTV) && LeftSideMode != ELeftSideMode.Menu)
            {
                LeftSideMode = ELeftSideMode.None;
            }

            // Only the main window uses NoneExt2; other windows get NoneNone instead.
            if (vmode == ERightSideMode.NoneExt2 && WindowClassID != MultiAppWindow.EWCID.Main)
                vmode = ERightSideMode.NoneNone;

            // Final fallback so the window is never blank: an empty right side with no left panel
            // opens the main menu.
            if((vmode==ERightSideMode.NoneExt2 || vmode == ERightSideMode.NoneNone) && LeftSideMode == ELeftSideMode.None)
            {
                LeftSideMode = ELeftSideMode.Menu;
                imps = new DialogPanels.DlgPanelInitParams(EMenuMode.MainMenu);
            }
        }

        /// <summary>
        /// Applies an already-routed request. After normalization, a pending resize is ended and
        /// layout calculation is paused while both sides change. The history push and the
        /// ModeSwitched notification come before layout calculation resumes, and the post-layout
        /// step and flags follow.
        /// </summary>
        internal void intApplyMode(ELeftSideMode leftSideMode, ERightSideMode rightSideMode, DialogPanels.DlgPanelInitParams imps)
        {
            FixNewMode(ref leftSideMode, ref rightSideMode, ref imps);
            bool changedPanel = false;

            if (PanelsLayout.bIsResizeMode)
            {
                PanelsLayout.OnEndResize();
            }

            // NoneExt2 and NoChange leave the channel list's EPG flag as it was; every other mode
            // sets it from whether the new right panel is an EPG panel.
            if (rightSideMode != ERightSideMode.NoneExt2 && rightSideMode != ERightSideMode.NoChange)
            {
                ChannelListState.SetEpgMode(RightSideMode.IsEpgPanel(rightSideMode));
            }

            if (Tools.Log.bEnabledLogs)
            {
                UILog.Log(string.Format("Result switch mode to {0}/{1}",
                    leftSideMode.ToString(), rightSideMode.ToString()));
            }

            // Stopped here and resumed further down; no return lies between the two calls, so the
            // pause always ends.
            PanelsLayout.StopLayoutCalculation();
            // A visible search is stopped when the new left panel is not a channel list, except
            // when both the current and the new right panel are EPG_List.
            if (!LeftSideMode.IsChannelList(leftSideMode) &&
                AppWindowSearchManager.IsSearchModeVisible())
            {
                if (rightSideMode != ERightSideMode.EPG_List || RightSideManager.RightSideMode != ERightSideMode.EPG_List)
                {
                    AppWindowSearchManager.StopSearch();
                }
            }

            EditModeManager.OnLeftSidePanelChanged(leftSideMode);
            UpdateOrientationIfNeed(leftSideMode, rightSideMode);
            // Set before SetMode2 so the left side can see the right mode that is about to be
            // applied.
            LeftSideManager.FutureVideoModeInSetMenuMode = rightSideMode;
            // The third argument is true only when video stays video (Video2 before and after).
            changedPanel = LeftSideManager.SetMode2(leftSideMode, imps, rightSideMode == ERightSideMode.Video2 && RightSideManager.RightSideMode == ERightSideMode.Video2, rightSideMode);

            // The right manager is called only on a real change; the background is refreshed for
            // the mode the manager actually took.
            if (rightSideMode != RightSideManager.RightSideMode)
            {
                changedPanel |= RightSideManager.SetMode(rightSideMode, imps);
                BackgroundManager_OnChangeMode(RightSideManager.RightSideMode);
            }

            // Every applied switch is recorded, even when no panel changed.
            MenuHistory.PushCurrentSate(leftSideMode, rightSideMode, imps);

            if (changedPanel && ModeSwitched != null)
                ModeSwitched(LeftSideManager.LeftSideMode, RightSideManager.RightSideMode);

            PanelsLayout.ResumeLayoutCalculation();

            PanelsLayout.AfterMainActivitySetModeAndRecalculationLayout(RightSideManager.RightSideMode);

            // With the right menu option on and an EPG, Scheduler or ChannelsRelations panel on
            // the right, left-equals-back mode is turned off for the channel list; in every other
            // case it is turned on.
            var v1 = (Options.RightMenuMode && (RightSideMode.IsEpgPanel(RightSideManager.RightSideMode) || RightSideManager.RightSideMode == ERightSideMode.Scheduler || RightSideManager.RightSideMode == ERightSideMode.ChannelsRelations));
            ChannelListState.bEnableLeftEqBackMode = !v1;

            // The playback tooltip event fires when video was requested or the left panel is
            // hidden.
            if (rightSideMode == ERightSideMode.Video2 || LeftSideMode.IsNone(leftSideMode))
            {
                TooltipsManager._m.OnEvent(this, TooltipsManager.EID.Playback, null);
            }
        }

        #region UIMainApi

        /// <summary>
        /// Public entry point for mode changes. Null parameters become defaults, so the hook and
        /// later steps always get an object. A hook returning true ends the request. Any active
        /// voice session is stopped. Opening in another window or as a popup dialog is tried first,
        /// except when this window shows just the toolbar with an empty right side; if neither
        /// takes it, the mode is applied here.
        /// </summary>
        public void IUIMainApi_SwitchMode(ELeftSideMode leftSideMode, ERightSideMode rightSideMode, DialogPanels.DlgPanelInitParams imps = null)
        {
            if (imps == null)
            {
                imps = new DialogPanels.DlgPanelInitParams();
            }

            if (Tools.Log.bEnabledLogs)
            {
                UILog.Log(string.Format("Switch mode to {0}/{1}", leftSideMode.ToString(), rightSideMode.ToString()));
            }

            if (SwitchModeHook != null)
            {
                if (SwitchModeHook(ref leftSideMode, ref rightSideMode, imps))
                    return;
            }

            AutoHideLeftSide.OnKeyEvent();

            if (Managers.VoiceManager._m.InProcess)
            {
                Managers.VoiceManager._m.Stop();
            }

            if (LeftSideManager.LeftSideMode != ELeftSideMode.ToolBar || RightSideManager.RightSideMode != ERightSideMode.NoneNone)
            {
                if (MultiAppWindow.TryOpenInNewWindow(this, leftSideMode, rightSideMode, imps))
                {
                    return;
                }


                if (DialogPanels.DlgPanelsFactory.CreatePopupDlgPanelIfNeed(leftSideMode, imps, this))
                {
                    return;
                }
            }

            intApplyMode(leftSideMode, rightSideMode, imps);
        }

        /// <summary>
        /// Requests a left panel with NoneNone on the right through the full switch path, so the
        /// popup dialog factory can take it.
        /// </summary>
        public void RaisePopupDlgPanel(ELeftSideMode m, DialogPanels.DlgPanelInitParams pip)
        {
            IUIMainApi_SwitchMode(m, ERightSideMode.NoneNone, pip);
        }

        /// <summary>
        /// Runs on every applied switch. EPG grids, the options and TV sources panels, and channel
        /// searching lock the screen to landscape; any other pair restores the orientation from
        /// settings. NoChange is resolved to the current right mode first.
        /// </summary>
        private void UpdateOrientationIfNeed(ELeftSideMode leftSideMode, ERightSideMode rightSideMode)
        {
            if (rightSideMode == ERightSideMode.NoChange)
                rightSideMode = RightSideManager.RightSideMode;

            ELockOrientation n = Managers.LockOrientation.SettingsMode;
            if (rightSideMode == ERightSideMode.EPG_GridNormal ||
                rightSideMode == ERightSideMode.EPG_GridTV ||
                rightSideMode == ERightSideMode.RightOptions2 ||
                rightSideMode == ERightSideMode.RightTvSources ||
                leftSideMode == ELeftSideMode.ChannelSearching)
            {
                n = ELockOrientation.Landscape;
            }
            Managers.LockOrientation.SetMode2(n);
        }

        /// <summary>
        /// Reports None while no left manager is attached.
        /// </summary>
        public ELeftSideMode IUIMainApi_GetMenuMode()
        {
            return (LeftSideManager!=null) ? LeftSideManager.LeftSideMode : ELeftSideMode.None;
        }

        /// <summary>
        /// Resize starts interactive resize mode and is consumed at once, without reaching the hook
        /// or the managers. Any other command goes to the hook, then the right side; the left side
        /// gets it only when the right side returns false, and the result is false when neither
        /// handles it.
        /// </summary>
        public bool IUIMainApi_SendSimpleCommand(EUICSimpleCommands cmd)
        {
            if (cmd == EUICSimpleCommands.Resize)
            {
                PanelsLayout.OnBeginResize(false);
                return true;
            }

            if(VideoPanelCommandHook!=null)
            {
                VideoPanelCommandHook(cmd);
            }
            
            if (RightSideManager != null)
            {
                if (RightSideManager.SendSimpleCommand(cmd, null))
                    return true;
            }

            if (LeftSideManager != null)
            {
                return LeftSideManager.SendSimpleCommand(cmd, null);
            }

            return false;
        }

        /// <summary>
        /// A submenu mode exists only while the left panel is a menu with parameters; otherwise
        /// None.
        /// </summary>
        public EMenuMode IUIMainApi_GetMenuSubMode()
        {
            if (LeftSideManager.LeftSideMode == ELeftSideMode.Menu && LeftSideManager.CurrentMenuPanelParam != null)
            {
                return LeftSideManager.CurrentMenuPanelParam.MenuMode;
            }

            return EMenuMode.None;
        }

        public int IUIMainApi_GetChListPanelWidth()
        {
            return PanelsLayout.GetChListPanelWidth();
        }

        public bool IUIMainApi_IsSearchMode()
        {
            return AppWindowSearchManager.IsSearchModeVisible();
        }

        /// <summary>
        /// Starts a search as if a Search key had been pressed down.
        /// </summary>
        public void IUIMainApi_DoSearch()
        {
            AppWindowSearchManager.CommonDoSearch(new Helpers.UICKeyEventArgs(Actions.MyKeycode.Search, true));
        }

        public void IUIMainApi_ApplyMenuPanelResult(UIC.LeftSide.MenuPanelResult mr)
        {
            LeftSideManager.ApplyMenuPanelResult(mr);
        }

        /// <summary>
        /// The main window asks through the application close dialog; other windows close through
        /// AsyncCloseWindow.
        /// </summary>
        protected virtual void CloseWindowOrApp()
        {
            if (WindowClassID == MultiAppWindow.EWCID.Main)
            {
                PopupDialogs.MessageBox.CloseApplicationDialog();
            }
            else
            {
                AsyncCloseWindow();
            }
        }

        /// <summary>
        /// Back handling while video fills the right side; returns false in any other right mode.
        /// For normal back with no left panel, the OSD gets the first chance, then the short-tap
        /// action decides between the channel info context menu and the EPG or channel list. With a
        /// left panel open outside mobile portrait, the panel is hidden. Level-up back opens the
        /// EPG or channel list only when the second tap is not set to do so.
        /// </summary>
        protected virtual bool DoBackInVideoMode(EBackType bt, ELeftSideDialogButton btn)
        {
            if (RightSideManager.RightSideMode != ERightSideMode.Video2)
                return false;

            if (bt != EBackType.UpToNextMenuLevel)
            {
                if (LeftSideMode.IsNone(LeftSideManager.LeftSideMode))
                {
                    if (OSD!=null && OSD.OnBackPressed() )
                        return true;
                    if (Managers.VideoTapMode.ShortClickAction == Actions.EAction.ChannelInfo)
                    {
                        IUIMainApi_DoContextMenu(MenuEventParams.FromRemoteControl(), EMenuMode.None);
                    }
                    else
                    {
                        MenuPanelFunctions.ShowEpgOrTvChannelList(this);
                    }
                    return true;
                }
                if (!DisplayState.IsMobilePortraitMode)
                {
                    IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                    return true;
                }
                if (btn == ELeftSideDialogButton.Unknow)
                    btn = ELeftSideDialogButton.Cancel;
            }
            else
            {
                if (!VideoTapMode.bOpenChannelListBySecondTap)
                {
                    if (LeftSideMode.IsNone(LeftSideManager.LeftSideMode))
                    {
                        MenuPanelFunctions.ShowEpgOrTvChannelList(this);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each step may consume the request and stop the chain. In order: the hook, voice, edit
        /// mode, search, the virtual keyboard, the top dialog (skipped for
        /// NormalAndNoCloseMessageBox), the description panel, video back, the right side, the left
        /// side and menu history. When nothing consumes it, a Normal back closes the window or
        /// application, and any other type tries to restore playback.
        /// </summary>
        public void IUIMainApi_Back(EBackType bt, ELeftSideDialogButton btn = ELeftSideDialogButton.Unknow, bool isHardwareButton = false)
        {
            if (Tools.Log.bEnabledLogs)
            {
                UILog.Log("UIMainApi_Back");
            }

            bool dontCloseMsgBox;

            if (SwitchModeHook != null)
            {
                // MeldaTra_DoBack tells the hook that this is a back request rather than a mode
                // switch; its ObjectParam is the back type.
                ELeftSideMode m = ELeftSideMode.MeldaTra_DoBack;
                ERightSideMode r = ERightSideMode.NoneNone;
                if (SwitchModeHook(ref m, ref r , new DialogPanels.DlgPanelInitParams() { ObjectParam = bt }))
                    return;
            }

            // Nothing can be handled without a right side, so the request is dropped.
            if (RightSideManager == null)
                return;
            // A running voice session absorbs the back press: it is stopped and nothing else
            // happens.
            if (Managers.VoiceManager._m.InProcess)
            {
                Managers.VoiceManager._m.Stop();
                return;
            }

            dontCloseMsgBox = false;
            // This type behaves as Normal except that it leaves an open message box in place.
            if (bt == EBackType.NormalAndNoCloseMessageBox)
            {
                bt = EBackType.Normal;
                dontCloseMsgBox = true;
            }

            if (EditModeManager.BackPressed())
                return;

            if (AppWindowSearchManager.BackPressed())
                return;

            if (PlatformDepended.API.VirtKeyboard.HideKeyboardIfNeed())
                return;

            if (!dontCloseMsgBox)
            {
                if (DispatchKeyEventBack.DispatchKeyEvent_TryCloseTopDialog())
                {
                    return;
                }
            }

            if (ChRightDescriptionPanelManager.OnBackPressed())
                return;

            if (RightSideManager.RightSideMode == ERightSideMode.Video2 )
            {
                if(DoBackInVideoMode(bt, btn))
                    return;
            }

            if (RightSideManager.OnBackPressed2(bt, isHardwareButton))
                return;
            if (LeftSideManager.OnBackPressed(btn, isHardwareButton))
                return;
            if (TryBackByMenuHistory(btn))
                return;

            if (bt == EBackType.Normal)
            {
                CloseWindowOrApp();
            }
            else
            {
                // With nothing playing, the last playback that was not stopped is restarted with
                // its channel info forced visible, after switching to an empty left side. While
                // playing, a non-Normal back only hides the left panel over video.
                if (!CPC.Engines.Main.IsAnyPlayback())
                {
                    var v = CPC.Engines.CurrentChannelStore.GetLastNotStoppedPlaybackParams();
                    if (v != null && v.IsPlayback)
                    {
                        IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                        v.bForceShowChannelInfo = true;
                        CPC.Engines.Main.SetCurrentChannel(v);
                    }
                }
                else
                {
                    if (RightSideManager.RightSideMode == ERightSideMode.Video2)
                    {
                        IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                    }
                }
            }
        }

        /// <summary>
        /// The root of history decides what counts as the main screen: the TV/radio channel list
        /// when history is rooted in it, otherwise the main menu panel.
        /// </summary>
        public virtual bool IsMainMenuNow()
        {
            if (MenuHistory.Item.IsChannelListInRoot())
            {
                return (LeftSideManager.LeftSideMode == ELeftSideMode.ChannelList_TvRadio);
            }
            else
            {
                return (LeftSideManager.LeftSideMode == ELeftSideMode.Menu && LeftSideManager.CurrentMenuPanelParam != null &&
                            LeftSideManager.CurrentMenuPanelParam.MenuMode == EMenuMode.MainMenu);
            }
        }

        /// <summary>
        /// Matches only the list and both grid EPG modes.
        /// </summary>
        private bool IsEpg(ERightSideMode v)
        {
            return v == ERightSideMode.EPG_List || v == ERightSideMode.EPG_GridNormal || v == ERightSideMode.EPG_GridTV;
        }

        /// <summary>
        /// Returns false when history is empty, or when the popped state is the root and the main
        /// screen is already showing, so the caller falls through to closing. When the left panel
        /// is not a menu and both the current and the popped right modes are EPG, the entry is
        /// skipped by popping again. The chosen state is applied through IUIMainApi_SwitchMode,
        /// which records it in history again.
        /// </summary>
        bool TryBackByMenuHistory(ELeftSideDialogButton btn)
        {
            var hist = MenuHistory.PopPrevState(this);
            if (hist == null)
                return false;

            ELeftSideMode currentLeft = this.IUIMainApi_GetMenuMode();
            ERightSideMode vrno = this.IUIMainApi_VideoPanel_GetMode();

            // Customization sees the popped state together with the current modes before anything
            // changes.
            CPC.Customization.Manager.Current.OnBackPressed(hist, vrno, currentLeft);

            if (hist.IsRoot())
                if (IsMainMenuNow())
                    return false;

            ERightSideMode currentVideo = hist.RightSideMode;

            if (currentLeft != ELeftSideMode.Menu && IsEpg(vrno) && IsEpg(hist.RightSideMode))
                return TryBackByMenuHistory(btn);

            // Backing out of VOD over video, or out of the channel list, opens the main menu with
            // the right side unchanged; leaving the channel list also clears history.
            if ((currentLeft == ELeftSideMode.VOD && currentVideo == ERightSideMode.Video2) 
                || (currentLeft == ELeftSideMode.ChannelList_TvRadio))
            {
                if (currentLeft == ELeftSideMode.ChannelList_TvRadio)
                    MenuHistory.Clear();

                currentVideo = ERightSideMode.NoChange;
                hist.MenuPanelMode = ELeftSideMode.Menu;
                hist.DlgPanelInitParams = new DialogPanels.DlgPanelInitParams(EMenuMode.MainMenu);
            }
            else
            {
                switch (currentVideo)
                {
                    case ERightSideMode.Video2:
                    case ERightSideMode.RadioOnRight:
                    case ERightSideMode.RadioOnTop2:
                    case ERightSideMode.NoneNone:
                    case ERightSideMode.NoneExt2:
                        {
                            // Example: an entry of Video2 while nothing plays gives NoChange, and
                            // while playing Video2 is restored. An entry of NoneExt2 while playing
                            // gives NoChange, and while idle NoneExt2 is restored.
                            bool needPlayback = (currentVideo == ERightSideMode.NoneNone || currentVideo == ERightSideMode.NoneExt2);
                            if (MultiChannel.ProgTVMultiChannelManager._m.IsPlayback == needPlayback)
                            {
                                currentVideo = ERightSideMode.NoChange;
                            }
                        }
                        break;
                }
            }

            IUIMainApi_SwitchMode(hist.MenuPanelMode, currentVideo, hist.DlgPanelInitParams);

            return true;
        }

        public void IUIMainApi_UpdateMenuPanelView()
        {
            LeftSideManager.UpdateMenuPanelView();
        }

        /// <summary>
        /// In EPG mode the caption comes from customization; otherwise it is the localized Epg_List
        /// string.
        /// </summary>
        public string IUIMainApi_GetDefaultVideoPanelCaption()
        {
            return ChannelListState.bEpgMode ? CPC.Customization.Manager.Current.GetStringValue(BaseCustom.EString.GuideMenu) :
                    CPC.Loc.g.GetString("Epg_List");
        }

        /// <summary>
        /// NoneNone stands in while no right manager is attached.
        /// </summary>
        public ERightSideMode IUIMainApi_VideoPanel_GetMode()
        {
            if (RightSideManager == null)
                return ERightSideMode.NoneNone;
            return RightSideManager.RightSideMode;
        }

        /// <summary>
        /// Resets the auto-hide timer as if a key had been pressed.
        /// </summary>
        public void IUIMainApi_AnyEventForNotSleep()
        {
            if(AutoHideLeftSide!=null)
                AutoHideLeftSide.OnKeyEvent();
        }

        /// <summary>
        /// Tries three sources in turn and clears history on success. Current playback goes
        /// full-screen, unless a radio panel is showing, which gives false. Next comes a route node
        /// selected in the channel list, then the stored current channel ID. In both of these the
        /// empty layout is applied before the channel is started.
        /// </summary>
        public bool OpenCurrentChannelAndClearDialogHistory()
        {
            if (CPC.Engines.Main.IsAnyPlayback())
            {
                if (RightSideManager.RightSideMode == ERightSideMode.RadioOnRight ||
                    RightSideManager.RightSideMode == ERightSideMode.RadioOnTop2)
                    return false;

                IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.Video2, new DialogPanels.DlgPanelInitParams());
                MenuHistory.Clear();
                return true;
            }

            Node curNode = ChannelListState.CurrentNode;
            if (curNode != null)
            {
                if (curNode.Type == Node.EType.Route)
                {
                    IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                    SetChannelParams v = new SetChannelParams(curNode, false);
                    CPC.Engines.Main.SetCurrentChannel(v);
                    MenuHistory.Clear();
                    return true;
                }
            }

            var chid = CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
            if (!chid.IsEmpty())
            {
                IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                SetChannelParams v = SetChannelParams.ParamsForChannelID(chid, false);
                CPC.Engines.Main.SetCurrentChannel(v);
                MenuHistory.Clear();
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// True only when the OSD did not claim the key (the flag passed in), no left panel is
        /// shown, video fills the right side and no popup is open.
        /// </summary>
        private bool IsFullScreenVideo(bool osdProcessByGui)
        {
            return  !osdProcessByGui &&
                LeftSideMode.IsNone(LeftSideManager.LeftSideMode) &&
                RightSideManager.RightSideMode == ERightSideMode.Video2 &&
                !DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false);
        }

        /// <summary>
        /// Subclass hook that runs after long-press handling; returning true consumes the key.
        /// </summary>
        protected virtual bool CustomKeyDispatch(Actions.MyKeycode key, bool isDown)
        {
            return false;
        }

        /// <summary>
        /// Tracks back key down/up pairs so a long back press can close the window.
        /// </summary>
        Managers.LongBackToExitDetection _LongBackToExitDetection = new Managers.LongBackToExitDetection();
        
        /// <summary>
        /// Returns true when the key was consumed. routeToOS asks the caller to pass the key on to
        /// the platform. Stages run in a fixed order and the first one that claims the key ends
        /// dispatch. The raw key (key0) drives the volume and character-range checks, while the
        /// updated key drives everything else.
        /// </summary>
        public bool DispatchKeyEvent(Helpers.UICKeyEventArgs args, out bool routeToOS)
        {
            routeToOS = false;

            if (PanelsLayout == null)
                return false;

            Actions.MyKeycode key0 = args.Key;

            if(Tools.Log.bEnabledLogs)
            {
                UILog.Log(string.Format("DispatchKeyEvent {0}-{1} long{2} rep{3}",
                    key0, args.bIsDown, args.bIsLongPress, args.RepeatCount0ForFirst));
            }

            // During a forced exit every key is swallowed.
            if (LifeCycle.MainLifeCycle._m.bForceTotalExit)
            {
                if(CPC.Engines.Settings.CpcEnginesOptions.LogEnabled== BaseEngineCP.ELogMode.Verbose)
                        UILog.Log("keys: res=bForceTotalExit");
                return true;
            }

            AutoHideLeftSide.OnKeyEvent();
            if (args.bIsDown)
                AppWindowSearchManager.OnAnyKey();

            var key = args.UpdatedKey;

            Managers.InputTypeManager.OnAnyTouchEvent2(key);

            // Skipped when customization hides long and double back; otherwise a detected long
            // back closes at once.
            if (key== Actions.MyKeycode.Back && !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.NoLongOrDoubleBack))
            {
                if(_LongBackToExitDetection.Detect(key, args.bIsDown))
                {
                    CloseWindowOrApp();
                    return true;
                }
            }
            // Any other key breaks a double-back sequence measured in
            // FinalDispatchNotProcessedKeyEvent.
            if (key != Actions.MyKeycode.Back)
                _LastBackButtonTime = DateTime.MinValue;
            
            if (Actions.ActionsManager.DoGlobalKeyHookEvent(key, args.bIsDown))
            {
                if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                    UILog.Log("key: res=global hook");
                
                return true;
            }

            // editboxFocus holds the result of DispatchKeyEvent_NotFocused. When it is false and
            // text has focus, every key other than back, OK, up, down and page keys is left to the
            // text field; on iOS-family platforms it is also routed to the OS.
            bool editboxFocus = DispatchKeyEventBack.DispatchKeyEvent_NotFocused();
            if (!editboxFocus && DispatchKeyEventBack.DispatchKeyEvent_IsTextInFocus())
            {
                if (!Actions.MyKeycodes.IsBackKey(key) && !Actions.MyKeycodes.IsOKKey(key) &&
                    key != Actions.MyKeycode.DpadUp && key != Actions.MyKeycode.DpadDown && key != Actions.MyKeycode.PageDown && key != Actions.MyKeycode.PageUp &&
                    key != Actions.MyKeycode.Back)
                {
                    if(CPC.Customization.GlobalCPC.IsAnyIOSPlatform)
                        routeToOS = true;

                    if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                        UILog.Log("keys: res=IsTextInFocus=false");

                    return false;
                }
            }

            // Any popup dialog reported with the text-box flag set gets the key unconsumed.
            if(DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(true))
                return false;

            if (UIC.Managers.LongPressManager2.OnAnyKey(key, args.bIsDown, args.bIsLongPress))
            {
                if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                    UILog.Log("keys: res=LongPress");

                return true;
            }

            if (CustomKeyDispatch(key, args.bIsDown))
                return true;

            bool isPlayback = MultiChannel.ProgTVMultiChannelManager._m.IsPlayback;

            // With custom audio control, volume keys go to the OS instead of the app.
            if (CPC.Engines.Audio.ControlType == CPC.Engines.Audio.EControlType.Custom)
            {
                if (key0 == Actions.MyKeycode.VolumeDown || key0 == Actions.MyKeycode.VolumeUp || key0 == Actions.MyKeycode.VolumeMute)
                {
                    routeToOS = true;
                    return false;
                }
            }

            // Arrow and page keys move focus onto the back button, or onto the first left item
            // when that fails; dispatch then continues, so the key can still be handled below.
            if (editboxFocus)
            {
                if (Actions.MyKeycodes.IsArrowKeyAndPage(key))
                {
                    if (_BackButton == null || !_BackButton.FocusToBackButton())
                    {
                        LeftSideManager.SendSimpleCommand(EUICSimpleCommands.FocusToFirstItem, null);
                    }
                }
            }

            bool asInSearchMode = AppWindowSearchManager.IsSearchModeVisible();
            bool f1 = false;
            // The OSD sees keys only over video and outside search. It may set f1 without
            // consuming the key, and f1 then blocks the Enter and D-pad video handling below.
            if (RightSideManager.RightSideMode == ERightSideMode.Video2)
            {
                if (!asInSearchMode)
                {
                    if (OSD!=null && OSD.OsdOnKeypress(args, ref f1))
                    {
                        if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                            UILog.Log("keys: res=OSD");

                        return true;
                    }
                }
            }

            // While resizing, every key goes to the layout and is consumed.
            if (PanelsLayout.bIsResizeMode)
            {
                PanelsLayout.DispatchKeyInResizeMode(key, args.bIsDown);

                if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                    UILog.Log("keys: res=Resize");
                
                return true;
            }

            // Bound actions run unless search is visible or the left side reserves the key.
            if (!asInSearchMode && !LeftSideManager.IsReserveThisKey(key) && 
                Actions.ActionsManager._m.TryExecuteByKeycode(key, args.bIsDown, isPlayback))
            {
                if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                    UILog.Log("keys: res=Action");

                return true;
            }

            // Number keys, the Backslash to Home range (inclusive) and Search start a
            // type-to-search over the channel list, EPG, radio or video when search is not already
            // visible. They return false either way. For that reason the Search and Home cases
            // below run only while search is visible or when the updated key differs from the raw
            // one.
            bool isKeypadNumpad = ((int)key0) >= ((int)Actions.MyKeycode.Num0) && ((int)key0) <= ((int)Actions.MyKeycode.Num9);

            if ((isKeypadNumpad || (key0 >= Actions.MyKeycode.Backslash && key0 <= Actions.MyKeycode.Home) || key0 == Actions.MyKeycode.Search) &&
                !asInSearchMode)
            {
                if (args.bIsDown)
                {
                    ERightSideMode v = RightSideManager.RightSideMode;
                    if ((LeftSideMode.IsChannelList(LeftSideManager.LeftSideMode) || RightSideMode.IsEpgPanel(v) || v == ERightSideMode.RadioOnRight || v == ERightSideMode.RadioOnTop2) ||
                         v == ERightSideMode.Video2)
                    {
                        // A number key also raises a tooltip whose action switches channel
                        // numbering to LCN-only numbers and remote input to numbers only.
                        if (isKeypadNumpad)
                            TooltipsManager._m.OnEvent(this, TooltipsManager.EID.AskNumberUsing, delegate { ChList.ChListOptions._m.SetChNumberStrategyAndUpdateLists(ChList.ChListOptions.EChNumberStrategy.LcnOnlyNumbers); Managers.InputTypeManager.RcKeyboardMode = Managers.InputTypeManager.ETextInputType.OnlyNumbers; });

                        AppWindowSearchManager.CommonDoSearch(args);
                    }
                }

                return false;
            }

            switch (key)
            {
                case Actions.MyKeycode.Search:
                    {
                        if (args.bIsDown)
                        {
                            IUIMainApi_DoSearch();
                        }

                        if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                            UILog.Log("keys: res=Search");
                        
                        return true;
                    }
                case Actions.MyKeycode.Home:
                    {
                        if (args.bIsDown)
                            IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoneExtOrRadio, new DialogPanels.DlgPanelInitParams(EMenuMode.MainMenu));

                        if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                            UILog.Log("keys: res=Home");
                        
                        return true;
                    }

                // Over full-screen video with no left panel or popup, and not claimed by the OSD,
                // Enter cycles the video tap mode, or runs the long-press action on a long press.
                // Otherwise it falls through to return false.
                case Actions.MyKeycode.Enter:
                    {
                        if (editboxFocus && RightSideManager.RightSideMode == ERightSideMode.Video2 &&
                            LeftSideMode.IsNone(LeftSideManager.LeftSideMode) && !DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false))
                        {
                            if (!f1)
                            {
                                if (args.bIsDown)
                                {
                                    if (args.bIsLongPress)
                                    {
                                        VideoTapMode.DoLongPressAction();
                                    }
                                    else
                                    {
                                        VideoTapMode.DoNextMode();
                                    }
                                }

                                if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                                    UILog.Log("keys: res=Enter");
                                return true;

                            }
                        }
                        break;
                    }

                // With bNextChannelByUpKey on, Down means ChannelMinus; Up does the opposite.
                case Actions.MyKeycode.DpadDown:
                case Actions.MyKeycode.PageDown:
                    {
                        if (IsFullScreenVideo(f1))
                        {
                            if (args.bIsDown)
                            {
                                PlatformDepended.API.UiSounds.PlayDown();
                                Actions.ActionsManager._m.Execute(Options.bNextChannelByUpKey ? Actions.EAction.ChannelPlus : Actions.EAction.ChannelMinus);
                            }

                            if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                                UILog.Log("keys: res=Down");

                            return true;
                        }
                    }
                    break;
                case Actions.MyKeycode.DpadUp:
                case Actions.MyKeycode.PageUp:
                    {
                        if (IsFullScreenVideo(f1))
                        {
                            if (args.bIsDown)
                            {
                                PlatformDepended.API.UiSounds.PlayUp();
                                Actions.ActionsManager._m.Execute(Options.bNextChannelByUpKey ? Actions.EAction.ChannelMinus : Actions.EAction.ChannelPlus);
                            }

                            if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                                UILog.Log("keys: res=Up");
                            
                            return true;
                        }
                    }
                    break;
                // Left and right over full-screen video play their sound and start the first
                // left/right action.
                case Actions.MyKeycode.DpadLeft:
                case Actions.MyKeycode.DpadRight:
                    {
                        if (IsFullScreenVideo(f1))
                        {
                            if (args.bIsDown)
                            {
                                if (key == Actions.MyKeycode.DpadLeft)
                                    PlatformDepended.API.UiSounds.PlayLeft();
                                else
                                    PlatformDepended.API.UiSounds.PlayRight();

                                Actions.ActionsManager._m.DoFirstLeftRight(this, key);
                            }

                            if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                                UILog.Log("keys: res=Left/Right");
                            
                            return true;
                        }
                    }
                    break;

                // Unknown keys are consumed so nothing else reacts to them.
                case Actions.MyKeycode.Unknown:
                    {
                        if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                            UILog.Log("keys: res=Unknow");

                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Time of the last handled back press; MinValue, which is also its initial default, means
        /// no pending double press.
        /// </summary>
        DateTime _LastBackButtonTime;

        /// <summary>
        /// Handles a back key nothing else consumed; both down and up events are consumed. With
        /// long/double back hidden by customization, every press is a plain back, and repeats
        /// become UpToNextMenuLevel. Otherwise a long or repeated press closes the window or app.
        /// Two presses within 500 ms either close, when double-back exit is on, or show the
        /// long-back tooltip and still go back.
        /// </summary>
        public bool FinalDispatchNotProcessedKeyEvent(UIC.Helpers.UICKeyEventArgs args)
        {
            var key = args.UpdatedKey;
            if(key != Actions.MyKeycode.Back)
            {
                return false;
            }

            if (args.bIsDown)
            {
                PlatformDepended.API.UiSounds.PlayClick();
                if (PlatformDepended.API.VirtKeyboard.HideKeyboardIfNeed())
                    return true;

                if(CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.NoLongOrDoubleBack))
                {
                    IUIMainApi_Back(args.RepeatCount0ForFirst == 0 ? EBackType.Normal : EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, true);
                }
                else
                if (args.bIsLongPress || (args.RepeatCount0ForFirst > 0))
                {
                    CloseWindowOrApp();
                }
                else
                {
                    DateTime utcNow = DateTime.UtcNow;
                    bool closeApp = false;
                    // Example: presses at 0 ms and 400 ms fall within 500 ms. If the press closes
                    // the window, the stored time is reset so a third press cannot pair with it.
                    if (utcNow - _LastBackButtonTime <= TimeSpan.FromMilliseconds(500))
                    {
                        if (Options.bDoubleBackForExit)
                        {
                            CloseWindowOrApp();
                            _LastBackButtonTime = DateTime.MinValue;
                            closeApp = true;
                        }
                        else
                        {
                            TooltipsManager._m.OnEvent(this, TooltipsManager.EID.LongBackForExit, null);
                        }
                    }

                    if (!closeApp)
                    {
                        _LastBackButtonTime = utcNow;
                        // Repeat counts above zero were taken by the close branch, so this
                        // normally issues a Normal back.
                        IUIMainApi_Back(args.RepeatCount0ForFirst == 0 ? EBackType.Normal : EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, true);
                    }
                }
            }

            if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
                UILog.Log("keys: res=UIC back");
            
            return true;
        }

        /// <summary>
        /// Outside the menu panel, the wheel changes volume while video or radio is shown. Example:
        /// one notch of 120 with VolumeStep 5 gives 120 / (120 / 5) = 5, so one notch moves the
        /// volume by exactly one step.
        /// </summary>
        public bool OnGlobalMouseWheelHook(float delta)
        {
            if(RightSideManager != null && PanelsLayout.IsMouseInMenuPanel()==false)
            {
                var v = RightSideManager.RightSideMode;
                if(v==ERightSideMode.Video2 || v == ERightSideMode.RadioOnRight || v==ERightSideMode.RadioOnTop2)
                {
                    float f = delta / (120f / Options.VolumeStep);
                    Actions.Items.VolumeDown.AddDeltaVolume100(f);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps video and panels consistent after rotation. Turning to mobile portrait over
        /// full-screen video opens the EPG or channel list; turning away hides a left panel over
        /// video. RightSideManager is read without its own null check.
        /// </summary>
        public void OnRotate()
        {
            if (DisplayState == null || LeftSideManager == null)
                return;

            if (DisplayState.IsMobilePortraitMode)
            {
                if (LeftSideManager.LeftSideMode == ELeftSideMode.None && RightSideManager.RightSideMode == ERightSideMode.Video2)
                {
                    MenuPanelFunctions.ShowEpgOrTvChannelList(this);
                }
            }
            else
            {
                if (LeftSideManager.LeftSideMode != ELeftSideMode.None && RightSideManager.RightSideMode == ERightSideMode.Video2)
                {
                    IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                }
            }
        }

        /// <summary>
        /// Callbacks the platform window supplies for dialog and focus queries during key and back
        /// dispatch.
        /// </summary>
        public interface IDispatchKeyEventBack
        {
            bool DispatchKeyEvent_IsAnyPopupDialog(bool onlyIfTextBox);
            bool DispatchKeyEvent_IsTextInFocus();
            bool DispatchKeyEvent_NotFocused();
            bool DispatchKeyEvent_TryCloseTopDialog();

            bool FocusSearch(bool toLeft);
            bool MyKeyProcessor2(UIC.Helpers.UICKeyEventArgs args);
        }
    }

}
