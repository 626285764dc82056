/*
 * Two dialog buttons: one opens its caption as a web address, the other switches the left side to
 * the advanced TV sources mode and, being marked special, gets no view on ProgTV Windows.
 */
using static CPC.PlatformDepended;
using UIC.DialogPanels;

namespace UIC.UIElementModels
{
	class OptionsUrl : ButtonModel
	{
		string _Url;
		//===================================================
		public OptionsUrl(BaseDlgPanel context, string url) : base(context, context.Creator.RootGroup, url, "", null )
		{
			_Url = url;
		}

		//===================================================
		public override void OnClick()
		{
			SystemFunctions.OpenURL("http://" + _Url);
		}
	}

	///////////////////////////////////////////////////////////////////
	class ToAdvancedTvSources : ButtonModel
	{
		//===================================================
		public ToAdvancedTvSources(BaseDlgPanel context) : base(context, context.Creator.RootGroup, CPC.Loc.g.GetString("Advanced mode"), "", null, true)
		{
		}

		//===================================================
		public override void OnClick()
		{
			_Context.OwnerAppWindow.DoSwitchModeHook(LeftSide.ELeftSideMode.MeldaTra_TvSourcesAdvanced);
		}
	}
}
