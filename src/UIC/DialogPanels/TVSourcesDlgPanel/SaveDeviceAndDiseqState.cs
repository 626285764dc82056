using System.Collections.Generic;
using System.Linq;

using BaseTypes;

using Providers;
using Providers.Devices;

using NoPCL;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// Keeps the network device list and device set in memory and the source tree in a backup file,
	/// so that a setup can be rolled back.
	/// </summary>
	public class SaveDeviceAndDiseqState
	{
		List<DeviceInfoWrapper> m_Devices = new List<DeviceInfoWrapper>();
		List<DeviceIDWT> m_NetProviders = new List<DeviceIDWT>();

		static string BackupDiseqTreeFile = "DiseqTree_back.ini";

		public void Save(PclFolder dataPath)
		{
			m_NetProviders = EnabledNetDevicesList.ReadNetDeviceList();
			m_Devices = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, true);
			TvSourcesManager._m.SaveTree(dataPath, BackupDiseqTreeFile);
		}

		public void Restore(NoPCL.PclFolder dataPath)
		{
			List<DeviceInfoWrapper> curr = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, true);
			EnabledNetDevicesList.SaveNetDeviceList(m_NetProviders);

			// Device sets count as the same when the counts match and every saved ID is present
			// with its enabled state. In that case the device setup is left as it is.
			bool same = curr.Count == m_Devices.Count;
			for (int i = 0; same && i < m_Devices.Count; i++)
			{
				bool found = false;
				for (int j = 0; j < curr.Count; j++)
				{
					if (m_Devices[i].m_ID.m_ID.All == curr[j].m_ID.m_ID.All && m_Devices[i].Enabled == curr[j].Enabled)
					{
						found = true;
						break;
					}
				}
				if (!found) same = false;
			}

			if (!same)
			{
				DeviceInfoWrapper.Set(m_Devices);
			}
			// The tree is reloaded from the backup in every case.
			TvSourcesManager._m.LoadTree(dataPath, BackupDiseqTreeFile, true);

		}
	}
}
