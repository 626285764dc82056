/*
 * Puts the customization's credits text into one label in the panel's root group. The panel takes
 * the localized "Credits" caption and shows no dialog buttons.
 */
using UIC.Helpers;
using UIC.Actions;
using UIC.UIElementModels;
using static CPC.Loc;
using CPC.Customization;
using static CPC.PlatformDepended;
using CPC.Engines;

namespace UIC.DialogPanels.Other
{
	public class AboutCreaditsDlgPanel : BaseDlgPanel
	{
		public AboutCreaditsDlgPanel(ContextParams cp) :
			base(cp)
		{
			new LabelModel(this, Creator.RootGroup, CPC.Customization.Manager.Current.GetCredits(),
				false, false, false);
		}


		public override string GetCaption()
		{
			return g.GetString("Credits");
		}

		public override bool IsNeedButtons()
		{
			return false;
		}
	}
}
