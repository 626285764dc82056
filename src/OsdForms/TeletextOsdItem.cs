/*
 * Defines the teletext on-screen display entry: GetName reads its label from ag, and CreateForm
 * stores a new form in m_Form.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace OsdForms
{
	/// <summary>
	/// Description of OSD_Teletext.
	/// </summary>
	internal class TeletextOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.tb();
		}
		
		public override bool CreateForm()
		{
			m_Form = new ElmeVex.OSDTeletextForm();
			return true;
		}
	}
}
