/*
 * Supplies the localized mute caption and creates an OSDMuteForm for the mute display.
 */
namespace ElmeVex
{
	using System;
	class OSDWindowHelper_MuteForm : OSDWindowHelper
	{
		public override String GetCaption()
		{
			return GlobalResources.Strings.GetString("OSDMute");
		}
		public override Boolean CreateForm()
		{
			m_Form = new OSDMuteForm();
			return true;
		}

	}



}
