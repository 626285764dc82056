/*
 * Holds the layout flags for a channel list, plus static rules that decide from a set of nodes and
 * settings which item layout to use and whether logos or description lines are needed.
 */
using System;
using System.Collections.Generic;
using CPC.ChannelSearch;
using UIC.UIChList;
using UIC.AppWindows;
using ChList.Helpers;

namespace UIC.UIElementModels.LongList {
	public class ChListLayoutCreatorParams2 {
		public bool _bShowDescriptionPresent;
		public bool _bLogoPresentInList;
		public bool _IsRootSearchingMode;
		public bool _bNoDescription;		
		public bool _bEpgMode;
		public AppWindow OwnerAppWindow;

		public enum ESizingMode {
			Fixed,
			NeedDetect,
			Detected
		}

		public ESizingMode _SizingMode = ESizingMode.NeedDetect;

		public ChListLayoutCreatorParams2(AppWindow w)
		{
			OwnerAppWindow = w;
			// EPG mode is read once here; OnChangeLauout does not refresh it.
			_bEpgMode = w.UIChListState.bEpgMode;
		}

		public void OnChangeLauout(bool isLogoPresent, bool bShowDescriptionPresent)
		{
			_bLogoPresentInList = isLogoPresent;
			_bShowDescriptionPresent = bShowDescriptionPresent;
			_IsRootSearchingMode = OwnerAppWindow.UIChListState.IsRootAndSeaching;
		}

		public static ChannelItemBaseModel.EMode SelectChannelItemLayoutMode(ChannelListViewSetNodesParams setNodesParams, ChannelListModel.EColumnMode cm)
		{
			// Priority: always-grid style forces Grid unless there is a single column. After that
			// the logo style decides between large and normal logo, and last the description
			// decides.
			if (setNodesParams.LogoStyle == ChList.Tree.ETreeLayoutStyle.GridAlways && cm != ChannelListModel.EColumnMode.OneColumn)
				return ChannelItemBaseModel.EMode.Grid;
			if (setNodesParams.IsLogoPresent)
				if (setNodesParams.LogoStyle == ChList.Tree.ETreeLayoutStyle.LargeLogo)
					return ChannelItemBaseModel.EMode.LargeLogo;
				else
					return ChannelItemBaseModel.EMode.WithLogo2;

			if (!setNodesParams.IsDescrPresent)
				return ChannelItemBaseModel.EMode.NoLogoNoDescr;
				
			return ChannelItemBaseModel.EMode.NoLogoWithDescription;
		}

		public static bool IsLogoPresentInList(List<ChList.Node> nodes)
		{
			try
			{
				// Any channel with a logo link is enough. An exception is logged and the list is
				// then treated as having no logos.
				foreach (ChList.Node n in nodes)
				{
					if (n.Type == ChList.Node.EType.Channel)
					{
						if (Tools.ChLogos.ChannelLogosManager.IsChannelHaveLinkToLogo(n.Channel))
							return true;
					}
				}
			} catch(Exception e)
				{
					CPC.UILog.Log("IsLogoPresentInList crash " + e);
				}
			return false;
		}

		public static bool IsDescriptionPresentInList(AppWindow wnd, List<ChList.Node> nodes, out bool progressNeed)
		{
			progressNeed = false;

			UIC.RightSide.ERightSideMode rsm = wnd.IUIMainApi_VideoPanel_GetMode();
			bool bExists = true;
			// With compact style off, descriptions are allowed. With it on, they are allowed only
			// in the NoneExt2 and RadioOnTop2 right-side modes.
			if (!Options.bChListCompactStyle) 
				bExists = true;
			else if (rsm != UIC.RightSide.ERightSideMode.NoneExt2 && rsm != UIC.RightSide.ERightSideMode.RadioOnTop2)
				bExists = false;
			if (!bExists)
				return false;

			try
			{
				bool bNeedProgress = false;
				foreach (ChList.Node n in nodes)
				{
					// A custom description counts only if it also needs progress. Channel nodes
					// are then checked by the render helpers, which may set progressNeed. Any
					// exception ends the scan with false.
					if (n.IsHaveCustomDescription(ref bNeedProgress) && bNeedProgress)
						return true;

					if (n.Type == ChList.Node.EType.Channel)
					{
						if (ChListRenderFunctions.IsChannelDescriptionOrEpg(n.Channel, Options.bShowGuideDescriptionInChannelList, ref progressNeed))
							return true;
					}
				}
			}
			catch {

			}
			return false;
		}
	}
}
