/*
 * Registers the small main menu as "OSDSmallMainDialogForm" and accepts exactly the keys the
 * manager's osdMainDialog accepts, so both menus react to the same keys.
 */
namespace ElmeVex
{
    class OSDWindowHelper_OSDNewSmallMainDialogForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDSmallMainDialogForm"; }

        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDNewSmallMainDialogForm();
            return true;
        }

        public override bool IsNeedThisKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            return COSDManager.manager.osdMainDialog.IsNeedThisKey(key);
        }
    }
}
