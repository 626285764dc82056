
/*
 * Ties the exit-confirmation form to the OSD window machinery: GetName gives its identifier and
 * CreateForm puts a new instance in m_Form.
 */
namespace ElmeVex
{
	// ------------------------
	// ExitConfirmation Form
	//
	// ------------------------
	internal class OSDWindowHelper_OSDExitConfirmationForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDExitConfirmationForm";
		}
		
		public override bool CreateForm()
		{
			this.m_Form = new OSDExitConfirmationForm();
			return true;
		}
	}
}
