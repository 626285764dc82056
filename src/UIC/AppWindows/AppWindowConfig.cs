/*
 * Remembers a window's last normal-mode bounds and full-screen mode, writes them as one
 * colon-separated string to the OS ini section WinBoundsPxl under a key derived from the window
 * class, and restores them with computed fallbacks. LoadPxl is the startup entry point. It derives
 * a default size from the display, scaled per window class for non-main windows. It then picks a
 * default position, centred on the display or placed near an owner window, and asks
 * internalLoadWindowPositionPxl to read the saved rectangle and validate it through the owner's
 * monitor check. While the window runs, OnResizeOrMovePxl tracks bounds only in Normal mode, and
 * SwitchMode3 changes the mode and saves at once.
 */
using System;
using System.Globalization;

using UIC.PlatformDepended;

namespace UIC.AppWindows
{
        public class AppWindowConfig
        {
                /// <summary>
                /// Supplied by the creator. Its monitor check decides whether a loaded rectangle is
                /// usable, and a rectangle it rejects falls back to the computed default.
                /// </summary>
                public interface IOwner
                {
                        bool AppWindowConfig_MonitorsCheckPxl(UICRectInt rect);
                }

                protected IOwner Owner;

                protected AppWindow OwnerAppWindow;
                
                /// <summary>
                /// A config without an owning window is treated as the main window's. That also
                /// selects the main window's storage key and the display-centred default without
                /// margin.
                /// </summary>
                protected MultiAppWindow.EWCID WindowClassID => OwnerAppWindow != null ? OwnerAppWindow.WindowClassID : MultiAppWindow.EWCID.Main;

                protected string KeyName => MultiAppWindow.GetTextAlias(WindowClassID);

                private const string KeyFolder = "WinBoundsPxl";

                protected EAppMainWindowFullScreenMode _State = EAppMainWindowFullScreenMode.Normal;
                /// <summary>
                /// Updated only while the state is Normal, so the bounds held here are the size
                /// from before any switch away from Normal.
                /// </summary>
                protected UICRectInt _LastNormalBounds = new UICRectInt();

                public AppWindowConfig(AppWindow wnd, IOwner o)
                {
                        OwnerAppWindow = wnd;
                        this.Owner = o;
                }
                public virtual UICRectInt GetCurrentWindowBoundsPxl()
                {
                        return _LastNormalBounds;
                }

                /// <summary>
                /// Returns true only when the mode actually changed, but saves in both cases, so
                /// the stored mode is rewritten even when it is unchanged.
                /// </summary>
                public bool SwitchMode3(EAppMainWindowFullScreenMode m)
                {
                        bool st = !(_State == m);
                        _State = m;
                        Save();
                        return st;

                }

                public EAppMainWindowFullScreenMode GetCurrentState()
                {
                        return _State;
                }

                /// <summary>
                /// Moves and resizes reported in any mode other than Normal are ignored, which
                /// keeps the remembered normal bounds intact.
                /// </summary>
                public virtual void OnResizeOrMovePxl(UICRectInt p)
                {
                        switch (_State)
                        {
                                case EAppMainWindowFullScreenMode.Normal:
                                        _LastNormalBounds = p;
                                        break;
                        }
                }

                public virtual void Save()
                {
                        SaveRect(KeyName, _LastNormalBounds, _State);
                }

                /// <summary>
                /// Stored as Left:Top:Width:Height:state, with the state written as the enum's
                /// integer. A null rectangle, or one with a width or height of 1 or less, writes
                /// nothing and leaves the previous entry in place. Example: (100,50,1200,800) in
                /// Normal is written as 100:50:1200:800: followed by Normal's integer.
                /// </summary>
                protected void SaveRect(string name, UICRectInt r, EAppMainWindowFullScreenMode state)
                {
                        if(r != null && r.Width > 1 && r.Height > 1)
                                Options.OsIni.WriteString(KeyFolder, name, $"{r.Left}:{r.Top}:{r.Width}:{r.Height}:{(int)state}");
                }

                public virtual bool LoadPxl(UICRectInt currentDisplay, out EAppMainWindowFullScreenMode state, out UICSizeInt defSizePixel, UICRectInt ownerWinPositionAndSize)
                {
                        // Starts from the display-derived size; for non-main classes it is
                        // replaced below by the per-class size.
                        defSizePixel = this.CalculDefaultSizeOfMainWindowPxl(currentDisplay);

                        MultiAppWindow.EWCID id = this.WindowClassID;
                        // A non-main id implies OwnerAppWindow is set, since a null owner yields
                        // Main. The size is converted to DIP, passed through the per-class table
                        // (clamped to the display in DIP) and converted back to pixels, so class
                        // sizes follow the display density.
                        if(id != MultiAppWindow.EWCID.Main)
                        {
                                    DisplayState ds = OwnerAppWindow.DisplayState;
                                    var ds2 = GetDefaultSizeDIP(id, new UICSize(ds.PixelsToDip(defSizePixel.Width), ds.PixelsToDip(defSizePixel.Height)));
                                defSizePixel = new UICSizeInt(ds.DipToPixels(ds2.Width), ds.DipToPixels(ds2.Height));
                        }

                        var defPosition = this.CalculMiddleOfRectPxl(currentDisplay, defSizePixel, id == MultiAppWindow.EWCID.Main);

                        // A positive owner width places the window relative to that owner. If the
                        // default is narrower than two thirds of the owner, it is centred on the
                        // owner: an owner 1800 wide at left 100 with a window 1000 wide gives left
                        // 100 + 400 = 500. Otherwise it is offset by 20 density-scaled pixels from
                        // the owner's top-left corner. It is then pulled back so its right and
                        // bottom edges stay within the display.
                        if(ownerWinPositionAndSize.Width > 0)
                        {
                                if(defSizePixel.Width < ownerWinPositionAndSize.Width * 2 / 3)
                                {
                                        defPosition = new UICRectInt(ownerWinPositionAndSize.Left + (ownerWinPositionAndSize.Width - defSizePixel.Width) / 2,
                                         ownerWinPositionAndSize.Top + (ownerWinPositionAndSize.Height - defSizePixel.Height) / 2,
                                         defSizePixel.Width, defSizePixel.Height);
                                }
                                else
                                {
                                        int mg = (int)(20.0 * OwnerAppWindow.DisplayState.Density);
                                        defPosition = new UICRectInt(ownerWinPositionAndSize.Left + mg, ownerWinPositionAndSize.Top + mg,
                                         defSizePixel.Width, defSizePixel.Height);

                                        if(defPosition.Width + defPosition.Left > currentDisplay.Left + currentDisplay.Width)
                                        {
                                                defPosition.Left = currentDisplay.Left + currentDisplay.Width - defSizePixel.Width;
                                        }

                                        if(defPosition.Height + defPosition.Top > currentDisplay.Top + currentDisplay.Height)
                                        {
                                                defPosition.Top = currentDisplay.Top + currentDisplay.Height - defSizePixel.Height;
                                        }
                                }
                        }

                        // The default position applies only when no valid entry is stored. Either
                        // way the result becomes the tracked normal bounds, and the return value
                        // tells whether saved bounds were used.
                        bool isLoaded = false;
                        var b = this.internalLoadWindowPositionPxl(defPosition, out state, ref isLoaded, KeyName);

                        this._LastNormalBounds = b;
                        return isLoaded;
                }

                /// <summary>
                /// Shrinks the display by a ratio chosen from its width: 1.7 above 1920, 1.1 above
                /// 1200, otherwise 1. Integer truncation drops the fraction. Examples: 2560x1440
                /// gives 1505x847, 1920x1080 gives 1745x981, and 1024x768 stays 1024x768.
                /// </summary>
                public UICSizeInt CalculDefaultSizeOfMainWindowPxl(UICRectInt currentDisplayPxl)
                {
                        int w = currentDisplayPxl.Width;
                        int h = currentDisplayPxl.Height;

                        int max = w;

                        double ratio = 1.0;

                        if(max > 1920)
                                ratio = 1.7;
                        else if(max > 1200)
                                ratio = 1.1;

                        return new UICSizeInt((int)(w / ratio), (int)(h / ratio));
                }

                /// <summary>
                /// Centres the size on the display and shifts non-main windows 20 pixels right and
                /// down. Example: 1200x800 on a 1920x1080 display at the origin gives (360,140) for
                /// the main window and (380,160) for any other.
                /// </summary>
                public UICRectInt CalculMiddleOfRectPxl(UICRectInt currentDisplay, UICSizeInt size, bool isMainWindow)
                {
                        int mg = isMainWindow ? 0 : 20;

                        return new UICRectInt(currentDisplay.Left + (currentDisplay.Width - size.Width) / 2 + mg,
                                         currentDisplay.Top + (currentDisplay.Height - size.Height) / 2 + mg,
                                         size.Width, size.Height);                            
                }

                /// <summary>
                /// Returns the stored rectangle only when the entry has at least five parts and
                /// passes the owner's monitor check; then result is true and fs holds the stored
                /// mode. In every other case it returns def, with fs Normal and result false. A
                /// null name falls back to the window class key.
                /// </summary>
                public UICRectInt internalLoadWindowPositionPxl(UICRectInt def, out EAppMainWindowFullScreenMode fs, ref bool result, string name = null)
                {
                        if(name == null) name = KeyName;

                        result = false;
                        fs = EAppMainWindowFullScreenMode.Normal;

                        string st = Options.OsIni.ReadString(KeyFolder, name, "");
                        if(!String.IsNullOrEmpty(st))
                        {
                                string[] p = st.Split(':');
                                if(p.Length >= 5)
                                {
                                        double left = def.Left;
                                        double top = def.Top;
                                        double width = def.Width;
                                        double height = def.Height;
                                        int istate = (int)(fs);

                                        // The first field decides the number format for all four.
                                        // If it parses invariantly, the other three are read
                                        // invariantly; otherwise all four are read with the
                                        // current culture. TryParse sets any field it cannot parse
                                        // to 0.
                                        if(!Double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left))
                                        {
                                                Double.TryParse(p[0], out left);
                                                Double.TryParse(p[1], out top);
                                                Double.TryParse(p[2], out width);
                                                Double.TryParse(p[3], out height);
                                        }
                                        else
                                        {
                                                Double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out top);
                                                Double.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                                                Double.TryParse(p[3], NumberStyles.Float, CultureInfo.InvariantCulture, out height);
                                        }

                                        // An unparsable state keeps Normal; a parsed integer is
                                        // cast straight to the enum.
                                        if(Int32.TryParse(p[4], out istate))
                                                fs = (EAppMainWindowFullScreenMode)(istate);

                                        // In any screenshot mode other than None, the stored size
                                        // is replaced by 1920x1080 while the stored position is
                                        // kept.
                                        if(CPC.Customization.GlobalCPC.ScreenShortMode != CPC.Customization.GlobalCPC.EScreenShotMode.None)
                                        {
                                                width = 1920.0;
                                                height = 1080.0;
                                        }

                                        UICRectInt rt = new UICRectInt((int)left, (int)top, (int)width, (int)height);

                                        if(Owner.AppWindowConfig_MonitorsCheckPxl(rt))
                                        {
                                                result = true;
                                                return rt;
                                        }

                                        // A rectangle rejected by the monitor check also discards
                                        // the stored mode.
                                        fs = EAppMainWindowFullScreenMode.Normal;
                                }
                        }

                        return def;
                }

                /// <summary>
                /// Fixed default sizes in DIP per window class. Classes not listed here, including
                /// Main, get defSize, which GetDefaultSizeDIP passes in as the display size.
                /// </summary>
                private static UICSize GetDefaultSizeDIPhelper(MultiAppWindow.EWCID id, UICSize defSize)
                {
                        switch(id)
                        {
                                case MultiAppWindow.EWCID.Scheduler:
                                      return new UICSize(1200.0, 800.0);

                                case MultiAppWindow.EWCID.Guide:
                                                return new UICSize(1200.0, 800.0);

                                case MultiAppWindow.EWCID.Options:
                                        return new UICSize(1200.0, 800.0);

                                case MultiAppWindow.EWCID.TVSources:
                                        return new UICSize(1000.0, 600.0);

                                case MultiAppWindow.EWCID.TVSourceProperties:
                                        return new UICSize(740.0, 500.0);

                                case MultiAppWindow.EWCID.ChannelInfo:
                                        return new UICSize(600.0, 150.0);

                                case MultiAppWindow.EWCID.About:
                                        return new UICSize(400.0, 400.0);

                                case MultiAppWindow.EWCID.Scanner:
                                        return new UICSize(800.0, 800.0);

                                case MultiAppWindow.EWCID.Update:
                                        return new UICSize(600.0, 300.0);

                                case MultiAppWindow.EWCID.Teletext:
                                        return new UICSize(706.0, 513.0);

                                case MultiAppWindow.EWCID.ChProperties:
                                        return new UICSize(500.0, 580.0);

                                case MultiAppWindow.EWCID.DownloadInstaller:
                                        return new UICSize(500.0, 200.0);

                                case MultiAppWindow.EWCID.NewVersionNotify:
                                        return new UICSize(500.0, 300.0);

                                case MultiAppWindow.EWCID.OpenURL:
                                        return new UICSize(650.0, 140.0);

                                case MultiAppWindow.EWCID.Rename:
                                        return new UICSize(400.0, 100.0);

                                case MultiAppWindow.EWCID.ParentControl:
                                        return new UICSize(400.0, 200.0);
                                case MultiAppWindow.EWCID.AskPassword:
                                        return new UICSize(400.0, 200.0);
                                case MultiAppWindow.EWCID.LearnKey:
                                        return new UICSize(400.0, 300.0);

                                case MultiAppWindow.EWCID.SchedulerTask:
                                        return new UICSize(500.0, 400.0);

                                case MultiAppWindow.EWCID.ReminderPropertiesTask:
                                        return new UICSize(400.0, 200.0);

                                case MultiAppWindow.EWCID.DoReminder:
                                        return new UICSize(400.0, 200.0);

                                case MultiAppWindow.EWCID.MessageBox:
                                        return new UICSize(500.0, 200.0);

                                case MultiAppWindow.EWCID.SleepTimer:
                                        return new UICSize(400.0, 300.0);

                                case MultiAppWindow.EWCID.PurchasesDlg:
                                        return new UICSize(550.0, 330.0);

                                case MultiAppWindow.EWCID.DownloadSkin:
                                        return new UICSize(500.0, 300.0);

                                case MultiAppWindow.EWCID.RecordingInfoDlg:
                                        return new UICSize(500.0, 200.0);

                                case MultiAppWindow.EWCID.RecordingEditDlg:
                                        return new UICSize(500.0, 300.0);

                                default:
                                        return defSize;
                        }
                }

                /// <summary>
                /// Clamps each dimension of the class size to the display size, so Options at
                /// 1200x800 on a 1000x700 DIP display becomes 1000x700. A negative display width
                /// returns the class size unclamped.
                /// </summary>
                public static UICSize GetDefaultSizeDIP(MultiAppWindow.EWCID id, UICSize displaySizeDip)
                {
                        UICSize ws = GetDefaultSizeDIPhelper(id, displaySizeDip);

                        if(displaySizeDip.Width < 0)
                                return ws;

                        return new UICSize(Math.Min(displaySizeDip.Width, ws.Width), Math.Min(displaySizeDip.Height, ws.Height));
                }
        }
}
