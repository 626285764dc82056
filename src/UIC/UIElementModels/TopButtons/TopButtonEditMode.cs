/*
 * Toggle for channel-list edit mode. The first click enables edit mode, and clicks while editing
 * invert the selection. Image and tooltip are refreshed on each EditModeManager change. Visibility
 * is recomputed when the channel list's root flag flips and on mode updates. It is shown only over
 * a channel list in the main window.
 */
using System.Text;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Managers;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.ChannelList;
using static CPC.Loc;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonEditMode : TopButtonBase
	{
		/// <summary>
		/// Null until the first selection event, so that event always triggers an update.
		/// </summary>
		private bool? _bLastChannelListRoot = null;

		public TopButtonEditMode(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
			_ButtonBaseParams.OwnerAppWindow.EditModeManager.Changed += OnChange;
			_ButtonBaseParams.OwnerAppWindow.ChannelListState.SelectedChanged += ChannelListState_SelectedChanged;
		}

		private void ChannelListState_SelectedChanged(bool IsSameFolder)
        {
			bool newBool = _ButtonBaseParams.OwnerAppWindow.ChannelListState.IsRoot;
			// Only a change of IsRoot re-evaluates visibility. Moving between items inside the
			// same level does nothing.
			if (_bLastChannelListRoot == newBool) return;
			_bLastChannelListRoot = newBool;
			OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode, _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
		}

		public override void OnDestroy()
        {
			_ButtonBaseParams.OwnerAppWindow.ChannelListState.SelectedChanged -= ChannelListState_SelectedChanged;
			_ButtonBaseParams.OwnerAppWindow.EditModeManager.Changed -= OnChange;
		}

		private void OnChange(object sender, bool v)
		{
			// Both the tooltip (Invert or Edit list) and the checkbox image depend on the edit
			// state, so both refresh together.
			_TopButtonView.ITopButtonView_ToolTipTextAsync();
			_TopButtonView.ITopButtonView_UpdateImage(false);
		}


		public override string GetImageName()
		{
			return _ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled ?
				"view_check_checked_enabled" : "view_check_unchecked_enabled";
		}


		public override string GetToolTipText()
		{
			return Loc.g.GetString(_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled ? "Invert" : "Edit list");
		}


		public override void OnClick()
		{
			if (_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled)
			{
				_ButtonBaseParams.OwnerAppWindow.EditModeManager.InvertSelection();
			}
			else
			{
				_ButtonBaseParams.OwnerAppWindow.EditModeManager.Enable(true, null);
			}
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// Secondary windows (nonzero class ID) never show this button.
			if (_ButtonBaseParams.OwnerAppWindow.WindowClassID != 0)
			{
				_bEnabled = false;
			}
			else
			{
				// Visible over the channel list; it enters edit mode and inverts once editing started.
				_bEnabled = UIC.LeftSide.LeftSideMode.IsChannelList(m);
			}
			ApplyVisible();
		}
	}
}
