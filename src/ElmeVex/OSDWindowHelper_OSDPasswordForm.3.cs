/*
 * Builds OSDPasswordForm with this helper passed in, so the form can read m_NewChannel when it
 * closes.
 */
namespace ElmeVex
{
    class OSDWindowHelper_OSDPasswordForm : OsdWindowHelperBase
    {
        public override string GetName()
        {
            return "OSDPasswordForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDPasswordForm(this);

            return true;
        }
    }
}
