/*
 * Lazily creates one BackgroundRecordPage, bound to this collection, on the first AddGraph and
 * reuses it for later graphs until that page is reported removed.
 */
using System.Windows.Forms;
using PritaRio;
using BaseEngine;
using PritaRio.MultiChannel;


namespace ElmeVex.VideoPanels
{
	public class BackgroundPageStatic : BackgroundRecordGraghCollection
	{
		public BackgroundPageStatic()
		{
		}

		public void AddGraph(MultiChannelManagerBase m, GraphDescription descr)
		{
			if (m_Page == null)
			{
				m_Page = new BackgroundRecordPage((Manager)m, this);
			}

			m_Page.AddGraph(descr);
		}

		public void OnRemovePage(BaseVideoPage b)
		{
			if (b == m_Page)
			{
				UILog.Log("VP: BackgroundRecords removed");
				// Clearing the reference makes the next AddGraph build a fresh page.
				m_Page = null;
			}
		}

		BackgroundRecordPage m_Page = null;
	}
}
