/*
 * Sets up the channel caption on-screen display entry, which takes its name from ag and creates
 * its form on request.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace OsdForms
{
	/// <summary>
	/// Description of OSD_ChannelTitle.
	/// </summary>
	internal class ChannelCaptionOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.rh();
		}
		
		public override bool CreateForm()
		{
			// Each call replaces the form held in m_Form.
			m_Form = new ElmeVex.OSDChannelCaptionForm();
			return true;
		}
	}
}
