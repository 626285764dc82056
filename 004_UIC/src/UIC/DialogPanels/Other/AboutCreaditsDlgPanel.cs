/*
 * Shows a dialog panel whose only content is one label holding the customization's credits text,
 * captioned with the localized Credits string and shown without dialog buttons.
 */
using System.Text;
using UIC.UIElementModels;
using UIC.Actions;
using CPC.Customization;
using UIC.AppWindows;

namespace UIC.DialogPanels.Other
{
    public class AboutCreaditsDlgPanel : UIC.DialogPanels.BaseDlgPanel
    {
        public AboutCreaditsDlgPanel(BaseDlgPanel.ContextParams cp)
            : base(cp)
        {
            new LabelModel(this, Creator.RootGroup, CPC.Customization.Manager.Current.GetCredits(), false, false, false);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Credits");
        }

        public override bool IsNeedButtons()
        {
            return false;
        }
    }
}
