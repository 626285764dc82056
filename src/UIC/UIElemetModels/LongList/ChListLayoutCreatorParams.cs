/*
 * Layout state for a channel list in one app window, plus static helpers that choose an item
 * layout. The constructor copies the EPG flag from the window's list state, and OnChangeLauout
 * refreshes the logo, description and root-search flags. The static helpers scan a node list for a
 * channel logo or for any description, and SelectChannelItemLayoutMode turns those findings, the
 * logo style and the column mode into an item mode.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChList.Tree;
using CPC;
using UIC.AppWindows;
using UIC.UIChList;
using Tools.ChLogos;
using Channel = BaseTypes.Channel;

namespace UIC.UIElemetModels.LongList
{
	public class ChListLayoutCreatorParams
	{
		public enum ESizingMode
		{
			Fixed,
			NeedDetect,
			Detected,
		}
		public ESizingMode _SizingMode = ESizingMode.NeedDetect;
		public bool _bShowDescriptionPresent;
		public bool _bLogoPresentInList;
		public bool _IsRootSeachingMode;
		public bool _bNoDescription;
		public bool _bEpgMode;

		public AppWindow OwnerAppWindow;

		public ChListLayoutCreatorParams(AppWindow w)
		{
			OwnerAppWindow = w;
			// Copied once; later changes to the window's EPG mode do not reach this field.
			_bEpgMode = w.UIChListState.bEpgMode;
		}

		public void OnChangeLauout(bool isLogoPresent, bool bShowDescriptionPresent)
		{
			_bLogoPresentInList = isLogoPresent;
			_bShowDescriptionPresent = bShowDescriptionPresent;
			_IsRootSeachingMode = OwnerAppWindow.UIChListState.IsRootAndSeaching;
		}

		/// <summary>
		/// Order of checks: standard-size logos give Grid unless columns are Full, even with no
		/// logos; then present logos pick LargeLogo or WithLogo2; otherwise the description flag
		/// picks between the two no-logo modes. E.g. LogoLargeSize with logos and Full columns
		/// gives LargeLogo.
		/// </summary>
		public static ChannelItemBaseModel.EMode SelectChannelItemLayoutMode(bool isLogoPresent, bool isDescrPressent, ETreeLayoutStyle logoStyle, ChannelListModel.EColumnMode cm)
		{
			if(logoStyle == ETreeLayoutStyle.LogoStandartSize && cm != ChannelListModel.EColumnMode.Full)
				return ChannelItemBaseModel.EMode.Grid;
			if(isLogoPresent)
			{
				if(logoStyle == ETreeLayoutStyle.LogoLargeSize)
					return ChannelItemBaseModel.EMode.LargeLogo;
				return ChannelItemBaseModel.EMode.WithLogo2;
			}
			if(!isDescrPressent)
			{
				return ChannelItemBaseModel.EMode.NoLogoNoDescr;
			}
			return ChannelItemBaseModel.EMode.NoLogoWithDescription;
		}

		/// <summary>
		/// Stops at the first channel node with a logo link; an exception is logged and treated as
		/// no logo.
		/// </summary>
		public static bool IsLogoPresentInList(List<ChList.Node> nodes)
		{
			try
			{
				foreach(var n in nodes)
				{
					if(n.Type == ChList.Node.EType.Channel && ChannelLogosManager.IsChannelHaveLinkToLogo(n.Channel))
					{
						return true;
					}
				}
			}
			catch( Exception ex )
			{
				UILog.Log( "IsLogoPresentInList crash " + ex );
			}
			return false;
		}

		public static bool IsDescriptionoPresentInList(AppWindow wnd, List<ChList.Node> nodes, out bool progressNeed)
		{
			progressNeed = false;
			var m = wnd.IUIMainApi_VideoPanel_GetMode();
			// In compact style descriptions are off except in the NoneExt2 and RadioOnTop2 video
			// panel modes.
			if( Options.bChListCompactStyle && m != EVideoPanelMode.NoneExt2 && m != EVideoPanelMode.RadioOnTop2)
			{
				return false;
			}
			try
			{
				var _custom = false;
				foreach(var n in nodes)
				{
					// The non-short-circuit & makes the call run before _custom is read, so the
					// result is true only when the call returns true and sets _custom true.
					if(n.IsHaveCustomDescription(ref _custom) & _custom)
					{
						return true;
					}
					// progressNeed is passed on by ref, so its final value is whatever the calls
					// left in it.
					if(n.Type == ChList.Node.EType.Channel &&
						ChListRenderFunctions.IsChannelDescriptionOrEpg(n.Channel, Options.bShowGuideDescriptionInChannelList, ref progressNeed))
						return true;
				}
			}
			catch
			{
			}
			// Also reached after any exception in the loop, which is swallowed.
			return false;
		}


	}
}
