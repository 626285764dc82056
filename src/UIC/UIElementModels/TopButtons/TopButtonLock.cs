/*
 * Pin button that toggles the owner window's AutoHideLeftSide.bLockButtonValue and shows it as a
 * pinned or unpinned image. All instances share one static dispatcher through the _Dispacher
 * override. Visibility follows the ChangedVideoMode event and is true only in the Video2
 * right-side mode. The constructor subscribes to the window's video-mode and auto-hide events, and
 * OnDestroy must unsubscribe them.
 */
namespace UIC.UIElementModels.TopButtons
{
	///////////////////////////////////////////
	public class TopButtonLock : TopButtonBaseLikeLock
	{
		/// <summary>
		/// Static, so every lock button shares the dispatcher the base class reads and writes
		/// through _Dispacher.
		/// </summary>
		static TopButtonDispacher g_Dispacher;
		override protected TopButtonDispacher _Dispacher { get { return g_Dispacher; } set { g_Dispacher = value; } }

		/// <summary>
		/// Cleared in OnDestroy so that UI callbacks queued earlier leave the view alone.
		/// </summary>
		bool _bWorking = true;
		/// <summary>
		/// Updated by every GetImageName call with the image most recently chosen.
		/// </summary>
		bool _bLastTimeDefaultImg = true;
		///////////////////////////////////////////
		public TopButtonLock(IGroup group, TopButtonsParams prms) : base(group, prms)
		{
			this.isLockButton = true;

			if (!_bLastTimeDefaultImg)
			{
				_TopButtonView.ITopButtonView_UpdateImage(false);
			}
			this._ButtonBaseParams.OwnerAppWindow.ChangedVideoMode += OnChangedVideoMode;
			this._ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.Changed += OnLockChanged;

			AttachToDispacher();
		}

		///////////////////////////////////////////
		public override void OnDispacherActiveChanged(bool active)
		{
			// On activation, visibility is recomputed from the window's current modes; when
			// inactive or without a window, the current state is simply reapplied.
			if (active)
			{
				var wnd = _ButtonBaseParams == null ? null : _ButtonBaseParams.OwnerAppWindow;
				if (wnd != null)
				{
					OnUpdateVisible(wnd.LeftSideManager.LeftSideMode, wnd.RightSideManager.RightSideMode);
					return;
				}
			}
			ApplyVisible();
		}

		///////////////////////////////////////////
		private void OnLockChanged(object sender, bool value)
		{
			_TopButtonView.ITopButtonView_UpdateImage(false);
		}

		///////////////////////////////////////////
		private void OnChangedVideoMode()
		{
			// Shown only while the right side is in Video2 mode.
			bool bNewEnabled = (_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode == UIC.RightSide.ERightSideMode.Video2);

			// The UI thread gets work only when the value actually changes.
			if (_bEnabled != bNewEnabled)
			{
				_bEnabled = bNewEnabled;
				CPC.PlatformDepended.Sync.UIRunAsync(
					()=>{
						try 
						{
							// The button may have been destroyed between posting and running.
							if (_bWorking)
								_TopButtonView.ITopButtonView_SetVisible(_bEnabled);
						} 
						catch 
						{
						}
					});
			}
		}

		///////////////////////////////////////////
		public override void OnDestroy()
		{
			_bWorking = false;
			this._ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.Changed -= OnLockChanged;
			this._ButtonBaseParams.OwnerAppWindow.ChangedVideoMode -= OnChangedVideoMode;

			// When the header is hidden, destroying the button also unpins the left side.
			if (!_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
			{
				_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = false;
			}

			base.OnDestroy();
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			// The image also records which state it showed: an unlocked value gives menu_unpined.
			_bLastTimeDefaultImg = !_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue;

			return _bLastTimeDefaultImg ? "menu_unpined" : "menu_pined";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return "";
		}

		///////////////////////////////////////////
		public void DoLock(bool l)
		{
			// Sets an explicit value, unlike OnClick, which inverts the current one.
			_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = l;
			_TopButtonView.ITopButtonView_UpdateImage(false);
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue = !_ButtonBaseParams.OwnerAppWindow.AutoHideLeftSide.bLockButtonValue;
			_TopButtonView.ITopButtonView_UpdateImage(true);
		}
	}
}
