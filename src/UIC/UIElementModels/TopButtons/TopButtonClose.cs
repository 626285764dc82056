/*
 * Top-bar button that leaves the playback view. A click switches the right side to Tetra for
 * channels of type Other, or to the TV EPG grid otherwise, with the left side closed and the menu
 * history cleared. Visibility is recomputed on every channel or file playback event and on mode
 * updates. It needs playback running, edit mode off and a mode where closing makes sense.
 */
using System.Text;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using CPC.Engines;
using static CPC.Loc;
using BaseTypes;
using CPC;
using UIC.Managers;
using UIC.Helpers;
using UIC.ChannelList;
using UIC.UIElementModels.List;
using static CPC.PlatformDepended;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonClose : TopButtonBase
	{
		public TopButtonClose(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
			Main.OnSetChannelOrFile += Main_OnPlayback;
		}

        public override void OnDestroy()
        {
			Main.OnSetChannelOrFile -= Main_OnPlayback;
        }

		public override string GetImageName()
		{
			return "toolbar_tv";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("Close");
		}

		protected override bool IsForceVisible()
		{
			return true;
		}

		public override void OnClick()
		{
			Channel scp = CurrentChannelStore.UI_GetCurrent_Channel();
			// A null current channel counts as not Other, so the EPG grid is chosen.
			bool b = scp != null && scp.ChannelType== EChannelType.Other;

			_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None,
				b ? ERightSideMode.Tetra : ERightSideMode.EPG_GridTV, new DlgPanelInitParams());
			// The history is cleared after the switch, so the new mode starts with an empty
			// history.
			_ButtonBaseParams.OwnerAppWindow.MenuHistory.Clear();
		}

		private void Main_OnPlayback(Channel channel ,string fname,BaseEngine.ESetChildChannelMode mode)
		{
			OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), _ButtonBaseParams.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// Secondary windows (nonzero class ID) never show this button.
			if (_ButtonBaseParams.OwnerAppWindow.WindowClassID!=0)
			{
				_bEnabled = false;
			}
			else
			{
				// Main rule: all-screen mode or a VOD left side, edit mode off, right side not in
				// a radio mode, and some playback running.
				bool b = (_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode || m == LeftSide.ELeftSideMode.VOD || m == LeftSide.ELeftSideMode.VODInfo)
					&& (!_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled && vm != RightSide.ERightSideMode.RadioOnRight && vm != RightSide.ERightSideMode.RadioOnTop2)
					&& Main.IsAnyPlayback();
				if(!b)
				{
					// Touch-only fallback. With the right side empty or on an EPG grid, and the
					// left side a channel list or closed, the button shows whenever playback runs
					// and edit mode is off.
					if (InputTypeManager.bTouchPresent)
					{
						if (vm == RightSide.ERightSideMode.NoneNone || vm == RightSide.ERightSideMode.EPG_GridNormal || vm == RightSide.ERightSideMode.EPG_GridTV)
						{
							if (UIC.LeftSide.LeftSideMode.IsChannelList(m) || m == LeftSide.ELeftSideMode.None)
							{
								b = !_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled && Main.IsAnyPlayback();
							}
						}
					}
				}
				_bEnabled = b;
			}
			ApplyVisible();
		}
	}
}
