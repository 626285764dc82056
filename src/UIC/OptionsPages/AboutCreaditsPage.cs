/*
 * Shows a credits page: the constructor places the text from Manager.Current.GetCredits() in one
 * label on the root group, the caption comes from g.GetString("Credits"), and the page has no
 * buttons.
 */
using System;
using System.Text;
using UIC.LeftMenuPages;
using UIC.UIElementModels;
using CPC.Loc;
using CPC.Customization;

namespace UIC.OptionsPages
{
    public class AboutCreaditsPage : LeftMenuPageModelContext
    {
        public AboutCreaditsPage(Object parentView,ContextParams cp)
            : base(cp)
        {
            string s = Manager.Current.GetCredits();
            LabelModel lm1 = new LabelModel(this, Creator.RootGroup, s, false, false, false);
        }

        public override string GetCaption()
        {
            return g.GetString("Credits");
        }

        public override bool IsNeedButtons()
        {
            return false;
        }

    }// AboutCredits
}
