/*
 * Does the same for the EPG list form: it names the window "OSDEPGList", puts a new OSDEpgListForm
 * in the inherited m_Form and claims the same five keys as the grid helper.
 */
using CPC.Actions;

namespace ElmeVex
{
    public class OSDWindowHelper_OSDEpgListForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDEPGList";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDEpgListForm();
            // No failure path here, so the result is always true.
            return true;
        }

        public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
        {
            // OK plus Left, Right, Up and Down return true; any other key returns false.
            return  key == BaseAction.EOsdKeys.OK ||
                    key == BaseAction.EOsdKeys.Left ||
                    key == BaseAction.EOsdKeys.Right ||
                    key == BaseAction.EOsdKeys.Up ||
                    key == BaseAction.EOsdKeys.Down;
        }
    }
}
