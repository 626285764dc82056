/*
 * OSD window entry with a fixed name, whose CreateForm stores a new OSDZoomForm in m_Form and
 * returns true.
 */
namespace ElmeVex
{
    internal class OSDWindowHelper_OSDZoomForm : OSDWindow
    {


        public override string GetName()
        {
            return "OSDZoomForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDZoomForm();
            return true;
        }

    }
}
