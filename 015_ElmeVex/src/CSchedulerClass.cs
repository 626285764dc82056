/*
 * Keeps the scheduled events in a list sorted latest-first, loads it from the engine's XML when it
 * is empty, and removes entries both from the list and from the engine store before calling Save.
 * Scheduled actions take two paths. The internal path opens a player for a TV channel, stores the
 * event id against that channel, and marks any graph it starts. The external path later uses that
 * id to clean up a marked graph when a recording stops, runs the configured program, and reapplies
 * the graph that was current beforehand. A static constructor creates the shared instance _m.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElmeVex.Diseq;
using System.Windows.Forms;
using ElmeVex;
using Ionic.Zip;

using System;
using System.Collections.Generic;
using System.Text;
using ElmeVex.Diseq;
using ElmeVex.TransponderConverter;
using System.Windows.Forms;
using ElmeVex;
using DaldeRix.Skins;
using ElmeVex.Win;

namespace ElmeVex
{
	public partial class CSchedulerClass : IComparer<CScheduledEvent>
	{
		/// <summary>
		/// Orders events by Time, descending. A later event compares as smaller, so after Sort the
		/// latest event comes first. For example, x at 10:00 and y at 09:00 returns -1.
		/// </summary>
		public int Compare(CScheduledEvent x, CScheduledEvent y)
		{
			if (x.Time > y.Time)
			{	
				return -1;
			}

			if (x.Time < y.Time)
			{
				return 1;
			}

			return 0;
		}

		//  public function destinated for users interactions
		public List<CScheduledEvent> GetEventList2()
		{
			// An empty list triggers a reload from the engine XML, so after Clear or LogoutProcess
			// the next call reloads it. The caller receives the live field, not a copy.
			if (m_Events.Count == 0)
			{
				m_Events = CEngineApi.XmlParseAndTerminate();
				SortEvents();
			}

			return m_Events;
		}
		//private functions
		private void LogoutProcess()
		{
			m_Events.Clear();
		}

		private void ErrorProcess(ScheduleErrorEnum err)
		{
			if (err == ScheduleErrorEnum.XmlNotFound)
			{
				MessageBox.Show(
					CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_GetDialogParent(),
					CStrings.Strings.GetString(CCustomResID.shedule_XmlNotFound),
					CStrings.Strings.GetString(CCustomResID.shedule_XmlNotFound_Title),
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void SortEvents()
		{
			m_Events.Sort(this);
		}

		//public  functinons
		public bool Remove(CScheduledEvent item)
		{
			// Only this one item is terminated in the engine, so the other stored events are kept.
			// The result is true even if the item was not in the list.
			m_Events.Remove(item);

			List<CScheduledEvent> l_out = new List<CScheduledEvent>();
			l_out.Add(item);
			CEngineApi.XmlTerminate(l_out);
			Save();
			return true;
		}

		public void Clear()
		{
			// Terminate runs before Clear because it is given this same list object. Clearing
			// first would pass it an empty list.
			CEngineApi.XmlTerminate(m_Events);
			m_Events.Clear();
			Save();
		}

		public List<CGapInfo> GetIntervals(
			List<CDevicesProperties.ETvCardProperties> IdList,
			DateTime start,
			DateTime end)
		{
			return CEngineApi.GetGapInfoList(IdList, start, end);
		}

		//Actions
		private bool CSchedulerExternalProcess(int id, EReminderType startEvent)
		{
			return CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_DoReminder(startEvent);
		}

		private bool CSchedulerExternalProcess(int id, EAutostartEvent startEvent, string fileName)
		{
			// Captures the graph that is current before the action, so SetGraph can reapply it at
			// the end.
			CDevicesProperties.ESetGraph savedGraph = CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_GetCurrentGraph();
			CDevicesProperties.ESetGraph eset = new CDevicesProperties.ESetGraph();

			switch (startEvent)
			{
				case EAutostartEvent.ChangeChannel:

					if (id != 0)
					{
						if (m_SchedulerIdMap.ContainsKey(id))
						{
							CDevicesProperties.ETvCardProperties TVid = m_SchedulerIdMap[id];
							bool isCurrTvGraph = CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(TVid, true);
						}
					}

					break;

				case EAutostartEvent.StopRecord:

					// On StopRecord, looks up the channel that CSchedulerInternalProcess stored
					// under this id. If that channel's graph is present and the scheduler marked
					// it, the current graph is taken for cleanup and the mark is removed. Once
					// found, the id mapping is dropped in either case.
					if (id != 0)
					{
						if (m_SchedulerIdMap.ContainsKey(id))
						{
							CDevicesProperties.ETvCardProperties TVid = m_SchedulerIdMap[id];
							if (CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(TVid, true))
							{
								for (int i = 0; i < m_CloseAfterRecordList.Count; i++)
								{
									if (m_CloseAfterRecordList[i].CompareTo(TVid) == 0)
									{
										eset = CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_GetCurrentGraph();
										m_CloseAfterRecordList.RemoveAt(i);
										break;
									}
								}

							}

							m_SchedulerIdMap.Remove(id);
						}
					}

					break;
			}

			CMenusItemsList actId = CBackgroundsAndColors._m.GetActionsList(startEvent, CDevicesProperties.EGraphStartMode.ContinueNoChange);
			CMenuItemStartInternal actProg = CBackgroundsAndColors._m.GetActionStartIntProg(actId);
			bool res = false;
			if (actProg != null)
			{
				res = actProg.Execute(fileName);
			}

			// eset keeps its default value unless a graph was taken above, so CleanAll runs only
			// in that case, before savedGraph is reapplied.
			if (!eset.Equals(new CDevicesProperties.ESetGraph()))
			{//if close tv graph was enabled this graph was saved, and be restored here
				eset.CleanAll();
			}
			savedGraph.SetGraph();//if graph is not changed this method is without effect

			return res;
		}

		private bool CSchedulerInternalProcess(int id, EInternalProgram autorunEvent, CDevicesProperties.ETvCardProperties idTvChannel, List<CTunerInfo> addr)
		{
			// A nonzero id replaces any earlier mapping for that id, so the later StopRecord
			// action finds this channel.
			if (id != 0)
			{
				if (m_SchedulerIdMap.ContainsKey(id))
				{
					m_SchedulerIdMap.Remove(id);
				}

				m_SchedulerIdMap.Add(id, idTvChannel);
			}
			bool isCurrTvGraph = CBackgroundsAndColors._m.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(idTvChannel, true);

			bool show = false;
			// If the channel's graph already exists, nothing is started and the result is true.
			// Otherwise the start mode follows autorunEvent and defaults to ContinueNoChange.
			if (isCurrTvGraph == false)
			{
				CDevicesProperties.EGraphStartMode setGraph = CDevicesProperties.EGraphStartMode.ContinueNoChange;

				switch (autorunEvent)
				{
					case EInternalProgram.JustStartGraph:
						setGraph = CDevicesProperties.EGraphStartMode.StartNew;
						break;

					case EInternalProgram.ReloadExisitng:
						setGraph = CDevicesProperties.EGraphStartMode.ReloadExisting;
						break;
				}

				CMenusItemsList actId = CBackgroundsAndColors._m.GetActionsList(EAutostartEvent.StartInternalPlayer, setGraph);
				CMenuItemStartInternal actIntStart = CBackgroundsAndColors._m.GetActionStartIntProg(actId);

				if (actIntStart != null)
				{
					show = actIntStart.Execute(idTvChannel.GetNamespaceName());
					if (show)
					{
						// Only graphs that the scheduler newly started or reloaded are remembered
						// for cleanup after the recording.
						if (autorunEvent == EInternalProgram.JustStartGraph || autorunEvent == EInternalProgram.ReloadExisitng)
						{
							m_CloseAfterRecordList.Add(idTvChannel);
						}
					}
				}
			}
			else
			{
				show = true;
			}

			// The external player is started whether or not the internal player ran, and its
			// result does not change the return value.
			if (autorunEvent == EInternalProgram.ExternalPlayer)
			{
				CMenuItemStartInternal actExtStart = CBackgroundsAndColors._m.GetActionStartIntProg("ExternalPlayer");
				if (actExtStart != null)
				{
					actExtStart.Execute("start");
				}
			}

			return show;
		}

		public static string FilterFileName(string inName)
		{
			string fName = inName;
			// Replaces each of these characters, which Windows does not allow in file names, with
			// an underscore. For example, "News: 8/10" becomes "News_ 8_10".
			char[] nv = { '\"', '*', '/', ':', '<', '>', '?', '\\', '|' };
			foreach (char C in nv) { fName = fName.Replace(C, '_'); }

			return fName;
		}

		private static List<CTunerInfo> GetActiveTuners(CDevicesProperties.ETvCardProperties sch_channel)
		{
			CTunerObject tunerObject = CTunersManager._m.FindTunerObject(sch_channel, default(EObjectFindMode));
			List<CTunerInfo> outta = CTunersManager._m.GetActiveTuners(tunerObject, sch_channel);

			return outta;
		}

		public CSchedulerClass()
		{
			m_Events = new List<CScheduledEvent>();
			// Sets the automatic update interval to twelve hours.
			m_AutoUpdateStep = new TimeSpan(12, 0, 0);
			m_LastUpdateTimeStart = DateTime.MinValue;
			m_SchedulerIdMap = new Dictionary<int, CDevicesProperties.ETvCardProperties>();
			m_CloseAfterRecordList = new List<CDevicesProperties.ETvCardProperties>();
		}

		static CSchedulerClass()
		{
			// Builds the shared instance _m and sets m_TunerCount to 1 before the class is first
			// used.
			_m = new CSchedulerClass();
			m_TunerCount = 1;
		}
	}

	//------------------------------------------------------------------------------------------------
}
