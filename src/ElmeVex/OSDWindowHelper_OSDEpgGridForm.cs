/*
 * Ties the EPG grid form into its OSD helper base: it gives the window the name "OSDEPGGrid",
 * builds an OSDEpgGridForm into the inherited m_Form, and reports which OSD keys it wants.
 */
using CPC.Actions;

namespace ElmeVex
{
    public class OSDWindowHelper_OSDEpgGridForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDEPGGrid";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDEpgGridForm();
            // Always true, since constructing the form is the only step here.
            return true;
        }

        public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
        {
            // Only OK and the four arrow keys yield true; every other EOsdKeys value yields false.
            return  key == BaseAction.EOsdKeys.OK ||
                    key == BaseAction.EOsdKeys.Left ||
                    key == BaseAction.EOsdKeys.Right ||
                    key == BaseAction.EOsdKeys.Up ||
                    key == BaseAction.EOsdKeys.Down;
        }
    }
}
