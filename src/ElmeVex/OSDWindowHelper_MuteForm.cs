/*
 * Names the mute on-screen display "Mute" and creates an OSDMuteForm for it.
 */
namespace ElmeVex
{
    internal class OSDWindowHelper_MuteForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "Mute";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDMuteForm();
            return true;
        }
    }
}
