/*
 * Supplies the localized caption and creates the EPG form for the OSD window helper.
 */
using System.Text;

namespace ElmeVex
{
	public class OSDWindowHelper_OSDEpgForm : OSDWindowHelper
	{
		public override string GetCaption()
		{
			return GlobalResources.Strings.GetString("OSDEPG");
		}

		public override bool CreateForm()
		{
			m_Form = new OSDEpgForm();
			return true;
		}
	}
}
