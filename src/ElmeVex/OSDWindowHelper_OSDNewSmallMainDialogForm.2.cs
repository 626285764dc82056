/*
 * OSD window entry with a fixed name, whose CreateForm stores a new OSDNewSmallMainDialogForm in
 * m_Form and reports success.
 */
namespace ElmeVex
{
    internal class OSDWindowHelper_OSDNewSmallMainDialogForm : OSDWindow
    {


        public override string GetName()
        {
            return "OSDNewSmallMainDialogForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDNewSmallMainDialogForm();
            return true;
        }

    }
}
