/*
 * Decides how the menu panel and the video panel share the screen.
 * AfterMainActivitySetModeAndRecalculationLayout maps the video panel mode and the screen
 * orientation to a layout mode (EPLMMode) and a menu width mode, then hands them to the virtual
 * SetPlmMode2 and UpdatePanelSizes hooks, which do nothing in this base class. The menu width is a
 * screen fraction stored per width mode in DisplayState. Resize keys nudge it by 0.01, and the
 * width getters turn it into dip using the current layout mode. _SkipLayoutUpdate counts pending
 * StopLayoutCalculation calls.
 */
using CPC.UI;
using UIC.Actions;
using UIC.UIElemetModels;

namespace UIC.UIManager
{
    public class PanelsLayoutManager
    {
        public enum EPLMMode { Unknow2, MenuOverVideoOrOnlyMenu, VideoRight, VideoTop2, RadioTop, EpgTop }

        /// <summary>
        /// Set by UpdateWidthMode, it selects which stored width fraction DoChangeSize changes and
        /// GetChListPanelWidth reads.
        /// </summary>
        public DisplayState.EMenuWithMode _MenuWithMode = DisplayState.EMenuWithMode.None;
        /// <summary>
        /// Reset to Unknow2 on rotation. The width getters use it to choose between screen height
        /// and screen width.
        /// </summary>
        public EPLMMode _PlmMode = EPLMMode.Unknow2;
        /// <summary>
        /// A counter rather than a flag: nested Stop calls each need a Resume, and
        /// bSkipLauoutChanges stays true while it is above zero.
        /// </summary>
        protected int _SkipLayoutUpdate = 0;
        protected bool _bIsResizeMode = false;

        public virtual bool IsMouseInMenuPanel() { return false; }

        /// <summary>
        /// Rotation swaps the radio layout between the right and top positions, then recomputes the
        /// layout. Example: RadioOnRight becomes RadioOnTop2. Other video modes are kept as they
        /// are.
        /// </summary>
        public virtual void AfterRotate()
        {
            UIC.UIController.ChRightDescriptionPanelManager.Hide();

            _PlmMode = EPLMMode.Unknow2;

            switch (MainUIManager._m.IUIMainApi_VideoPanel_GetMode())
            {
                case EVideoPanelMode.RadioOnRight:
                    MainUIManager.VideoPanelManager.SetMode(EVideoPanelMode.RadioOnTop2, new MenuPanelInitParams());
                    break;
                case EVideoPanelMode.RadioOnTop2:
                    MainUIManager.VideoPanelManager.SetMode(EVideoPanelMode.RadioOnRight, new MenuPanelInitParams());
                    break;
            }

            // Read again after the switch, because SetMode may have changed the video panel mode.
            EVideoPanelMode vpm = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();
            AfterMainActivitySetModeAndRecalculationLayout(vpm);


        }

        public virtual void OnMainScreenResize() { }
        public virtual void OnBeginResize(bool fromTouch) { }

        public virtual void OnEndResize() { }

        public bool bSkipLauoutChanges { get { return _SkipLayoutUpdate > 0; } }

        public void StopLayoutCalculation() 
        {
             _SkipLayoutUpdate ++;
        }

        public void ResumeLayoutCalculation()
        {
            // Never drops below zero, so extra Resume calls are ignored.
            if (_SkipLayoutUpdate > 0) _SkipLayoutUpdate --;
        }

        //inResizeTime - идет в данный момент времени ресайз
        protected virtual void UpdatePanelSizes(bool force, bool inResizeTime) { }

        protected virtual void SetPlmMode2(EPLMMode mode) { }

        public void AfterMainActivitySetModeAndRecalculationLayout(EVideoPanelMode vpm)
        {
            // A mode change also consumes one pending Stop, so a Stop followed by this call needs
            // no separate Resume.
            if (_SkipLayoutUpdate > 0) _SkipLayoutUpdate --;
            EPLMMode mode;

            // In portrait, Video2 goes on top unless the channel list covers the whole screen. The
            // EPG grids go on top, modes with no video show only the menu, and RadioOnTop2 uses
            // RadioTop. Every other mode, including EPG_List and RadioOnRight, falls to EpgTop.
            if (DisplayState.IsPortret)
            {
                mode = EPLMMode.Unknow2;

                switch (vpm)
                {
                    case EVideoPanelMode.Video2:
                        mode = Options.bChListOnAllScreen ? EPLMMode.MenuOverVideoOrOnlyMenu : EPLMMode.VideoTop2;
                        break;

                    case EVideoPanelMode.EPG_GridNormal:
                    case EVideoPanelMode.EPG_GridTV:
                        mode = EPLMMode.EpgTop;
                        break;

                    case EVideoPanelMode.Unknow:
                    case EVideoPanelMode.NoneNone:
                    case EVideoPanelMode.NoneExt:
                        mode = EPLMMode.MenuOverVideoOrOnlyMenu;
                        break;

                    case EVideoPanelMode.RadioOnTop2:
                        mode = EPLMMode.RadioTop;
                        break;

                    default:
                        mode = EPLMMode.EpgTop;
                        break;
                }
            }
            else
            {
                // In landscape, every mode puts the video on the right, except Video2 when the
                // channel list covers the whole screen.
                switch (vpm)
                {
                    case EVideoPanelMode.NoneNone:
                    case EVideoPanelMode.EPG_GridNormal:
                    case EVideoPanelMode.EPG_GridTV:
                        mode = EPLMMode.VideoRight;
                        break;

                    case EVideoPanelMode.Video2:
                        mode = Options.bChListOnAllScreen ? EPLMMode.MenuOverVideoOrOnlyMenu : EPLMMode.VideoRight;
                        break;

                    default:
                        mode = EPLMMode.VideoRight;
                        break;
                }
            }

            // The layout mode and the width mode are set first, so that the forced size update
            // works from the new values.
            SetPlmMode2(mode);

            UpdateWidthMode(vpm);
            UpdatePanelSizes(true, false);

        }


        /// <summary>
        /// Resizing needs both a visible menu panel and a video panel that is present.
        /// </summary>
        public static bool IsResizePossible()
        {
            if (LeftPanelMode.IsNone(MainUIManager.LeftMenuPanelManager.LeftPanelMode))
            {
                return false;
            }

            if (!MainUIManager.VideoPanelManager.IsPanelPressent)
            {
                return false;
            }
            return true;
        }


        public void DispatchKeyInResizeMode(MyKeycode updated_key, bool isDown)
        {
            // Only key-down events act. When RightMenuMode is true, Left widens the menu and Right
            // narrows it; otherwise it is the reverse. Up and VolumeUp narrow the menu, Down and
            // VolumeDown widen it, and Back, Enter or Center end the resize.
            if (isDown)
            {
                switch (updated_key)
                {
                    case MyKeycode.DpadLeft:
                        DoChangeSize(Options.RightMenuMode);
                        break;
                    case MyKeycode.DpadRight:
                        DoChangeSize(!Options.RightMenuMode);
                        break;

                    case MyKeycode.DpadUp:
                    case MyKeycode.VolumeUp:
                        DoChangeSize(false);
                        break;
                    case MyKeycode.DpadDown:
                    case MyKeycode.VolumeDown:
                        DoChangeSize(true);
                        break;
                    case MyKeycode.Back:
                    case MyKeycode.Enter:
                    case MyKeycode.DpadCenter:
                        OnEndResize();
                        break;

                }
            }
        }

        public void DoChangeSize(bool isInc)
        {
            // The width is a fraction of the screen, so each step is one percent. Example: 0.35
            // becomes 0.36 on increase. No range check is made here.
            float minMenuWidth = DisplayState.GetMenuWidth(_MenuWithMode);

            if (isInc) minMenuWidth += 0.01f;
            else minMenuWidth -= 0.01f;

            DisplayState.SetMenuWidth(_MenuWithMode, minMenuWidth);

            // Not forced. It passes the current resize flag so that the subclass can tell a live
            // resize apart.
            UpdatePanelSizes(false, bIsResizeMode);
        }

        public void PanelUserResizing()
        {
            UpdatePanelSizes(false, true);
        }

        public bool bIsResizeMode => _bIsResizeMode;
        public virtual void BeforeResizingEvents(double width, double height) { }

        /// <summary>
        /// Scheduler, relations and teletext share one stored width. EPG_List and every unlisted
        /// mode use the TV width, and Unknow is treated like NoneExt.
        /// </summary>
        private void UpdateWidthMode(EVideoPanelMode vpm)
        {
            switch (vpm)
            {
                case EVideoPanelMode.Unknow:
                case EVideoPanelMode.NoneExt:
                    _MenuWithMode = DisplayState.EMenuWithMode.ExtPanel;
                    break;

                case EVideoPanelMode.NoneNone:
                    _MenuWithMode = DisplayState.EMenuWithMode.NoExtPanel;
                    break;

                case EVideoPanelMode.Scheduler:
                case EVideoPanelMode.ChannelsRelations:
                case EVideoPanelMode.Teletext:
                    _MenuWithMode = DisplayState.EMenuWithMode.Scheduler;
                    break;

                case EVideoPanelMode.EPG_List:
                    _MenuWithMode = DisplayState.EMenuWithMode.TV;
                    break;

                case EVideoPanelMode.EPG_GridNormal:
                case EVideoPanelMode.EPG_GridTV:
                    _MenuWithMode = DisplayState.EMenuWithMode.Epg;
                    break;

                case EVideoPanelMode.RadioOnRight:
                case EVideoPanelMode.RadioOnTop2:
                    _MenuWithMode = DisplayState.EMenuWithMode.Radio;
                    break;

                default:
                    _MenuWithMode = DisplayState.EMenuWithMode.TV;
                    break;
            }
        }

        public int GetEpgChListPanelWidth()
        {
            // Always uses the Epg width fraction, whatever the current width mode is.
            var width = DisplayState.GetMenuWidth(DisplayState.EMenuWithMode.Epg);

            switch (_PlmMode)
            {
                // Callers must treat -1 as a layout constant and not as a size.
                case EPLMMode.RadioTop: return -1;//LayoutParams.MATCH_PARENT;
                // In top layouts the panel extends downward, so the fraction applies to the screen
                // height. Example: 800 dip × 0.4 = 320.
                case EPLMMode.VideoTop2: return (int)(DisplayState.ScreenHeightDip * width);
                case EPLMMode.EpgTop: return (int)(DisplayState.ScreenHeightDip * width);
                default: return (int)(DisplayState.ScreenWidthDip * width);
            }
        }


        public int GetChListPanelWidth()
        {
            // Same conversion as the EPG getter, but uses the fraction for the current width mode.
            var width = DisplayState.GetMenuWidth(_MenuWithMode);

            switch (_PlmMode)
            {
                case EPLMMode.RadioTop: return -1;//LayoutParams.MATCH_PARENT;
                case EPLMMode.VideoTop2: return (int)(DisplayState.ScreenHeightDip * width);
                case EPLMMode.EpgTop: return (int)(DisplayState.ScreenHeightDip * width);
                default: return (int)(DisplayState.ScreenWidthDip * width);
            }
        }
    }
}
