using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using NoPCL;
using Providers.Devices;

namespace Providers
{
	/// <summary>All TV sources of the program: one ProviderType per enabled device, saved in
	/// providers.ini in the data folder.</summary>
	public class ProvidersManager
	{
		public static ProvidersManager _m;
		/// <summary>Offers every service source, whatever the vendor build hides.</summary>
		public static bool g_bForceAllOtt;

		/// <summary>Saves the sources when the dialog that made or changed one is closed with OK.</summary>
		public class MyProviderResultAction : ProvidersEngine.DialogResultAction
		{
			public Provider _Provider;

			public MyProviderResultAction(Provider provider, ProvidersEngine.DialogResultAction next) : base(next)
			{
				_Provider = provider;
			}

			public override void Action(bool result)
			{
				if (result && _m != null) _m.Save();
				base.Action(result);
			}
		}

		const string FILE_NAME = "providers.ini";

		public IDeviceFilter m_DeviceFilter;
		readonly PclFolder m_Folder;
		List<ProviderType> m_Types = new List<ProviderType>();

		public ProvidersManager(PclFolder dataFolder, IDeviceFilter filter)
		{
			m_Folder = dataFolder;
			m_DeviceFilter = filter;
		}

		PclFile File() { return (m_Folder ?? Tools.MyFolders.GetDataPath()).OpenFileInfo(FILE_NAME); }

		/// <summary>Makes the sources of the enabled net devices and reads their settings and the enabled tuners'.</summary>
		public void Load()
		{
			m_Types = new List<ProviderType>();
			var ids = EnabledNetDevicesList.ReadNetDeviceList();
			if (m_DeviceFilter != null)
			{
				var custom = m_DeviceFilter.IDeviceFilter_GetCustomDeviceListOrNull();
				if (custom != null) ids.AddRange(custom.Where(c => !ids.Exists(x => x.m_ID.All == c.m_ID.All)));
			}
			var ini = ProvidersConfigFile.Load(File());
			// only the enabled ones: a source turned off in TV Sources stays off
			foreach (var id in ids)
			{
				var t = NetProviders.CreateProviderTypeDeviceID(id);
				t.DeviceInfo = DeviceInfoWrapper.ForNetDevice(id);
				t.Load(ini, id.m_ID.All.ToString());
				m_Types.Add(t);
			}
			// and the settings of the enabled tuners (a terrestrial device's transponder table)
			if (TvSourcesManager._m != null)
				foreach (var t in TvSourcesManager._m.GetProvidersForDeviceOptions())
				{
					t.Load(ini, t.GetDeviceID().All.ToString());
					m_Types.Add(t);
				}
		}

		public void Save()
		{
			var ini = ProvidersConfigFile.Load(File()); // a source turned off keeps its settings
			foreach (var t in m_Types) t.Save(ini, t.GetDeviceID().All.ToString());
			ini.Save(File());
		}

		/// <summary>Whether providers.ini keeps settings for the id (also of a source turned off).</summary>
		public bool HasSettings(DeviceID id) { return ProvidersConfigFile.Load(File()).HasSection(id.All.ToString()); }

		public List<ProviderType> GetProviderTypes() { return m_Types; }

		public List<Provider> GetProviders() { return GetProviders(EGetProvidersType.All); }
		public List<Provider> GetProviders(EGetProvidersType t)
		{
			var r = new List<Provider>();
			foreach (var pt in m_Types) r.AddRange(pt.GetProvidersOfTuner(t));
			if (TvSourcesManager._m != null) TvSourcesManager._m.PublicGetProviders(r, t);
			return r;
		}

		public Provider StrictFindProviderForDeviceID(DeviceID id) { return GetProviders().FirstOrDefault(p => p.GetDeviceID().All == id.All); }
		/// <summary>The provider of the device, else one of the same net source kind.</summary>
		public Provider FindProviderForDeviceID(DeviceID id)
		{
			return StrictFindProviderForDeviceID(id) ?? (id.IsNetDevice ? GetProviders().FirstOrDefault(p => p.GetDeviceID().IsSameNetBase(id)) : null);
		}

		public AvailableFunctions GetAllAvailableFunctions()
		{
			AvailableFunctions r = AvailableFunctions.EFlags.None;
			foreach (var p in GetProviders()) r = r | p.GetAvailableFunctions();
			return r;
		}

		public List<VOD.IVodSource> GetVodSourceList(bool onlyEnabled)
		{
			return m_Types.Select(t => t.ProviderExtApi_GetVodSource()).Where(s => s != null).ToList();
		}
		public bool IsEmptyVods() { return GetVodSourceList(false).Count == 0; }

		public CustomListProvider FindTvSourceNodeForUrlOrEmpty(string url)
		{
			return GetProviders().OfType<CustomListProvider>().FirstOrDefault(p => string.Equals(p.GetChannelListM3uUrl(), url, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Opens a playlist url or file: in its source if one has it, else in a new IPTV source.</summary>
		public bool SetIptvUrlOrNewIptvProvider(ProvidersEngine.MyDialogOwner owner, string url)
		{
			var p = FindTvSourceNodeForUrlOrEmpty(url);
			if (p == null)
			{
				var id = VirtualDevID.GetUniqDeviceID(NetProviders.g_Iptv.m_BaseDeviceID);
				var t = new IptvProviderType(id);
				p = new CustomListProvider(id, t);
				t.m_SingleProvider = p;
				p.SetUrl(url);
				AddNewProviderTypeBeforeAction(t);
				Save();
			}
			var tasks = new List<ExchangeHub.Task>();
			p.ScanOrUpdate(owner, tasks, true);
			if (tasks.Count > 0) ExchangeHub.TaskManager._m.AddTasks(tasks);
			return true;
		}

		public void BeforeRemoveProviderType(DeviceID id)
		{
			m_Types.RemoveAll(t => t.GetDeviceID().All == id.All);
			Save();
		}

		public static void AddNewProviderTypeBeforeAction(ProviderType t)
		{
			if (_m != null && !_m.m_Types.Contains(t)) _m.m_Types.Add(t);
			if (!t.GetDeviceID().IsNetDevice) return;
			if (t.DeviceInfo == null) t.DeviceInfo = DeviceInfoWrapper.ForNetDevice(t.GetDeviceIDWT());
			// enabled as a device of its own (TV Sources lists it, the next start loads it)
			var l = EnabledNetDevicesList.ReadNetDeviceList();
			if (l.Exists(x => x.m_ID.All == t.GetDeviceID().All)) return;
			l.Add(t.GetDeviceIDWT());
			EnabledNetDevicesList.SaveNetDeviceList(l);
		}

		/// <summary>Sources that need no properties dialog when added.</summary>
		public static bool IsNoDialog(DeviceID id)
		{
			return NetProviders.IsLocalFilesDevice(id) || id.SubID == NetProviders.g_InternetTV.m_BaseDeviceID.m_ID.SubID;
		}

		/// <summary>Makes a source for the device and shows its properties dialog.</summary>
		public static void ShowDialogForAddNewProvider(ProvidersEngine.MyDialogOwner owner, DeviceInfoWrapper dev, string url, MyProviderResultAction ra, bool silent = false)
		{
			var id = dev.IsNetProvider ? VirtualDevID.GetUniqDeviceID(dev.m_ID) : dev.m_ID;
			var t = NetProviders.CreateProviderTypeDeviceID(id);
			var clp = t.m_SingleProvider as CustomListProvider;
			if (clp != null && !string.IsNullOrEmpty(url)) clp.SetUrl(url);
			if (ra != null) ra._Provider = t.m_SingleProvider;
			AddNewProviderTypeBeforeAction(t);
			if (silent || IsNoDialog(id.m_ID)) { if (ra != null) ra.Action(true); return; }
			t.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(owner, ra));
		}

		public static string stGetProviderCaptionByShortProviderID(ShortProviderID id)
		{
			if (_m == null) return "";
			var p = _m.FindProviderForDeviceID(id.m_DeviceID);
			if (p == null) return "";
			var s = p.GetCaption();
			if (id.m_TunerType == ETunerTypes.DVB_S && id.m_Position != 0)
				s += " " + Satellite.CTransponderListID.PositionToString(id.m_Position);
			return s;
		}
	}
}
