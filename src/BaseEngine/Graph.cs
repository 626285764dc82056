/** \file
* This file defines the engine graph interface that all providers must inherit and implement.
*/

using System.Runtime.InteropServices;

namespace BaseEngine
{
	/// <summary>
	/// Base with no-op defaults: every query returns null or false, so a provider that does not
	/// override a method reports no channel, no record support and no recording.
	/// </summary>
	public partial class Graph
	{
		/// <summary>
		/// Null until a manual recording starts; callers must check for null.
		/// </summary>
		public RecordProcessID m_ManualRecordProcessID;

        /// <summary>
        /// Invalid record process by default.
        /// </summary>
        protected Graph()
		{
			m_ManualRecordProcessID = null;			
		}

        /// <summary>
        /// Close graph and release all resources. If any streaming use this graph it will be stopped.
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Close()
		{
			// False means nothing was closed; providers override this to release resources.
			return false;
		}

        /// <summary>
        /// Get current BaseTypes.Channel for this graph. If no provider set, will return null.
        /// </summary>
		public virtual BaseTypes.Channel GetCurrentChannel()
		{
			return null;
		}

        /// <summary>
        /// Checks, is another graph object equal this one.
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsSame(Graph obj /* Graph or derrived object */ )
		{
			// The base never treats two graphs as equal, not even the same instance.
			return false;
		}

        /// <summary>
        /// Checks, is graph invalid.
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsInvalid()
		{
			return false;
		}

        /// <summary>
        /// Returns status of possibility to record current channel.
        /// </summary>
		public virtual RecordPossibility GetRecordPossibility()
		{
			return null;
		}

        /// <summary>
        /// Declaration of virtual methods StartRecord
        /// </summary>
		public virtual RecordProcessID StartRecord(string name, ref ERecordResult result)
		{
			// Returns null and leaves result untouched, so the caller's initial value of result is
			// what it sees.
			return null;
		}
		
		/// <summary>
		/// Same as the shorter overload, with an end time and finalAction added; the base ignores
		/// both.
		/// </summary>
		public virtual RecordProcessID StartRecord(string name,
			System.DateTime utcEndOfClip,
			int finalAction, ref ERecordResult result)
		{
			return null;
		}

		/* 
		 * Declaration of virtual methods IsAnyRecordingInGraph
		 */
		public virtual RecordProcessID IsAnyRecordingInGraph()
		{
			// Null means no recording is active in this graph; otherwise the running session's ID
			// is returned.
			return null;
		}

	}
}
