/*
 * Backs the volume on-screen display entry with a name from ag and a newly created form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex;

namespace OsdForms
{
	/// <summary>
	/// Description of OSD_Volume.
	/// </summary>
	internal class VolumeOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.rg();
		}
		
		public override bool CreateForm()
		{
			m_Form = new ElmeVex.OSDVolumeForm();
			// This override always returns true.
			return true;
		}
	}
}
