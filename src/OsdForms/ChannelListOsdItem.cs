/*
 * Gives the channel list on-screen display entry its display name and builds its form when asked.
 */
using System.Windows.Forms;
using ProgDvbNet.EPG;
using ElmeVex;

namespace OsdForms
{
	internal class ChannelListOsdItem : OsdPluginEntry
	{
		public override string GetName() {
			return (string)ag.qh();
		}
		
		public override bool CreateForm()
		{
			m_Form = new ElmeVex.OSDChannelListForm();
			return true;
		}
	}
}
