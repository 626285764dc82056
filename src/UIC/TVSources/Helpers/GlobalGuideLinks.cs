/*
 * Settings page for the global guide links. Building, saving and updating the URL rows is handed
 * to GlobalGuideLinksHelper. The outcome goes to an optional DialogResultAction: Apply saves and
 * then invokes it with true, and Cancel invokes it with false. Both clear it afterwards, so it
 * fires at most once.
 */
using System;
using System.Text;

namespace UIC.TVSources.Helpers
{
	public class GlobalGuideLinks : UIC.LeftSide.LeftSideBasePage
	{
		GlobalGuideLinksHelper _GlobalGuideLinksHelper;
		/// <summary>
		/// Static, so it is shared by every instance, and each new page overwrites it; Apply and
		/// Cancel set it to null after invoking it.
		/// </summary>
		static ProvidersEngine.DialogResultAction _ResultAction = null;
		public GlobalGuideLinks(Object parentView, UIC.LeftSide.LeftSideBasePage.ContextParams cp, UIC.LeftSide.LeftSideInitParams imps) : base(cp)
		{
			_GlobalGuideLinksHelper = new GlobalGuideLinksHelper(this, Creator, CPC.Loc.g.GetString("GuideUrlLabel"));
			if (imps != null)
			{
				_ResultAction = imps.ResultAction;
				// Only set when a provider is passed in; the helper's relations button then opens
				// with the first initialized provider of this type.
				if (imps.Provider != null)
					_GlobalGuideLinksHelper._ProviderTypeForRelation = imps.Provider.GetProviderType();
			}
			else
				_ResultAction = null;
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Global Guide links");
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_Update");
		}

		public override UIC.LeftSide.EApplyDialogResult ApplyOptions()
		{
			_GlobalGuideLinksHelper.SetParameters();
			if (_ResultAction != null)
				_ResultAction.Action(true);
			_ResultAction = null;
			return base.ApplyOptions();
		}

		public override bool DoCustomButton()
		{
			_GlobalGuideLinksHelper.DoUpdate();
			return true;
		}

		public override bool OnCancel()
		{
			if (_ResultAction != null)
				_ResultAction.Action(false);
			_ResultAction = null;
			return false;
		}

		public override void BeforeDestroy()
		{
			_GlobalGuideLinksHelper.OnDestroy();
			base.BeforeDestroy();
		}
	}
}
