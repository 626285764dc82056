/*
 * OSD window entry: GetName returns the localized OSD_EPG_GUIDE string, and CreateForm stores a
 * new OSDEpgGridForm in m_Form, reporting success.
 */
namespace ElmeVex
{
    public class OSDWindowHelper_OSDEpgGridForm : OSDWindow
    {


        public override string GetName()
        {
            return Strings.GetString("OSD_EPG_GUIDE");
        }

        public override bool CreateForm()
        {
            m_Form = new OSDEpgGridForm();
            return true;
        }

    }
}
