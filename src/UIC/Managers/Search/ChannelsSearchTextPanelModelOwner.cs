/*
 * Connects the search text panel to either the channel list or the VOD left menu, and re-decides
 * the target on each call through SourceMode. The constructor registers this object with the
 * controller so that the panel can call back into the ISearchTextPanelOwner members. Each text
 * change goes to the channel list state or to the registered VOD page model, and the controller is
 * then told whether a match was found. The members that check for a null controller return neutral
 * values once OnDestroy has run. SourceMode depends on whether a VOD page model for search is
 * registered and on one bit of the VOD processor's source flags.
 */
using System;
using CPC;
using CPC.Customization;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.RightSide.UicVOD;
using UIC.UIElementModels.SearchPanel;

namespace UIC.Managers.Search
{
	class ChannelsSearchTextPanelModelOwner : ISearchTextPanelOwner
	{
		/// <summary>
		/// Bit mask tested against the VOD processor's source flags: when this bit is set, VOD
		/// search runs as an online request instead of a filter.
		/// </summary>
		private const int VodSourceFlagOnlineRequest = 8;

		protected SearchTextPanelController _SearchTextPanelController;
		public AppWindow OwnerAppWindow;

		public enum ESearchSource
		{
			Channels = 0,
			VodFilter = 1,
			VodOnlineRequest = 2,
		}

		public SearchTextPanelController SearchTextPanelController
		{
			get { return _SearchTextPanelController; }
		}

		public SearchTextPanelController.ESearchMode SearchMode
		{
			get
			{
				if (_SearchTextPanelController == null)
					return SearchTextPanelController.ESearchMode.Disabled;

				return _SearchTextPanelController.SearchMode;
			}
		}

		/// <summary>
		/// Computed on every read, so it follows whichever VOD page is registered at that moment.
		/// For example, flags 0x0C give 0x0C &amp; 8 = 8, so the mode is VodOnlineRequest; flags
		/// 0x04 give 0, so the mode is VodFilter.
		/// </summary>
		public ESearchSource SourceMode
		{
			get
			{
				if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
				{
					if (((int)UicVodManager._m.VodProcessor.GetSourceFlags() & VodSourceFlagOnlineRequest) != VodSourceFlagOnlineRequest)
						return ESearchSource.VodFilter;

					return ESearchSource.VodOnlineRequest;
				}

				return ESearchSource.Channels;
			}
		}

		public ChannelsSearchTextPanelModelOwner(SearchTextPanelController c, AppWindow ownerAppWindow)
		{
			OwnerAppWindow = ownerAppWindow;
			_SearchTextPanelController = c;
			// Registration lets the controller call this owner back for Enter, menu, text change
			// and search-button decisions.
			_SearchTextPanelController.SetOwner(this);
		}

		public bool IsForceRequestSearchButton()
		{
			return SourceMode == ESearchSource.VodOnlineRequest;
		}

		public void OnDestroy()
		{
			if (_SearchTextPanelController != null)
				_SearchTextPanelController.OnDisconnectOwner();

			// After this, GetText returns "", text changes are ignored, and BackPressed returns
			// false.
			_SearchTextPanelController = null;
		}

		public string GetText()
		{
			if (_SearchTextPanelController == null)
				return "";

			return _SearchTextPanelController.Panel.SearchText.Text;
		}

		public void OnAnyKey()
		{
		}

		/// <summary>
		/// Enter is sent to the channel list in channel mode and starts the VOD search in
		/// online-request mode; in VodFilter mode it does nothing.
		/// </summary>
		public virtual void ISearchTextPanelOwner_OnEnterKey(string t)
		{
			if (SourceMode == ESearchSource.Channels)
			{
				OwnerAppWindow.UIChListState.OnKeyEnter();
				return;
			}

			if (SourceMode == ESearchSource.VodOnlineRequest && UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
				UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSearchButton();
		}

		public void ISearchTextPanelOwner_OnMenu()
		{
			_SearchTextPanelController.Panel.SearchText.ShowPopupKeyboardTypeDialog(OnShowPopupKeyboardTypeDialogResult);
		}

		protected void OnShowPopupKeyboardTypeDialogResult(object sender, EventArgs ar)
		{
			SearchTextPanelController.ESearchMode lMode;

			if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice)
				lMode = SearchTextPanelController.ESearchMode.Voice;
			else if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers)
				lMode = SearchTextPanelController.ESearchMode.RcTextByNumbers;
			else
				lMode = SearchTextPanelController.ESearchMode.Keyboard;

			// Maps the input type picked in the popup to a panel view mode; any type other than
			// voice or RC-number text falls back to Keyboard.
			_SearchTextPanelController.SwitchSearchModeView(lMode, MyKeycode.Unknown);
		}

		public void ISearchTextPanelOwner_OnTextChanged(string txt)
		{
			if (_SearchTextPanelController == null)
				return;

			try
			{
				bool lFound = false;
				// Every keystroke counts as user activity for the application.
				OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();

				if (SourceMode == ESearchSource.Channels)
				{
					// The second argument tells the channel list whether the panel is in RC
					// channel-number mode.
					OwnerAppWindow.UIChListState.OnSearchOrNull(txt, _SearchTextPanelController.SearchMode == SearchTextPanelController.ESearchMode.RcChannelNumbers, out lFound);
				}
				else if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
				{
					UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSearchTextChanged(txt);
				}

				// On the VOD paths lFound stays false, so the controller is always told that
				// nothing was found there.
				_SearchTextPanelController.OnAfterTextChanged(lFound);
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so a failing search does not reach the panel's
				// input handling.
				UILog.Log("ISearchTextPanelOwner_OnTextChanged Error " + ex.ToString());
			}
		}

		public bool ISearchTextPanelOwner_IsNeedSearchButton()
		{
			ELeftSideMode lMenuMode = OwnerAppWindow.IUIMainApi_GetMenuMode();
			ERightSideMode lVideoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

			bool lPossible;
			// The button is possible in the TV/radio channel list, unless the right side shows
			// channel relations or the EPG list, and in the VOD menu; in EPG grids it depends on
			// GlobalUI, and elsewhere it is never shown.
			if ((lMenuMode == ELeftSideMode.ChannelList_TvRadio && lVideoMode != ERightSideMode.ChannelsRelations && lVideoMode != ERightSideMode.EPG_List)
				|| lMenuMode == ELeftSideMode.VOD)
				lPossible = true;
			else if (lVideoMode == ERightSideMode.EPG_GridTV || lVideoMode == ERightSideMode.EPG_GridNormal)
				lPossible = GlobalUI.IsEpgGridSearchPossible;
			else
				lPossible = false;

			// Customization must not hide channel search and the list must not be in edit mode. In
			// VOD online-request mode the button stays visible even while searching.
			return lPossible
				&& !Manager.Current.IsHide(BaseCustom.EHideFlags.SearchChannels)
				&& !OwnerAppWindow.UIChListState.bEditMode
				&& ((_SearchTextPanelController != null && !_SearchTextPanelController.IsSearchMode) || IsForceRequestSearchButton());
		}

		public void OnSearchButton(UICKeyEventArgs args)
		{
			if (_SearchTextPanelController != null)
				_SearchTextPanelController.OnSearchButton(args);
		}

		public bool BackPressed()
		{
			return _SearchTextPanelController != null && _SearchTextPanelController.BackPressed();
		}
	}
}
