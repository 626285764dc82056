/*
 * OSD window entry with a fixed name, whose CreateForm stores a new OSDRecordStatisticForm in
 * m_Form and reports success.
 */
namespace ElmeVex
{
    internal class OSDWindowHelper_OSDRecordStatisticForm : OSDWindow
    {


        public override string GetName()
        {
            return "OSDRecordStatisticForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDRecordStatisticForm();
            return true;
        }

    }
}
