/*
 * Defines the subtitle on-screen display entry, which gets its name through ag and builds its
 * form.
 */
using System.Windows.Forms;

namespace OsdForms
{
	/// <summary>
	/// Description of OSD_Subtitle.
	/// </summary>
	internal class SubtitleOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.qj();
		}
		
		public override bool CreateForm()
		{
			m_Form = new ElmeVex.OSDSubtitleForm();
			return true;
		}
	}
}
