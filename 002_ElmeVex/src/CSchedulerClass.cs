/*
 * Holds the scheduler's events in one shared list, reads and writes them as a UTF-16 text file in
 * the protected data directory, and runs those that are due. Load rebuilds the list from the file
 * and sorts it by start time. TryExecute is meant to be called repeatedly; it runs events whose
 * time falls in the last five minutes, then saves the list with Save and notifies listeners
 * through RaiseOnListChangedEvent. Each event is stored as a type header line, then name/value
 * lines, then a blank line, which is the layout Load parses. FindRecordIntersection and
 * GetFreeTunerCount check overlapping recordings against the configured tuner count.
 */
namespace ElmeVex
{
	using System;
	using System.Collections;
    using System.IO;
	using System.Text;

	using TuningSpaceTuneRequestInfo = EngineApiWrapper.TuningSpaceTuneRequestInfo;

    /// <summary>
	/// Keeps the list of scheduler events and executes them when due.
	/// </summary>
	public partial class CSchedulerClass: IComparer
	{
		public static	string				SchedulerFileName		= ElmeVex.Properties.Resources.RES_STR_SCHE_36;
		/// <summary>
		/// Shared instance; the event list and all list operations live on it.
		/// </summary>
		public static	CSchedulerClass		_m						= new CSchedulerClass();
		/// <summary>
		/// Number of hardware tuners that GetFreeTunerCount subtracts from; defaults to one.
		/// </summary>
		public static	int					m_TunerCount			= 1;
		/// <summary>
		/// Holds SchedulerSimpleEvent and SchedulerRecordEvent objects; Save skips any other type,
		/// and Compare reads fields of one of these two.
		/// </summary>
		private 		ArrayList			m_Events				= new ArrayList();

		/// <summary>
		/// Replaces each character that Windows forbids in file names with an underscore, e.g.
		/// "News: 9/10?" becomes "News_ 9_10_".
		/// </summary>
		public static string FilterFileName(string inName)
		{
			string result = inName;
			char[] badChars = new char[] { '\"', '*', '/', ':', '<', '>', '?', '\\', '|' };
			foreach (char badChar in badChars)
			{
				result = result.Replace(badChar, '_');
			}

			return result;
		}

		/// <summary>
		/// Gets the list of SchedulerEvent instances.
		/// </summary>
		public ArrayList GetList()
		{
			return m_Events;
		}

		/// <summary>
		/// Clears event list.
		/// </summary>
		public void Clear()
		{
			m_Events.Clear();
		}

        /// <summary>
        /// Loads execution events from the file.
        /// </summary>
        public void Load()
        {
            // Emptied first, so a missing file leaves an empty list rather than the previous
            // entries.
            m_Events.Clear();

			FileStream f = null;
			StreamReader sr = null;
			try
			{
				string fileName = EpgStorage._m.m_IoProtector.GetProtectedDataDirectoryPath() + SchedulerFileName;
        		if ( File.Exists(fileName) == true )
				{
					f = new FileStream(fileName, FileMode.Open);
					sr = new StreamReader(f, Encoding.Unicode);

					string line = "";
					ArrayList paramList = new ArrayList();

					SchedulerEvent currEvt = null;
					// A header line matching one of the two type names starts a new event, and the
					// event built so far is finished with the parameter lines collected since its
					// header.
					while ((line = sr.ReadLine()) != null)
					{
						if (line != "")
						{
							SchedulerEvent newEvt = null;
							if (line.ToLower() == ElmeVex.Properties.Resources.RES_STR_SCHE_37)			newEvt = new SchedulerSimpleEvent();
							else if (line.ToLower() == ElmeVex.Properties.Resources.RES_STR_SCHE_38)	newEvt = new SchedulerRecordEvent();
						
							if (newEvt != null)
							{
								if (currEvt != null)
								{
									currEvt.Load((SchedulerEvent.EventParam[])paramList.ToArray(typeof(SchedulerEvent.EventParam)));
									m_Events.Add(currEvt);
									paramList.Clear();
								}
								currEvt = newEvt;
							}
							else
							{
								// A non-empty line without the separator stops reading; events
								// already added stay, and the one in progress is still finished
								// after the loop.
								int	pos = line.IndexOf(ElmeVex.Properties.Resources.RES_STR_SCHE_39);
								if (pos < 0)
								{
									break;
								}

								SchedulerEvent.EventParam p = new SchedulerEvent.EventParam();
								// The name is the text before the first separator, and the value
								// starts one character after the separator's position.
								p.Name = line.Substring(0, pos);
								p.Value = line.Substring(pos + 1);

								paramList.Add(p);
							}
						}
					}

					// The last event has no later header to close it, so it is finished here.
					if (currEvt != null)
					{
						currEvt.Load((SchedulerEvent.EventParam[])paramList.ToArray(typeof(SchedulerEvent.EventParam)));
						m_Events.Add(currEvt);
					}
				}
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (sr != null) sr.Close();
				if (f != null) f.Close();
			}

			// Runs even after an exception, ordering whatever was loaded by start time through
			// Compare.
			Sort();
		}

		/// <summary>
		/// Saves event list to the file.
		/// </summary>
		public void Save()
		{
			FileStream f = null;
			StreamWriter sw = null;
			try
			{
				string fileName = EpgStorage._m.m_IoProtector.GetProtectedDataDirectoryPath() + SchedulerFileName;
				// FileMode.Create truncates an existing file, so the file holds exactly the
				// current list.
				f = new FileStream(fileName, FileMode.Create);
				sw = new StreamWriter(f, Encoding.Unicode);

				foreach (SchedulerEvent evt in m_Events)
				{
					if(evt is SchedulerSimpleEvent)
					{
						sw.WriteLine(ElmeVex.Properties.Resources.RES_STR_SCHE_37);
					}
					else if (evt is SchedulerRecordEvent)
					{
						sw.WriteLine(ElmeVex.Properties.Resources.RES_STR_SCHE_38);
					}
					else
					{
						continue;
					}

					SchedulerEvent.EventParam[] ps = evt.Save();
					foreach (SchedulerEvent.EventParam p in ps)
					{
						// The resource is used as a format string that takes the parameter name
						// and value.
						sw.WriteLine(ElmeVex.Properties.Resources.RES_STR_SCHE_40, p.Name, p.Value);
					}

					// The blank line separates events; Load skips empty lines.
					sw.WriteLine("");
				}
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (sw != null) sw.Close();
				if (f != null) f.Close();
			}
		}

		public void TryExecute()
		{
			// Events due more than five minutes ago are never run here and stay in the list. A
			// record event advances one stage per run, so its Time moves on and its next stage
			// runs on a later call; e.g. one starting at 20:00 changes channel at 20:00 and starts
			// recording on the first call at or after 20:00:03.
			bool save = false;
			DateTime maxTime = System.DateTime.Now;
			DateTime minTime = System.DateTime.Now.Subtract(new TimeSpan(0, 5, 0));
	
			for (int i=0; i < m_Events.Count; i++)
			{
				SchedulerEvent evt = (SchedulerEvent)m_Events[i];

				if ((evt.Time >= minTime) && (evt.Time <= maxTime))
				{
					evt.Execute();
					// Decrementing i after RemoveAt makes the loop revisit the index that now
					// holds the next event.
					if (evt.IsCompleted)	m_Events.RemoveAt(i--);

					// Any execution changes an event's stage or completion state, so the list is
					// saved even if nothing was removed.
					save = true;
				}
			}

			if (save)
			{
				Save();
				RaiseOnListChangedEvent();
			}
		}

		/// <summary>
		/// Compares execution events.
		/// </summary>
		public int Compare(object x, object y)
		{
			// Orders by m_Time for simple events and m_StartTime for record events, not by the
			// stage-dependent Time property, so a record event keeps its place by start time
			// through all its stages.
			System.DateTime xTime;

			if (x is SchedulerSimpleEvent)		xTime = (x as SchedulerSimpleEvent).m_Time;
			else								xTime = (x as SchedulerRecordEvent).m_StartTime;
			
			System.DateTime yTime;
			if (y is SchedulerSimpleEvent)		yTime = (y as SchedulerSimpleEvent).m_Time;
			else								yTime = (y as SchedulerRecordEvent).m_StartTime;

			return xTime.CompareTo(yTime);
		}

		/// <summary>
		/// Sorts event list.
		/// </summary>
		public void Sort()
		{
			m_Events.Sort(this);
		}

		/// <summary>
		/// Seeks for an event that has the intersection with the ev event.
		/// </summary>
		public SchedulerRecordEvent FindRecordIntersection(SchedulerRecordEvent ev, SchedulerRecordEvent ignoreEv)
		{
			SchedulerRecordEvent result = null;

			// Both ev and ignoreEv are skipped; the first overlapping record event in list order
			// is returned, or null if none overlaps.
			foreach (SchedulerEvent evt in m_Events)
			{
				if ( (evt is SchedulerRecordEvent) && (evt != ev) && (evt != ignoreEv) )
				{
					SchedulerRecordEvent rev = (SchedulerRecordEvent) evt;

					// Strict comparisons mean back-to-back recordings do not intersect: for
					// 10:00-11:00 and 11:00-12:00, the check 11:00 < 11:00 fails.
					if ( (rev.m_StartTime < ev.m_FinishTime) && (rev.m_FinishTime > ev.m_StartTime) )
					{
						result = rev;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the count of the free hardware tuners.
		/// </summary>
		public int GetFreeTunerCount()
		{
			// Starts at one and adds one for each record event whose first overlapping recording
			// is on a different channel. Example: with m_TunerCount 2 and two overlapping
			// recordings on different channels, each finds the other, so result is 3 and Max(2 -
			// 3, 0) returns 0. With no overlaps the method returns 1.
			int result = 1;
			foreach (SchedulerEvent evt in m_Events)
			{
				if ( evt is SchedulerRecordEvent )
				{
					SchedulerRecordEvent thisEv = (SchedulerRecordEvent)evt;
					
					SchedulerRecordEvent ev = FindRecordIntersection(thisEv, null);
					if (ev != null)
					{
						EpgStorage.TuningSpaceChannelUid thisUid = new EpgStorage.TuningSpaceChannelUid();
						EpgStorage.TuningSpaceChannelUid uid = new EpgStorage.TuningSpaceChannelUid();
						// A pair is not counted unless both channel IDs can be read.
						if ( thisEv.GetChannelID(ref thisUid) == true && ev.GetChannelID(ref uid) == true )
						{
							if ( thisUid.Compare(uid) != TuningSpaceTuneRequestInfo.CompareResult.Exactly )
							{
								result++;
							}
						}
					}
				}
			}

			return Math.Max(m_TunerCount - result, 0);
		}

		/// <summary>
		/// Raises list changed event.
		/// </summary>
		public void RaiseOnListChangedEvent()
		{
			// The null check makes raising the event with no subscribers do nothing.
			if (this.OnListChanged != null)
			{
				this.OnListChanged();
			}
		}
	}
}
