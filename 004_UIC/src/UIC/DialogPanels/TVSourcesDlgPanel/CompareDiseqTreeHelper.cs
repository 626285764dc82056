/*
 * Detects how the set of non-stream TV providers changes between two moments and reacts to it.
 * CompareDiseqTreeHelper snapshots each provider's change-detection data. DiseqTreeComparer takes
 * that snapshot when it is constructed, and Check later compares it with a fresh one. Removed
 * providers that still have channels get their scan points deleted after confirmation, and new or
 * changed providers go to download tasks, a quick scan or the scanner dialog.
 * SaveDeviceAndDiseqState separately backs up the device lists and tree to a file and restores
 * them.
 */
using System;
using System.Collections.Generic;
using Providers;
using Providers.Satellite.Objects;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
  class CompareDiseqTreeHelper
	{
		/// <summary>
		/// Baseline taken by SaveStatus. CheckStatus2 never reassigns it, so repeated checks all
		/// compare against the same snapshot.
		/// </summary>
		List<Provider.DetectChangesForUpdateData> m_Items = new List<Provider.DetectChangesForUpdateData>();


        /// <summary>
        /// Skips stream tuners, so stream sources never show up as added, changed or removed.
        /// </summary>
        List<Provider.DetectChangesForUpdateData> GetStatusList()
		{
			List<Provider.DetectChangesForUpdateData > buff = new List<Provider.DetectChangesForUpdateData>();

			List<Provider> buff2 = new List<Provider>();
			TvSourcesManager._m.PublicGetProviders(buff2, EGetProvidersType.NoneDevice);

			foreach (var pr in buff2)
			{
				if (pr.GetTunerType() != BaseTypes.ETunerType.TT_Stream)
				{
					buff.Add(pr.GetDetectChangesForUpdateData());
				}
			}
			return buff;
		}

		public bool SaveStatus()
    {
			m_Items = GetStatusList();
			return true;
		}

		/// <summary>
		/// Each old entry is matched to the first new entry whose IsSameProvider is true, and the
		/// match is taken out of newItems, so afterwards newItems holds only new providers.
		/// Example: old {A, B} and new {A', C} with A' changed give changed = [A'], removed = [B],
		/// and newItems = [C, A'] after the AddRange below.
		/// </summary>
		public bool CheckStatus2(IDiseqTreeComparerDialogs pDlgs, List<Provider> newProvidersOrNull = null)
		{
			List<Provider.DetectChangesForUpdateData> newItems = GetStatusList();

			List<Provider.DetectChangesForUpdateData> changedProvidersWithSameID = new List<Provider.DetectChangesForUpdateData>();
			List<Provider.DetectChangesForUpdateData> removedProvidersIDs = new List<Provider.DetectChangesForUpdateData>();

			foreach (var oldI in m_Items)
			{
				bool changed = false;
				Provider.DetectChangesForUpdateData bestItem = null;
				for (int i = 0; i < newItems.Count; i++)
				{
					if (newItems[i].IsSameProvider(oldI))
					{
						bestItem = newItems[i];
						if (bestItem.IsChanged(oldI))
						{
							changed = true;
						}
						break;
					}
				}

				if (bestItem != null)
				{
					if (changed)
					{
						changedProvidersWithSameID.Add(bestItem);
					}
					newItems.Remove(bestItem);
				}
				else
				{
					removedProvidersIDs.Add(oldI);
				}
			}

			if (removedProvidersIDs.Count > 0)
			{
				// Drops removed providers that have no channels in the channel list; RemoveAt(i--)
				// steps back so the element that slides into slot i is still checked.
				for (int i = 0; i < removedProvidersIDs.Count; i++)
				{
					if (!ChList.ChannelList._m.IsPressendChannelForProviderID(removedProvidersIDs[i].Provider.GetShortProviderID()))
					{
						removedProvidersIDs.RemoveAt(i--);
					}
				}

				try
				{
					if (removedProvidersIDs.Count > 0)
					{
						String s = "";
						foreach (var i in removedProvidersIDs)
						{
							if (	!i.Provider.GetDeviceID().IsNetDevice)
								s += "\n" + i.Provider.GetCaption();
						}

						// Only captions of non-network devices are listed. If every removed
						// provider is a network device the string stays empty and removal goes
						// ahead without asking; with a non-empty list and no dialog interface
						// nothing is removed.
						if (s == "" || (pDlgs != null && pDlgs.IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(s)))
						{
							List<BaseTypes.ShortProviderID> removedList = new List<BaseTypes.ShortProviderID>();
							foreach (Provider.DetectChangesForUpdateData i in removedProvidersIDs)
							{
								removedList.Add(i.Provider.GetShortProviderID());
							}

							DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(removedList);

						}

					}
				}
				catch
				{
					// Exceptions from confirmation or removal are logged and swallowed, so the add
					// and update handling below still runs.
					CPC.UILog.Log("exept in TvSourcesSomeSourcesRemoved");
				}
			}

			//update
			newItems.AddRange(changedProvidersWithSameID.ToArray());
			if(newProvidersOrNull!=null)
			{
				foreach (var np in newItems)
				{
					newProvidersOrNull.Add(np.Provider);
				}
			}

			if (newItems.Count > 0)
			{
				List<Provider> listForAutoUpdate = new List<Provider>();
				// Providers with an auto-update interface leave newItems even without a download
				// URL, so they never reach the scanner.
				for (int i = 0; i < newItems.Count; i++)
				{
					if (newItems[i].Provider.GetAutoUpdateInterface() != null)
					{
						listForAutoUpdate.Add(newItems[i].Provider);
						newItems.RemoveAt(i--);
					}
				}
				if (listForAutoUpdate.Count > 0)
				{
					var listTask = new List<ExchangeHub.Task>();
					foreach (var p in listForAutoUpdate)
					{
						if (!String.IsNullOrEmpty( p.GetAutoUpdateInterface().IAutoUpdateInterface_GetChannelListUrlForDownload()))
						{
							ExchangeHub.UpdateProviderRequestParams param = new ExchangeHub.UpdateProviderRequestParams(listTask, ExchangeHub.Task.EForceMode.NormalForceTasks);
							param.bNeedEpg = true;
							param.bNeedChannelList = true;
							p.GetTaskListForProviderUpdate(param);
						}
					}

					// With a dialog interface the tasks go to a progress form; without one they
					// are queued on the task manager directly.
					if (pDlgs!=null)
					{
            pDlgs.IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(listTask);
					}
					else
					{
						ExchangeHub.TaskManager._m.AddTasks(listTask);
					}
				}

				if (newItems.Count > 0)
				{
				  List<Provider> listForScanner = new List<Provider>();
					List<Provider> listForUpdate = new List<Provider>();

					// Providers reporting IsQuickUpdate are rescanned without asking; the rest are
					// offered in the scanner dialog.
					foreach (var changes in newItems)
					{
										if (changes.Provider.IsQuickUpdate())
										{
						  					listForUpdate.Add(changes.Provider);
										}
										else
										{
											listForScanner.Add(changes.Provider);
										}
					}

          ShowScanDialogIfNeed(pDlgs, listForScanner, listForUpdate);
				}
			}

			return true;
		}
		/// <summary>
		/// Returns false when nothing is left for the scanner dialog, even if quick-update
		/// providers were just scanned.
		/// </summary>
		private static bool ShowScanDialogIfNeed(IDiseqTreeComparerDialogs pdlg, List<Provider> listForScanner, List<Provider> listForUpdate)
		{
			if (listForUpdate != null && listForUpdate.Count > 0)
			{
				CPC.CpcApi2.Owner.DoScanProviders(listForUpdate);
			}


			if (listForScanner == null || listForScanner.Count == 0)
			{
				return false;
			}

			try
			{
				String s = "";
				foreach (Provider i in listForScanner)
				{
					s += "\n" + i.GetCaption();
				}

				if (pdlg != null)
				{
					pdlg.IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(s, listForScanner);
				}
			}
			catch
			{
				CPC.UILog.Log("exept in TvSourcesSomeSourcesAddOrUpdate");
			}
			return true;
		}

  }

	public class DiseqTreeComparer
	{
		CompareDiseqTreeHelper m_Save = new CompareDiseqTreeHelper();

		public DiseqTreeComparer()
		{
			m_Save.SaveStatus();
		}

		
		public bool Check(IDiseqTreeComparerDialogs parant, List<Provider> newProvidersOrNull = null)
		{
			return m_Save.CheckStatus2(parant, newProvidersOrNull);
		}

		/// <summary>
		/// Stops playback only when the current channel belongs to one of the given providers, then
		/// deletes their scan points from the channel base.
		/// </summary>
		public static void StopChannelAndRemoveScanPointsFromBase(List<BaseTypes.ShortProviderID> scanPoints)
		{
      BaseTypes.Channel curCh = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			if (curCh != null)
			{
          foreach (BaseTypes.ShortProviderID sid in scanPoints)
          {
            if (sid.IsSameProviderID(curCh))
            {
                UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Stop, BaseEngine.GraphID.Current());
              break;
            }
          }
			}

			ChList.ChannelList._m.RemoveScanPointsFromBase(scanPoints);
		}



	}

	/// <summary>
	/// Restore writes back whatever the last Save captured; before any Save both lists are empty.
	/// </summary>
	public class SaveDeviceAndDiseqState
	{
		const string BackupDiseqTreeFile = "DiseqTree_back.ini";
		List<Providers.Devices.DeviceInfoWrapper> m_Devices = new List<Providers.Devices.DeviceInfoWrapper>();
		List<BaseTypes.DeviceIDWT> m_NetProviders = new List<BaseTypes.DeviceIDWT>();

		public void Save(NoPCL.PclFolder dataPath)
		{
			m_NetProviders = Providers.Devices.EnabledNetDevicesList.ReadNetDeviceList();
			m_Devices = Providers.Devices.DeviceInfoWrapper.GetDeviceList(Providers.Devices.DeviceInfoWrapper.EGetParams.EnableDisabledDevice, true);
			TvSourcesManager._m.SaveTree(dataPath, BackupDiseqTreeFile);
		}


		public void Restore(NoPCL.PclFolder dataPath)
		{
			Providers.Devices.EnabledNetDevicesList.SaveNetDeviceList(this.m_NetProviders);

			List<Providers.Devices.DeviceInfoWrapper> d2 = Providers.Devices.DeviceInfoWrapper.GetDeviceList(Providers.Devices.DeviceInfoWrapper.EGetParams.EnableDisabledDevice, true);


			// The lists count as the same when the counts match and each saved device's
			// m_ID.m_ID.All appears among the current devices; otherwise the saved list is set
			// back before the tree is reloaded from the backup file.
			bool isSame = (d2.Count == this.m_Devices.Count);

			for (int i = 0; isSame && i < this.m_Devices.Count; i++)
			{
				bool f = false;
				for (int j = 0; j < d2.Count; j++)
				{
					if (this.m_Devices[i].m_ID.m_ID.All == d2[j].m_ID.m_ID.All)
					{
						f = true;
						break;
					}
				}
				if (!f)
				{
					isSame = false;
				}
			}
			if (!isSame)
			{
				Providers.Devices.DeviceInfoWrapper.Set(this.m_Devices);
			}

			TvSourcesManager._m.LoadTree(dataPath, BackupDiseqTreeFile, true);
		}


	}




}
