/*
 * Registers the password form by name; CreateForm always builds one, passing this helper in, and
 * reports success.
 */
using System.Windows.Forms;

using DaldeRix.OsdForms;
using DaldeRix.Skins;

namespace ElmeVex
{
	internal class OSDWindowHelper_OSDPasswordForm:OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDPasswordForm";
		}
		public override bool CreateForm()
		{		
			m_Form = new OSDPasswordForm( this );
			return true;

		}
	}
}
