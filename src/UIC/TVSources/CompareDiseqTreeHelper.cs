/*
 * Takes snapshots of the change-detection data of scan-option providers and compares an earlier
 * snapshot with the current one. SaveStatus stores the baseline; CheckStatus2 takes a fresh list
 * and matches each old entry by IsSameProvider. Old entries with no match count as removed, and
 * their channels are removed after confirmation. Entries that are new or changed are then split
 * three ways: providers with an auto-update interface get download tasks, quick-update providers
 * are scanned directly, and the rest are offered to the scanner dialog.
 */
using System.Collections.Generic;

namespace UIC.TVSources
{
	class CompareDiseqTreeHelper
	{
		/// <summary>
		/// Providers whose tuner type equals this value are left out of every snapshot.
		/// </summary>
		private const int TunerTypeNone = 255;

		private List<Providers.Provider.DetectChangesForUpdateData> GetStatusList()
		{
			List<Providers.Provider.DetectChangesForUpdateData> lRet = new List<Providers.Provider.DetectChangesForUpdateData>();

			List<Providers.Provider> lProviders = new List<Providers.Provider>();
			Providers.TvSourcesManager._m.PublicGetProviders(lProviders, Providers.EGetProvidersType.ScanOptionsItems);

			foreach (Providers.Provider prov in lProviders)
			{
				if ((int)prov.GetTunerType() == TunerTypeNone)
					continue;

				lRet.Add(prov.GetDetectChangesForUpdateData());
			}

			return lRet;
		}

		public bool SaveStatus()
		{
			m_Items = GetStatusList();
			return true;
		}

		public bool CheckStatus2(IDiseqTreeComparerDialogs pDlgs, List<Providers.Provider> newProvidersOrNull)
		{
			List<Providers.Provider.DetectChangesForUpdateData> lNewStatus = GetStatusList();

			List<Providers.Provider.DetectChangesForUpdateData> lProvidersChanged = new List<Providers.Provider.DetectChangesForUpdateData>();
			List<Providers.Provider.DetectChangesForUpdateData> lProvidersRemoved = new List<Providers.Provider.DetectChangesForUpdateData>();

			foreach (Providers.Provider.DetectChangesForUpdateData lOldDev in m_Items)
			{
				bool lIsChanged = false;
				Providers.Provider.DetectChangesForUpdateData lOldNewDev = null;

				// Only the first entry that matches the provider is used.
				for (int i = 0; i < lNewStatus.Count; i++)
				{
					if (lNewStatus[i].IsSameProvider(lOldDev))
					{
						lOldNewDev = lNewStatus[i];

						if (!lOldNewDev.IsChanged(lOldDev))
							break;

						lIsChanged = true;
						break;
					}
				}

				if (lOldNewDev != null)
				{
					if (lIsChanged)
						lProvidersChanged.Add(lOldNewDev);

					// Removing matched entries leaves only providers missing from the old
					// snapshot; changed ones are added back later. Example: old {A, B} and new
					// {A', C} with A changed gives changed {A'}, removed {B}, and then new {C,
					// A'}.
					lNewStatus.Remove(lOldNewDev);
				}
				else
					lProvidersRemoved.Add(lOldDev);
			}

			if (lProvidersRemoved.Count > 0)
			{
				for (int i = 0; i < lProvidersRemoved.Count; i++)
				{
					// Removed providers with no channels in the list need no cleanup; i-- keeps
					// the index right after RemoveAt.
					if (!ChList.ChannelList._m.IsPressendChannelForProviderID(lProvidersRemoved[i].Provider.GetShortProviderID()))
						lProvidersRemoved.RemoveAt(i--);
				}

				try
				{
					if (lProvidersRemoved.Count > 0)
					{
						string lProvidersNames = "";

						foreach (Providers.Provider.DetectChangesForUpdateData lNewDev in lProvidersRemoved)
						{
							// Network devices are removed without being named in the prompt. If
							// every removed provider is a network device, the names stay empty and
							// removal goes ahead without asking. With a null pDlgs and some names
							// listed, nothing is removed.
							if (!lNewDev.Provider.GetDeviceID().IsNetDevice)
								lProvidersNames += "\n" + lNewDev.Provider.GetCaption();
						}

						if (lProvidersNames == "" || (pDlgs != null && pDlgs.IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(lProvidersNames)))
						{
							List<BaseTypes.ShortProviderID> lProvIDsForRemove = new List<BaseTypes.ShortProviderID>();

							foreach (Providers.Provider.DetectChangesForUpdateData lNewDev in lProvidersRemoved)
							{
								lProvIDsForRemove.Add(lNewDev.Provider.GetShortProviderID());
							}

							DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(lProvIDsForRemove);
						}
					}
				}
				catch
				{
					CPC.UILog.Log("exept in TvSourcesSomeSourcesRemoved");
				}
			}

			// The changed providers are appended to the genuinely new ones, so both kinds go
			// through the update steps below.
			lNewStatus.AddRange(lProvidersChanged.ToArray());

			// The caller receives every new and changed provider, before the split into
			// background, quick and scan groups.
			if (newProvidersOrNull != null)
			{
				foreach (Providers.Provider.DetectChangesForUpdateData lNewDev in lNewStatus)
					newProvidersOrNull.Add(lNewDev.Provider);
			}

			if (lNewStatus.Count > 0)
			{
				List<Providers.Provider> lProvidersBackground = new List<Providers.Provider>();

				for (int j = 0; j < lNewStatus.Count; j++)
				{
					if (lNewStatus[j].Provider.GetAutoUpdateInterface() != null)
					{
						lProvidersBackground.Add(lNewStatus[j].Provider);
						// Providers with an auto-update interface leave the scan list even when
						// they have no download URL and so get no tasks.
						lNewStatus.RemoveAt(j--);
					}
				}

				if (lProvidersBackground.Count > 0)
				{
					List<ExchangeHub.Task> lTasks = new List<ExchangeHub.Task>();

					foreach (Providers.Provider prov in lProvidersBackground)
					{
						if (!string.IsNullOrEmpty(prov.GetAutoUpdateInterface().IAutoUpdateInterface_GetChannelListUrlForDownload()))
						{
							var lParams = new ExchangeHub.UpdateProviderRequestParams(lTasks, ExchangeHub.Task.EForceMode.FakeImmediatelyQuickUpdateProvidersAndSort);
							lParams.bNeedEpg = true;
							lParams.bNeedChannelList = true;
							prov.GetTaskListForProviderUpdate(lParams);
						}
					}

					// With dialogs, the tasks run under a progress form; without them, the tasks
					// are queued directly. The list may be empty.
					if (pDlgs != null)
						pDlgs.IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(lTasks);
					else
						ExchangeHub.TaskManager._m.AddTasks(lTasks);
				}

				if (lNewStatus.Count > 0)
				{
					List<Providers.Provider> lProviders = new List<Providers.Provider>();
					List<Providers.Provider> lProvidersForQuickUpdate = new List<Providers.Provider>();

					foreach (Providers.Provider.DetectChangesForUpdateData lNewDev in lNewStatus)
					{
						if (lNewDev.Provider.IsQuickUpdate())
							lProvidersForQuickUpdate.Add(lNewDev.Provider);
						else
							lProviders.Add(lNewDev.Provider);
					}

					ShowScanDialogIfNeed(pDlgs, lProviders, lProvidersForQuickUpdate);
				}
			}

			return true;
		}

		private static bool ShowScanDialogIfNeed(IDiseqTreeComparerDialogs pdlg, List<Providers.Provider> listForScanner, List<Providers.Provider> listForUpdate)
		{
			// Quick-update providers are scanned without a prompt. Scanner candidates are only
			// passed to pdlg, so with a null pdlg they get no scan.
			if (listForUpdate != null && listForUpdate.Count > 0)
			{
				CPC.CpcApi2.Owner.DoScanProviders(listForUpdate);
			}

			if (listForScanner == null || listForScanner.Count == 0)
				return false;

			try
			{
				string lProvidersNames = "";

				foreach (Providers.Provider lNewDev in listForScanner)
				{
					lProvidersNames += "\n" + lNewDev.GetCaption();
				}

				if (pdlg != null)
				{
					pdlg.IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(lProvidersNames, listForScanner);
				}
			}
			catch
			{
				CPC.UILog.Log("exept in TvSourcesSomeSourcesAddOrUpdate");
			}

			return true;
		}

		/// <summary>
		/// Empty until SaveStatus runs; CheckStatus2 without a baseline treats every current
		/// provider as new.
		/// </summary>
		private List<Providers.Provider.DetectChangesForUpdateData> m_Items = new List<Providers.Provider.DetectChangesForUpdateData>();
	}
}
