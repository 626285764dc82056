/*
 * Registers the full main menu under the name "OSDMainMenu" and creates its form on request.
 */
namespace ElmeVex
{
    class OSDWindowHelper_OSDNewMainDialogForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDMainMenu"; }

        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDNewMainDialogForm();
            return true;
        }

        /// <summary>
        /// Accepts the four arrows, OK and every key from Num0 through Num9; the range test relies
        /// on the digit keys being contiguous in the enum.
        /// </summary>
        public override bool IsNeedThisKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            // если юзер нажал кнопку курсоров или цифры, то значит нужно показать если скрыто
            return key == CPC.Actions.BaseAction.EOsdKeys.Up ||
                key == CPC.Actions.BaseAction.EOsdKeys.Down ||
                key == CPC.Actions.BaseAction.EOsdKeys.Left ||
                key == CPC.Actions.BaseAction.EOsdKeys.Right ||
                key == CPC.Actions.BaseAction.EOsdKeys.OK ||
                ((int)key >= (int)CPC.Actions.BaseAction.EOsdKeys.Num0 && (int)key <= (int)CPC.Actions.BaseAction.EOsdKeys.Num9);
        }
    }
}
