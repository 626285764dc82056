/*
 * Defines three EPG toolbar buttons. The timeline toggle cycles the guide mode and reopens the
 * guide, the back-to-TV button returns to the last channel, and the menu button opens the window's
 * context menu. Each OnUpdateVisible override computes _bEnabled and then calls ApplyVisible. The
 * first two buttons call it from their constructor to set their initial state; the menu button
 * does not.
 */
using CPC;
using EPG.Data;
using System.Collections.Generic;
using System.Text;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OptionsElements;
using UIC.UIElementModels;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.RightSide.UicEpg
{
	public class TopButtonEpgTimelineToggle : TopButtonBase
	{
		public TopButtonEpgTimelineToggle(IGroup group, TopButtonsParams prms) : base(group, prms)
		{
			// The override ignores both mode arguments, so the values passed here do not matter.
			OnUpdateVisible(ELeftSideMode.None, ERightSideMode.NoneExt2);
		}

		public override string GetImageName()
		{
			return "menu_guide";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("StyleOfChannelsWithLogoShort");
		}

		public override void OnClick()
		{
			// When GridTV is available, the modes cycle List → Grid → GridTV → List. Otherwise the
			// button toggles between Grid and List, and GridTV moves to Grid.
			if (EpgGridSettings.IsGridTVPossible(_ButtonBaseParams.OwnerAppWindow))
			{
				switch (EpgGridSettings.GridMode)
				{
					case EpgGridSettings.EGuideMode.List:
						EpgGridSettings.GridMode = EpgGridSettings.EGuideMode.Grid;
						break;
					case EpgGridSettings.EGuideMode.Grid:
						EpgGridSettings.GridMode = EpgGridSettings.EGuideMode.GridTV;
						break;
					case EpgGridSettings.EGuideMode.GridTV:
						EpgGridSettings.GridMode = EpgGridSettings.EGuideMode.List;
						break;
				}
			}
			else
			{
				EpgGridSettings.GridMode = EpgGridSettings.GridMode == EpgGridSettings.EGuideMode.Grid ? EpgGridSettings.EGuideMode.List : EpgGridSettings.EGuideMode.Grid;
			}
			// The guide is reshown asynchronously on the UI thread after the mode is stored.
			CPC.PlatformDepended.Sync.UIRunAsync(() => UIC.Actions.Items.SwitchToGuide.ShowGuide(false));
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// Enabled state depends only on the global grid flag, not on the side modes.
			_bEnabled = CPC.Customization.GlobalUI.IsEpgGridPossible;
			ApplyVisible();
		}
	}

	public class TopButtonEpgPanelToTV : TopButtonBase
	{
		public TopButtonEpgPanelToTV(IGroup group, TopButtonsParams prms) : base(group, prms)
		{
			OnUpdateVisible(ELeftSideMode.Unknow, ERightSideMode.Unknow);
		}

		public override string GetImageName()
		{
			return "toolbar_tv";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("Close");
		}

		public override void OnClick()
		{
			UIC.Actions.Items.LastChannel.BackToChannelClick();
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// The button is enabled only in the main window class and only when the right side is
			// not in Video2 mode.
			_bEnabled = _ButtonBaseParams.OwnerAppWindow.WindowClassID == AppWindows.MultiAppWindow.EWCID.Main && vm != ERightSideMode.Video2;
			ApplyVisible();
		}
	}

	public class TopButtonEpgPanelMenu : TopButtonBase
	{
		private SearchTextPanelModel2 _SearchTextPanelModel;

		public TopButtonEpgPanelMenu(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 stp) : base(group, prms)
		{
			_SearchTextPanelModel = stp;
		}

		public override string GetImageName()
		{
			return "toolbar_menu";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("EPG_Menu");
		}

		public override void OnClick()
		{
			_ButtonBaseParams.OwnerAppWindow.IUIMainApi_DoContextMenu(MenuEventParams.FromBindKey(), EMenuMode.None);
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// While the search panel is in search mode, the button is disabled.
			_bEnabled = !_SearchTextPanelModel.IsSearchMode;
			ApplyVisible();
		}
	}
}
