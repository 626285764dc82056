/*
 * Takes a snapshot of the change-detection data for each base provider whose tuner type is known,
 * and later compares a fresh snapshot against it to find sources that were removed, changed or
 * added. SaveStatus() fills the baseline, and SaveStatus(Provider) replaces one entry in it.
 * CheckStatus2 matches old entries to new ones with IsSameProvider. It offers to delete channels
 * of vanished sources, then sends new or changed sources to auto-update downloads, to a quick
 * rescan or to the scan dialog. CheckStatus2 never updates m_Items, so repeated checks all compare
 * against the same baseline.
 */
using System.Collections.Generic;
using System.Linq;

using BaseTypes;

using ExchangeHub;

using Providers;
using Providers.Devices;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	class CompareDiseqTreeHelper
	{
		private List<Provider.DetectChangesForUpdateData> m_Items = new List<Provider.DetectChangesForUpdateData>();

		/// <summary>
		/// Providers whose tuner type is UNKNOW are left out, so they can never appear as added,
		/// changed or removed.
		/// </summary>
		private List<Provider.DetectChangesForUpdateData> GetStatusList()
		{
			List<Provider.DetectChangesForUpdateData> res = new List<Provider.DetectChangesForUpdateData>();

			//1 Список провайдеров
			List<Provider> l = new List<Provider>();
			TvSourcesManager._m.PublicGetProviders(l, EGetProvidersType.BaseProvider);
			foreach (var p in l)
			{
				if (p.GetTunerType() == ETunerTypes.UNKNOW)
					continue;

				res.Add(p.GetDetectChangesForUpdateData());
			}

			return res;
		}

		public bool SaveStatus()
		{
			m_Items = GetStatusList();
			return true;
		}

		/// <summary>Takes one listed source's state as it is now (its list was just read).</summary>
		public void SaveStatus(Provider p)
		{
			// Only a provider that the fresh snapshot still contains is stored. If it is missing
			// from that snapshot, the baseline stays as it was.
			var d = GetStatusList().Find(p.GetDetectChangesForUpdateData().IsSameProvider);
			if (d == null)
				return;
			// RemoveAll followed by Add keeps at most one baseline entry per provider.
			m_Items.RemoveAll(d.IsSameProvider);
			m_Items.Add(d);
		}

		public bool CheckStatus2(IDiseqTreeComparerDialogs pDlgs, List<Provider> newProvidersOrNull)
		{
			List<Provider.DetectChangesForUpdateData> lNew = GetStatusList();
			List<Provider.DetectChangesForUpdateData> changed = new List<Provider.DetectChangesForUpdateData>();
			List<Provider.DetectChangesForUpdateData> removed = new List<Provider.DetectChangesForUpdateData>();

			// Each matched new entry is removed from lNew, so after this loop lNew holds only
			// sources that were absent from the baseline.
			foreach (var o in m_Items)
			{
				bool bChanged = false;
				Provider.DetectChangesForUpdateData item = null;

				for (int i = 0; i < lNew.Count; i++)
				{
					if (lNew[i].IsSameProvider(o))
					{
						item = lNew[i];
						// The break stops the search at the first match, so only that entry is
						// compared.
						if (item.IsChanged(o)) bChanged = true;
						break;
					}
				}

				if (item != null)
				{
					if (bChanged)
					{
						changed.Add(item);
					}

					lNew.Remove(item);
				}
				else
				{
					removed.Add(o);
				}
			}

			if (removed.Count > 0)
			{
				// A removed source is kept only if the channel list still holds channels for it.
				// The i-- makes up for the shift caused by RemoveAt.
				for (int i = 0; i < removed.Count; i++)
				{

					if (!ChList.ChannelList._m.IsPressendChannelForProviderID(removed[i].Provider.GetShortProviderID()))
						removed.RemoveAt(i--);
				}

				try
				{
					if (removed.Count > 0)
					{
						// Only sources that are not network devices are named. If all removed
						// sources are network devices, strNames stays empty and the removal runs
						// without asking. Otherwise it needs a non-null pDlgs and the user's
						// confirmation.
						string strNames = "";

						foreach (var p in removed)
						{
							if (!p.Provider.GetDeviceID().IsNetDevice)
								strNames += "\n" + p.Provider.GetCaption();
						}
						if (strNames == "" || pDlgs != null && pDlgs.IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(strNames))
						{
							var source = new List<ShortProviderID>();
							foreach (var p in removed)
								source.Add(p.Provider.GetShortProviderID());

							DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(source);
						}
					}
				}
				catch
				{
					CPC.UILog.Log("exept in TvSourcesSomeSourcesRemoved");
				}
			}
			// From here lNew holds the added sources plus the changed ones.
			lNew.AddRange(changed.ToArray());  //Новые источники добавили или обновили

			// The caller's list gets the added and changed providers before the auto-update ones
			// are split off.
			if (newProvidersOrNull != null)
				foreach (var p in lNew) newProvidersOrNull.Add(p.Provider);

			if (lNew.Count > 0)
			{
				//Проверить тех у которых есть автообновление
				List<Provider> lAutoUpdate = new List<Provider>();
				// Providers that have an auto-update interface are moved out of lNew, using i-- as
				// above, so they are not also scanned.
				for (int i = 0; i < lNew.Count; i++)
					if (lNew[i].Provider.GetAutoUpdateInterface() != null)
					{
						lAutoUpdate.Add(lNew[i].Provider);
						lNew.RemoveAt(i--);
					}

				if (lAutoUpdate.Count > 0) // нужно отправить задания на скачку xml галантных тех источников у которых есть автообновление
				{
					var tasksDownloadXml = new List<Task>();
					foreach (var p in lAutoUpdate)
					{
						// Tasks are built only for providers whose channel-list URL is not empty,
						// and they all go into one shared task list. That list is shown in a
						// progress form when there is a dialog owner, or queued straight away
						// otherwise.
						if (!string.IsNullOrEmpty(p.GetAutoUpdateInterface().IAutoUpdateInterface_GetChannelListUrlForDownload()))
						{
							var uprp = new UpdateProviderRequestParams(tasksDownloadXml, Task.EForceMode.OnlyOneProvider2);
							uprp.bNeedEpg = true;
							uprp.bNeedChannelList = true;

							p.GetTaskListForProviderUpdate(uprp);
						}

					}
					if (pDlgs != null)
						pDlgs.IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(tasksDownloadXml);
					else
						TaskManager._m.AddTasks(tasksDownloadXml);

				}

				if (lNew.Count > 0)
				{
					List<Provider> providersForSearizer = new List<Provider>();
					List<Provider> providersForUpdate = new List<Provider>();
				
					// Quick-update providers are rescanned directly. The rest go to the scan
					// dialog.
					foreach (var p in lNew)
					{
						if (p.Provider.IsQuickUpdate())
						{
							providersForUpdate.Add(p.Provider);
						}
						else
						{
							providersForSearizer.Add(p.Provider);
						}
					}

					ShowScanDialogIfNeed(pDlgs, providersForSearizer, providersForUpdate);
				}
			}
			return true;
		}

		/// <summary>
		/// Returns false only when there is nothing for the scanner. It returns true even when pdlg
		/// is null or the dialog call throws, because the exception is only logged.
		/// </summary>
		private static bool ShowScanDialogIfNeed(IDiseqTreeComparerDialogs pdlg, List<Provider> listForScanner, List<Provider> listForUpdate)
		{
			if (listForUpdate != null && listForUpdate.Count > 0)
			{
				CPC.CpcApi2.Owner.DoScanProviders(listForUpdate);
			}

			if (listForScanner == null || listForScanner.Count == 0)
				return false;

			//Список поставщиков для сканирования которых нужно показать диалог
			try
			{
				string providersNames = "";

				foreach (var p in listForScanner)
				{
					providersNames += "\n" + p.GetCaption();
				}

				if (pdlg != null)
					pdlg.IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(providersNames, listForScanner);
			}
			catch
			{
				CPC.UILog.Log("exept in TvSourcesSomeSourcesAddOrUpdate");
			}
			return true;
		}
	}
}
