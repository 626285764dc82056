/*
 * Registers OSDMainDialogForm under that name; CreateForm stores a new instance in m_Form.
 */
namespace ElmeVex
{
	internal class OSDWindowHelper_OSDMainDialogForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDMainDialogForm";
		}
		
		public override bool CreateForm()
		{
			m_Form = new OSDMainDialogForm();
			return true;
		}

	}
}
