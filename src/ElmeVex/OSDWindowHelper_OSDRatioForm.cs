/*
 * Registers OSDRatioForm under that name; CreateForm stores a new instance in m_Form.
 */
namespace ElmeVex
{
	internal class OSDWindowHelper_OSDRatioForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDRatioForm";
		}
		
		public override bool CreateForm()
		{
			m_Form = new OSDRatioForm();
			return true;
		}

	}
}
