// Stand-in for the native half of the old engine wrapper (014_MinoBex): the C++/CLI global
// functions `Module1.*` and the native types they pass. Engine calls go to the same stand-in
// engine as the new stack (StandInEngine); graph 0 means the current graph, -1 any graph. There
// is no overlay canvas, positioner motor, device dialog, teletext decoder or TS channel parser:
// those answer "not available". The C runtime calls use the process heap.
using System;
using System.Runtime.InteropServices;
using BaseEngine;
using CPC.Engines.ProgEngine;

/// <summary> native window handle (opaque) </summary>
public struct HWND__ { }
/// <summary> native device context handle (opaque) </summary>
public struct HDC__ { }
/// <summary> native channel record (opaque) </summary>
public struct TChannel { }
/// <summary> native EPG event record, read by byte offsets (opaque) </summary>
public struct EPGEventEngine { }

public static unsafe class Module1
{
	static StandInEngine E { get { return (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper; } }

	static GraphID G(long graphId) { return graphId == 0 ? GraphID.Current() : new GraphID((int)graphId); }

	#region C runtime, GDI
	public static void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)size); }
	public static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
	public static void* memcpy(void* dst, void* src, ulong n) { Buffer.MemoryCopy(src, dst, (long)n, (long)n); return dst; }

	// No GDI here; only reached after OSD_Canvas_GetMaxWindowCount, which reports no canvas.
	public static HDC__* CreateCompatibleDC(HDC__* hdc) { return null; }
	public static void* SelectObject(HDC__* hdc, void* obj) { return null; }
	public static int ReleaseDC(HWND__* hwnd, HDC__* hdc) { return 0; }

	/// <summary> stores a URL into a native channel record; the stand-in hands out no such records </summary>
	public static void gs(TChannel* ch, byte* url, int len) { }
	#endregion

	#region device, positioner
	public static bool Device_IsHardMode() { return false; }
	public static bool Device_ShowDialog(HWND__* owner) { return false; }
	public static bool Device_Diseq_Goto(int position, int alias) { return false; }
	public static bool Device_Diseq_Stop() { return false; }
	public static bool Device_Diseq_Store(int position) { return false; }
	public static bool Device_Diseq_GoEast() { return false; }
	public static bool Device_Diseq_GoWest() { return false; }
	public static bool Device_Diseq_EastLimit() { return false; }
	public static bool Device_Diseq_WestLimit() { return false; }
	public static bool Device_Diseq_ResetLimits() { return false; }
	public static bool Device_Diseq_SetUsalsSettings(bool enabled, double latitude, double longitude) { return false; }
	#endregion

	#region OSD canvas: none
	public static int OSD_Canvas_GetMaxWindowCount() { return 0; }
	public static void OSD_Window_Show(int id) { }
	public static void OSD_Window_Hide(int id) { }
	public static void OSD_DeleteWindow(int id) { }
	public static void OSD_Canvas_BeginDraw(int id) { }
	public static void OSD_Canvas_BitBlt(int id, int x, int y, int w, int h, HDC__* src, int srcX, int srcY, uint rop) { }
	public static void OSD_Canvas_EndDraw(int id) { }
	public static void OSD_SetSettings(bool enable, int autoHideTime) { }
	#endregion

	#region playback, record, AV
	public static void Playback_Pause() { E.EnAPI_Graph_Pause(GraphID.Current()); }
	public static void Playback_Stop() { E.EnAPI_StopChannel(GraphID.Current()); }

	public static bool Playback_IsFile()
	{
		StandInEngine.GraphState g = E.Find(GraphID.Current());
		return g != null && g.FileName != null;
	}

	public static bool Playback_First() { return E.EnAPI_Graph_ChangePosition(GraphID.Current(), int.MinValue, 0); }
	public static bool Playback_Last() { return E.EnAPI_Graph_ChangePosition(GraphID.Current(), int.MaxValue, 0); }

	/// <summary> no TS tables are parsed, so no channel comes from the file </summary>
	public static TChannel* Playback_GetChannelFromTsFile() { return null; }

	public static int Record_IsRecording(long graphId) { return E.RecordingCount(graphId == -1 ? (GraphID?)null : G(graphId)); }

	public static bool Record_Stop(long graphId, long recordId)
	{
		StandInEngine.RecordState r = E.FindRecord((int)recordId);
		if (r == null || r.Done) return false;
		E.EnAPI_Record_ThStop(G(graphId), (int)recordId);
		return true;
	}

	public static bool AV_IsTeletextDetected(long graphId) { return false; }
	#endregion
}
