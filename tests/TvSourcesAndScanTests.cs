using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BaseEngine;
using BaseEngine.DeviceInfo;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Scanner;
using NoPCLImp;
using Providers;
using Providers.Devices;
using Providers.Satellite;
using ProvidersEngine;
using Tools;
using UIC.DialogPanels.TVSourcesDlgPanel;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Settings > TV Sources with the engine's stand-in device, and the channel scan (Channels >
	/// Channel search, Manual search, Blind search) through it, in a temp data folder.
	/// </summary>
	public class TvSourcesAndScanTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly TvSourcesManager m_OldTvSources = TvSourcesManager._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly IEnginePlatformApi m_OldApi = IEnginePlatformApi.g_EnginePlatformApi;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly List<DevDllNameID> m_Running;
		readonly EnginePlatformApiCPCImp m_Engine = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;

		public TvSourcesAndScanTests()
		{
			NoPLCImpementation.Init(null);
			Directory.CreateDirectory(m_Dir);
			CoreStart.Start(m_Dir);
			m_Running = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Where(d => d.Enabled).Select(d => d.m_DllNameID).ToList();
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			TvSourcesManager._m = new TvSourcesManager();
		}

		public void Dispose()
		{
			m_Engine.StartDevices(m_Running);
			IEnginePlatformApi.g_EnginePlatformApi = m_OldApi;
			TvSourcesManager._m = m_OldTvSources;
			ProvidersManager._m = m_OldSources;
			DataPath.SetValue(null, m_OldDataPath);
			Providers.Satellite.TranspondersBase.MuxTablesManager._m.Refresh();
			Directory.Delete(m_Dir, true);
		}

		static DeviceInfoWrapper StandIn(List<DeviceInfoWrapper> list)
		{
			return list.Single(d => d.Name == StandInEngine.DeviceName);
		}

		// The list TV Sources shows holds the stand-in device unchecked; checked and sent to the
		// engine (as the dialog does), it is on at the next start and has its Settings-menu entry.
		[Fact]
		public void TV_sources_list_the_stand_in_device_and_the_device_turned_on_there_is_on_at_the_next_start()
		{
			m_Engine.StartDevices(new List<DevDllNameID>());
			List<DeviceInfoWrapper> shown = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true).Where(TvSourcesSettingsDlgPanel.IsGoodDeviceForList).ToList();
			DeviceInfoWrapper dev = StandIn(shown);
			Assert.False(dev.Enabled);
			Assert.False(dev.m_ID.m_ID.IsNetDevice);

			dev.Enabled = true;
			DeviceInfoWrapper.Set(shown);

			// the next start: a new engine reads what was started
			var next = new EnginePlatformApiCPCImp();
			Assert.Equal(EState.Started, next.GetNotNetDevices(EModuleListType.AllDevices).Single(d => d.m_Name2 == StandInEngine.DeviceName).m_State);
			Assert.Contains(next.GetNotNetDevices(EModuleListType.StartedNotNet), d => d.m_Name2 == StandInEngine.DeviceName);
			IEnginePlatformApi.g_EnginePlatformApi = m_OldApi;
			Assert.True(StandIn(DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.ONLY_ENABLED, false)).Enabled);
			TvSourcesManager._m = new TvSourcesManager();
			Assert.Contains(TvSourcesManager._m.GetProvidersForDeviceOptions(), t => t.GetCaption() == StandInEngine.DeviceName);
		}

		// TV Sources' "Hardware DVB/ATSC tuners" (its filter list) shows the stand-in DVB-S tuner.
		[Fact]
		public void The_hardware_tuners_filter_of_TV_sources_lists_the_stand_in_DVB_S_tuner()
		{
			DeviceInfoWrapper sat = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true).Where(TvSourcesSettingsDlgPanel.IsGoodDeviceForList).Single(d => d.Name == StandInEngine.SatTunerName);
			Assert.Equal(TvSourcesDevicesSorter.EFilter.DVB, TvSourcesDevicesSorter.GetFilter4ProviderDevice(sat));
		}

		/// <summary>The scanner page's part: counts skipped transponders, signals the end.</summary>
		class Owner : IChannelsScannerProcessorOwner
		{
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			public int Skipped;
			public void IScannerProcessorOwner_ShowSimpleDeviceListForm() { }
			public void IScannerProcessorOwner_UpdateTranspondersCount(int count) { }
			public void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr) { }
			public void IScannerProcessorOwner_UpdateAfterSkipTransponder() { Skipped++; }
			public void IScannerProcessorOwner_AfterFinish() { Done.Set(); }
		}

		Provider TurnOnStandInWithTransponderList()
		{
			m_Engine.StartDevices(new List<DevDllNameID> { StandIn(DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false)).m_DllNameID });
			string list = Path.Combine(m_Dir, "Transponders", "DVB_T", "test.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(list));
			File.WriteAllText(list, "#name=Test\n474000;6900;H\n#\n498000;6900;V\n");
			TvSourcesManager._m = new TvSourcesManager();
			var tuner = (DvbTunerProviderType)TvSourcesManager._m.GetTunerForDevice(StandInEngine.DeviceID.m_ID);
			Provider prov = tuner.GetSingleTunerProvider();
			prov.SetTransponderID(new CTransponderListID(ETunerTypes.DVB_T, list));
			return prov;
		}

		// The table picked on the terrestrial device's page (OK saves it, providers.ini Transponders=) is
		// its table after a restart.
		[Fact]
		public void The_terrestrial_devices_transponder_table_is_kept_at_the_next_start()
		{
			Provider prov = TurnOnStandInWithTransponderList();
			ProvidersManager.AddNewProviderTypeBeforeAction(prov.GetProviderType());
			TvSourcesManager._m.SaveTree();
			ChannelList list = ChannelList._m;
			PEMain pe = PEMain.st;
			ProvidersEngineInterface.Init(new InitParameters { ApplicationDataPath = new PclFolderImp(m_Dir), ChannelList = new ChannelList(new PclFolderImp(m_Dir)) }, null);
			ChannelList._m = list;
			PEMain.st = pe;
			var tuner = (DvbTunerProviderType)TvSourcesManager._m.GetTunerForDevice(StandInEngine.DeviceID.m_ID);
			Assert.Equal(prov.GetTransponderListID().Url, tuner.GetSingleProviderTransponderID().Url);
		}

		// Channels > Channel search > the device: the scan tunes the device's transponder list in the
		// engine, which finds no channels on it; manual and blind search are offered in the menu.
		[Fact]
		public void A_provider_scan_tunes_the_transponder_list_in_the_engine_and_comes_back_with_what_it_found()
		{
			Provider prov = TurnOnStandInWithTransponderList();
			MenuTree.Item menu = TvSourcesManager._m.GetMenuTree(MenuTree.EMode.ForScanMenu, true);
			Assert.Contains(menu.Nodes.SelectMany(n => n.Nodes), n => n.Tag == prov);
			Assert.True(ProvidersManager._m.GetAllAvailableFunctions().HasFlag(AvailableFunctions.EFlags.IsSigma));

			var engine = (StandInEngine)m_Engine.OsWrapper;
			int before = engine.ScannedTransponders.Count;
			var owner = new Owner();
			var proc = new ChannelsScannerProcessor();
			proc.OnNewScan(new ScannerParams(prov), owner);
			Assert.True(proc.Start());
			Assert.True(owner.Done.WaitOne(5000));
			proc.Destroy();
			Assert.Equal(new[] { 474000, 498000 }, engine.ScannedTransponders.Skip(before).Select(t => t.m_Frequency));
			Assert.Equal(0, owner.Skipped);
			Assert.Equal(0, proc.ChannelsCount);
		}

		// Blind search needs hardware the stand-in device has not: the engine refuses to make its
		// scanner, and so does it for a manual scan when the device is off.
		[Fact]
		public void Blind_search_is_refused_and_so_is_a_scan_on_a_device_that_is_off()
		{
			Provider prov = TurnOnStandInWithTransponderList();
			var blind = new ScannerParams(prov);
			blind.m_bBlindSearchMode = blind.m_bHardwareBlindSearch = true;
			var proc = new ChannelsScannerProcessor();
			proc.OnNewScan(blind, new Owner());
			Assert.False(proc.Start());

			m_Engine.StartDevices(new List<DevDllNameID>());
			var manual = new ScannerParams(prov);
			manual.m_TransponderList = new List<TransponderInfo> { new TransponderInfo { m_Frequency = 474000, m_SymbolRate = 6900 } };
			proc.OnNewScan(manual, new Owner());
			Assert.False(proc.Start());
		}
	}
}
