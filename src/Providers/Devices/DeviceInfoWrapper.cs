using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using BaseEngine.DeviceInfo;

namespace Providers.Devices
{
	/// <summary>A device of the engine's device list, or a network source, as the UI sees it.</summary>
	public class DeviceInfoWrapper
	{
		public enum EGetParams { GetAll = 0, ONLY_ENABLED, ManualPlugins, ManualAndCustomPlugins }

		public DeviceInfo m_Info;
		public bool Enabled;
		public bool IsNetProvider;
		public NetProviders.MetaProvider m_Meta;

		public DeviceInfoWrapper(DeviceInfo info, bool enabled)
		{
			m_Info = info;
			Enabled = enabled;
		}
		public DeviceInfoWrapper(NetProviders.MetaProvider meta, bool enabled)
		{
			m_Meta = meta;
			IsNetProvider = true;
			Enabled = enabled;
			// a network source has no device that could be missing: the TV sources list shows it (state not None)
			m_Info = new DeviceInfo(meta.m_BaseDeviceID) { m_Name2 = meta.m_Caption, m_DllNameID = new DevDllNameID { DllNameID = "net", SubID = meta.m_BaseDeviceID.m_ID.SubID }, m_State = EState.Started };
		}

		public ref DeviceIDWT m_ID { get { return ref m_Info.m_ID; } }
		public DevDllNameID m_DllNameID { get { return m_Info.m_DllNameID; } }
		public EState m_State { get { return m_Info.m_State; } set { m_Info.m_State = value; } }
		public string Name { get { return m_Info.m_Name2; } }

		public static string GetDeviceTypeCaption(ETunerTypes t)
		{
			switch (t)
			{
				case ETunerTypes.DVB_S: return "DVB-S";
				case ETunerTypes.DVB_C: return "DVB-C";
				case ETunerTypes.DVB_T: return "DVB-T";
				case ETunerTypes.ATSC: return "ATSC";
				case ETunerTypes.IPTV: return "IPTV";
				case ETunerTypes.AnalogTV: return CPC.Loc.g.GetString("Analog TV");
			}
			return t.ToString();
		}

		/// <summary>The device of an enabled net source: its kind's, else one made for its own id.</summary>
		public static DeviceInfoWrapper ForNetDevice(DeviceIDWT id)
		{
			var kind = NetProviders.GetAll().FirstOrDefault(m => m.m_BaseDeviceID.m_ID.SubID == id.m_ID.SubID);
			if (kind != null && kind.m_BaseDeviceID.m_ID.All == id.m_ID.All) return new DeviceInfoWrapper(kind, true);
			return new DeviceInfoWrapper(new NetProviders.MetaProvider(kind == null ? id.m_ID.NetProviderID.ToString() : kind.m_Caption, id.m_ID.NetProviderID, id.m_TunerType) { m_BaseDeviceID = id }, true);
		}

		/// <summary>The engine's devices (through the engine api) and the network sources, with
		/// their enabled state from the saved lists.</summary>
		public static List<DeviceInfoWrapper> GetDeviceList(EGetParams p, bool withNet)
		{
			var res = new List<DeviceInfoWrapper>();
			var enabledNet = EnabledNetDevicesList.ReadNetDeviceList();
			List<DeviceInfo> hw = null;
			try { hw = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetNotNetDevices(BaseEngine.EModuleListType.AllDevices); }
			catch (Exception e) { ChList.ChannelList.g_Log.WriteLine("devices: " + e.Message); }
			if (hw != null)
				foreach (var d in hw)
					res.Add(new DeviceInfoWrapper(d, d.m_State == EState.Started || d.m_State == EState.EnabledButError));
			if (withNet)
			{
				foreach (var m in NetProviders.GetAll())
					res.Add(new DeviceInfoWrapper(m, enabledNet.Exists(x => x.m_ID.All == m.m_BaseDeviceID.m_ID.All)));
				// the sources added to a kind have ids of their own: each is a device of the list
				foreach (var id in enabledNet)
					if (!res.Exists(d => d.IsNetProvider && d.m_ID.m_ID.All == id.m_ID.All)) res.Add(ForNetDevice(id));
			}
			var filter = ProvidersManager._m == null ? null : ProvidersManager._m.m_DeviceFilter;
			if (filter != null) res.RemoveAll(d => d.IsNetProvider && !filter.IDeviceFilter_IsGood(d.m_ID.m_ID));
			if (p == EGetParams.ONLY_ENABLED) res.RemoveAll(d => !d.Enabled);
			return res;
		}

		/// <summary>Stores which devices are on: network ones in the list file, the rest are started in the engine.</summary>
		public static void Set(List<DeviceInfoWrapper> list)
		{
			EnabledNetDevicesList.SaveNetDeviceList(list.Where(d => d.IsNetProvider && d.Enabled).Select(d => d.m_ID).ToList());
			var hw = list.Where(d => !d.IsNetProvider && d.Enabled).Select(d => d.m_DllNameID).ToList();
			try { CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(hw); }
			catch (Exception e) { ChList.ChannelList.g_Log.WriteLine("devices: " + e.Message); }
			// the tuners follow the engine before the sources are read with them
			if (TvSourcesManager._m != null) TvSourcesManager._m.UpdateTreeObjects();
			if (ProvidersManager._m != null) ProvidersManager._m.Load();
		}
	}
}
