/*
 * Registers the new main dialog form by name; CreateForm always builds a fresh form and reports
 * success.
 */
using System.Windows.Forms;

using DaldeRix.OsdForms;
using DaldeRix.Skins;

namespace ElmeVex
{
	internal class OSDWindowHelper_OSDNewMainDialogForm:OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDNewMainDialogForm";
		}
		public override bool CreateForm()
		{		
			m_Form = new OSDNewMainDialogForm();
			return true;

		}
	}
}
