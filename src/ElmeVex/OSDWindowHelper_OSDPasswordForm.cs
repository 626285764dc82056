/*
 * Registers the password dialog as "OSDEnterPassword" and passes itself to the form it creates.
 * The key filter admits LEFT, ENTER, OK and the NUM0 to NUM9 range, which relies on those digit
 * values being contiguous.
 */
namespace ElmeVex
{
    class OSDWindowHelper_OSDPasswordForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDEnterPassword"; }

        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDPasswordForm(this);
            return true;
        }

        public override bool IsNeedThisKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            // нужны цифры, стирание последней цифры и подтверждение ввода
            return key == CPC.Actions.BaseAction.EOsdKeys.LEFT ||
                key == CPC.Actions.BaseAction.EOsdKeys.ENTER ||
                key == CPC.Actions.BaseAction.EOsdKeys.OK ||
                ((int)key >= (int)CPC.Actions.BaseAction.EOsdKeys.NUM0 && (int)key <= (int)CPC.Actions.BaseAction.EOsdKeys.NUM9);
        }
    }
}
