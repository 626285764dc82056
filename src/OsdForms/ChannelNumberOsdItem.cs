/*
 * Provides the channel number on-screen display entry, which gets its name through ag and creates
 * its form on demand.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex;

namespace OsdForms
{
	/// <summary>
	/// Description of OSD_ChannelNumber.
	/// </summary>
	internal class ChannelNumberOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.qi();
		}
		
		public override bool CreateForm()
		{
			m_Form = new ElmeVex.OSDChannelNumberForm();
			// This override always reports success.
			return true;
		}
	}
}
