/*
 * Base for one kind of search, bound to a SearchTextPanelController and its window. Constructing
 * an instance wires it up fully. The controller gets its owner, mode changes are subscribed and
 * relayed to the window's AppWindowSearchManager, and the instance registers itself there, which
 * may restore saved text at once. OnDisconnect undoes the subscription and drops the controller.
 */
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.MenuModels;
using UIC.Helpers;
using UIC.DialogPanels;
using UIC.Actions;
using UIC.Managers;

namespace UIC.ChannelList.Search
{
	public abstract class SearchingImplementationBase
	{
		protected SearchTextPanelController _SearchTextPanelController;

		/// <summary>
		/// Reads the panel's text box directly, so it requires a connected controller.
		/// </summary>
		public string CurrentText => _SearchTextPanelController.Panel.SearchText.Text;

		public AppWindow OwnerAppWindow;

		public SearchingImplementationBase(SearchTextPanelController sc, AppWindow ownerAppWindow)
		{
			OwnerAppWindow=ownerAppWindow;
			_SearchTextPanelController = sc;
			_SearchTextPanelController.SetOwner(this);
			_SearchTextPanelController.SearchModeChanged += _SearchTextPanelController_SearchModeChanged;
			// Must come last, because registration may call RestoreState, which uses the
			// controller set just above.
			OwnerAppWindow.AppWindowSearchManager.ConnectSearchingImplementation(this);
		}

		public abstract void ISearchingImplementation_OnEnterKey(string txt);
		public abstract void ISearchingImplementation_OnTextChanged(string txt);
		public abstract bool ISearchingImplementation_IsNeedSearchButton();
		public abstract void ISearchingImplementation_OnSearchButton(UICKeyEventArgs args);
		public virtual void ISearchingImplementation_OnMenu()
		{
			// The keyboard-type chooser reports back through OnShowPopupKeyboardTypeDialogResult,
			// which switches the panel's search mode.
			_SearchTextPanelController.Panel.SearchText.ShowPopupKeyboardTypeDialog(OnShowPopupKeyboardTypeDialogResult);
		}

		private void OnShowPopupKeyboardTypeDialogResult(object sender, System.EventArgs ar)
		{
			// Maps the chosen input type to a search mode by number: voice gives 4, text by RC
			// numbers gives 2, anything else gives 3.
			SearchState.ESearchMode m = (SearchState.ESearchMode)(InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice ? 4 : InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers ? 2 : 3);
			_SearchTextPanelController.SwitchSearchModeView(m, Actions.MyKeycode.Unknown);
		}

		public virtual bool ISearchingImplementation_BackPressed()
		{
			// Returns false when no controller is connected, so the manager keeps its saved state.
			return _SearchTextPanelController != null && _SearchTextPanelController.BackPressed();
		}

		public virtual void ISearchingImplementation_RestoreState(SearchState.ESearchMode mode, string text)
		{
			_SearchTextPanelController.Restore(mode, text);
		}

		/// <summary>
		/// After this the controller is null, so CurrentText, OnMenu and RestoreState can no longer
		/// be used on this instance.
		/// </summary>
		public virtual void ISearchingImplementation_OnDisconnect()
		{
			_SearchTextPanelController.SearchModeChanged -= _SearchTextPanelController_SearchModeChanged;
			if (_SearchTextPanelController != null)
			{
				_SearchTextPanelController.OnDisconnectOwner();
			}
			_SearchTextPanelController = null;
		}

		private void _SearchTextPanelController_SearchModeChanged(SearchState.ESearchMode mode, string text)
		{
			OwnerAppWindow.AppWindowSearchManager.SearchModeChanged(this, mode, text);
		}
	}
}
