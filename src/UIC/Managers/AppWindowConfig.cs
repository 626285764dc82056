/*
 * Saves and restores an app window's bounds and full-screen mode as colon-separated entries in the
 * WinPositions section of Options.OsIni. AppWindowConfig tracks the current mode and the last
 * bounds seen in Normal mode. OnResizeOrMove feeds those bounds, SwitchMode3 changes the mode and
 * saves at once, and Load reads the entry back. Load falls back to a rect derived from the display
 * when the entry is missing, has fewer than five fields, or is rejected by the owner's monitor
 * check. MainAppWindowConfig keeps a second rect for TV window mode under its own key and applies
 * the startup-position option after a successful load.
 */
using CPC;
using UIC.AppWindows;
using UIC.PlatformDepended;

namespace UIC.Managers
{
    public class MainAppWindowConfig : AppWindowConfig
    {
        /// <summary>
        /// Key of the TV window entry, stored in the same INI section as the normal-mode entry.
        /// </summary>
        const string TvWindowKeyName = "TvWin";

        /// <summary>
        /// Placeholder until Load replaces it with a stored rect or a 400x300 rect centred on the
        /// display.
        /// </summary>
        UICRect _TvWindowBounds = new UICRect(0, 0, 400, 300);

        public MainAppWindowConfig(AppWindow wnd, IOwner o) : base(wnd, o)
        {
        }

        /// <summary>
        /// TV window mode reports its own rect; every other mode, Fullscreen included, reports the
        /// last Normal bounds.
        /// </summary>
        public override UICRect GetCurrentWindowBounds()
        {
            switch (_State)
            {
                case EAppMainWindowFullScreenMode.Normal:
                    return _LastNormalBounds;
                case EAppMainWindowFullScreenMode.TvWindow:
                    return _TvWindowBounds;
                default:
                    return _LastNormalBounds;
            }
        }

        /// <summary>
        /// Each move goes to the field of the current mode only, so moves in any other mode leave
        /// both rects untouched.
        /// </summary>
        public override void OnResizeOrMove(UICRect p)
        {
            switch (_State)
            {
                case EAppMainWindowFullScreenMode.Normal:
                    _LastNormalBounds = p;
                    break;
                case EAppMainWindowFullScreenMode.TvWindow:
                    _TvWindowBounds = p;
                    break;
            }
        }

        /// <summary>
        /// Writes two entries, the normal bounds under this window's alias key and the TV rect
        /// under TvWin, and both carry the current state as their fifth field.
        /// </summary>
        public override void Save()
        {
            base.Save();
            SaveRect(TvWindowKeyName, _TvWindowBounds, _State);
        }

        public override bool Load(UICRect currentDisplay, out EAppMainWindowFullScreenMode state)
        {
            bool loaded = base.Load(currentDisplay, out state);

            if (loaded)
            {
                // Applies only when a stored entry passed the check. Default discards the stored
                // bounds for a centred default and forces Normal, Fullscreen keeps the stored
                // bounds but forces full-screen, and any other value keeps the stored state.
                switch (Options.StartupWindowPosition)
                {
                    case Options.EStartupWindowPosition.Default:
                        state = EAppMainWindowFullScreenMode.Normal;
                        _LastNormalBounds = CalculDefaultRect(currentDisplay);
                        break;
                    case Options.EStartupWindowPosition.Fullscreen:
                        state = EAppMainWindowFullScreenMode.Fullscreen;
                        break;
                }
            }

            // The TV rect is loaded whether or not the main entry loaded; only the rect is kept,
            // and its stored mode and success flag are discarded.
            EAppMainWindowFullScreenMode tvState;
            bool tvLoaded = false;
            UICRect tvDefault = CalculDefaultTvWindowRect(currentDisplay);
            _TvWindowBounds = internalLoadWindowPosition(tvDefault, out tvState, ref tvLoaded, TvWindowKeyName);

            // The result reflects only the main entry, never the TV entry.
            return loaded;
        }

        /// <summary>
        /// Always 400x300 centred on the display; for a display at (0,0) sized 1920x1080 this gives
        /// left 760 and top 390.
        /// </summary>
        public UICRect CalculDefaultTvWindowRect(UICRect currentDisplay)
        {
            double width = 400;
            double height = 300;
            return new UICRect(currentDisplay.Left + (currentDisplay.Width - width) / 2, currentDisplay.Top + (currentDisplay.Height - height) / 2, width, height);
        }
    }

    public class AppWindowConfig
    {
        /// <summary>
        /// Lets the owner accept or reject a stored rect before it is used; a rejected rect makes
        /// the load fall back to the default.
        /// </summary>
        public interface IOwner
        {
            bool AppWindowConfig_MonitorsCheck(UICRect rect);
        }

        protected IOwner Owner;
        protected AppWindow OnwerAppWindow;

        const string KeyFolder = "WinPositions";

        /// <summary>
        /// Entry key for this window: the text alias of its ID, or of the default ID when no window
        /// is attached.
        /// </summary>
        protected string KeyName
        {
            get
            {
                return MultiAppWindow.GetTextAlias(OnwerAppWindow != null ? (MultiAppWindow.EID)OnwerAppWindow.ID : default(MultiAppWindow.EID));
            }
        }

        /// <summary>
        /// Changed only through SwitchMode3; it decides which rect OnResizeOrMove updates.
        /// </summary>
        protected EAppMainWindowFullScreenMode _State = EAppMainWindowFullScreenMode.Normal;
        protected UICRect _LastNormalBounds = new UICRect();

        public AppWindowConfig(AppWindow wnd, IOwner o)
        {
            OnwerAppWindow = wnd;
            Owner = o;
        }

        public virtual UICRect GetCurrentWindowBounds()
        {
            return _LastNormalBounds;
        }

        /// <summary>
        /// Reports whether the mode differs, but saves in every case, so calling it with the same
        /// mode still rewrites the entries.
        /// </summary>
        public bool SwitchMode3(EAppMainWindowFullScreenMode m)
        {
            bool changed = _State != m;
            _State = m;
            Save();
            return changed;
        }

        public EAppMainWindowFullScreenMode GetCurrentState()
        {
            return _State;
        }

        /// <summary>
        /// Moves made outside Normal mode are ignored, so the saved bounds stay the windowed rect.
        /// </summary>
        public virtual void OnResizeOrMove(UICRect p)
        {
            if (_State == EAppMainWindowFullScreenMode.Normal)
            {
                _LastNormalBounds = p;
            }
        }

        public virtual void Save()
        {
            SaveRect(KeyName, _LastNormalBounds, _State);
        }

        /// <summary>
        /// Null rects and rects with width or height of 1 or less are not written, which leaves the
        /// previous entry in place. Format is left:top:width:height to one decimal, then the mode
        /// as an integer, e.g. "10.0:20.0:800.0:600.0:0".
        /// </summary>
        protected void SaveRect(string name, UICRect r, EAppMainWindowFullScreenMode state)
        {
            if (r != null && r.Width > 1 && r.Height > 1)
            {
                Options.OsIni.WriteString(KeyFolder, name, string.Format("{0:f1}:{1:f1}:{2:f1}:{3:f1}:{4}", r.Left, r.Top, r.Width, r.Height, (int)state));
            }
        }

        public virtual bool Load(UICRect currentDisplay, out EAppMainWindowFullScreenMode state)
        {
            UICRect def = CalculDefaultRect(currentDisplay);
            bool loaded = false;
            _LastNormalBounds = internalLoadWindowPosition(def, out state, ref loaded, KeyName);
            return loaded;
        }

        /// <summary>
        /// Shrinks the display by a factor chosen from its width in pixels (above 1920 gives 1.7,
        /// above 1200 gives 1.1, otherwise 1) and centres it. A 2000x1000 display at the origin
        /// whose width exceeds 1920 pixels gives about 1176x588 at (412, 206).
        /// </summary>
        public UICRect CalculDefaultRect(UICRect currentDisplay)
        {
            double width = currentDisplay.Width;
            double height = currentDisplay.Height;
            double widthPixels = DisplayState.DipToPixels(width);
            double scale = 1;

            if (widthPixels > 1920)
            {
                scale = 1.7;
            }
            else if (widthPixels > 1200)
            {
                scale = 1.1;
            }

            return new UICRect(currentDisplay.Left + (width - width / scale) / 2, currentDisplay.Top + (height - height / scale) / 2, width / scale, height / scale);
        }

        /// <summary>
        /// Reads the named entry, or this window's key when no name is given. result becomes true
        /// only when the entry has at least five fields and the owner accepts the rect; otherwise
        /// def comes back with mode Normal.
        /// </summary>
        public UICRect internalLoadWindowPosition(UICRect def, out EAppMainWindowFullScreenMode fs, ref bool result, string name = null)
        {
            if (name == null)
            {
                name = KeyName;
            }

            result = false;
            fs = EAppMainWindowFullScreenMode.Normal;

            string value = Options.OsIni.ReadString(KeyFolder, name, "");

            if (!string.IsNullOrEmpty(value))
            {
                string[] parts = value.Split(':');

                if (parts.Length >= 5)
                {
                    double left = def.Left;
                    double top = def.Top;
                    double width = def.Width;
                    double height = def.Height;
                    int mode = (int)fs;

                    double.TryParse(parts[0], out left);
                    double.TryParse(parts[1], out top);
                    double.TryParse(parts[2], out width);
                    double.TryParse(parts[3], out height);

                    // An unparsable mode field leaves fs at Normal.
                    if (int.TryParse(parts[4], out mode))
                    {
                        fs = (EAppMainWindowFullScreenMode)mode;
                    }

                    // When ScreenShortMode is not None the size is forced to 1920x1080; the stored
                    // position is kept.
                    if (CPC.Customization.GlobalCPC.ScreenShortMode != CPC.Customization.GlobalCPC.EScreenShotMode.None)
                    {
                        width = 1920;
                        height = 1080;
                    }

                    UICRect rect = new UICRect(left, top, width, height);

                    if (Owner.AppWindowConfig_MonitorsCheck(rect))
                    {
                        result = true;
                        return rect;
                    }

                    // A rejected rect also resets the mode, so a stored full-screen mode is never
                    // paired with the default rect.
                    fs = EAppMainWindowFullScreenMode.Normal;
                }
            }

            return def;
        }
    }
}
