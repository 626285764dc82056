/*
 * Keeps one shared, static layout group and list of expanded top-panel items for the left caption
 * menu, and tells subscribers whenever either is set up or torn down. InitLayout2 stores the group
 * and raises g_ExpandedButtonPanelChanged with a null sender. DoneLayout empties the group's
 * children, drops the reference, clears the item list, and then raises the same event.
 */
using System;
using System.Collections.Generic;
using UIC.Helpers;
using UIC.PlatformDepended.API.Images;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;

namespace UIC.LeftSide.Caption
{
    public class ExpandedButtonPanelForLeftCaptionMenu
    {
        public static void InitLayout2(IGroup layout)
        {
            g_LayoutGroup = layout;
            if (g_ExpandedButtonPanelChanged != null)
            {
                g_ExpandedButtonPanelChanged(null, EventArgs.Empty);
            }
        }

        public static void DoneLayout()
        {
            // The group is cleared before its reference is dropped, so its children do not stay
            // attached after the panel is released.
            if (g_LayoutGroup != null)
            {
                g_LayoutGroup.ClearChilds();
            }
            g_LayoutGroup = null;
            g_TopExpandedItems.Clear();
            if (g_ExpandedButtonPanelChanged != null)
            {
                g_ExpandedButtonPanelChanged(null, EventArgs.Empty);
            }
        }

        public static IGroup g_LayoutGroup = null;
        public static double g_LastToolbarHeight = 0;

        public static List<ITopPanelItem> g_TopExpandedItems = new List<ITopPanelItem>();

        public static event EventHandler g_ExpandedButtonPanelChanged;
    }
}
