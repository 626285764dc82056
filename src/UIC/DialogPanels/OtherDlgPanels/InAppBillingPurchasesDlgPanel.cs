/*
 * Builds one label from an optional caption and the localized upgrade text, then maps the dialog
 * buttons to billing calls. Each button handler calls AppBilling once and returns a fixed result,
 * not one based on the outcome.
 */
using System.Text;


using NoPCL;

using UIC;
using UIC.AppWindows;
using UIC.Managers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.Actions;
using UIC.UIElementModels;

using static CPC.PlatformDepended;

using UIC.PopupDialogs;

namespace UIC.DialogPanels.OtherDlgPanels
{
    /// <summary>
    /// Upgrade offer: OK buys, the custom button restores earlier purchases, and Cancel just
    /// closes.
    /// </summary>
    public class InAppBillingPurchasesDlgPanel : BaseDlgPanel
    {
        /// <summary>
        /// Set once from the init params; when null or empty, only the upgrade text is shown.
        /// </summary>
        string _Caption;

        public InAppBillingPurchasesDlgPanel(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            _Caption = pip.Caption;

            string msg = Loc.GetUpgradeToPro();

            // Any caption passed in is shown above the standard upgrade text.
            if (!string.IsNullOrEmpty(_Caption)) msg = _Caption + "\n" + msg;

            new LabelModel(this, Creator.RootGroup, msg, true, true, false);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Buy");
        }


        public override string GetCustomButtonCaptionOrNull()
        {
            return Loc.g.GetString("Restore");
        }


        public override string GetCancelCaption()
        {
            return Loc.g.GetString("Button_Cancel");
        }

        public override bool OnCancel()
        {
            // Cancel does nothing else here.
            return true;
        }


        public override bool DoCustomButton()
        {
            AppBilling.DoRestore();
            // Returns true whatever the restore outcome.
            return true;
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            AppBilling.DoPurchase();
            // Returns Normal whatever the purchase outcome.
            return EResult.Normal;
        }
    }
}
