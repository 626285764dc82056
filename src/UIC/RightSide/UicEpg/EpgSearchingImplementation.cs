/*
 * Connects the search text panel to an EPG searcher. Every text change and the Enter key call
 * DoSearch with fromBegin false, so a Finder continues from the current position. The search
 * button is requested, but its handler does nothing.
 */
using BaseTypes;
using EPG;
using EPG.Data;
using ChList;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using static CPC.PlatformDepended;
using System.Windows.Forms;
using UIC.ChannelList.Search;

namespace UIC.RightSide.UicEpg
{
	public class EpgSearchingImplementation : SearchingImplementationBase
	{
		EpgListBaseSearcher _Searcher;

		public EpgSearchingImplementation(SearchTextPanelController sc, AppWindow ownerAppWindow, EpgListBaseSearcher searcher) :
			base(sc, ownerAppWindow)
		{
			_Searcher = searcher;
		}

		public override void ISearchingImplementation_OnEnterKey(string txt)
		{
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

		public override void ISearchingImplementation_OnSearchButton(UIC.Helpers.UICKeyEventArgs args)
		{
        }
	}
}
