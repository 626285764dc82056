// Stand-in for the native engine's managed wrapper (the object that owns the TV engine): it
// holds the stand-in engine (OsWrapper), its call-back events, scanner and teletext parts, and
// turns the engine's answers into the program's types. Registration always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using BaseEngine;
using BaseEngine.DeviceInfo;
using BaseTypes;
using CPC.Engines;

namespace CPC.Engines.ProgEngine
{
	public class EnginePlatformApiCPCImp
	{
		public static EnginePlatformApiCPCImp g_DefaultEnginePlatformApi = new EnginePlatformApiCPCImp();

		readonly StandInEngine _Engine;
		public readonly EngineBackApi _BackApi = new EngineBackApi();
		public readonly EngineScannerApi _ScannerAPI;
		public readonly TeletextApi _TeletextAPI = new StandInTeletextApi();

		public EnginePlatformApiCPCImp()
		{
			_Engine = new StandInEngine(_BackApi);
			_BackApi._Engine = _Engine;
			_ScannerAPI = new BaseEngine.StandInScannerApi(_Engine);
			IEnginePlatformApi.g_EnginePlatformApi = _Engine;
		}

		public IEnginePlatformApi OsWrapper { get { return _Engine; } }

		public static bool IsPossible { get { return g_DefaultEnginePlatformApi.OsWrapper.IsPossible(); } }

		public static IEnginePlatformApi GetEnginePlatformApi()
		{
			return IsPossible ? g_DefaultEnginePlatformApi.OsWrapper : null;
		}

		public static void EnableLog(BaseEngineCP.ELogMode mode)
		{
			g_DefaultEnginePlatformApi.OsWrapper.EnAPI_EnableLog(ProgEngineWrapperManager.GetLogPath(), (int)mode);
		}

		bool _Preinit;

		public bool PreinitIfNeed(EngineInitParams prm, string logPath, BaseEngineCP.ELogMode log, ref string err)
		{
			if (_Preinit) return true;
			_Engine.EnAPI_EnableLog(logPath, (int)log);
			_Preinit = _Engine.EnAPI_Preinit(prm.bNoGraphMode, prm.configPath, prm.bRestartApplication, prm.bEnableCrashReport, prm.bServiceMode, (int)prm.CustomMode, prm.CustomParams, true);
			if (!_Preinit) err = "Engine preinit failed";
			return _Preinit;
		}

		public bool Start(ref string err)
		{
			if (_Engine.EnAPI_Start()) return true;
			err = "Engine start failed";
			return false;
		}

		public bool StartDevices(List<DevDllNameID> list)
		{
			if (list == null) return false;
			List<string> names = new List<string>();
			foreach (DevDllNameID d in list) names.Add(d.DllNameID);
			return _Engine.EnAPI_Devices_StartDevices(String.Join("\n", names.ToArray()));
		}

		/// <summary> the stand-in device and the stand-in satellite tuner; one not started stays
		/// listed (not started: ImpossibleForStart) so TV Sources can turn it on </summary>
		public List<BaseEngine.DeviceInfo.DeviceInfo> GetNotNetDevices(EModuleListType type)
		{
			BaseEngine.DeviceInfo.DeviceInfo d = new BaseEngine.DeviceInfo.DeviceInfo(StandInEngine.DeviceID);
			d.m_Name2 = StandInEngine.DeviceName;
			d.m_DllNameID = new DevDllNameID();
			d.m_DllNameID.DllNameID = StandInEngine.DeviceName;
			d.m_Caps = ECaps.NoTuner;
			d.m_State = _Engine.DeviceStarted ? EState.Started : EState.ImpossibleForStart;
			List<BaseEngine.DeviceInfo.DeviceInfo> r = new List<BaseEngine.DeviceInfo.DeviceInfo>();
			r.Add(d);
			BaseEngine.DeviceInfo.DeviceInfo s = new BaseEngine.DeviceInfo.DeviceInfo(StandInEngine.SatTunerID);
			s.m_Name2 = StandInEngine.SatTunerName;
			s.m_DllNameID = new DevDllNameID();
			s.m_DllNameID.DllNameID = StandInEngine.SatTunerName;
			s.m_State = _Engine.SatTunerStarted ? EState.Started : EState.ImpossibleForStart;
			r.Add(s);
			if (type == EModuleListType.OnlyStartedDevices || type == EModuleListType.StartedNotNet) r.RemoveAll(x => x.m_State != EState.Started);
			return r;
		}

		public List<ModuleInfo> Module_GetList(EModuleListType type, out int count)
		{
			// The plugin files are its only modules (it loads none of them).
			List<ModuleInfo> r = new List<ModuleInfo>();
			if (type == EModuleListType.Plugins || type == EModuleListType.ProgDvbModule_All)
				foreach (string f in _Engine.PluginFiles()) r.Add(new ModuleInfo { ID = f, Name = f, bEnabled = _Engine.ModuleEnabled(f) });
			count = r.Count;
			return r;
		}

		public GraphDescriptionList EnAPI_GraphsGetList2()
		{
			List<GraphDescription> l = new List<GraphDescription>();
			foreach (StandInEngine.GraphState g in _Engine.Graphs())
			{
				GraphDescription d = new GraphDescription();
				d.m_GraphID = g.ID;
				d.m_ChannelID = g.ChannelID;
				d.m_Type = g.FileName != null ? GraphDescription.EType.File : g.Source != null ? GraphDescription.EType.DsChannel : GraphDescription.EType.Blank;
				l.Add(d);
			}
			GraphDescriptionList r = new GraphDescriptionList();
			r.m_List = l.ToArray();
			r.m_CurrentGraph = _Engine.CurrentID;
			r.m_MaxGraphsCount = int.MaxValue;
			return r;
		}

		public GraphPlaybackInfo EnAPI_ThGetAllState2(ref string criticalMessage)
		{
			StandInEngine.GraphState g = _Engine.Find(GraphID.Current());
			if (g == null) return null;
			GraphPlaybackInfo info = new GraphPlaybackInfo();
			info.Signal.m_NetworkStatus = _Engine.StatusOf(g);
			info.Signal.m_LevelOrBufferingPercent = info.Signal.m_NetworkStatus == ENetworkConnectionStatus.Playing ? 100 : 0;
			info.bIsPaused = g.Paused;
			info.bIsTS = _Engine.MediaOf(g).m_bTSModeTransport;
			return info;
		}

		public Channel EnAPI_Graph_GetChannel(GraphID graphID)
		{
			// The stand-in parses no stream tables, so it has no channel of its own to report.
			return null;
		}

		public RecordStatus GetRecordState(GraphID graphID, int recordID)
		{
			StandInEngine.RecordState r = _Engine.FindRecord(recordID);
			if (r == null) return null;
			RecordStatus s = new RecordStatus();
			s.m_UtcStartTime = r.UtcStart;
			s.m_UtcFinishTime = r.UtcFinish;
			s.m_FileName = r.FileName;
			s.m_FileSize = r.Bytes;
			try { s.m_FreeOnDisk = new DriveInfo(Path.GetFullPath(r.FileName)).AvailableFreeSpace; } catch { }
			return s;
		}

		public string EnAPI_EnumCodecs(string type, Dictionary<string, string> list)
		{
			// No codecs to choose from.
			list.Clear();
			return _Engine.EnAPI_EnumCodecs(type);
		}

		public AboutEngineInfo GetAboutEngineInfo2()
		{
			AboutEngineInfo a = new AboutEngineInfo();
			a.m_ExtName = _Engine.GetAboutEngineInfo();
			return a;
		}

		/// <summary> registration stand-in: there is no registration </summary>
		public EngineRegistrationState Reg_GetStatus2()
		{
			return null;
		}

		/// <summary> registration stand-in: every key is refused </summary>
		public IEnginePlatformApi.EDialogResult Reg_Set(EngineRegistrationParams p)
		{
			return IEnginePlatformApi.EDialogResult.ParamsNotCorrect;
		}

		/// <summary> the stand-in device has no BDA driver settings </summary>
		public BDAOptions Get_BDA(DeviceID devID)
		{
			return null;
		}

		public IEnginePlatformApi.EDialogResult BDA_Set(DeviceID devID, BDAOptions bda)
		{
			return IEnginePlatformApi.EDialogResult.ParamsNotCorrect;
		}
	}
}
