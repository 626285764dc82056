/*
 * Offers the upgrade purchase in a popup whose text is the localized upgrade message, optionally
 * preceded by a caption line from the dialog parameters. The OK button starts a purchase, the
 * custom button restores earlier purchases, and Cancel is accepted without any further action; all
 * billing work is delegated to AppBilling.
 */
using UIC.UIElementModels;
using UIC.Tools;


using CPC.PlatformDepended;
using CPC.Managers;
using NoPCL;

namespace UIC.PopupDialogs
{
    public class PopupInAppBillingPurchasesDlg : PopupLeftSideBasePage
    {
        string _Caption;
        public PopupInAppBillingPurchasesDlg(DialogParams p)
            : base(p.OwnerAppWindow)
        {
            _Caption = p.Caption;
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

        public override void InitElements(MyBundle state, UIC.UIElementModels.UIElementModelsViewCreator cr,
            IPopupLeftSideBasePageOwner owner)
        {
            base.InitElements(state, cr, owner);

            var s = Loc.GetUpgradeToPro();

            // The caption goes on its own line above the upgrade text; with no caption only the
            // upgrade text is shown.
            if (!string.IsNullOrEmpty(_Caption))
            {
                s = _Caption + "\n" + s;
            }

            new UIC.UIElementModels.LabelModel(this, Creator.RootGroup, s, true, true);

        }

        /// <summary>
        /// Returns true without other work, so cancelling has no side effect here.
        /// </summary>
        public override bool OnCancel()
        {
            return true;
        }

        public override bool DoCustomButton()
        {
            // Starts a restore of previous purchases and returns true to the popup owner.
            AppBilling.DoRestore();
            return true;
        }

        public override LeftSide.LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
        {
            // Starts the purchase flow; the result is always Normal, whatever the purchase outcome
            // turns out to be.
            AppBilling.DoPurchase();
            return LeftSide.LeftSideBasePage.EResult.Normal;
        }
    }
}
