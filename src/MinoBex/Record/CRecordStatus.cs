/*
 * Plain public fields describing one recording: UTC start and finish times, free disk space, file
 * size and name, and process ID.
 */
namespace MinoBex.Record
{
	using System;

	public class CRecordStatus
	{
		public DateTime m_UtcStartTime;

		public long m_FreeOnDisk;

		public long m_FileSize;

		public string m_FileName;

		public DateTime m_UtcFinishTime;

		public int m_FinishCommand;

		public bool m_bPossibleForRename;

		public CRecordProcessID m_RecordProcessID;
	}
}
