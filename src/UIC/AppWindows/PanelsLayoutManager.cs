/*
 * Base layout controller for one AppWindow. It turns the current orientation and right-side mode
 * into a layout mode (EPLMMode) and a menu-width bucket, and sizes the channel-list panel as a
 * fraction of the screen. Mode changes, rotation and screen resizes feed into
 * AfterMainActivitySetModeAndRecalculationLayout, which sets both values and then calls the
 * UpdatePanelSizes hook. Resizing by keys or by dragging changes the stored width fraction for the
 * current bucket and re-runs UpdatePanelSizes. The sizing and mode hooks are empty virtual methods
 * here for derived classes to fill, and a counter lets callers suspend layout recalculation.
 */
using UIC.Actions;

namespace UIC.AppWindows
{
    public class PanelsLayoutManager
    {
        public AppWindow OwnerAppWindow;
        /// <summary>
        /// Optional callbacks raised from OnBeginResize and OnEndResize; a null handler is simply
        /// skipped.
        /// </summary>
        public NoPCL.SimpleEventHandler BeginResizeEvent;
        public NoPCL.SimpleEventHandler EndResizeEvent;

        /// <summary>
        /// Exposed read-only as bIsResizeMode and forwarded to UpdatePanelSizes by DoChangeSize.
        /// </summary>
        protected bool _bIsResizeMode;

        public virtual bool IsMouseInMenuPanel()
        {
            return false;
        }

        /// <summary>
        /// Selects which stored menu width applies. UpdateWidthMode sets it from the right-side
        /// mode, and it is the key passed to DisplayState.GetMenuWidth and SetMenuWidth.
        /// </summary>
        public DisplayState.EMenuWithMode _MenuWithMode = DisplayState.EMenuWithMode.None;
        /// <summary>
        /// Layout families; the width getters use them to decide whether a panel width scales with
        /// screen height or with screen width, or is -1.
        /// </summary>
        public enum EPLMMode
        {
            Unknow2,
            MenuOverVideoOrOnlyMenu,
            VideoRight,
            VideoTop2,
            RadioTop,
            EpgTop,
        }

        /// <summary>
        /// Read by the width getters; AfterRotate resets it to Unknow2 before relayout.
        /// </summary>
        public EPLMMode _PlmMode = EPLMMode.Unknow2;
        /// <summary>
        /// Nesting counter for suspended layout. StopLayoutCalculation adds one, while
        /// ResumeLayoutCalculation and each layout pass remove one, never going below zero.
        /// bSkipLayoutChanges is true while it is positive.
        /// </summary>
        protected int _SkipLayoutUpdate = 0;

        public PanelsLayoutManager(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }

        /// <summary>
        /// After a rotation the radio panel swaps sides, RadioOnRight becoming RadioOnTop2 and the
        /// other way round, keeping the current left mode and menu parameters. The mode is read
        /// again after the switch, so the layout is recalculated from the window's actual current
        /// mode rather than the one captured before.
        /// </summary>
        public virtual void AfterRotate(double width, double height)
        {
            OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);
            _PlmMode = EPLMMode.Unknow2;
            RightSide.ERightSideMode vm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            switch (vm)
            {
		        case RightSide.ERightSideMode.RadioOnRight:
                    OwnerAppWindow.IUIMainApi_SwitchMode(OwnerAppWindow.LeftSideManager.LeftSideMode, RightSide.ERightSideMode.RadioOnTop2, OwnerAppWindow.LeftSideManager.CurrentMenuPanelParam);
			        break;

                case RightSide.ERightSideMode.RadioOnTop2:
                    OwnerAppWindow.IUIMainApi_SwitchMode(OwnerAppWindow.LeftSideManager.LeftSideMode, RightSide.ERightSideMode.RadioOnRight, OwnerAppWindow.LeftSideManager.CurrentMenuPanelParam);
			        break;
            }
            vm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            AfterMainActivitySetModeAndRecalculationLayout(vm);
        }

        /// <summary>
        /// Only radio layouts react to a resize: portrait wants radio on top and landscape wants it
        /// on the right. The mode is switched only when it differs. Unlike AfterRotate, fresh
        /// dialog parameters are passed instead of the current menu parameters.
        /// </summary>
        public virtual void OnMainScreenResize()
        {
            RightSide.ERightSideMode vm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            if (vm == RightSide.ERightSideMode.RadioOnTop2 ||
                    vm == RightSide.ERightSideMode.RadioOnRight
                )
            {
                RightSide.ERightSideMode vm2 = OwnerAppWindow.DisplayState.IsPortrait
                    ? RightSide.ERightSideMode.RadioOnTop2
                    : RightSide.ERightSideMode.RadioOnRight;
                if (vm2 != vm)
                {

                    OwnerAppWindow.IUIMainApi_SwitchMode(
                                OwnerAppWindow.LeftSideManager.LeftSideMode, vm2,
                                new DialogPanels.DlgPanelInitParams());
                }

            }
        }

	    public virtual void OnBeginResize(bool fromTouch)
	    {
            if (BeginResizeEvent != null) BeginResizeEvent();

	    }

	    public virtual void OnEndResize()
        {
            if (EndResizeEvent != null) EndResizeEvent();

        }

        public bool bSkipLayoutChanges
        {
	        get {
                return _SkipLayoutUpdate > 0;
            }
        }

        public void StopLayoutCalculation()
        {
	        ++_SkipLayoutUpdate;
        }

        /// <summary>
        /// Extra resumes are ignored, so the counter never goes negative.
        /// </summary>
        public void ResumeLayoutCalculation()
        {
            if (_SkipLayoutUpdate > 0) --_SkipLayoutUpdate;
        }

        /// <summary>
        /// Empty hooks in this base class; the layout pass calls SetPlmMode2 and then
        /// UpdatePanelSizes, and derived classes supply the actual work.
        /// </summary>
        protected virtual void UpdatePanelSizes(bool force, bool inResizeTime)
        {
        }

        protected virtual void SetPlmMode2(EPLMMode mode)
        {
        }

        
        /// <summary>
        /// Picks the layout mode, then the width bucket, then forces a panel resize, in that order
        /// so the resize sees both. It also consumes one pending StopLayoutCalculation. Portrait:
        /// Video2 goes on top (menu-over-video in all-screen), EPG grids go EpgTop, empty or none
        /// modes show only the menu, RadioOnTop2 goes RadioTop, and anything else EpgTop. Landscape
        /// uses VideoRight for nearly every mode, except Video2 in all-screen mode, which uses
        /// MenuOverVideoOrOnlyMenu.
        /// </summary>
        public void AfterMainActivitySetModeAndRecalculationLayout(RightSide.ERightSideMode vpm)
        {
            if (_SkipLayoutUpdate > 0) --_SkipLayoutUpdate;

            EPLMMode plmMode;

        	if (OwnerAppWindow.DisplayState.IsPortrait)
            {
                plmMode = EPLMMode.Unknow2;
                switch (vpm)
                {
                    case RightSide.ERightSideMode.Video2:
                        plmMode = OwnerAppWindow.DisplayState.bAllScreenMode ? EPLMMode.MenuOverVideoOrOnlyMenu : EPLMMode.VideoTop2;
                        break;

                    case RightSide.ERightSideMode.EPG_GridNormal:
                    case RightSide.ERightSideMode.EPG_GridTV:
                        plmMode = EPLMMode.EpgTop;
                        break;

                    case RightSide.ERightSideMode.Unknow:
                    case RightSide.ERightSideMode.NoneNone:
                    case RightSide.ERightSideMode.NoneExtOrRadio:
                    case RightSide.ERightSideMode.NoneExt2:
                        plmMode = EPLMMode.MenuOverVideoOrOnlyMenu;
                        break;

					case RightSide.ERightSideMode.RadioOnTop2:
                        plmMode = EPLMMode.RadioTop;
						break;
                    
                    default:
                        plmMode = EPLMMode.EpgTop;
                        break;

                }
            }
            else
            {
                switch (vpm)
                {
                    case RightSide.ERightSideMode.NoneNone:
				    case RightSide.ERightSideMode.EPG_GridNormal:
	                case RightSide.ERightSideMode.EPG_GridTV:
                        plmMode = EPLMMode.VideoRight;
					    break;

                    case RightSide.ERightSideMode.Video2:
                        plmMode = OwnerAppWindow.DisplayState.bAllScreenMode ? EPLMMode.MenuOverVideoOrOnlyMenu : EPLMMode.VideoRight;
                        break;

                    case RightSide.ERightSideMode.RadioOnTop2:
                        plmMode = OwnerAppWindow.DisplayState.IsPortrait ? EPLMMode.RadioTop: EPLMMode.VideoRight;
                        break;
                    default:
                        plmMode = EPLMMode.VideoRight;
                        break;
                }
            }

            SetPlmMode2(plmMode);
            UpdateWidthMode(vpm);
            UpdatePanelSizes(true, false);
        }
        
        /// <summary>
        /// Resizing needs both halves: a left side that is not None and a right panel that is
        /// present.
        /// </summary>
        public bool IsResizePossible()
        {
            if (LeftSide.LeftSideMode.IsNone(OwnerAppWindow.LeftSideManager.LeftSideMode)) return false;
            if (!OwnerAppWindow.RightSideManager.IsPanelPresent) return false;
            return true;
        }

        /// <summary>
        /// Only key-down events act. Back or Enter ends resizing, Up/VolumeUp narrow the menu and
        /// Down/VolumeDown widen it. Left and Right depend on Options.RightMenuMode: when it is
        /// true Left widens and Right narrows, otherwise the reverse.
        /// </summary>
        public void DispatchKeyInResizeMode(MyKeycode updated_key, bool isDown)
        {
	        if (isDown)
	        {
		        switch (updated_key)
		        {
                    case MyKeycode.Back:
                    case MyKeycode.Enter:
				        OnEndResize();break;
                    case UIC.Actions.MyKeycode.DpadLeft: DoChangeSize(Options.RightMenuMode);break;
                    case UIC.Actions.MyKeycode.DpadRight: DoChangeSize(!Options.RightMenuMode);break;
                    case UIC.Actions.MyKeycode.DpadUp: 
                    case UIC.Actions.MyKeycode.VolumeUp: DoChangeSize(false);break;
                    case UIC.Actions.MyKeycode.DpadDown: 
                    case UIC.Actions.MyKeycode.VolumeDown: DoChangeSize(true);break;
                    case UIC.Actions.MyKeycode.DpadCenter: break;
		        }
	        }
        }
        /// <summary>
        /// Steps the stored width fraction of the current bucket by 0.01, so 0.30 becomes 0.31 on
        /// an increase, then resizes the panels without forcing. No limit on the fraction is
        /// applied in this method.
        /// </summary>
        public void DoChangeSize(bool isInc)
        {
	        float cur = DisplayState.GetMenuWidth(OwnerAppWindow, _MenuWithMode);
	        if (isInc) cur += 0.01f; else cur -= 0.01f;
	        DisplayState.SetMenuWidth(OwnerAppWindow, _MenuWithMode, cur);
	        UpdatePanelSizes(false, this.bIsResizeMode);
        }

	    /// <summary>
	    /// Called while the user drags; passes inResizeTime as true without forcing.
	    /// </summary>
	    public void PanelUserResizing()
	    {
            UpdatePanelSizes(false, true);
	    }

        public bool bIsResizeMode { get { return _bIsResizeMode; }}

        public virtual void BeforeResizingEvents(double width, double height)
        {
        }
       
        
        /// <summary>
        /// Maps the right-side mode to a width bucket, so each group of screens reads and writes
        /// its own menu width. Several modes share one bucket: Scheduler, ChannelsRelations and
        /// Teletext share Scheduler, while both EPG grids, RightOptions2 and RightTvSources share
        /// Epg2. Unlisted modes, Video2 among them, use TV.
        /// </summary>
        private void UpdateWidthMode(RightSide.ERightSideMode vpm)
        {
            switch (vpm)
            {
                case RightSide.ERightSideMode.Unknow:
                case RightSide.ERightSideMode.NoneExt2:
                    _MenuWithMode = DisplayState.EMenuWithMode.ExtPanel;
                    break;
                case RightSide.ERightSideMode.NoneExtOrRadio:
                    _MenuWithMode = DisplayState.EMenuWithMode.NoExtPanel;
                    break;
                case RightSide.ERightSideMode.NoneNone:
                    _MenuWithMode = DisplayState.EMenuWithMode.NoExtPanel;
                    break;
                case RightSide.ERightSideMode.Scheduler:
                    _MenuWithMode = DisplayState.EMenuWithMode.Scheduler;
                    break;
                case RightSide.ERightSideMode.ChannelsRelations:
                    _MenuWithMode = DisplayState.EMenuWithMode.Scheduler;
                    break;
                case RightSide.ERightSideMode.Teletext:
                    _MenuWithMode = DisplayState.EMenuWithMode.Scheduler;
                    break;
                case RightSide.ERightSideMode.EPG_List:
                    _MenuWithMode = DisplayState.EMenuWithMode.TV;
                    break;
                case RightSide.ERightSideMode.EPG_GridNormal:
                    _MenuWithMode = DisplayState.EMenuWithMode.Epg2;
                    break;
                case RightSide.ERightSideMode.EPG_GridTV:
                    _MenuWithMode = DisplayState.EMenuWithMode.Epg2;
                    break;

                case RightSide.ERightSideMode.RadioOnRight:
                    _MenuWithMode = DisplayState.EMenuWithMode.Radio;
                    break;
                case RightSide.ERightSideMode.RadioOnTop2:
                    _MenuWithMode = DisplayState.EMenuWithMode.Radio;
                    break;

		        case RightSide.ERightSideMode.VOD_Info:
			        _MenuWithMode = DisplayState.EMenuWithMode.VodInfo;
			        break;
                    
				case RightSide.ERightSideMode.RightOptions2:
		        case RightSide.ERightSideMode.RightTvSources:
			        _MenuWithMode = DisplayState.EMenuWithMode.Epg2;
					break;

                default:
                    _MenuWithMode = DisplayState.EMenuWithMode.TV;
                    break;
            }
        }

        /// <summary>
        /// Width of the EPG channel list, always taken from the Epg2 bucket whatever _MenuWithMode
        /// is. RadioTop returns -1, VideoTop2 and EpgTop scale the fraction by screen height, and
        /// the others by screen width. Example: ScreenWidthDip 1280 with fraction 0.3 in VideoRight
        /// gives 384.
        /// </summary>
        public int GetEpgChListPanelWidth()
        {
	        var w = DisplayState.GetMenuWidth(OwnerAppWindow, DisplayState.EMenuWithMode.Epg2);
	        switch (_PlmMode)
	        {
		        case EPLMMode.RadioTop:
			        return -1;
		        case EPLMMode.VideoTop2:
		        case EPLMMode.EpgTop:
			        return (int)(OwnerAppWindow.DisplayState.ScreenHeightDip * w);
		        default:
			        return (int)(OwnerAppWindow.DisplayState.ScreenWidthDip * w);
	        }
        }
        /// <summary>
        /// Same rules as GetEpgChListPanelWidth but using the current bucket. For example, EpgTop
        /// with ScreenHeightDip 720 and fraction 0.25 gives 180, and the int cast truncates any
        /// fractional part.
        /// </summary>
        public int GetChListPanelWidth()
        {
        	var w = DisplayState.GetMenuWidth(OwnerAppWindow, this._MenuWithMode);
            switch (_PlmMode)
            {
	            case EPLMMode.RadioTop:
		            return -1;
                case EPLMMode.VideoTop2 :
		        case EPLMMode.EpgTop:
                    return (int)(OwnerAppWindow.DisplayState.ScreenHeightDip * w);
                default:
                    return (int)(OwnerAppWindow.DisplayState.ScreenWidthDip * w);
            }
        }
    }
}
