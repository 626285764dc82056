/*
 * Registers the OSD zoom window by name and builds a new OSDZoomForm on CreateForm.
 */
namespace ElmeVex
{
	class OSDWindowHelper_OSDZoomForm : OsdWindowHelperBase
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
