/*
 * Shows an upgrade prompt. Buy starts a purchase, Restore restores earlier purchases, and Cancel
 * returns true from OnCancel. The text is the upgrade message, with the caption from the init
 * params placed above it when one is given.
 */
using CPC.Customization;
using CPC.Loc;
using NoPCL;
using System;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OtherDlgPanels
{
    public class InAppBillingPurchasesDlgPanel : BaseDlgPanel
    {
        string _Caption;

        public InAppBillingPurchasesDlgPanel(ContextParams p, DlgPanelInitParams pip) : base(p)
        {
			_Caption = pip.Caption;
            string text = Loc.GetUpgradeToPro();
            // Example: caption "Feature X" gives "Feature X\n" followed by the upgrade text; a
            // null or empty caption leaves the upgrade text alone.
            if (!String.IsNullOrEmpty(_Caption))
                text = _Caption + "\n" + text;
			
            new LabelModel(this, Creator.RootGroup, text, true, true, false);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Buy");
        }
        public override string GetCustomButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Restore");
        }
        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_Cancel");
        }
        public override bool OnCancel()
        {
            return true;
        }

        public override bool DoCustomButton()
        {
            // The restore is started and true is returned straight away, with no result checked
            // here.
            CPC.PlatformDepended.AppBilling.DoRestore();
            return true;
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            CPC.PlatformDepended.AppBilling.DoPurchase();
            return EResult.Normal;
        }
    }
}
