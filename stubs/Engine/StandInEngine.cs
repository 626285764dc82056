// Stand-in for the native TV engine (tuners, DVB device, video renderer, recorder, teletext
// decoder) behind CPC.Engines.ProgEngine.IEnginePlatformApi. It keeps what the program tells it:
// the graphs it opens, the channel each plays (and the audio/subtitles streams the channel lists),
// pause/volume/video params, and records by copying
// the played source into the file the core names. A playing graph's timeshift buffer runs from
// its start to now; pause freezes the view, position changes move it. It has one software device
// and a satellite tuner with no hardware behind it (off until started; the started devices are
// kept in StandInDevices.txt in the data folder): CAM, positioner motor, blind scan, codecs
// dialogs answer "not available".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BaseEngine;
using BaseTypes;
using CPC.Engines;

namespace CPC.Engines.ProgEngine
{
	public class StandInEngine : IEnginePlatformApi
	{
		public const string DeviceName = "Stand-in device";
		/// <summary> a device id (not a network source's: high bit set); the program shows its options
		/// as a terrestrial tuner's (transponder list) </summary>
		public static readonly DeviceIDWT DeviceID = new DeviceIDWT(0x8000, 1, ETunerTypes.DVB_T);
		/// <summary> a satellite tuner with no hardware behind it (DiSEqC commands are only kept); a device id: high bit set </summary>
		public const string SatTunerName = "Stand-in DVB-S tuner";
		public static readonly DeviceIDWT SatTunerID = new DeviceIDWT(0x8001, 1, ETunerTypes.DVB_S);

		internal class GraphState
		{
			public GraphID ID;
			public ChannelID ChannelID;
			public string Channel, Provider, ExtFields, Source, FileName;
			public DateTime UtcStart, PausedAt;
			/// <summary> how far the view is behind the buffer end (paused: behind PausedAt) </summary>
			public TimeSpan Behind;
			public bool Paused;
			public int Width, Height, Generation;
			public int AudioPid = -1, SubtitlesPid = -1;
			/// <summary> the PIDs of the channel's audio and subtitles streams </summary>
			public List<int> AudioPids = new List<int>(), SubtitlesPids = new List<int>();
			public Dictionary<EVideoParamID, int> Video = new Dictionary<EVideoParamID, int>();
			public Dictionary<EObjectType, IntPtr> Objects = new Dictionary<EObjectType, IntPtr>();
		}

		internal class RecordState
		{
			public int ID;
			public GraphID Graph;
			public string FileName, Source, Error;
			public DateTime UtcStart, UtcFinish;
			public long Bytes;
			public volatile bool Stop, Done;
		}

		readonly EngineBackApi _Back;
		readonly object _cs = new object();
		readonly Dictionary<int, GraphState> _Graphs = new Dictionary<int, GraphState>();
		readonly Dictionary<int, RecordState> _Records = new Dictionary<int, RecordState>();
		int _CurrentKey = 1, _NextRecordID = 1, _Volume = 100, _DisplayW, _DisplayH;
		bool _Preinit, _Started, _DeviceStarted, _SatTunerStarted, _DevicesRead, _SyncRecord;
		string _LogPath, _ConfigPath;
		int _LogLevel;

		public StandInEngine(EngineBackApi back)
		{
			_Back = back;
		}

		int Key(GraphID id)
		{
			return id.IsCurrent || !id.IsGood ? _CurrentKey : id.UnsafeID;
		}

		internal GraphState Find(GraphID id)
		{
			lock (_cs)
			{
				GraphState g;
				_Graphs.TryGetValue(Key(id), out g);
				return g;
			}
		}

		internal bool DeviceStarted { get { ReadStartedDevices(); return _DeviceStarted; } }
		internal bool SatTunerStarted { get { ReadStartedDevices(); return _SatTunerStarted; } }

		// The source a channel plays: the first URL or existing file path in its parameters.
		static string FindSource(params string[] texts)
		{
			foreach (string t in texts)
			{
				if (String.IsNullOrEmpty(t)) continue;
				Match m = Regex.Match(t, @"(?:https?|udp|rtp|rtsp|rtmp|mms|file)://[^\s|;""'<>]+", RegexOptions.IgnoreCase);
				if (m.Success) return m.Value;
				foreach (Match f in Regex.Matches(t, @"(?:/|[A-Za-z]:\\)[^|;""'<>\t\n]+"))
					if (File.Exists(f.Value.Trim())) return f.Value.Trim();
			}
			return null;
		}

		void Log(string s)
		{
			if (_LogPath == null || _LogLevel <= 0) return;
			try { File.AppendAllText(_LogPath, DateTime.Now.ToString("HH:mm:ss ") + s + Environment.NewLine); } catch { }
		}

		// Status that follows from what the graph was given.
		internal ENetworkConnectionStatus StatusOf(GraphState g)
		{
			if (g == null || (g.Source == null && g.Channel == null)) return ENetworkConnectionStatus.Offline;
			if (g.Source == null) return ENetworkConnectionStatus.NetError_InvalidURL;
			if (g.Source.IndexOf("://", StringComparison.Ordinal) < 0 && !File.Exists(g.Source)) return ENetworkConnectionStatus.NetError_ResourceNotFounded404;
			return ENetworkConnectionStatus.Playing;
		}

		internal MediaProperties MediaOf(GraphState g)
		{
			MediaProperties mp = new MediaProperties();
			if (g != null)
			{
				mp.m_Width = mp.m_WidthAfterCut = g.Width;
				mp.m_Height = mp.m_HeightAfterCut = g.Height;
				mp.m_Transport = g.Source;
				mp.m_bTSModeTransport = g.Source != null && g.Source.EndsWith(".ts", StringComparison.OrdinalIgnoreCase);
				mp.m_VideoPid = (int)Field(g.Channel, "m_VideoPID");
				mp.m_AudioStreams = g.AudioPids.Count;
				mp.m_AudioPid = g.AudioPids.Contains(g.AudioPid) ? g.AudioPid : g.AudioPids.Count > 0 ? g.AudioPids[0] : 0;
				mp.m_IsSubtitlesPresent = g.SubtitlesPids.Count > 0;
				mp.m_SubtitlesPid = Math.Max(g.SubtitlesPid, 0);
			}
			return mp;
		}

		void Notify(GraphState g)
		{
			ENetworkConnectionStatus st = StatusOf(g);
			StaticEngineEvents.DoTunerStatus(g.ID, st, st == ENetworkConnectionStatus.Playing ? 100 : 0, -1);
			StaticEngineEvents.DoMediaProperties(g.ID, MediaOf(g));
		}

		internal void OnVideoSize(GraphID id, int w, int h)
		{
			GraphState g = Find(id);
			if (g == null || (g.Width == w && g.Height == h)) return;
			g.Width = w; g.Height = h;
			StaticEngineEvents.DoMediaProperties(g.ID, MediaOf(g));
		}

		internal List<GraphState> Graphs()
		{
			lock (_cs) { return new List<GraphState>(_Graphs.Values); }
		}

		/// <summary> id of the selected graph </summary>
		internal GraphID CurrentID
		{
			get { GraphState g = Find(GraphID.Current()); return g == null ? GraphID.Invalid() : g.ID; }
		}

		/// <summary> text of the last failure (a record that could not read its source) </summary>
		internal string LastError;

		#region start / stop
		public override bool IsPossible() { return true; }

		public override void EnAPI_EnableLog(string logPath, int loglevel)
		{
			_LogPath = logPath == null ? null : (Directory.Exists(logPath) ? Path.Combine(logPath, "engine.log") : logPath);
			_LogLevel = loglevel;
		}

		public override bool EnAPI_Preinit(bool bNoGraphMode, string configPath, bool bRestartApplication, bool bEnableCrashReport, bool bServiceMode, int customMode, string customParams, bool isMeldaTra)
		{
			_ConfigPath = configPath;
			_Preinit = true;
			return true;
		}

		public override bool EnAPI_Start()
		{
			if (!_Preinit) return false;
			_Started = true;
			return true;
		}

		public override bool EnAPI_UnregistrationBackApi() { return true; }

		public override string GetAboutEngineInfo() { return DeviceName; }

		public override void EnAPI_Stop()
		{
			lock (_cs)
			{
				foreach (RecordState r in _Records.Values) r.Stop = true;
				_Graphs.Clear();
			}
			_Started = false;
		}

		public override void EnAPI_UiCommandResult(int cmd, string s) { Log("UiCommandResult " + cmd + " " + s); }
		public override void EnAPI_Engine_OnAppState(EApplicationState state) { Log("AppState " + state); }
		public override void EnAPI_UIThreadCall(int param) { }
		#endregion

		#region graphs, channels, playback
		public override IntPtr EnAPI_Graph_SetSurfaceOrParentWnd(GraphID id, MySurfaceWrapper v, string debugStr)
		{
			GraphState g = Find(id);
			if (g != null) g.Objects[EObjectType.IsVideoWindowPresentTmp] = v == null ? IntPtr.Zero : new IntPtr(1);
			return IntPtr.Zero;
		}

		public override void EnAPI_Graph_Video_MoveWindow(GraphID id, int x, int y, int w, int h, bool needToForeground) { }

		public override void EnAPI_SetDisplaySize(int w, int h) { _DisplayW = w; _DisplayH = h; }

		public override GraphID EnAPI_SetChannel(GraphID graphID, string chParams, string provParams, string extFields, long utcStartTime, ESetChildChannelMode setmode, int forcePlaybackMode, int IDOfSetChannelOperation, out bool isChannelChanged)
		{
			isChannelChanged = false;
			if (!_Started) return GraphID.Invalid();
			if (setmode == ESetChildChannelMode.OnlyTestForChild) return graphID;

			GraphState g;
			bool added = false;
			int key;
			lock (_cs)
			{
				bool newGraph = setmode == ESetChildChannelMode.Child || setmode == ESetChildChannelMode.AddBlankGraph || setmode == ESetChildChannelMode.BackgroundRecord || setmode == ESetChildChannelMode.Background2;
				key = newGraph ? NewKey() : Key(graphID);
				if (!_Graphs.TryGetValue(key, out g))
				{
					g = new GraphState();
					// The main graph keeps the id the program opened it with.
					g.ID = graphID.IsCurrent && !newGraph ? graphID : new GraphID(key);
					_Graphs[key] = g;
					added = true;
				}
			}
			if (g.Channel != null && g.Channel != chParams)
				_Back.DoBeforeStopOldChannelOnGraph(graphID);

			isChannelChanged = g.Channel != chParams;
			g.Channel = chParams; g.Provider = provParams; g.ExtFields = extFields;
			g.Source = FindSource(chParams, extFields);
			ReadStreams(g, chParams);
			g.ChannelID.m_DevID.All = (uint)Field(chParams, "m_ID.m_DevID.All");
			g.ChannelID.m_TransponderID = Field(chParams, "m_ID.m_TransponderID");
			g.ChannelID.m_SID = (ushort)Field(chParams, "m_ID.m_SID");
			g.FileName = null;
			g.Paused = false;
			g.Behind = TimeSpan.Zero;
			g.UtcStart = utcStartTime == 0 ? DateTime.UtcNow : DateTime.FromFileTimeUtc(utcStartTime);
			Log("SetChannel " + g.ID + " " + g.Source);
			// the graph changed: a new graph or another channel on it
			if (added || isChannelChanged) _Back.DoAfterChangeGraph(g.ID);
			Notify(g);
			return g.ID;
		}

		// The channel's language streams, as the program hands them ("m_LngStreams.<i>.m_StreamType=Audio", "m_LngStreams.<i>.m_Pid=101").
		static void ReadStreams(GraphState g, string chParams)
		{
			g.AudioPids.Clear(); g.SubtitlesPids.Clear();
			var types = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(chParams ?? "", @"^m_LngStreams\.(\d+)\.m_StreamType=(\w+)$", RegexOptions.Multiline))
				types[m.Groups[1].Value] = m.Groups[2].Value;
			foreach (Match m in Regex.Matches(chParams ?? "", @"^m_LngStreams\.(\d+)\.m_Pid=(\d+)$", RegexOptions.Multiline))
			{
				string type;
				types.TryGetValue(m.Groups[1].Value, out type);
				if (type == "Audio") g.AudioPids.Add(int.Parse(m.Groups[2].Value));
				else if (type == "Subtitle") g.SubtitlesPids.Add(int.Parse(m.Groups[2].Value));
			}
		}

		// A number field of the channel as the program hands it ("m_ID.m_SID=4711"); 0 if it has none.
		static ulong Field(string chParams, string name)
		{
			Match m = Regex.Match(chParams ?? "", "^" + Regex.Escape(name) + @"=(\d+)$", RegexOptions.Multiline);
			return m.Success ? ulong.Parse(m.Groups[1].Value) : 0;
		}

		int NewKey()
		{
			int k = 1;
			while (_Graphs.ContainsKey(k)) k++;
			return k;
		}

		public override bool EnAPI_PlaybackFile(string fname, bool isTest)
		{
			if (!_Started || !File.Exists(fname)) return false;
			GraphState g;
			lock (_cs)
			{
				if (!_Graphs.TryGetValue(_CurrentKey, out g))
				{
					g = new GraphState();
					g.ID = GraphID.Current();
					_Graphs[_CurrentKey] = g;
				}
			}
			if (isTest)
			{
				// Speed test: nothing is decoded, so it ends at once with no frames.
				_Back.DoPlaybackFinished(g.ID, 0, 0, 0);
				return true;
			}
			if (g.Channel != null || g.FileName != null) _Back.DoBeforeStopOldChannelOnGraph(g.ID);
			g.Channel = null; g.Provider = null; g.ExtFields = null;
			g.Source = g.FileName = fname;
			g.Paused = false;
			g.Behind = TimeSpan.Zero;
			g.UtcStart = DateTime.UtcNow;
			Notify(g);
			return true;
		}

		public override TimeSpan EnAPI_SetTransponder(string trInfo, string provParams, string EpgChannel)
		{
			// No tuner to retune.
			return TimeSpan.Zero;
		}

		public override bool EnAPI_SetSubtitles(bool en, int pid, bool isTeletext)
		{
			GraphState g = Find(GraphID.Current());
			if (g != null && !isTeletext) { g.SubtitlesPid = en ? pid : -1; Log("Subtitles " + g.SubtitlesPid); StaticEngineEvents.DoMediaProperties(g.ID, MediaOf(g)); }
			return g != null && !isTeletext && pid >= 0 && en;
		}

		public override bool EnAPI_SetAudioPid(GraphID graphID, int type, int pid)
		{
			GraphState g = Find(graphID);
			if (g != null) { g.AudioPid = pid; Log("AudioPid " + pid); StaticEngineEvents.DoMediaProperties(g.ID, MediaOf(g)); }
			return g != null;
		}

		/// <summary> the audio and subtitles PIDs the graph plays (-1: none chosen, subtitles off) </summary>
		public int GetAudioPid(GraphID graphID) { GraphState g = Find(graphID); return g == null ? -1 : g.AudioPid; }
		public int GetSubtitlesPid(GraphID graphID) { GraphState g = Find(graphID); return g == null ? -1 : g.SubtitlesPid; }

		public override string EnAPI_Graph_GetChannel(GraphID graphID)
		{
			GraphState g = Find(graphID);
			return g == null ? null : g.Channel;
		}

		public override string EnAPI_Graph_GetSubChannels(int graphID) { return ""; }

		public override void EnAPI_StopChannel(GraphID graphID)
		{
			GraphState g = Find(graphID);
			if (g == null) return;
			_Back.DoBeforeStopOldChannelOnGraph(g.ID);
			g.Channel = g.Provider = g.ExtFields = g.Source = g.FileName = null;
			g.Width = g.Height = 0;
			Notify(g);
		}

		public override bool EnAPI_Graph_Pause(GraphID graphID)
		{
			GraphState g = Find(graphID);
			if (g == null || g.Source == null) return false;
			if (g.Paused) g.Behind += DateTime.UtcNow - g.PausedAt; else g.PausedAt = DateTime.UtcNow;
			g.Paused = !g.Paused;
			return true;
		}

		public override bool EnAPI_Graph_IsPaused(GraphID graphID)
		{
			GraphState g = Find(graphID);
			return g != null && g.Paused;
		}

		public override string EnAPI_Graph_CreateScreenShot(GraphID graphID, string fname)
		{
			// Nothing is decoded: the picture shown is a blank frame of the video size (720x576
			// while no size was reported), written as the BMP the program asks for; a file that can't
			// be written gives no name, as an engine reports a failed shot.
			GraphState g = Find(graphID);
			if (g == null || g.Source == null) return null;
			using (System.Drawing.Bitmap frame = new System.Drawing.Bitmap(g.Width > 0 ? g.Width : 720, g.Height > 0 ? g.Height : 576))
			{
				using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(frame)) gr.Clear(System.Drawing.Color.Black);
				try { frame.Save(fname, System.Drawing.Imaging.ImageFormat.Bmp); } catch (Exception) { return null; }
			}
			return fname;
		}

		public override bool EnAPI_Graph_Select(GraphID graphID)
		{
			lock (_cs)
			{
				if (!_Graphs.ContainsKey(Key(graphID))) return false;
				_CurrentKey = Key(graphID);
			}
			_Back.DoAfterChangeGraph(graphID);
			return true;
		}

		public override bool EnAPI_Graph_Close(GraphID graphID)
		{
			GraphState g;
			lock (_cs)
			{
				int key = Key(graphID);
				if (!_Graphs.TryGetValue(key, out g)) return false;
				foreach (RecordState r in _Records.Values) if (r.Graph.Equals(g.ID)) r.Stop = true;
				_Graphs.Remove(key);
				if (key == _CurrentKey)
					foreach (int k in _Graphs.Keys) { _CurrentKey = k; break; }
			}
			_Back.DoAfterChangeGraph(graphID);
			return true;
		}

		public override string EnAPI_GraphsGetList()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GraphState g in Graphs()) sb.Append(g.ID.UnsafeID).Append('\t').Append(g.Source).Append('\n');
			return sb.ToString();
		}

		public override bool EnAPI_Graph_ChangePosition(GraphID graphID, int deltaSeconds, int generation)
		{
			GraphState g = Find(graphID);
			// a file's or a live channel's timeshift buffer: the view stays within [begin, end]
			if (g == null || StatusOf(g) != ENetworkConnectionStatus.Playing) return false;
			DateTime end = DateTime.UtcNow, view = ViewOf(g).AddSeconds(deltaSeconds);
			if (view > end) view = end;
			if (view < g.UtcStart) view = g.UtcStart;
			g.Behind = (g.Paused ? g.PausedAt : end) - view;
			g.Generation = generation;
			return true;
		}

		static DateTime ViewOf(GraphState g) { return (g.Paused ? g.PausedAt : DateTime.UtcNow) - g.Behind; }

		public override void EnAPI_MediaPlayerPlusPlayState(int bufferingOrMinusForPlay)
		{
			GraphState g = Find(GraphID.Current());
			if (g != null)
				StaticEngineEvents.DoTunerStatus(g.ID, bufferingOrMinusForPlay < 0 ? ENetworkConnectionStatus.Playing : ENetworkConnectionStatus.Buffering, bufferingOrMinusForPlay < 0 ? 100 : bufferingOrMinusForPlay, -1);
		}

		public override void EnAPI_SetNetworkConnectionStatusFromUI(DeviceID devID, ENetworkConnectionStatus status)
		{
			foreach (GraphState g in Graphs()) StaticEngineEvents.DoTunerStatus(g.ID, status, status == ENetworkConnectionStatus.Playing ? 100 : 0, -1);
		}

		public override void EnAPI_Graph_SetObject(GraphID graphid, EObjectType objectType, IntPtr v)
		{
			GraphState g = Find(graphid);
			if (g != null) g.Objects[objectType] = v;
		}

		public override IntPtr EnAPI_Graph_GetObject(GraphID graphid, EObjectType objectType)
		{
			GraphState g = Find(graphid);
			IntPtr v;
			return g != null && g.Objects.TryGetValue(objectType, out v) ? v : IntPtr.Zero;
		}

		public override void EnAPI_SetVolume_loc(int v) { _Volume = v; }
		internal int Volume { get { return _Volume; } }

		public override void EnAPI_Video_SetParam(GraphID graphid, EVideoParamID paramID, int value)
		{
			GraphState g = Find(graphid);
			if (g != null) g.Video[paramID] = value;
		}

		public override int EnAPI_Video_GetParam(GraphID graphid, EVideoParamID paramID)
		{
			GraphState g = Find(graphid);
			int v;
			return g != null && g.Video.TryGetValue(paramID, out v) ? v : 0;
		}
		#endregion

		#region state
		public override string EnAPI_GetMemoryReport()
		{
			return "graphs=" + Graphs().Count + " records=" + _Records.Count;
		}

		public override string EnAPI_ThGetAllState(ref string criticalMessage)
		{
			GraphState g = Find(GraphID.Current());
			return g == null ? null : StatusOf(g) + "\t" + (g.Paused ? 1 : 0) + "\t" + g.Source;
		}

		public override string EnAPI_ThGetState(UInt32 graphOfDevID, EStateMode sm)
		{
			GraphState g = Find(new GraphID((int)graphOfDevID));
			if (g == null) return null;
			switch (sm)
			{
				case EStateMode.UtcStartTime: return g.UtcStart.ToFileTimeUtc().ToString();
				case EStateMode.PlaybackFileName: return g.FileName;
				// begin, end, view (FILETIME), buffer percent (all of it is kept), type (1 file, 0 channel), generation
				case EStateMode.Timeshift:
					if (StatusOf(g) != ENetworkConnectionStatus.Playing) return null;
					return g.UtcStart.ToFileTimeUtc() + "\t" + DateTime.UtcNow.ToFileTimeUtc() + "\t" + ViewOf(g).ToFileTimeUtc() + "\t100\t" + (g.FileName != null ? 1 : 0) + "\t" + g.Generation;
				case EStateMode.MediaParamsShort:
				case EStateMode.MediaParamsLong: return g.Width + "x" + g.Height;
				case EStateMode.TunerStateForGraph:
				case EStateMode.TunerStateForDevice:
				case EStateMode.MediaChannelStatus: return StatusOf(g).ToString();
				case EStateMode.IsSyncRecording: return _SyncRecord ? "1" : "0";
				case EStateMode.InpurtTraffic:
					long b = 0;
					lock (_cs) foreach (RecordState r in _Records.Values) if (r.Graph.Equals(g.ID)) b += r.Bytes;
					return b.ToString();
			}
			return null;
		}

		public override string EnAPI_ThMediaProperties(GraphID graphID)
		{
			GraphState g = Find(graphID);
			return g == null ? null : g.Width + "x" + g.Height;
		}

		public override bool EnAPI_SetSyncRecordMode(bool en) { _SyncRecord = en; return true; }
		#endregion

		#region recording
		public override string EnAPI_Record_ThStart(GraphID graphID, string filename, bool isManual, int durationSecondsOrMinus, int finishAction, bool useUiReceiver)
		{
			GraphState g = Find(graphID);
			if (g == null || g.Source == null || String.IsNullOrEmpty(filename)) return null;
			RecordState r = new RecordState();
			lock (_cs)
			{
				r.ID = _NextRecordID++;
				_Records[r.ID] = r;
			}
			r.Graph = g.ID; r.FileName = filename; r.Source = g.Source;
			r.UtcStart = DateTime.UtcNow;
			r.UtcFinish = durationSecondsOrMinus < 0 ? DateTime.MaxValue : r.UtcStart.AddSeconds(durationSecondsOrMinus);
			if (isManual) g.Objects[EObjectType.ManualRecordID] = new IntPtr(r.ID);
			g.Objects[EObjectType.AnyRecordID] = new IntPtr(r.ID);
			Thread t = new Thread(delegate () { RecordThread(r); });
			t.IsBackground = true;
			t.Start();
			return r.ID.ToString();
		}

		void RecordThread(RecordState r)
		{
			try
			{
				Stream src;
				if (r.Source.IndexOf("://", StringComparison.Ordinal) > 0 && !r.Source.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					src = WebRequest.Create(r.Source).GetResponse().GetResponseStream();
				else
					src = File.OpenRead(r.Source.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(r.Source).LocalPath : r.Source);
				using (src)
				using (FileStream dst = new FileStream(r.FileName, FileMode.Create, FileAccess.Write, FileShare.Read))
				{
					byte[] buf = new byte[65536];
					int n;
					while (!r.Stop && DateTime.UtcNow < r.UtcFinish && (n = src.Read(buf, 0, buf.Length)) > 0)
					{
						dst.Write(buf, 0, n);
						r.Bytes += n;
					}
				}
			}
			catch (Exception e)
			{
				r.Error = LastError = e.Message;
			}
			r.Done = true;
		}

		internal RecordState FindRecord(int recordID)
		{
			lock (_cs)
			{
				RecordState r;
				_Records.TryGetValue(recordID, out r);
				return r;
			}
		}

		/// <summary> records still running on a graph, or on all graphs for null </summary>
		internal int RecordingCount(GraphID? graph)
		{
			GraphState g = graph == null ? null : Find(graph.Value);
			if (graph != null && g == null) return 0;
			int n = 0;
			lock (_cs) foreach (RecordState r in _Records.Values) if (!r.Done && (g == null || r.Graph.Equals(g.ID))) n++;
			return n;
		}

		public override void EnAPI_Record_ThStop(GraphID graphID, int recordID)
		{
			RecordState r = FindRecord(recordID);
			if (r != null) r.Stop = true;
		}

		public override string EnAPI_Record_GetPossibility(GraphID graphID)
		{
			GraphState g = Find(graphID);
			bool now = false;
			lock (_cs) foreach (RecordState r in _Records.Values) if (g != null && r.Graph.Equals(g.ID) && !r.Done) now = true;
			return (now ? "1" : "0") + "\t" + (g != null && g.Source != null ? "1" : "0");
		}

		public override string EnAPI_Record_GetState(GraphID graphID, int recordID)
		{
			RecordState r = FindRecord(recordID);
			if (r == null) return null;
			return (r.Done ? (r.Error != null ? "error" : "finished") : "recording") + "\t" + r.Bytes + "\t" + r.FileName;
		}

		public override bool EnAPI_Record_SetClipParameters(RecordProcessID id, string fname, DateTime endTime, int finishaction)
		{
			// Only the stand-in's own records, through EnginePlatformApiCPCImp, carry an id.
			return false;
		}
		#endregion

		#region devices and modules
		public override string EnAPI_Devices_GetList(EModuleListType typeofList)
		{
			// Two devices; the plugins' menu: one item a plugin file, id = its place in the list + 1.
			if (typeofList != EModuleListType.Plugins) return DeviceName + "\n" + SatTunerName;
			List<string> files = PluginFiles();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < files.Count; i++) sb.Append(i + 1).Append('\t').Append(files[i]).Append("\t\n");
			return sb.ToString();
		}

		/// <summary> the plugins are the files the user puts in the Plugins folder beside the exe, by
		/// file name; no code is loaded: menu commands and module calls are only logged, the modules
		/// turned off are kept in StandInModulesOff.txt in the data folder </summary>
		internal List<string> PluginFiles()
		{
			List<string> r = new List<string>();
			string dir = Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), "Plugins");
			if (Directory.Exists(dir)) foreach (string f in Directory.GetFiles(dir)) r.Add(Path.GetFileName(f));
			r.Sort(StringComparer.OrdinalIgnoreCase);
			return r;
		}

		static string ModulesOffFile() { return Tools.MyFolders.GetDataPath().OpenFileInfo("StandInModulesOff.txt").GetLongFileName(); }

		internal bool ModuleEnabled(string id)
		{
			return !File.Exists(ModulesOffFile()) || Array.IndexOf(File.ReadAllLines(ModulesOffFile()), id) < 0;
		}

		/// <summary> the plugin menu command sent last ("id file name") </summary>
		public string LastPluginCommand { get; private set; }

		public override IntPtr EnAPI_SendWmMessage(int msg, IntPtr wParam, IntPtr lParam)
		{
			// WM_COMMAND from the Plugins menu: the item's id names a plugin file.
			List<string> files = PluginFiles();
			int id = wParam.ToInt32();
			if (msg != 273 || id < 1 || id > files.Count) return IntPtr.Zero;
			LastPluginCommand = id + " " + files[id - 1];
			Log("Plugin menu command " + LastPluginCommand);
			return IntPtr.Zero;
		}

		public override bool Module_Set(EModuleListType type, List<ModuleInfo> list)
		{
			// The modules' on/off states: the ones turned off are kept for the next start.
			List<string> off = new List<string>();
			foreach (ModuleInfo m in list)
			{
				Log("Module_Set " + type + " " + m.ID + (m.bEnabled ? " on" : " off"));
				if (!m.bEnabled) off.Add(m.ID);
			}
			File.WriteAllLines(ModulesOffFile(), off.ToArray());
			return true;
		}

		public override bool Module_ShowDialog(IntPtr wndOr0, EModuleListType type, string id, GraphID graphID)
		{
			// A plugin file has no dialog: the call is logged.
			Log("Module_ShowDialog " + type + " " + id);
			return PluginFiles().Contains(id);
		}

		public override bool EnAPI_Devices_StartDevices(string devices)
		{
			// The devices listed run, the others stop; the list is kept for the next start.
			if (devices == null) return false;
			SetStartedDevices(devices);
			File.WriteAllText(StartedDevicesFile(), devices);
			return _DeviceStarted || _SatTunerStarted;
		}

		// The devices started last time, read at the first device query.
		void ReadStartedDevices()
		{
			if (_DevicesRead) return;
			_DevicesRead = true;
			if (File.Exists(StartedDevicesFile())) SetStartedDevices(File.ReadAllText(StartedDevicesFile()));
		}

		void SetStartedDevices(string devices)
		{
			_DevicesRead = true;
			_DeviceStarted = devices.IndexOf(DeviceName, StringComparison.Ordinal) >= 0;
			_SatTunerStarted = devices.IndexOf(SatTunerName, StringComparison.Ordinal) >= 0;
		}

		static string StartedDevicesFile() { return Tools.MyFolders.GetDataPath().OpenFileInfo("StandInDevices.txt").GetLongFileName(); }

		public override int EnApi_Device_StaticCheckAttributes(DeviceID dev, BaseEngine.DeviceInfo.EAttributes attr)
		{
			// A software device: it gets channels, has no tuner and is not on a network.
			return (attr & (BaseEngine.DeviceInfo.EAttributes.IsCanGetChannel | BaseEngine.DeviceInfo.EAttributes.IsNoTuner)) != 0 ? 1 : 0;
		}

		/// <summary> the last positioner command sent and its parameter (there is no motor to move) </summary>
		public EDiseq12PositionerCmd LastDiseqCommand { get; private set; }
		public int LastDiseqParam { get; private set; }

		public override bool EnApi_Device_Diseq_DoCommand(DeviceID devid, EDiseq12PositionerCmd cmd, Int32 param)
		{
			// No positioner motor: the command is kept, not carried out.
			LastDiseqCommand = cmd;
			LastDiseqParam = param;
			return false;
		}
		#endregion

		#region audio processor, codecs, settings
		public override void EnAPI_AP_SetSettings(bool enabled, bool equalizerEnabled, int agcPeriudMS, bool agcFirstPeriud) { }
		// an audio processor is there: its equalizer takes the bands (no sound to change)
		public override bool EnAPI_AP_Equalizer_SetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9) { return true; }
		public override EAPState EnAPI_AP_IsPressent() { return EAPState.Present; }
		public override bool EnAPI_AP_Specter_Enable(bool en) { return false; }
		public override string EnAPI_AP_Specter_GetValues(int count, int max) { return null; }

		public override bool EnAPI_SetSettings(string rec, string av, string dvb, string ts, string other, string lng) { return _Preinit; }
		public override void EnAPI_SetCodecs(int possibility, string codecs, bool bRemuxForOpenMAX, bool bSavePictureFromPreviousChannel) { }
		public override string EnAPI_EnumCodecs(string type) { return ""; }
		public override bool EnAPI_ShowCodecProperties(IntPtr wndHandleOrNull, bool graph, string caption, string id) { return false; }
		public override EEngineCodecsCaps EnAPI_GetEngineCodecsCaps() { return EEngineCodecsCaps.None; }
		#endregion

		#region scanner, teletext, misc
		bool _Scanner;
		/// <summary> the transponders the scanner was asked to tune, in order </summary>
		public readonly List<TransponderInfo> ScannedTransponders = new List<TransponderInfo>();

		// A started device scans the transponders it is given (there is no signal, so it finds no
		// channels); blind search needs hardware it has not.
		public override bool EnAPI_Scanner_Create(string providerParams, bool blindSearchMode)
		{
			_Scanner = !blindSearchMode && (DeviceStarted || SatTunerStarted);
			return _Scanner;
		}
		public override void EnAPI_Scanner_Destroy() { _Scanner = false; }
		public override bool EnAPI_Scanner_ScanTransponder(TransponderInfo tr)
		{
			if (!_Scanner) return false;
			lock (ScannedTransponders) ScannedTransponders.Add(tr);
			return true;
		}
		public override string EnAPI_Scanner_GetChannels(int fromIndex) { return null; }
		public override string EnAPI_Scanner_GetDeliverySystemInfo() { return null; }
		public override bool EnAPI_Scanner_DoAbort() { return true; }
		public override string EnAPI_Scanner_UpdateChannel(string oldChannel) { return null; }

		public override bool EnAPI_Teletext_SetSettings(bool enableParser, int codepage) { return false; }
		public override string EnAPI_Teletext_GetPage(int page, int subpage) { return null; }
		public override string EnAPI_Teletext_GetPagesAccessMask() { return ""; }
		public override string EnAPI_Teletext_GetSubPagesAccessMask(int pagenum) { return ""; }
		public override string EnAPI_Teletext_GetState(long numberofupdate) { return null; }

		public override void CPP_SaveText(string fname, string text, bool isAppnedOrNew)
		{
			if (isAppnedOrNew) File.AppendAllText(fname, text); else File.WriteAllText(fname, text);
		}

		public override string CPP_GetMAC() { return null; }
		#endregion
	}
}
