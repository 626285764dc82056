/*
 * Registers OSDRecordIndForm as RecordIndForm; CreateForm stores a new instance in m_Form.
 */
namespace ElmeVex
{
	internal class OSDWindowHelper_RecordIndForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "RecordIndForm";
		}
		
		public override bool CreateForm()
		{
			m_Form = new OSDRecordIndForm();
			return true;
		}

	}
}
