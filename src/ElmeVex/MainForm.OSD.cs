/*
 * Registers the OSD main dialog under a fixed name, creates its form on request, and claims Up,
 * Down, Right, Select, Cancel and the digit keys.
 */
namespace ElmeVex
{
    internal class OSDWindowHelper_OSDNewMainDialogForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDNewMainDialogForm";
        }
        public override bool CreateForm()
        {
            m_Form = new OSDNewMainDialogForm();
            return true;
        }

        public override bool IsNeedThisKey(OSD.EKeys key)
        {
            bool res = false;

            if (key == OSD.EKeys.Up) res = true;
            if (key == OSD.EKeys.Down) res = true;
            if (key == OSD.EKeys.Select) res = true;
            if (key == OSD.EKeys.Right) res = true;
            if (key == OSD.EKeys.Cancel) res = true;

            // Treats Key_0 through Key_9 as a continuous range of enum values.
            if ((int)key >= (int)OSD.EKeys.Key_0 && (int)key <= (int)OSD.EKeys.Key_9) res = true;

            return res;
        }
    }
}
