/*
 * Holds process-wide state for the expanded button panel, namely a layout group and a list of top
 * items. InitLayout2 stores a group. DoneLayout clears that group's children, drops it and empties
 * the item list. Both methods then raise g_ExpandedButtonPanelChanged with a null sender.
 */
using System;
using System.Collections.Generic;
using NoPCL;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;

namespace UIC.Layouts
{
	public class ExpandedButtonPanelForLeftCaptionMenu
	{
		public static event System.EventHandler g_ExpandedButtonPanelChanged;

		public static IGroup g_LayoutGroup = null;

		public static double g_LastToolbarHeight = 0;

		public static List<ITopPanelItem> g_TopExpandedItems = new List<ITopPanelItem>();

		public static void InitLayout2(IGroup layout)
		{
			g_LayoutGroup = layout;
			if (g_ExpandedButtonPanelChanged != null) g_ExpandedButtonPanelChanged(null, EventArgs.Empty);
		}

		public static void DoneLayout()
		{
			if (g_LayoutGroup != null) g_LayoutGroup.ClearChilds();
			g_LayoutGroup = null;

			g_TopExpandedItems.Clear();
			if (g_ExpandedButtonPanelChanged != null) g_ExpandedButtonPanelChanged(null, EventArgs.Empty);
		}
	}
}
