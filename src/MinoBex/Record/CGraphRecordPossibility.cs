/*
 * Holds flags for recording state and record or download availability, plus clip location.
 */
namespace MinoBex.Record
{
	public class CGraphRecordPossibility
	{
		public bool m_bIsRecodingNow;

		public bool m_bPossibleRecord;

		public bool m_bPossibleDownload;

		public string m_ClipUrl;

		public string m_ClipExt;
	}
}
