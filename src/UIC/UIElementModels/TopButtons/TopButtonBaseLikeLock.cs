/*
 * Shared base for touch buttons shown over full video. OnUpdateVisible enables them only with
 * touch input, right side in Video2 mode, OSD not minimal and edit mode off. Lock buttons are also
 * hidden in mobile portrait. Inside the header toolbar they additionally need landscape or
 * all-screen mode.
 */
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.RightSide;
using static CPC.Loc;


namespace UIC.UIElementModels.TopButtons
{
    public abstract class TopButtonBaseLikeLock : TopButtonBase
    {
		/// <summary>
		/// Re-read on every call, so it follows the header's current visibility.
		/// </summary>
		protected bool bInToolBar => _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
		/// <summary>
		/// Derived classes set this to get the extra mobile-portrait hiding in OnUpdateVisible.
		/// </summary>
		protected bool isLockButton = false;

        public TopButtonBaseLikeLock(IGroup group, TopButtonsParams prms): base(group, prms)
        {
        }

        public override void OnUpdateVisible(LeftSide.ELeftSideMode m, RightSide.ERightSideMode vm)
        {
			_bEnabled =
				InputTypeManager.bTouchPresent && vm == RightSide.ERightSideMode.Video2 &&
				!_ButtonBaseParams.OwnerAppWindow.DisplayState.bMinimumOsdInfo &&
				(!isLockButton || !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsMobilePortraitMode) &&
				!_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled;
			if(_bEnabled)
            {
				if (bInToolBar)
				{
					_bEnabled = !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait ||
						_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode;
				}
			}
			ApplyVisible();
			return;
        }

        public override bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
			return base.ITopPanelItem_UpdateWidthPull(ref parentWidth);
        }
    }
}
