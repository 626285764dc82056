/*
 * Singleton state of the TV-sources dialog, holding the sorted device list and a rollback
 * snapshot. Init reloads the devices and, on the first call of a dialog session, saves device and
 * DiSEqC state plus scan points. Restore rolls that saved state back. Apply saves the tree, checks
 * scan points and drops the snapshot. Both end the session. DisableDevice and
 * SyncDevicesWithEngine push enabled flags to the engine and then merge the engine's fresh list
 * into the held wrappers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseEngine;
using BaseTypes;
using CPC.PlatformDepended;
using CPC.UIElements;
using NoPCL;
using Providers;
using Providers.Devices;
using Providers.Satellite.Objects;
using Tools;
using UIC.PopupDialogs;
using UIC.Tools;
using UIC.UIElementModels;
using TaskEx = System.Threading.Tasks.Task;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// Tv sources device Enable/Disabled
	/// Disable\Enablled SharedDevice after TvSources Close (Cancel-like)
	/// </summary>
	public class TvSourcesDialogState
	{
		public static TvSourcesDialogState _m = new TvSourcesDialogState();
		private List<DeviceInfoWrapper> _Devices;
		public List<DeviceInfoWrapper> Devices
		{
			get { return _Devices; }
		}
		public bool IsDevicesInited
		{
			get { return _Devices != null; }
		}

		private DiseqTreeComparer _SaveScanPoints;
		private SaveDeviceAndDiseqState _SaveDeviceAndDiseqState;
		/// <summary>
		/// True between the first Init and a Restore or Apply. It keeps later Init calls from
		/// overwriting the snapshot.
		/// </summary>
		private bool _IsInDialog;

		/// <summary>
		/// Apply reads _SaveScanPoints, so Init must run before Apply.
		/// </summary>
		public void Init()
		{
			_Devices = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);
			if (!_IsInDialog)
			{
				_SaveScanPoints = new DiseqTreeComparer();
				{
					_SaveDeviceAndDiseqState = new SaveDeviceAndDiseqState();
					_SaveDeviceAndDiseqState.Save(MyFolders.GetDataPath());
				}
				_IsInDialog = true;
			}
		}

		public void Restore()
		{
			// After Apply the snapshot is null, so a later Restore only ends the session.
			if (_SaveDeviceAndDiseqState != null)
			{
				_SaveDeviceAndDiseqState.Restore(MyFolders.GetDataPath());
			}
			_IsInDialog = false;
		}

		public void Apply(IDiseqTreeComparerDialogs dlg, List<Provider> newProvidersOrNull)
		{
			TvSourcesManager._m.SaveTree(null, null);
			_SaveScanPoints.Check(dlg, newProvidersOrNull);
			_SaveDeviceAndDiseqState = null;
			_IsInDialog = false;
		}

		/// <summary>
		/// Выключение устройства (при недоступности или переключении на новое устройство)
		/// </summary>
		/// <param name="id">Device ID</param>
		public void DisableDevice(DeviceID id)
		{
			if (_Devices == null)
			{
				return;
			}
			// Every entry with a matching ID is disabled, not just the first one.
			foreach (DeviceInfoWrapper d in _Devices)
			{
				if (d != null)
				{
					if (d.m_ID.m_ID.Compare(id) == 0)
					{
						d.Enabled = false;
					}
				}
			}

			bool bRefreshList;
			// true makes the changed list reach the engine before the fresh list is read back.
			// Without it, the disable would be lost.
			SyncDevicesWithEngine(true/*VIP!!!*/, out bRefreshList);
		}

		/// <summary>
		/// Проверка devid в списке дисоедленных
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool IsDisabledDevice(DeviceID id)
		{
			if (_Devices == null)
			{
				return false;
			}

			foreach (DeviceInfoWrapper d in _Devices)
			{
				if (d != null)
				{
					if (d.m_ID.m_ID.Compare(id) == 0)
					{
						// Reports the first matching entry. Unknown IDs and an uninitialised list
						// both count as not disabled.
						return (!d.Enabled);
					}
				}
			}

			return false;
		}

		public bool IsDvbPresent()
		{
			if (_Devices == null)
			{
				return false;
			}
			foreach (DeviceInfoWrapper d in _Devices)
			{
				if (d.IsNetProvider == false && TvSourcesDevicesSorter.IsTsReader(d.m_ID.m_ID) == false)
					{
						return true;
					}
			}
			return false;
		}

		/// <summary>
		/// Expects Init to have run, because _Devices is copied with AddRange. Old wrappers are
		/// updated in place with tuner type, state and info. Devices new to the engine are only
		/// counted, not added to _Devices.
		/// </summary>
		public void SyncDevicesWithEngine(bool needSetEngine, out bool needRefreshList)
		{
			needRefreshList = false;
			if (needSetEngine)
			{
				DeviceInfoWrapper.Set(_Devices);
				MessageBox.TestErrorMessageText();
			}
			List<DeviceInfoWrapper> newDevList = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);
			// Update information
			List<DeviceInfoWrapper> toDeleteList = new List<DeviceInfoWrapper>();
			toDeleteList.AddRange(_Devices);
			int cntChange = 0;
			bool changedEnabled = false;
			foreach (DeviceInfoWrapper newDevInfo in newDevList)
			{
				for (int i = 0; i < toDeleteList.Count; ++i)
				{
					// Removing each matched entry from toDeleteList leaves only the devices the
					// engine no longer reports.
					if (newDevInfo.m_ID.m_ID.Compare(toDeleteList[i].m_ID.m_ID) == 0)
					{
						if (toDeleteList[i].Enabled != newDevInfo.Enabled)
						{
							changedEnabled = true;
						}
						toDeleteList.RemoveAt(i);
						break;
					}
				}

				bool found = false;
				foreach (DeviceInfoWrapper oldDevInfo in _Devices)
				{
					if (newDevInfo.m_ID.m_ID.Compare(oldDevInfo.m_ID.m_ID) == 0)
					{
						oldDevInfo.m_ID.m_TunerType = newDevInfo.m_ID.m_TunerType;
						oldDevInfo.m_State = newDevInfo.m_State;
						oldDevInfo.m_Info = newDevInfo.m_Info;
						found = true;
						break;
					}
				}
				if (found == false)
				{
					cntChange++;
				}
			}

			// Example: old list {A, B}, new list {A, C}. C is not found, so cntChange is 1, and B
			// is left in toDeleteList, so a refresh is needed.
			needRefreshList = (cntChange > 0 || toDeleteList.Count > 0) || changedEnabled;

			MessageBox.TestErrorMessageText();
			TvSourcesManager._m.LoadTree(null, null,true);
			MessageBox.TestErrorMessageText();
			List<Provider> newVers = new List<Provider>();
			// The newVers list collects updated providers, but this method does not read it
			// afterwards.
			TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed(newVers);
		}
	}
}
