/*
 * Wraps an EpgForm as a non-modal window, passing channel-list changes on to it and ignoring
 * changes to the selected channel.
 */
using System.IO.Compression;
using System.Windows.Forms;
using IxroTor;

namespace ElmeVex.UiEpg
{
	/// <summary>
	/// Epg-Tabelle anzeigen
	/// </summary>
	class EpgFormNotModalForm : NotModalFormBase
	{
		public bool bFromScheduler = false;

		protected override Form CreateForm()
		{
			return new EpgForm();
		}

		public override void OnChangeSelectedChannel(ChList.Node selected)
		{
		}

		public override void OnChannelListChanged()
		{
			((EpgForm)m_Form).OnChannelListChanged();
		}
	}
}
