/*
 * Runs search over the channel list. Typed text goes to the window's channel list state, which
 * filters the list and reports whether anything matched. The class also decides when the search
 * button should appear. A search-button press on the EPG or scheduler panel becomes a search-mode
 * command instead. Otherwise the left side is switched to the TV/radio list if needed, and the
 * panel's button handling is queued on the UI thread.
 */
using UIC.ChannelList.Search;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;
using CPC.Customization;
using System;
using UIC.MenuModels;
using Tools;
using CPC.Loc;
using CPC.PlatformDepended;
using BaseTypes;
using UIC.Helpers;
using UIC.DialogPanels;
using UIC.Actions;
using CPC;
using UIC.Managers;

namespace UIC.ChannelList.Search
{
	internal class ChannelsSearchingImplementation : SearchingImplementationBase
	{
		public ChannelsSearchingImplementation(SearchTextPanelController c,AppWindow ownerAppWindow) : base(c, ownerAppWindow)
		{
		}

		public override void ISearchingImplementation_OnEnterKey(string t)
		{
			OwnerAppWindow.ChannelListState.OnKeyEnter();
		}

		public override void ISearchingImplementation_OnTextChanged(string txt)
		{
			if (_SearchTextPanelController != null)
			{
				try
				{
					// Counts typing as activity for the window's sleep handling.
					OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
					bool isAnyMatch = false;
					// RcChannelNumbers mode makes the state treat the text as channel numbers;
					// isAnyMatch is passed back so the panel can react to a search with no hits.
					OwnerAppWindow.ChannelListState.OnSearchOrNull(txt, _SearchTextPanelController.SearchMode == SearchState.ESearchMode.RcChannelNumbers, out isAnyMatch);
					_SearchTextPanelController.OnAfterTextChanged(isAnyMatch);
				}
				catch (Exception ex)
				{
					UILog.Log("ISearchingImplementation_OnTextChanged Error " + ex.ToString());
				}
			}
		}

		public override bool ISearchingImplementation_IsNeedSearchButton()
		{
			ELeftSideMode LeftSideMode = OwnerAppWindow.IUIMainApi_GetMenuMode();
			ERightSideMode RightSideMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
			// All conditions must hold: TV/radio list on the left, right side neither relations
			// nor EPG list, search not hidden by customization, edit mode off, and a panel that is
			// not already searching.
			return LeftSideMode == ELeftSideMode.ChannelList_TvRadio &&
				RightSideMode != ERightSideMode.ChannelsRelations &&
				RightSideMode != ERightSideMode.EPG_List &&
				!Manager.Current.IsHide(BaseCustom.EHideFlags.SearchChannels)
				&& !OwnerAppWindow.EditModeManager.Enabled
				 && _SearchTextPanelController != null && !_SearchTextPanelController.IsSearchMode;
		}

		public override void ISearchingImplementation_OnSearchButton(UICKeyEventArgs args)
		{
			if (RightSideMode.IsEpgPanel(OwnerAppWindow.RightSideManager.RightSideMode) ||
				(OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Scheduler))
			{
				OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
				return;
			}
			// With number search hidden, the button does nothing unless search mode is already on.
			if (Manager.Current.IsHide(BaseCustom.EHideFlags.SearchByNumber) && !OwnerAppWindow.IUIMainApi_IsSearchMode())
			{
				return;
			}
			if (!LeftSideMode.IsChannelList(OwnerAppWindow.IUIMainApi_GetMenuMode()))
			{
				DlgPanelInitParams p = new DlgPanelInitParams();
				p.BoolParam = true;
				OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, ERightSideMode.NoChange, p);
			}
			// Queued so it runs after the mode switch above. The controller is null-checked inside
			// the callback because it may have been disconnected by then.
			CPC.PlatformDepended.Sync.UIRunAsync(()=> {
				UILog.Log(" >OnSearchButton");
				try
				{
					if (_SearchTextPanelController != null)
					{
						_SearchTextPanelController.OnSearchButton(args);
					}
				}
				catch (Exception e)
				{
					UILog.Log("OnSearchButton Error " + e.ToString());
				}
			});
		}
	}
}
