/*
 * Static helpers that sort right-side modes into three EPG views and three playback modes, video
 * and two radio layouts.
 */
using UIC;

namespace UIC.RightSide
{
    public class RightSideMode
    {
        public static bool IsEpgPanel(ERightSideMode m)
        {
            return m == ERightSideMode.EPG_GridNormal || m == ERightSideMode.EPG_GridTV || m == ERightSideMode.EPG_List;
        }

        public static bool IsPlayback(ERightSideMode m)
        {
            return m == ERightSideMode.Video2 || m == ERightSideMode.RadioOnRight || m == ERightSideMode.RadioOnTop2;
        }
    }
}
