// Stand-in for the native halves of partial classes of the old engine wrapper (014_MinoBex):
// URL buffer fill, signal state, and the native scheduler instance. The stand-in engine has no
// native scheduler: none is created and no native item is read.
using System.Text;
using BaseEngine;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public partial class CUrl
	{
		/// <summary> keeps the address as a zero-terminated byte buffer </summary>
		public unsafe void Set(string url)
		{
			FreeUrl();
			if (url == null) return;
			byte[] b = Encoding.UTF8.GetBytes(url);
			m_UrlLen = b.Length + 1;
			m_pBinUrl = (byte*)Module1.@new((ulong)m_UrlLen);
			for (int i = 0; i < b.Length; i++) m_pBinUrl[i] = b[i];
			m_pBinUrl[b.Length] = 0;
		}
	}

	public partial class DeviceFunctions
	{
		/// <summary> signal of the graph (or the current one), as the stand-in engine sees it </summary>
		public static SignalInfo GetSignalState(BaseTypes.DeviceID devid, Graph graph)
		{
			StandInEngine e = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			SignalInfo s = new SignalInfo();
			s.m_NetworkStatus = e.StatusOf(e.Find(GraphID.Current()));
			s.m_LevelOrBufferingPercent = s.m_NetworkStatus == ENetworkConnectionStatus.Playing ? 100 : 0;
			return s;
		}
	}
}

namespace Win.Scheduler
{
	public unsafe partial class Item
	{
		void FromUnmanaged(ProgScheduler.SItem* it, bool* ok)
		{
			if (ok != null) *ok = false;
		}
	}

	public partial class List
	{
		static unsafe ProgScheduler.IProgScheduler* hc = null;
		static unsafe void IProgScheduler_DestroyInstance(ProgScheduler.IProgScheduler* p) { }
		static void IProgScheduler_LeaveControl() { }
	}
}
