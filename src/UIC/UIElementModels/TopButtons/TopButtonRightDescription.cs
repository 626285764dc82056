/*
 * Button whose image follows the channel right-description panel's visibility and whose short and
 * long clicks both open the guide. Visibility uses the base TopButtonBaseLikeLock rules except
 * during VOD playback. The panel's visibility event is subscribed in the constructor and removed
 * in OnDestroy.
 */
namespace UIC.UIElementModels.TopButtons
{
	///////////////////////////////////////////
	public class TopButtonRightDescription : TopButtonBaseLikeLock
	{
		private TopButtonLock _TopButtonLock;

		///////////////////////////////////////////
		public TopButtonRightDescription(IGroup group, TopButtonsParams prms, TopButtonLock l) : base(group, prms)
		{
			_TopButtonLock = l;

			// Needed so the image can switch when the panel is shown or hidden.
			this._ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged += ChRightDescriptionPanelManager_OnVisibleChanged;
		}

		///////////////////////////////////////////
		public override void OnDestroy()
		{
			this._ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged -= ChRightDescriptionPanelManager_OnVisibleChanged;
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			// toolbar_tv is shown while the panel is visible, menu_guide otherwise.
			return _ButtonBaseParams.OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible() ? "toolbar_tv" : "menu_guide";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("GridDescription");
		}

		///////////////////////////////////////////
		public override bool IsNeedLongClick()
		{
			// Long click is enabled, but it does the same as a normal click.
			return true;
		}

		///////////////////////////////////////////
		public override void OnLongClick(UIC.UIElementModels.List.EClickSource eClickSource)
		{
			ShowEpg();
		}

		///////////////////////////////////////////
		private void ShowEpg()
		{
			Actions.Items.SwitchToGuide.ShowGuide(false);
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			ShowEpg();
		}

		///////////////////////////////////////////
		private void ChRightDescriptionPanelManager_OnVisibleChanged(bool hideFromBack)
		{
			// Only the image changes; visibility is still decided in OnUpdateVisible.
			_TopButtonView.ITopButtonView_UpdateImage(false);
		}

		///////////////////////////////////////////
		public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode lsm, UIC.RightSide.ERightSideMode rsm)
		{
			bool isVod = CPC.Engines.CurrentChannelStore.IsVodPlaybackMode;
			// VOD playback always hides the button and skips the base layout rules.
			if (isVod)
			{
				_bEnabled = false;
				ApplyVisible();
			}
			else
				base.OnUpdateVisible(lsm, rsm);
		}
	}
}
