/*
 * Connects a search text panel to an EPG searcher. Each text change, and the Enter key, calls
 * DoSearch with fromBegin false, so the finder continues from the current position and the mask
 * searcher refilters. The panel is told to show a search button, but pressing it does nothing.
 */
using UIC.AppWindows;
using UIC.Canvas;
using UIC.ChannelList.Search;
using UIC.ColorSchemes;
using UIC.Controls;
using UIC.EditorsDialogs;
using UIC.Helpers;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.ChannelItems;
using UIC.UIElementModels.List;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.RightSide.UicEpg
{
	public class EpgSearchingImplementation : SearchingImplementationBase
	{
		EpgListBaseSearcher _Searcher;

		public EpgSearchingImplementation(SearchTextPanelController sc,	AppWindow ownerAppWindow, EpgListBaseSearcher searcher) : base(sc, ownerAppWindow)
		{
			this._Searcher = searcher;
		}

		public override void ISearchingImplementation_OnEnterKey(string txt)
		{
			// Enter repeats exactly the search run for a text change.
			ISearchingImplementation_OnTextChanged(txt);
		}

		public override void ISearchingImplementation_OnTextChanged(string txt)
		{
			
			_Searcher.DoSearch(txt, false);
		}	

		public override bool ISearchingImplementation_IsNeedSearchButton()
		{
			return true;
		}

		public override void ISearchingImplementation_OnSearchButton(UICKeyEventArgs args)
		{
		}			
	}
}
