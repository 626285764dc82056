/*
 * Static debug counters and an init-time flag shared process-wide; instances hold nothing.
 */
namespace UIC.LeftMenuPages
{
	public class DebugChannelList
	{
		public static int g_ViewCounter;
		public static int g_BindCounter;
		public static bool g_bInitTime;
		public DebugChannelList()
		{
		}
	}
}
