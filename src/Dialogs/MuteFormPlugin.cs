/*
 * Builds the on-screen mute form when the plugin is asked to create its form.
 */
using System;
using ElmeVex;


namespace Dialogs
{
	internal class MuteFormPlugin : CDrawingFormHelper
	{
		public override String GetName()
		{
            return ah.aij();
		}
		public override bool CreateForm()
		{
			m_Form = new OSDMuteForm();

			return true;
		}
	}
}
