/*
 * Builds a left-side page that shows the application's credits text as one label under a localized
 * Credits caption, with no buttons.
 */
using CPC;
using UIC.UIElementModels;
using CPC.Customization;

namespace UIC.LeftSide.OtherPages
{
	public class AboutCreaditsPage : LeftSideBasePage
	{
		//************************************************
		public AboutCreaditsPage (object parentView, ContextParams cp) : base (cp)
		{

			LabelModel l = new LabelModel (this, Creator.RootGroup, Manager.Current.GetCredits (), false, false, false);
		}

		//************************************************
		public override string GetCaption ()
		{
			return Loc.g.GetString (Loc.S.Credits);
		}

		//************************************************
		public override bool IsNeedButtons ()
		{
			return false;
		}
	}


}
