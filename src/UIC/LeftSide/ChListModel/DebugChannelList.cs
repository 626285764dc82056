/*
 * Static counters and a flag RefreshList snapshots to log views and binds per refresh.
 */
namespace UIC.LeftSide.ChListModel
{
    public class DebugChannelList
    {
        public DebugChannelList()
        {

        }

        public static int g_ViewCounter = 0;
        public static int g_BindCounter = 0;
        public static bool g_bInitTime = false;
    }
}
