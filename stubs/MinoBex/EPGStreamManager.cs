// Stand-in for the old engine wrapper's EPG stream reader (014_MinoBex native half): it would
// hand EPG tables found in the played streams to the registered call-backs. The stand-in engine
// parses no stream tables, so the call-backs are kept but never called and nothing is counted.
using System.Windows.Forms;

namespace MinoBex
{
	public static class EPGStreamManager
	{
		public delegate void COnEpgRecordUpdate(CChannelID channel_id, CEPGEvent2 ev);

		public delegate void CNewEpgEvent(BaseTypes.NewEpgEventParams rawID, EPG.Data.EpgEvent ev);

		static CNewEpgEvent g_Callback;
		static COnEpgRecordUpdate g_WindowCallback;
		static bool g_AllEvents;

		/// <summary> events received from streams since start </summary>
		public static int TotalReceivedCounter { get { return 0; } }

		public static void SetCallbackFunc(CNewEpgEvent f) { g_Callback = f; }

		public static void Enable(Control owner, COnEpgRecordUpdate f) { g_WindowCallback = f; }

		public static void Disable() { g_WindowCallback = null; }

		public static void EnableAllEventsMode(bool en) { g_AllEvents = en; }
	}
}
