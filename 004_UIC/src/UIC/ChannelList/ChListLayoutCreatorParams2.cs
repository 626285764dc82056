/*
 * Holds per-window settings that decide how channel-list rows are laid out, and offers static
 * checks that scan a node list to decide whether logos or descriptions are worth showing. The
 * constructor copies the EPG-mode flag from the owning window once. OnChangeLauout later stores
 * the logo and description results and re-reads the global-search flag.
 * SelectChannelItemLayoutMode turns node parameters and a column mode into a row mode. It checks
 * the tree style first, then logo presence, then description presence.
 */
using ChList;
using ChList.Tree;
using CPC;
using CPC.PlatformDepended;
using System;
using System.Collections.Generic;
using Tools.ChLogos;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.LeftSide;
using UIC.RightSide;
using static UIC.ChannelList.ChannelListModel;

namespace UIC.ChannelList
{
	public class ChListLayoutCreatorParams2
	{
		public enum ESizingMode
		{
			Fixed,
			NeedDetect,
			Detected
		}

		/// <summary>
		/// Starts as NeedDetect; nothing in this class moves it to another value.
		/// </summary>
		public ESizingMode _SizingMode = ESizingMode.NeedDetect;

		public bool _bShowDescriptionPresent;

		public ChannelListViewSetNodesParams.ELogoPresent _LogoPresentInList;

		public bool _IsRootSearchingMode;

		public bool _bNoDescription;

		public bool _bEpgMode;

		public AppWindow OwnerAppWindow;

		public ChListLayoutCreatorParams2(AppWindow w)
		{
			OwnerAppWindow = w;
			// Read only here, so a later change of the window's EPG mode is not seen by this
			// instance.
			_bEpgMode = w.ChannelListState.bEpgMode;
		}

		public void OnChangeLauout(ChannelListViewSetNodesParams.ELogoPresent logoPresent, bool bShowDescriptionPresent)
		{
			_LogoPresentInList = logoPresent;
			_bShowDescriptionPresent = bShowDescriptionPresent;
			_IsRootSearchingMode = OwnerAppWindow.ChannelListState.IsGlobalSearching;
		}

		public static ChannelItemBaseModel.EMode SelectChannelItemLayoutMode(ChannelListViewSetNodesParams setNodesParams, ChannelListModel.EColumnMode cm)
		{
			// WideTall wins over every other setting, even when logos are present.
			if (setNodesParams.LogoStyle == ETreeLayoutStyle.WideTall)
			{
				return ChannelItemBaseModel.EMode.NoLogoWithDescription;
			}
			// Grid applies only when the column mode is not the zero value; otherwise the logo
			// checks decide. Example: Grid style, cm zero and logos present gives WithLogo2,
			// because the style is not Logos.
			if (setNodesParams.LogoStyle == ETreeLayoutStyle.Grid && cm != 0)
			{
				return ChannelItemBaseModel.EMode.Grid;
			}
			if (setNodesParams.LogoPresent == ChannelListViewSetNodesParams.ELogoPresent.Present)
			{
				if (setNodesParams.LogoStyle != ETreeLayoutStyle.Logos)
				{
					return ChannelItemBaseModel.EMode.WithLogo2;
				}
				return ChannelItemBaseModel.EMode.LargeLogo;
			}
			if (!setNodesParams.IsDescrPresent)
			{
				return ChannelItemBaseModel.EMode.NoLogoNoDescr;
			}
			return ChannelItemBaseModel.EMode.NoLogoWithDescription;
		}

		/// <summary>
		/// Stops at the first channel node that has a logo link; nodes of other types are skipped.
		/// Any exception is logged and counts as no logos.
		/// </summary>
		public static bool IsLogoPresentInList(List<ChList.Node> nodes)
		{
			try
			{
				foreach (ChList.Node node in nodes)
				{
					if (node.Type == ChList.Node.EType.Channel && ChannelLogosManager.IsChannelHaveLinkToLogo(node.Channel))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				UILog.Log("IsLogoPresentInList crash " + ex);
			}
			return false;
		}

		/// <summary>
		/// Compact style turns descriptions off unless the right side is NoneExt2 or RadioOnTop2;
		/// that early exit leaves progressNeed false. Exceptions are swallowed and give false, but
		/// progressNeed keeps whatever the EPG check already set.
		/// </summary>
		public static bool IsDescriptionPresentInList(AppWindow wnd, List<ChList.Node> nodes, out bool progressNeed)
		{
			progressNeed = false;
			ERightSideMode eRightSideMode = wnd.IUIMainApi_VideoPanel_GetMode();
			if (Options.bChListCompactStyle && eRightSideMode != ERightSideMode.NoneExt2 && eRightSideMode != ERightSideMode.RadioOnTop2)
			{
				return false;
			}
			try
			{
				bool present = false;
				foreach (ChList.Node node in nodes)
				{
					// A node with its own description, such as a menu entry, ends the scan before
					// the channel check runs.
					if (node.IsHaveCustomDescription(ref present) && present)
					{
						return true;
					}
					if (node.Type == ChList.Node.EType.Channel && ChListRenderFunctions.IsChannelDescriptionOrEpg(node.Channel, Options.bShowGuideDescriptionInChannelList, ref progressNeed))
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}
	}
}
