// Stand-in for the old engine wrapper's device description (014_MinoBex native half): the list
// holds the stand-in engine's one device.
using System.Collections.Generic;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class CDeviceInfo
	{
		public CDeviceID m_ID;
		public string m_Name2;
		public string m_FileName;
		public string m_Author;
		public int m_ApiVersion;
		public int m_Version;
		public EDeviceState m_State;
		public EDeviceCaps m_Caps;

		public unsafe CDeviceInfo(void* native)
		{
			// No native device record exists: the current device is the stand-in device.
			m_Name2 = m_FileName = StandInEngine.DeviceName;
			m_ID.m_Type = ETunerTypes.IPTV;
		}

		public static unsafe bool GetList(List<CDeviceInfo> list, bool onlyStarted)
		{
			list.Clear();
			foreach (BaseEngine.DeviceInfo.DeviceInfo d in EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetNotNetDevices(BaseEngine.EModuleListType.AllDevices))
			{
				CDeviceInfo i = new CDeviceInfo(null);
				if (d.m_State == BaseEngine.DeviceInfo.EState.Started) i.m_State = EDeviceState.Started;
				if (!onlyStarted || i.m_State == EDeviceState.Started) list.Add(i);
			}
			return true;
		}

		/// <summary> starts the listed devices; only the stand-in device can start </summary>
		public static bool Set(List<CDeviceInfo> list)
		{
			List<BaseEngine.DeviceInfo.DevDllNameID> names = new List<BaseEngine.DeviceInfo.DevDllNameID>();
			foreach (CDeviceInfo i in list)
			{
				BaseEngine.DeviceInfo.DevDllNameID n = new BaseEngine.DeviceInfo.DevDllNameID();
				n.DllNameID = i.m_FileName;
				names.Add(n);
			}
			return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(names);
		}
	}
}
