/*
 * Cast button whose icon and visibility follow the number of allowed Chromecast devices and
 * whether casting is active. Device-count events and clicks both run UpdateCastState. That method
 * refreshes visibility and image only when the computed state changes. OnDestroy sets _Paused and
 * unsubscribes, so late calls are ignored.
 */
using CPC.Engines;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.Helpers;
using UIC.Managers;
using UIC.UIElementModels.List;
using static CPC.Loc;
using static CPC.PlatformDepended;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonCast : TopButtonBase
	{
		/// <summary>
		/// Unknow never results from UpdateCastState, so the first call from the constructor always
		/// applies visibility and image.
		/// </summary>
		private ECastIconState _CastIconState = ECastIconState.Unknow;
		private bool _Paused = false;

		public TopButtonCast(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
			_Paused = false;
			CpcChromecast.CountOfChromecastDevicesChanged += OnUpdateChromecastDevices;
			UpdateCastState();
		}

        public override void OnDestroy()
        {
			_Paused = true;
			CpcChromecast.CountOfChromecastDevicesChanged -= OnUpdateChromecastDevices;
        }

		public override bool IsNeedLongClick()
        {
			return true;
        }

		public override string GetImageName()
		{
			return _CastIconState == ECastIconState.Working ? "toolbar_cast_work" : "toolbar_cast_allow";
		}

		public override string GetToolTipText()
		{
			return "";
		}

		public override void OnClick()
		{
			Chromecast.CastClick(false);
			// Short click passes false and then re-reads the state, since casting may have started
			// or stopped. A long click passes true and leaves the refresh to later events.
			UpdateCastState();
		}

		public override void OnLongClick(EClickSource eClickSource)
		{
			Chromecast.CastClick(true);
		}

		private void OnUpdateChromecastDevices(int c)
		{
			UpdateCastState();
		}

		private void UpdateCastState()
		{
			if (_Paused) return;
			ECastIconState NewState = ECastIconState.None;
			// With no allowed devices the state is None, and the button hides. Otherwise it is
			// Working while casting, else Allow.
			if (Chromecast.AllowedDevicesCount() > 0)
				NewState = Main.IsChromecast ? ECastIconState.Working : ECastIconState.Allow;
			if (_CastIconState != NewState)
			{
				_CastIconState = NewState;
				OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), RightSide.ERightSideMode.Unknow);
				_TopButtonView.ITopButtonView_UpdateImage(true);
			}
		}

		public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
		{
			_bEnabled = _CastIconState != ECastIconState.None;
			ApplyVisible();
		}

		private enum ECastIconState
		{
			Unknow,
			None,
			Allow,
			Working
		}
    }
}
