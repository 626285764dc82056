/*
 * Keeps a back-navigation stack of panel states for one app window, where each entry pairs a
 * left-side mode and its dialog parameters with a right-side mode. PushCurrentSate records each
 * state shown. When the new state counts as the same as an earlier entry, it collapses the stack
 * back to that entry instead of growing it. PopPrevState drops the top state and hands back the
 * one below it, falling back to a computed root state for the main window. Item's static helpers
 * decide that root from playback, channel-list and header conditions, and every change to the
 * stack runs under a lock on the list.
 */
using System;
using System.Collections.Generic;

using UIC;
using CPC;
using CPC.Customization;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.MultiChannel;
using System.Runtime.CompilerServices;
using UIC.AppWindows;
using ChList;

namespace UIC.AppWindows
{
public class MenuHistory
{
        /// <summary>
        /// One stack entry whose fields are set directly. Its dialog parameters may be null, which
        /// the comparison treats as menu mode 0.
        /// </summary>
        public class Item
        {
                public ELeftSideMode MenuPanelMode;
                public DlgPanelInitParams DlgPanelInitParams;
                public RightSide.ERightSideMode RightSideMode;

                /// <summary>
                /// True only when the customization hides the main menu on first start in favour of
                /// the channel list and the channel-list condition below also holds.
                /// </summary>
                public static bool IsChannelListInRoot()
                {
                        if(!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu))
                                return false;

                        return IsChannelListPossibleAfterStartup();
                }

                /// <summary>
                /// Requires more than one channel tree and the first tree reporting Info_IsEmpty.
                /// </summary>
                public static bool IsChannelListPossibleAfterStartup()
                {
                        var lst = ChList.ChannelList._m.GetTreesList();

                        return lst != null && lst.Count > 1 && lst[0].Info_IsEmpty();
                }

                /// <summary>
                /// True when playback is running and the window's video panel is in none of the
                /// video or radio layouts. False when there is no playback manager or no window.
                /// </summary>
                private static bool IsChannelPlaybackIsRoot(AppWindow w)
                {
                        var playback = ProgTVMultiChannelManager._m;
                        bool channelPlayList = playback != null && playback.IsPlayback;
                        if(!channelPlayList)
                                return false;

                        if (w != null)
                        {
                                var pnl = w.IUIMainApi_VideoPanel_GetMode();

                                return pnl != RightSide.ERightSideMode.Video2 && pnl != RightSide.ERightSideMode.RadioOnRight && pnl != RightSide.ERightSideMode.RadioOnTop2;
                        }
                        else
                                return false;
                }

                /// <summary>
                /// Picks the root state in priority order. First, a playback root shows the last
                /// playback panel with no left side. Next comes the channel list, when it is the
                /// root or the window header is visible. Otherwise the root is the main menu. The
                /// right side stays NoChange except in the playback case.
                /// </summary>
                public static Item Root(AppWindow w)
                {
                        Item i = new Item();
                        i.RightSideMode = RightSide.ERightSideMode.NoChange;

                        if(IsChannelPlaybackIsRoot(w))
                        {
                                i.DlgPanelInitParams = new DlgPanelInitParams();
                                i.RightSideMode = ProgTVMultiChannelManager.PlaybackUI_LastPanelMode();
                                i.MenuPanelMode = ELeftSideMode.None;
                        }
                    
                        else if(IsChannelListInRoot() || w.AppWindowHeaderApi.IsVisible())
                        {
                                i.DlgPanelInitParams = new DlgPanelInitParams();
                                i.MenuPanelMode = ELeftSideMode.ChannelList_TvRadio;
                        }
                        else
                        {
                                i.DlgPanelInitParams = new DlgPanelInitParams(EMenuMode.MainMenu);
                                i.MenuPanelMode = ELeftSideMode.Menu;
                        }

                        return i;
                }

                /// <summary>
                /// Checks only the channel-list and main-menu root forms. The channel-list form
                /// takes over whenever the channel list is the configured root.
                /// </summary>
                public bool IsRoot()
                {
                        if(IsChannelListInRoot())
                                return MenuPanelMode == ELeftSideMode.ChannelList_TvRadio;

                        return MenuPanelMode == ELeftSideMode.Menu && DlgPanelInitParams.MenuMode == EMenuMode.MainMenu;
                }
        }

        private List<Item> _Stack = new List<Item>();

        private AppWindow _OwnerAppWindow;
        public MenuHistory(AppWindow window)
        {
            _OwnerAppWindow = window;	
        }

        /// <summary>
        /// True if any entry's left side is a channel-list mode.
        /// </summary>
        public bool IsChannelListInStack()
        {
                foreach(var i in _Stack)
                        if(LeftSideMode.IsChannelList(i.MenuPanelMode))
                                return true;

                return false;
        }
        
        /// <summary>
        /// Treats the video layout and both radio layouts as one mode, so switching among them does
        /// not count as a new state.
        /// </summary>
        private RightSide.ERightSideMode NarrowVideoPanel(RightSide.ERightSideMode vp)
        {
                switch(vp)
                {
                        case RightSide.ERightSideMode.Video2:
                        case RightSide.ERightSideMode.RadioOnRight:
                        case RightSide.ERightSideMode.RadioOnTop2:
                                return RightSide.ERightSideMode.Video2;
                }

                return vp;
        }

        /// <summary>
        /// Decides whether a new state replaces a stored entry. First the menu modes must match,
        /// with null parameters counting as 0, unless either left side is None. Then a match needs
        /// equal narrowed right sides, a new right side other than NoneExt2, and equal left modes
        /// or a None left side on either entry; for the EPG grids both left sides must also agree
        /// on being None. Failing that, it also matches the same non-None left mode with equal
        /// narrowed right sides or NoneExt2 on either side, or a video-like new right side over a
        /// stored channel list.
        /// </summary>
        private bool IsSame(Item l, ELeftSideMode mpm, RightSide.ERightSideMode vp, DlgPanelInitParams imps)
        {
                bool r = (l.DlgPanelInitParams == null ? 0 : l.DlgPanelInitParams.MenuMode) == (imps == null ? 0 : imps.MenuMode) || LeftSideMode.IsNone(mpm) || LeftSideMode.IsNone(l.MenuPanelMode);
                if(r)
                {
                        r = NarrowVideoPanel(l.RightSideMode) == NarrowVideoPanel(vp) && vp != RightSide.ERightSideMode.NoneExt2 && (l.MenuPanelMode == mpm || LeftSideMode.IsNone(l.MenuPanelMode) || LeftSideMode.IsNone(mpm));

                        if(r && (vp == RightSide.ERightSideMode.EPG_GridNormal || vp == RightSide.ERightSideMode.EPG_GridTV))
                        {
                                r = LeftSideMode.IsNone(l.MenuPanelMode) == LeftSideMode.IsNone(mpm);
                        }

                        if(!r)
                        {
                                r = l.MenuPanelMode == mpm && !LeftSideMode.IsNone(mpm) && (NarrowVideoPanel(l.RightSideMode) == NarrowVideoPanel(vp) || l.RightSideMode == RightSide.ERightSideMode.NoneExt2 || vp == RightSide.ERightSideMode.NoneExt2);
                                
                                if(!r)
                                {
                                        r = NarrowVideoPanel(vp) == RightSide.ERightSideMode.Video2 && LeftSideMode.IsChannelList(l.MenuPanelMode);
                                }
                        }
                }

                return r;
        }

	public void PushCurrentSate(ELeftSideMode mpm, RightSide.ERightSideMode vp,DlgPanelInitParams imps)
	{
		lock(_Stack)
		{
			// An empty state, with no right panel and no left side, is never recorded, and neither
			// is the Android PiP layout.
			if(vp == RightSide.ERightSideMode.NoneExt2 && LeftSideMode.IsNone(mpm))
				return;

                        if(vp == RightSide.ERightSideMode.SmallestInfoForAndroidPiP) return;

                        if(_Stack.Count > 0)
                        {
                                int fi = -1;

                                // Searching from the bottom makes the oldest matching entry win.
                                // Example: with a stack of [menu, channel list, EPG], pushing a
                                // state that matches the channel list updates that entry and
                                // removes EPG, leaving two entries.
                                for(int i = 0; i < _Stack.Count; i++)
                                {
                                      if(IsSame(_Stack[i], mpm, vp, imps))
                                      {
                                              fi = i;
                                              break;
                                      }
                                }

                                if(fi >= 0)
                                {
                                        Item v = _Stack[fi];
                                        v.RightSideMode = vp;
                                        v.MenuPanelMode = mpm;
                                        v.DlgPanelInitParams = imps;

                                        if(fi + 1 < _Stack.Count)
                                        {
                                                _Stack.RemoveRange(fi + 1, _Stack.Count - fi - 1);
                                        }

                                        return;
                                }
                        }
                        
                        // When nothing matches, the state goes on top as a new entry.
                        Item item = new Item();
                        item.MenuPanelMode = mpm;
                        item.DlgPanelInitParams = imps;
                        item.RightSideMode = vp;
                        _Stack.Add(item);
		}
	}
	
	/// <summary>
	/// Logs the stack from bottom to top as right mode, left mode and menu mode, writing None for
	/// missing parameters. The flag only changes the header line.
	/// </summary>
	private void PrintStack(bool isPop)
	{
		UILog.Log("");
		UILog.Log("---------------------------" + (isPop ? "POP" : "push"));
                foreach(var i in _Stack)
                {
                        var t= string.Format("{0} - {1} - {2}", i.RightSideMode, i.MenuPanelMode, i.DlgPanelInitParams == null ? EMenuMode.None : i.DlgPanelInitParams.MenuMode);
                        UILog.Log(t);
                }

                UILog.Log("****************************");
        }

	public void Clear()
	{
		lock(_Stack)
		{
			_Stack.Clear();
		}
	}
	
	/// <summary>
	/// Removes the top entry, then removes and returns the one below it, so a two-entry stack ends
	/// empty. With fewer than two entries, the main window gets an emptied stack and a fresh root
	/// built for this history's own window, while any other window gets null.
	/// </summary>
	public Item PopPrevState(AppWindow ownerAppWindow)
	{
		lock(_Stack)
		{
			if(_Stack.Count < 2)
			{
				if(ownerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main)
				{
					_Stack.Clear();
					return Item.Root(_OwnerAppWindow);
				}
				
					
				return null;
			}

			_Stack.RemoveAt(_Stack.Count - 1);
			
			Item i = _Stack[_Stack.Count - 1];

			_Stack.RemoveAt(_Stack.Count - 1);

			return i;
		}
	}
	
	/// <summary>
	/// Empties the history under the lock, the same as Clear.
	/// </summary>
	public void OnManualChannelStop()
	{
		lock(_Stack)
		{
			_Stack.Clear();
		}
	}
}
}
