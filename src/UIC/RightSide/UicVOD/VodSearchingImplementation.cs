/*
 * Connects the shared search text panel to the VOD page. Text changes keep the window awake and
 * filter the page. Enter sends a name search only when the VOD source supports online search, and
 * the search button either sends a request or hands control back to the panel controller.
 * Disconnect drops the page reference, which turns off every page-dependent branch.
 */
using UIC.AppWindows;
using UIC.ChannelList.Search;
using UIC.Helpers;
using VOD;

namespace UIC.RightSide.UicVOD
{
	class VodSearchingImplementation : UIC.ChannelList.Search.SearchingImplementationBase
	{
		private bool bOnlineRequest
		{
			get
			{
				// False when the manager or its processor is missing, so Enter then does nothing.
				return UicVodManager._m != null
					&& (UicVodManager._m.VodProcessor != null)
					&& UicVodManager._m.VodProcessor.GetSourceFlags().HasFlag(VOD.ESourceFlags.OnlineSearch);
			}
		}

		private UicVodPage _VodPage = null;
		public VodSearchingImplementation(UIC.ChannelList.Search.SearchTextPanelController sc, AppWindow ownerAppWindow, UicVodPage p)
			: base(sc, ownerAppWindow)
		{
			_VodPage = p;
		}
		public override bool ISearchingImplementation_IsNeedSearchButton()
		{
			return true;
		}
		public override void ISearchingImplementation_OnEnterKey(string txt)
		{
			if (bOnlineRequest)
			{
				if (_VodPage != null)
				{
					UicVodManager._m.VodProcessor.SearchRequest(new VodFilterParams() { Name = CurrentText });
				}
			}
		}
		public override void ISearchingImplementation_OnSearchButton(UICKeyEventArgs args)
		{
			if (_SearchTextPanelController == null) return;
			if (_SearchTextPanelController.IsSearchMode)
			{
				// In search mode the button sends the request without checking the online-search
				// flag.
				UicVodManager._m.VodProcessor.SearchRequest(new VodFilterParams() { Name = CurrentText });
			}
			else
			{
				if (_VodPage != null)
				{
					// Outside search mode the controller handles the button on the UI thread and
					// is checked again there, because it may be gone by the time the call runs.
					CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{
						if (_SearchTextPanelController != null) _SearchTextPanelController.OnSearchButton(args);
					});
				}
			}
		}

		public override void ISearchingImplementation_OnTextChanged(string txt)
		{
			if (_VodPage != null)
				_VodPage.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
			if (_VodPage != null)
			{
				_VodPage.OnSearchTextChanged(txt);
			}
			// Runs even after disconnect, when the page is already null.
			_SearchTextPanelController.OnAfterTextChanged(false);
		}
		public override void ISearchingImplementation_OnDisconnect()
		{
			base.ISearchingImplementation_OnDisconnect();
			_VodPage = null;
		}
	}
}
