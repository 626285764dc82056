/*
 * Coordinates the main screen: it decides which left menu panel and which video panel mode are
 * shown, and turns key presses, Back presses and mouse-wheel turns into mode switches or actions.
 * IUIMainApi_SwitchMode is the central path: it normalizes the requested pair of modes through a
 * chain of rules, applies the left panel first and the video panel second, records the result in
 * MenuHistory, and then lets the layout recalculate. The panel managers, layout and caption model
 * live in static fields that must be assigned before most methods run. InitActivity must supply
 * the key-event callback before DispatchKeyEvent or IUIMainApi_Back are used. DispatchKeyEvent
 * passes each key down a fixed chain of handlers, any of which may consume it;
 * FinalDispatchNotProcessedKeyEvent handles Back and Escape separately and times repeated presses.
 */
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using CPC.UI;
using CPC.UI.MenuPanels;
using NoPCL;
using PlatformDepended;
using System;
using System.Text;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.Helpers;
using UIC.Layouts;
using UIC.Managers;
using UIC.OSD;
using UIC.PopupDialogs;
using UIC.UIElemetModels.TopButtons;

namespace UIC.UIManager
{
    /// <summary>
    /// Serves both the main UI API and the caption panel owner interface; most members either
    /// delegate to the static panel managers or funnel into IUIMainApi_SwitchMode.
    /// </summary>
    public class MainUIManager : IUIMainApi, UIC.Layouts.IMenuCaptionPanelOwner
    {

        /// <summary>
        /// Callbacks supplied by the hosting activity, so key handling can ask about popup and
        /// focus state and close message boxes without depending on the activity type.
        /// </summary>
        public interface IDispatchKeyEventBack
        {
            bool DispatchKeyEvent_IsAnyPopupDialog();
            bool DispatchKeyEvent_IsTextInFocus();
            bool DispatchKeyEvent_NotFocused();

            bool DispatchKeyEvent_TryHideMessageBoxes();
        };

        /// <summary>
        /// Shared instance created at type load; state such as the Back timing and the activity
        /// callback lives on this instance, not in the static fields.
        /// </summary>
        public static MainUIManager _m = new MainUIManager();
     
        /// <summary>
        /// Most methods dereference this and VideoPanelManager without a null check, so both must
        /// be assigned before key events or mode switches arrive.
        /// </summary>
        public static LeftMenuPanelManager LeftMenuPanelManager;
        public static VideoPanelManager VideoPanelManager;
        /// <summary>
        /// Created eagerly; it is notified through OnKeyEvent on every key that passes the early
        /// checks, on mode switches and on IUIMainApi_AnyEventForNotSleep.
        /// </summary>
        public static AutoHideMenuPanel AutoHideMenuPanel = new AutoHideMenuPanel();
        
        /// <summary>
        /// May stay null; DispatchKeyEvent checks it before trying to move focus to it.
        /// </summary>
        static public  IBackButton BackButton = null;

        public static PanelsLayoutManager PanelsLayout;

        public static LeftPanelMenuCaptionLayout LeftMenuPanelCaptionModel2;


        public delegate void SwitchModeHookHandler(ELeftPanelMode panelmode, EVideoPanelMode vmode, MenuPanelInitParams imps);
        /// <summary>
        /// While any handler is subscribed, both IUIMainApi_SwitchMode and IUIMainApi_Back forward
        /// to it and return, so none of the normal mode logic runs.
        /// </summary>
        public event SwitchModeHookHandler SwitchModeHook;
        /// <summary>
        /// Invokes the event directly without a null check, so at least one handler must be
        /// subscribed before this is called.
        /// </summary>
        internal void DoSwitchModeHook(ELeftPanelMode m)
        {
            SwitchModeHook(m, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
        }

        public delegate void VideoPanelCommandHookHandler(EVideoPanelsCommands cmd);
        /// <summary>
        /// Unlike SwitchModeHook, this hook does not replace normal handling: the command still
        /// goes to the video panel afterwards.
        /// </summary>
        public event VideoPanelCommandHookHandler VideoPanelCommandHook;

        IDispatchKeyEventBack _DispatchKeyEventBack;
        public IDispatchKeyEventBack DispatchKeyEventBack
        {
            get
            {
                return _DispatchKeyEventBack;
            }
        }


        /// <summary>
        /// Must run before DispatchKeyEvent or IUIMainApi_Back, since both call through
        /// _DispatchKeyEventBack without a null check.
        /// </summary>
        public void InitActivity(IDispatchKeyEventBack act)
        {
            _DispatchKeyEventBack = act;
        }

        /// <summary>
        /// Returns true after showing something playable and clearing the menu history. During
        /// playback it goes back to full-screen video. Otherwise it tries the channel-list node
        /// currently selected, if it is a TV or Radio node, and then the stored current channel ID
        /// for the current graph. It returns false when playback is in a radio layout or nothing
        /// can be started.
        /// </summary>
        public bool OpenCurrentChannelAndClearDialogHistory()
        {
            if (Main.IsAnyPlayback())
            {
                // In radio layouts the video panel is left alone and history is kept.
                if (VideoPanelManager.VideoPanelMode == EVideoPanelMode.RadioOnRight || VideoPanelManager.VideoPanelMode == EVideoPanelMode.RadioOnTop2)
                    return false;

                IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.Video2, new MenuPanelInitParams());
                MenuHistory.Clear();
                return true;
            }
            else
            {
                var n = UIChList.State.CurrentNode;
                if (n != null)
                {
                    if (n.Type == Node.EType.TV || n.Type == Node.EType.Radio)
                    {
                        // Switching to None/NoneExt while nothing plays makes
                        // IUIMainApi_SwitchMode open the main menu; the channel is started only
                        // afterwards.
                        IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoneExt, new MenuPanelInitParams());
                        Main.SetCurrentChannel(new SetChannelParams(n, false));
                        MenuHistory.Clear();
                        return true;
                    }
                }

                // Fallback when the selected node is missing or not a channel: the last remembered
                // channel ID for the active graph.
                var id = CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
                if (!id.IsEmpty())
                {
                    IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoneExt, new MenuPanelInitParams());
                    Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(id, false));
                    MenuHistory.Clear();
                    return true;
                }

            }

            return false;
        }


        /// <summary>
        /// An empty caption or a missing caption model leaves the previous caption in place.
        /// </summary>
        public void IUIMainApi_SetMenuCaption(string s)
        {
            if (!string.IsNullOrEmpty(s) && LeftMenuPanelCaptionModel2 != null)
            {
                LeftMenuPanelCaptionModel2.SetCaption(s);
            }
        }

        public void IUIMainApi_DoContextMenu()
        {
            // The video panel gets the menu button first; the left menu handles it only when the
            // video panel returns false.
            if (!VideoPanelManager.OnMenuButton())
            {
                LeftMenuPanelManager.OnMenuButton();
            }
        }

        public void IUIMainApi_ClearDialogHistory()
        {
            MenuHistory.Clear();
        }

		/// <summary>
		/// Normalizes the request, then applies it. Steps: let a hook take over; cancel voice;
		/// refuse to stop a channel while recording; map layout-specific modes; choose the video
		/// mode paired with certain left menus; decide what NoChange means when leaving EPG or
		/// Scheduler; promote an empty screen to Video2 or to the main menu; then set the left
		/// panel, the video panel and history inside one paused layout pass. The final pair can
		/// differ from the request, and history stores the final pair.
		/// </summary>
		public void IUIMainApi_SwitchMode(ELeftPanelMode panelmode, EVideoPanelMode vmode, MenuPanelInitParams imps)
		{
			if (Tools.Log.bEnabledLogs)
				UILog.Log(string.Format("Switch mode to {0}/{1}", panelmode.ToString(), vmode.ToString()));

			// A subscribed hook receives the raw request before any normalization.
			if (SwitchModeHook != null)
			{
				SwitchModeHook(panelmode, vmode, imps);
				return;
			}

			AutoHideMenuPanel.OnKeyEvent();

			// An active voice session that blocks auto-hiding is stopped, and the switch goes on.
			if(VoiceManager.IsNotPossibleAutoHideLeftMenu())
			{
				VoiceManager.Stop();
			}

			// Only NoneExt is refused during a recording; other video modes still switch.
			if (BaseEngine.RecordProcessID.IsAnyRecording() && vmode == EVideoPanelMode.NoneExt)
			{
				MessageBox.ShowMessageBox(g.GetString("Caption_Error"), g.GetString("It is impossible to stop the channel during record"));
				return;
			}


			// RadioOnTop2 exists only in portrait; landscape gets RadioOnRight.
			if (vmode == EVideoPanelMode.RadioOnTop2 && !DisplayState.IsPortret)
				vmode = EVideoPanelMode.RadioOnRight;

			// FullscreenSwitch acts as a toggle and never changes the video panel. With no left
			// panel open it becomes NoChange. If the requested panel and parameters match the open
			// ones, the left panel is closed. Example: a Teletext menu is open and the same
			// request arrives again, so panelmode becomes None and the menu closes.
			if (vmode == EVideoPanelMode.FullscreenSwitch)
			{
                if (LeftPanelMode.IsNone(LeftMenuPanelManager.LeftPanelMode)) // правое открыто
					vmode = EVideoPanelMode.NoChange;
				else
				{
					// Если есть только правое меню

					if (MenuPanelInitParams.IsSame(panelmode, LeftMenuPanelManager.CurrentMenuPanelParam, imps))
					{
						panelmode = ELeftPanelMode.None;
						vmode = EVideoPanelMode.NoChange;
					}
					else
						vmode = EVideoPanelMode.NoChange;
				}
			}

			// An active resize is finished before the panels change.
			if (PanelsLayout.bIsResizeMode)
				PanelsLayout.OnEndResize();


			// These three left menus always come with their own video panel mode, whatever was
			// requested.
			if (panelmode == ELeftPanelMode.TeletextMenu)
				vmode = EVideoPanelMode.Teletext;

			if (panelmode == ELeftPanelMode.SchedulerCommandsMenu)
				vmode = EVideoPanelMode.Scheduler;

			if (panelmode == ELeftPanelMode.ChannelsRelationsCommandMenu)
				vmode = EVideoPanelMode.ChannelsRelations;


			// Это костыль. А то после ClearDialogHistory() панели скрываются...
			if (panelmode == ELeftPanelMode.Menu && VideoPanelManager.VideoPanelMode == EVideoPanelMode.NoneNone && vmode == EVideoPanelMode.NoChange)
				vmode = EVideoPanelMode.NoneExt;


			// NoChange is resolved against the current video panel. Leaving an EPG panel for any
			// left mode other than the two channel lists or Menu clears the video panel. Leaving
			// Scheduler for anything other than the Teletext, Scheduler or ChannelsRelations menus
			// does the same.
			if (vmode == EVideoPanelMode.NoChange)
			{
				if (VideoPanelMode.IsEpgPanel(VideoPanelManager.VideoPanelMode))
				{
					// Если выходим из правого меню
					if (panelmode != ELeftPanelMode.ChannelList_History 
						&& panelmode != ELeftPanelMode.ChannelList_TvRadio
						&& panelmode != ELeftPanelMode.Menu)
						vmode = EVideoPanelMode.NoneExt;
				}

				if (VideoPanelManager.VideoPanelMode == EVideoPanelMode.Scheduler)
				{
					// Если выходим из правого меню
					if (panelmode != ELeftPanelMode.TeletextMenu 
						&& panelmode != ELeftPanelMode.SchedulerCommandsMenu
						&& panelmode != ELeftPanelMode.ChannelsRelationsCommandMenu)
						vmode = EVideoPanelMode.NoneExt;
				}
			}


            // The video mode that will be in effect once the switch completes, whether it was
            // given explicitly or kept.
            EVideoPanelMode fromVideoPanelMode = vmode == EVideoPanelMode.NoChange
                                        ? VideoPanelManager.VideoPanelMode
                                        : vmode;

            // Example: Back from a menu while a channel plays asks for None/NoChange over an empty
            // video panel, and this turns the request into full-screen Video2 so the playback
            // becomes visible.
            if (fromVideoPanelMode == EVideoPanelMode.NoneExt
                || fromVideoPanelMode == EVideoPanelMode.NoneNone)
            {

                if (panelmode == ELeftPanelMode.None)
                    if (Main.IsAnyPlayback())
				    {
						fromVideoPanelMode = vmode = EVideoPanelMode.Video2;
					}
            }





            // The EPG grids leave room only for the main menu on the left; any other left panel
            // request is dropped.
            switch(fromVideoPanelMode)
            {
				case EVideoPanelMode.EPG_GridTV:
				case EVideoPanelMode.EPG_GridNormal:
					if (panelmode != ELeftPanelMode.Menu) // можно только при открытии меню
						panelmode = ELeftPanelMode.None;
					break;
            }



            // Only an explicit, non-empty mode updates the channel list's EPG flag; NoneExt and
            // NoChange keep it.
            switch (vmode)
            {
                case EVideoPanelMode.NoneExt:
                    break;

                case EVideoPanelMode.NoChange:
                    break;

                default:
                    UIChList.State.SetEpgMode(VideoPanelMode.IsEpgPanel(vmode));
                    break;

            }


			if (Tools.Log.bEnabledLogs)
				UILog.Log(string.Format("Result switch mode to {0}/{1}", panelmode.ToString(), vmode.ToString()));

            // Layout calculation is paused from here until ResumeLayoutCalculation, and no step in
            // between returns early.
            PanelsLayout.StopLayoutCalculation();

			// ediff is the effective video mode: the current one for NoChange, otherwise the
			// requested one.
			EVideoPanelMode ediff = vmode == EVideoPanelMode.NoChange ? VideoPanelManager.VideoPanelMode : vmode;


			// A request for an empty video panel with no left panel opens the main menu, replacing
			// imps.
			if (vmode == EVideoPanelMode.NoneExt || vmode == EVideoPanelMode.NoneNone)
			{
				if (panelmode == ELeftPanelMode.None)
				{
					{

						panelmode = ELeftPanelMode.Menu;
						imps = new MenuPanelInitParams(EMenuMode.MainMenu);
					}
				}

			}

			// The left panel is set before the video panel changes, so it is told the upcoming
			// video mode here. The last argument is true only when full-screen video stays
			// full-screen.
			LeftMenuPanelManager.g_FurureVideoModeInSetMenuMode = ediff;
			LeftMenuPanelManager.SetMode2(panelmode, imps, ediff == EVideoPanelMode.Video2 && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2);

			// The video panel and the background manager are touched only for an explicit mode.
			if (vmode != EVideoPanelMode.NoChange)
			{
                VideoPanelManager.SetMode(vmode, imps);
                UicApi.Owner.BackgroudManager_OnChangeMode(VideoPanelManager.VideoPanelMode);
            }



			// History records the normalized result, not the original request.
			MenuHistory.PushCurrentSate(panelmode, ediff, imps);

			ChList.Node selectedNode = null;


			// The current video mode is read after SetMode, so the left panel sees the new mode;
			// the node passed is always null.
			LeftMenuPanelManager.OnVideoPanelChanged(VideoPanelManager.VideoPanelMode, selectedNode);


            PanelsLayout.ResumeLayoutCalculation();

            PanelsLayout.AfterMainActivitySetModeAndRecalculationLayout(VideoPanelManager.VideoPanelMode);

            // With the right-menu option on, left-equals-back is turned off while the video panel
            // shows EPG, Scheduler or ChannelsRelations.
            UIChList.State.bEnableLeftEqBackMode = !(Options.RightMenuMode && (VideoPanelMode.IsEpgPanel(VideoPanelManager.VideoPanelMode) || 
				VideoPanelManager.VideoPanelMode == EVideoPanelMode.Scheduler || 
				VideoPanelManager.VideoPanelMode == EVideoPanelMode.ChannelsRelations));


            // Raises the playback tooltip event whenever the switch ends on full-screen video or
            // with the left panel closed.
            if (vmode == EVideoPanelMode.Video2 || LeftPanelMode.IsNone(panelmode))
            {
                TooltipsManager._m.OnEvent(TooltipsManager.EID.Playback, null);
            }
        }


        public ELeftPanelMode IUIMainApi_GetMenuMode()
        {
            // Returns None while the left panel manager is not yet assigned.
            if (LeftMenuPanelManager == null)
            {
                return ELeftPanelMode.None;
            }
            else
            {
                return LeftMenuPanelManager.LeftPanelMode;
            }
        }

        public bool IUIMainApi_SendMenuPanelCommand(EMenuPanelCommands cmd)
        {
            // Resize is handled here by starting layout resize mode, and is never forwarded to the
            // left panel.
            if (cmd == EMenuPanelCommands.Resize)
            {
                PanelsLayout.OnBeginResize(false);
                return true;
            }
            return LeftMenuPanelManager.SendMenuPanelCommand(cmd);
        }

        public void IUIMainApi_SendVideoPanelCommand(EVideoPanelsCommands cmd)
        {
            // The hook sees the command first, and the video panel still receives it.
            if (VideoPanelCommandHook != null)
            {
                VideoPanelCommandHook(cmd);
            }

            if (VideoPanelManager != null)
            {
                VideoPanelManager.SendVideoPanelCommand(cmd);
            }

        }

        public EMenuMode IUIMainApi_GetMenuSubMode()
        {
            // A submenu exists only when the left panel shows Menu and has parameters; otherwise
            // the result is None.
            if (LeftMenuPanelManager.LeftPanelMode == ELeftPanelMode.Menu && LeftMenuPanelManager.CurrentMenuPanelParam != null)
            {
                return LeftMenuPanelManager.CurrentMenuPanelParam.MenuMode;
            }
            return EMenuMode.None;
        }

        public int IUIMainApi_GetEpgChListPanelWidth()
        {
            return PanelsLayout.GetEpgChListPanelWidth();
        }

        public int IUIMainApi_GetChListPanelWidth()
        {
            return PanelsLayout.GetChListPanelWidth();
        }

        public bool IUIMainApi_IsSearchMode()
        {
            return ChannelSearchManager.IsSeachModeVisible();
        }

        public void IUIMainApi_DoSearch()
        {
            ChannelSearchManager.CommonDoSearch(new UICKeyEventArgs(MyKeycode.Search, true));
        }

        public void IUIMainApi_ApplyMenuPanelResult(MenuPanelResult mr)
        {
            LeftMenuPanelManager.ApplyMenuPanelResult(mr);
        }

        public void IUIMainApi_ApplyNewScale()
        {
            // Nothing is rescaled before the video panel manager exists; the caption is rescaled
            // only inside that check.
            if (VideoPanelManager != null)
            {
                VideoPanelManager.UpdateAfterScale();

                if (LeftMenuPanelCaptionModel2 != null)
                    LeftMenuPanelCaptionModel2.UpdateAfterScale();

            }
        }
        


        /// <summary>
        /// Receives every key's updated code and up/down state in DispatchKeyEvent; when Detect
        /// returns true, the close-application dialog is shown.
        /// </summary>
        private LongBackToExitDetection _LongBackToExitDetection = new LongBackToExitDetection();

        /// <summary>
        /// Time of the last short Back press, used by FinalDispatchNotProcessedKeyEvent; any other
        /// key resets it to MinValue, so two Backs with another key between them do not count as a
        /// quick repeat.
        /// </summary>
        DateTime _LastBackButtonTime;

        /// <summary>
        /// Offers Back to a fixed chain of handlers and stops at the first one that takes it: hook,
        /// voice, edit mode, message boxes, description panel, full-screen video handling, search,
        /// video panel, left panel. Only if none take it does it fall through to exit, resume or
        /// close.
        /// </summary>
        public void IUIMainApi_Back(EBackType bt, EMenuPanelDialogButton btn, bool isHardwareButton = false)
        {
            if (Tools.Log.bEnabledLogs)
                UILog.Log(string.Format("UIMainApi_Back"));

            // With a hook subscribed, Back is reported as the MeldaTra_DoBack left mode and
            // nothing else happens.
            if (SwitchModeHook != null)
            {
                SwitchModeHook(ELeftPanelMode.MeldaTra_DoBack, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
                return;
            }


            if (VideoPanelManager == null)
                return;

            // Here, unlike in IUIMainApi_SwitchMode, stopping voice consumes the Back.
            if(VoiceManager.IsNotPossibleAutoHideLeftMenu())
			{
				VoiceManager.Stop();
				return;
			}

            bool bOnlyCloseMessageBox = false;
            // Behaves like Normal except that the message box step is skipped.
            if (bt == EBackType.NormalAndNoCloseMessageBox)
            {
                bt = EBackType.Normal;
                bOnlyCloseMessageBox = true;
            }


            // Back first leaves channel-list edit mode and does nothing more.
            if (UIChList.State.bEditMode)
            {
                UIChList.State.SetEditMode(false);
                return;
            }



            if (!bOnlyCloseMessageBox)
            {
                if (_DispatchKeyEventBack.DispatchKeyEvent_TryHideMessageBoxes())
                    return;
            }

            if (ChRightDescriptionPanelManager.OnBackPressed())
                return;


            // On full-screen video with no left panel, the OSD gets Back first; otherwise,
            // depending on the tap mode, the context menu or the EPG/channel list opens. With a
            // left panel open, active search is closed first, else the panel is closed. Either way
            // Back stops here.
            if(bt != EBackType.UpToNextMenuLevel)
            {
                if (VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2)
                {
                    if (LeftPanelMode.IsNone(LeftMenuPanelManager.LeftPanelMode))
                    {
                        if (OSDManager._m.OnBackPressed())
                        {

                        }
                        else if (VideoTapMode.bChannelListOnFirstTap)
                        {
                            IUIMainApi_DoContextMenu();
                        }
                        else
                        {
                            MenuPanelFunctions.ShowEpgOrTvChannelList();
                        }
                        return;
                    }

                    if (ChannelSearchManager.BackPressed())
                        return;

                    IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                    return;
                }
            }
            else
            {
                // For UpToNextMenuLevel, unless channels open by second tap, bare full-screen
                // video opens the EPG or channel list.
                if (!VideoTapMode.bOpenChannelListBySecondTap)
                {
                    if (LeftPanelMode.IsNone(LeftMenuPanelManager.LeftPanelMode))
                    {
                        if (VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2)
                        {
                            MenuPanelFunctions.ShowEpgOrTvChannelList();
                            return;
                        }
                    }
                }
            }



            if (ChannelSearchManager.BackPressed())
                return;


            if (VideoPanelManager.OnBackPressed2(bt, isHardwareButton))
                return;

            if (LeftMenuPanelManager.OnBackPressed(btn,isHardwareButton))
                return;


            // Reached only when no handler consumed Back: a long press asks to close the
            // application.
            if(bt == EBackType.LongPress)
			{
                MessageBox.CloseApplicationDialog();
				return;
			}
            else if(!Main.IsAnyPlayback())
            {
                // With nothing playing, the last playback that was not stopped is resumed, forcing
                // its channel info to show.
                var p =  CurrentChannelStore.GetLastNotStopedPlaybackParams();
                if(p != null && p.IsPlayback)
                {
                    IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoneExt, new MenuPanelInitParams());
                    p.bForceShowChannelInfo = true;
                    Main.SetCurrentChannel(p);
                    return;
                }
            }
            else if(VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2)
            {
                IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
            }
           

            return;
        }



        public void IUIMainApi_UpdateMenuPanelView()
        {
            LeftMenuPanelManager.UpdateMenuPanelView();
        }

        public string IUIMainApi_GetDefaultVideoPanelCaption()
        {
            // The caption follows the channel list's EPG flag rather than the video panel mode.
            return (!UIChList.State.bEpgMode)
                       ? g.GetString("Channel list")
                       : Manager.Current.GetGuideMenuCaption();
        }

        public EVideoPanelMode IUIMainApi_VideoPanel_GetMode()
        {
            // Returns NoneNone before the video panel manager exists.
            if (VideoPanelManager == null)
                return EVideoPanelMode.NoneNone;
            return VideoPanelManager.VideoPanelMode;
        }


        public void IUIMainApi_AnyEventForNotSleep()
        {
            // Counts as user activity for the auto-hiding menu panel, the same as a key press.
            if (AutoHideMenuPanel != null)
            {
                AutoHideMenuPanel.OnKeyEvent();
            }
        }

        #region MenuCaptionPanelOwner
        public bool IMenuCaptionPanelOwner_IsSearchMode()
        {
            return IUIMainApi_IsSearchMode();
        }

        public void IMenuCaptionPanelOwner_DoSearchMode()
        {
            IUIMainApi_DoSearch();
        }

        public bool IMenuCaptionPanelOwner_IsMainMenuNow()
        {
            return LeftMenuPanelManager.IsMainMenuNow();
        }

        /// <summary>
        /// Always false for this manager.
        /// </summary>
        public bool IMenuCaptionPanelOwner_IsMainActivity()
        {
            return false;
        }

        #endregion MenuCaptionPanelOwner


        /// <summary>
        /// True only for bare full-screen video: the OSD did not claim the key through the GUI, no
        /// left panel, Video2 mode and no popup dialog.
        /// </summary>
        private bool IsFullScreenVideo(bool osdProcessByGui)
        {
            return !osdProcessByGui
                   && LeftPanelMode.IsNone(LeftMenuPanelManager.LeftPanelMode)
                   && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2
                   && !_DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog();
        }


        /// <summary>
        /// Returns true when the key is consumed, false to let it pass on. routeToOS is set true
        /// only for volume keys while audio is controlled outside the player. Handlers run in a
        /// fixed order: exit state, long Back, global hooks, text focus, long press, volume, OSD,
        /// resize, actions, letter/digit search, then per-key defaults. k is the raw key, while
        /// most checks use UpdatedKey.
        /// </summary>
        public bool DispatchKeyEvent(UICKeyEventArgs args, out bool routeToOS)
        {
            routeToOS = false;

            // Before the layout exists, no key is handled.
            if (PanelsLayout == null)
                return false;

            var k = args.Key;
            if(Tools.Log.bEnabledLogs)
                UILog.Log(string.Format("DispatchKeyEvent {0}-{1} long{2} rep{3}",k,args.bIsDown,args.bIslongPress, args.RepeatCount0ForFirst));

            // During a forced total exit, every key is swallowed.
            if (MainLifeCycle._m.bForceTotalExit)
            {
                if(CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                {
                    UILog.Log(string.Format("keys: res=bForceTotalExit"));
                }
                return true;
            }

            AutoHideMenuPanel.OnKeyEvent();


            // Search is notified only on key-down, before any handler can consume the key.
            if (args.bIsDown)
                ChannelSearchManager.OnAnyKey();


            {
                // Любое нажатие кнопок удаленки сбрасывает режим

                MyKeycode kUpdated = args.UpdatedKey;

                InputTypeManager.OnAnyTouchEvent2(kUpdated);
            }



            {
                MyKeycode kUpdated = args.UpdatedKey;

                // A detected long Back shows the exit dialog before any other handler runs.
                if (_LongBackToExitDetection.Detect(kUpdated, args.bIsDown))
                {
                    MessageBox.CloseApplicationDialog();
                    return true;
                }
                if (kUpdated != MyKeycode.Back) // любая кнопка кроме Back
                    _LastBackButtonTime = DateTime.MinValue;



                // Global hooks take precedence over focus, OSD and panels.
                if (ActionsManager.DoGlobalKeyHookEvent(kUpdated, args.bIsDown))
                {
                    if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                    {
                        UILog.Log(string.Format("key: res=global hook"));
                    }

                    return true;
                }

                bool isNotFocusedInPopup = _DispatchKeyEventBack.DispatchKeyEvent_NotFocused();

                // When a text field has focus, every key except Back, OK, Up/Down and Page keys
                // returns false so it reaches the field.
                if (!isNotFocusedInPopup)
                {
                    if (_DispatchKeyEventBack.DispatchKeyEvent_IsTextInFocus())
                    {
                        if (!MyKeycodes.IsBackKey(kUpdated) && !MyKeycodes.IsOKKey(kUpdated)
                            && kUpdated != MyKeycode.DpadUp
                            && kUpdated != MyKeycode.DpadDown
                            && kUpdated != MyKeycode.PageDown
                            && kUpdated != MyKeycode.PageUp
                            && kUpdated != MyKeycode.Back)
                        {
                            if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                            {
                                UILog.Log(string.Format("keys: res=IsTextInFocus=false"));
                            }

                            return false;
                        }
                    }
                }



                if (LongPressManager.OnAnykey(kUpdated, args.bIsDown, args.bIslongPress))
                {

                    if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                    {
                        UILog.Log(string.Format("keys: res=LongPress"));
                    }

                    return true;
                }




                // Volume keys are checked on the raw key, and only while audio is controlled
                // outside the player.
                if (Audio.ControlType == Audio.EControlType.OutSideVlcPlaying)
                {
                    if (k == MyKeycode.VolumeDown || k == MyKeycode.VolumeUp || k == MyKeycode.VolumeMute)
                    {
                        routeToOS = true;
                        return false;
                    }
                }

                // With nothing focused, arrow and page keys first move focus to the back button or
                // the first menu item; the key then continues down the chain.
                if (isNotFocusedInPopup && MyKeycodes.IsArrowKeyAndPage(kUpdated))
                {
                    if (BackButton == null || (!BackButton.FocusToBackButton()))
                    {
                        LeftMenuPanelManager.SendMenuPanelCommand(EMenuPanelCommands.FocusToFirstItem);
                    }
                }

                bool isSearchModeVisible = ChannelSearchManager.IsSeachModeVisible();

                bool bOsdProcessByGui = false;

                // The OSD is asked only on full-screen video without search; even when it returns
                // false it may set bOsdProcessByGui, which later stops Enter and arrow handling.
                if (VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2 && !isSearchModeVisible && OSDManager._m.OsdOnKeypress(args, ref bOsdProcessByGui))
                {
                    if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                    {
                        UILog.Log(string.Format("keys: res=OSD"));
                    }
                    return true;
                }


                // In resize mode every remaining key goes to the layout and is consumed.
                if (PanelsLayout.bIsResizeMode)
                {
                    PanelsLayout.DispatchKeyInResizeMode(kUpdated, args.bIsDown);

                    if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                    {
                        UILog.Log(string.Format("keys: res=Resize"));
                    }

                    return true;
                }


                bool bNowPlayback = PlaybackPanelManager._m.IsPlayback;
                // Keys reserved by the left panel, or any key while search is visible, skip the
                // action table.
                if (!isSearchModeVisible && !LeftMenuPanelManager.IsReservThisKey(kUpdated) 
                    && ActionsManager._m.TryExecuteByKeycode(kUpdated, args.bIsDown, bNowPlayback))
                {
                    if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                    {
                        UILog.Log(string.Format("keys: res=Action"));
                    }
                    return true;
                }






                // Digits, letters and Search start a search when it is not yet visible, but only
                // over channel lists, EPG, radio or full-screen video. The method returns false
                // either way, so a Search key reaches the switch below only while search is
                // already visible.
                bool bAskNumberAsSearch = (MyKeycode.D0 <= k && k <= MyKeycode.D9);

                if (bAskNumberAsSearch || (MyKeycode.A <= k && k <= MyKeycode.Z) || k == MyKeycode.Search)
                {
                    if (!isSearchModeVisible)
                    {
                        if (args.bIsDown)
                        {
                            var c = VideoPanelManager.VideoPanelMode;

                            if (LeftPanelMode.IsChannelList(LeftMenuPanelManager.LeftPanelMode)
                                        || VideoPanelMode.IsEpgPanel(c)
                                        || c == EVideoPanelMode.RadioOnRight
                                        || c == EVideoPanelMode.RadioOnTop2
                                        || c == EVideoPanelMode.Video2
                                        )
                            {
                                if (bAskNumberAsSearch)
                                {
                                    // The delegate given with the tooltip switches channel
                                    // numbering to AbsolutAnyKeysNumber1000 and the remote
                                    // keyboard to digits only.
                                    TooltipsManager._m.OnEvent(TooltipsManager.EID.AskNumberUsing, delegate
                                    {
                                        ChListOptions._m.SetChNumberStrategyAndUpdateLists(ChListOptions.EChNumberStrategy.AbsolutAnyKeysNumber1000);
                                        InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.OnlyNumbers;
                                        return;
                                    });
                                }

                                ChannelSearchManager.CommonDoSearch(args);
                            }

                        }
                        return false;
                    }
                }

                switch (kUpdated)
                {
                    case MyKeycode.Search:
                        if (args.bIsDown)
                        {
                            IUIMainApi_DoSearch();
                        }

                        if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                        {
                            UILog.Log(string.Format("keys: res=Search"));
                        }

                        return true;

                    // Home opens the main menu on key-down; the key-up is consumed too.
                    case MyKeycode.Home:
                        if (args.bIsDown)
                            {
                            IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoneExt, new MenuPanelInitParams(EMenuMode.MainMenu));
                        }

                        if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                        {
                            UILog.Log(string.Format("keys: res=Home"));
                        }

                        return true;


                    case MyKeycode.Enter:
                        // Enter works as a video tap only on bare full-screen video with nothing
                        // focused, and only if the OSD did not claim it, unless it is a long
                        // press.
                        if (isNotFocusedInPopup && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2 && LeftPanelMode.IsNone(LeftMenuPanelManager.LeftPanelMode) && !_DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog())
                        {
                            if (!bOsdProcessByGui || args.bIslongPress)
                            {
                                if (args.bIsDown)
                                {

                                    VideoTapMode.DoNextMode();

                                    // Registers the long-press action for this Enter in addition
                                    // to the short tap handled just above.
                                    LongPressManager.PossibleWaitLongPress(delegate
                                    {
                                        VideoTapMode.DoLongPressAction();
                                    });

                                }

                                if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                                {
                                    UILog.Log(string.Format("keys: res=Enter"));
                                }

                                return true;
                            }
                        }
                        break;

                    case MyKeycode.DpadDown:
                    case MyKeycode.PageDown:
                        // Down switches channel; with bNextChannelByUpKey set it goes to PrevInCh,
                        // otherwise to NextInCh. Up does the opposite.
                        if (IsFullScreenVideo(bOsdProcessByGui))
                        {
                            if (args.bIsDown)
                            {
                                PlatformDepended.UiSounds.PlayDown();

                                ActionsManager._m.Execute(Options.bNextChannelByUpKey ? EAction.NextInCh : EAction.PrevInCh);

                            }

                            if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                            {
                                UILog.Log(string.Format("keys: res=Down"));
                            }

                            return true;
                        }
                        break;
                    case MyKeycode.DpadUp:
                    case MyKeycode.PageUp:
                        if (IsFullScreenVideo(bOsdProcessByGui))
                        {
                            if (args.bIsDown)
                            {
                                PlatformDepended.UiSounds.PlayUp();

                                ActionsManager._m.Execute(Options.bNextChannelByUpKey ? EAction.PrevInCh : EAction.NextInCh);

                            }

                            if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                            {
                                UILog.Log(string.Format("keys: res=Up"));
                            }

                            return true;
                        }
                        break;
                    case MyKeycode.DpadLeft:
                    case MyKeycode.DpadRight:
                        if (IsFullScreenVideo(bOsdProcessByGui))
                        {
                            if (args.bIsDown)
                            {
                                if (kUpdated == MyKeycode.DpadLeft)
                                    PlatformDepended.UiSounds.PlayLeft();
                                else
                                    PlatformDepended.UiSounds.PlayRight();

                                // Left and Right delegate to ActionsManager; both key-down and
                                // key-up are consumed.
                                ActionsManager._m.DoFirstLeftRight(kUpdated);

                            }

                            if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                            {
                                UILog.Log(string.Format("keys: res=Left/Right"));
                            }

                            return true;
                        }
                        break;

                    // Unknown keys are consumed so they do not go any further.
                    case MyKeycode.Unknown:

                        if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                        {
                            UILog.Log(string.Format("keys: res=Unknow"));
                        }

                        return true;

                }
            }


            return false;
        }




        /// <summary>
        /// Handles only Back and Escape and consumes both key-down and key-up. A long press or a
        /// repeat shows the exit dialog. A short press within 2 seconds of the previous one raises
        /// the long-Back tooltip. Example: presses at 0 s and 1.5 s raise the tooltip; presses at 0
        /// s and 3 s do not.
        /// </summary>
        public bool FinalDispatchNotProcessedKeyEvent(UICKeyEventArgs args)
        {
            var k = args.UpdatedKey;

            
            if (k == MyKeycode.Back || k == MyKeycode.Escape)
            {
                if (args.bIsDown)
                {
                    UiSounds.PlayClick();

                    if (args.bIslongPress || args.RepeatCount0ForFirst > 0)
                    {
                        MessageBox.CloseApplicationDialog();
                    }
                    else
                    {

                        DateTime n = DateTime.UtcNow;
                        if (n - _LastBackButtonTime < TimeSpan.FromSeconds(2))
                        {
                            TooltipsManager._m.OnEvent(TooltipsManager.EID.LongBackForExit, null);
                        }

                        _LastBackButtonTime = n;


                        // Marked as a hardware button so the panels can tell it from an on-screen
                        // back.
                        IUIMainApi_Back(args.RepeatCount0ForFirst == 0 ? EBackType.Normal : EBackType.LongPress, EMenuPanelDialogButton.Unknow, true);
                    }
                }

                if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbos)
                {
                    UILog.Log(string.Format("keys: res=UIC back"));
                }

                return true;
            }


            return false;
        }






        /// <summary>
        /// The wheel changes volume only over full-screen video and outside the menu panel. The
        /// step is delta divided by 120 over VolumeStep. Example: delta 120 with VolumeStep 5 gives
        /// 120 / 24 = 5, so one 120 unit of delta moves volume by VolumeStep. Returns true only
        /// when it is consumed.
        /// </summary>
        public bool OnGlobalMouseWhellHook(float delta)
        {
            if (VideoPanelManager != null && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video2)
            {
                if (!PanelsLayout.IsMouseInMenuPanel())
                {
                    VolumeDown.AddDeltaVolume100(delta / (120f / Options.VolumeStep));

                    return true;
                }
            }
            return false;
        }
    }
}
