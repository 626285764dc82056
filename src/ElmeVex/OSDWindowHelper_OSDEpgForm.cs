/*
 * Supplies the localized "OSDEPG" name and creates an OSDEpgForm as this helper's form.
 */
using System.Text;

namespace ElmeVex
{
    class OSDWindowHelper_OSDEpgForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return PLoc.P.GetString("OSDEPG");
        }

        public override bool CreateForm()
        {
            m_Form = new OSDEpgForm();
            return true;
        }
    }
}
