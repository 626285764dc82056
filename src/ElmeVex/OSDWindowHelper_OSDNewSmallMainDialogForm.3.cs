/*
 * Registers the compact OSD main dialog under the name OSDNewSmallMainDialogForm and builds a new
 * instance on each CreateForm call.
 */
namespace ElmeVex
{
    class OSDWindowHelper_OSDNewSmallMainDialogForm : OsdWindowHelperBase
    {
        public override string GetName()
        {
            return "OSDNewSmallMainDialogForm";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDNewSmallMainDialogForm();

            return true;
        }
    }
}
