using Providers;
using System.Collections.Generic;
using MpipeCntrl;
using LnbControllers;
using BaseTypes;

namespace ElmeVex.TvSources
{
	//
	//This class saves the state of diseq tree, device list and helps to restore this state after test
	//
	internal class CSaveDeviceAndDiseqState
	{
		string GetBackupDiseqTreeFile()
		{
			return CMyOptions.GetApplicationDataPath()+"DiseqTree_back.ini";
		}

		List<DeviceInfoWrapper> m_Devices = new List<DeviceInfoWrapper>();
		List<DeviceIDWT> m_NetProviders = new List < DeviceIDWT > ();

		public void Save()
		{
		        //save the state of enabled network providers
			m_NetProviders = EnabledNetDevicesList.ReadNetDeviceList();
			//save state of device list
			m_Devices = DeviceInfoWrapper.GetDeviceList( DeviceInfoWrapper.EGetParams.ONLY_ENABLED );
			//save state of diseq tree
			TvSourcesManager._m.SaveTree( GetBackupDiseqTreeFile() );
		}

		public void Restore()
		{
			// The current channel is read first so it can be tuned again after the device list and
			// tree are restored.
			Channel curChannel = MinoBex.Engine.GetCurrentChannel();

			EnabledNetDevicesList.SaveNetDeviceList( m_NetProviders );

			//restore the device list only if it has changed
			List<DeviceInfoWrapper> curDevices = DeviceInfoWrapper.GetDeviceList( DeviceInfoWrapper.EGetParams.ONLY_ENABLED );
			// Devices are matched by ID only, in any order; with equal counts every saved ID must
			// appear in the current list. Duplicate IDs could let a different set pass as the
			// same.
			bool bSame = curDevices.Count == m_Devices.Count;
			for( int i = 0; bSame && i < m_Devices.Count; i++ )
			{
				bool bFound = false;
				for( int j = 0; j < curDevices.Count; j++ )
				{
					if( m_Devices[i].m_ID.m_ID.All == curDevices[j].m_ID.m_ID.All )
					{
						bFound = true;
						break;
					}
				}
				if( !bFound )
					bSame = false;
			}

			// Reapplying the device list is skipped when nothing changed.
			if( !bSame )
				DeviceInfoWrapper.Set( m_Devices );

			TvSourcesManager._m.LoadTree( GetBackupDiseqTreeFile() );

			if( curChannel != null )
				UIApi._m.ActionList_SetChannel( new UIApi.CSetChannelParams( curChannel.m_ID ) );
		}
	}
}
