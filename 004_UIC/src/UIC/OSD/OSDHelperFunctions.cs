/*
 * Static helpers for on-screen display code: mapping a zoom value onto a pixel span, computing the
 * video rectangle between top and bottom header bands, and two state checks. The checks read the
 * current engine graph, the task manager, and a window's left-side and header state. The helpers
 * share no state, and each call reads the current globals.
 */
using ChList;
using CPC.Actions;
using CPC.Helpers;
using CPC.info;
using UIC.Actions;
using UIC.PlatformDepended;
using UIC.OSD.Screen;
using UIC.LeftSide;
using CPC.Loc;
using UIC.UIElementModels;
using UIC.Helpers;
using UIC.UIElementModels.SearchPanel;
using UIC.Engines.Settings;
using UIC.AppWindows;
using Titles;
using UIC.Engines;
using UIC.UIElementModels.ChannelScanEditor;
using UIC.Help;
using CPC.Engines.Settings;
using BaseEngine;

namespace UIC.OSD
{
    public class OsdHelperFunctions
    {
        /// <summary>
        /// Linear interpolation: the value's fraction of the ZoomIn range picks a point between l
        /// and r, truncated to int. With l = 0 and r = 200, a value at ZoomMin gives 0, one at
        /// ZoomMax gives 200, and one halfway gives 100. Values outside the range land outside
        /// l..r.
        /// </summary>
        public static int ZoomCalcPosition(float l, float r, float value)
        {
            var div = ((value - Actions.Items.ZoomIn.ZoomMin) / (Actions.Items.ZoomIn.ZoomMax - Actions.Items.ZoomIn.ZoomMin));
            int ret = (int)(l + (r - l) * div);
            return ret;
        }

        /// <summary>
        /// A band one seventh of the height is reserved at the top and at the bottom, and r and b
        /// are inclusive last pixels. For 1280 x 720 the band is 102, so t = 102, l = 0, b = 617
        /// and r = 1279.
        /// </summary>
        public static void CalcRect(float width, float height,out float l, out float t, out float r, out float b)
        {
            int marginX = 0;

            int headerHeight = (int)(height / 7.0f);
            float x = width - marginX * 2;
            float y = height - headerHeight * 2;

            t = headerHeight;
            l = marginX;

            b = y - 1 + t;
            r = x - 1 + l;
        }

        public static bool IsRecording()
        {
            // No graph counts as not recording.
            var g = CPC.Engines.Main.GetCurrentGraph();
            if(g == null)
            {
                return false;
            }

            return g.IsAnyRecordingInGraph() != null;
        }

        /// <summary>
        /// True only while the task manager reports running processes and the header is hidden.
        /// When the window has a left-side manager, its mode must also be None.
        /// </summary>
        public static bool IsUpdating(AppWindow wnd)
        {
            if (ExchangeHub.TaskManager._m.bAnyProcessesPresent)
            {
                if (wnd.LeftSideManager != null)
                {
                    if (wnd.LeftSideManager.LeftSideMode == ELeftSideMode.None)
                    {
                        if (!wnd.AppWindowHeaderApi.IsVisible())
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (!wnd.AppWindowHeaderApi.IsVisible())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
