/*
 * Registers the volume popup under the name "OSDVolumeForm" and creates its form on request.
 */
using ElmeVex.Win;
using DaldeRix.Skins;


namespace ElmeVex
{
	internal class OSDWindowHelper_VolumeForm: OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDVolumeForm";
		}

		public override bool CreateForm()
		{
			m_Form = new OSDVolumeForm();

			return true;
		}
	}
}
