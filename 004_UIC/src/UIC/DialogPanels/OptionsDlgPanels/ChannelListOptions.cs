/*
 * Channel-list options page whose rows depend on customization flags, platform values and display
 * state. History and most-popular rows each get a clear button that disables itself after
 * clearing. `SwitchSimpleMode` hides three advanced rows. `ApplyOptions` reinitializes the user
 * logo folder when its path was changed.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.ListElements;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class ChannelListOptions : BaseDlgPanel
	{
		ChListStyleForLogos _ChListStyleForLogos;

		ChListOnAllScreenOption _ChListOnAllScreenOption;
		ChListInOneColumnOption _ChListInOneСolumnOption;

		ChannelsHistory _ChannelsHistory;
		ButtonModel _ChannelsHistoryClear;

		ChannelsLastImported _ChannelsLastImported;

		ChannelsMostPopular _ChannelsMostPopular;
		ButtonModel _ChannelsMostPopularClear;

		ShowChannelParamsOptions _ShowChannelParamsOptionsCheckBoxPanel;
		ShowChannelGuideDescrOption _ShowChannelGuideDescrOption;

		ChNumberStrategy _ChNumberStrategy;

		SkipCryptedChannels _SkipCryptedChannels;

		SearchInAllLists _SearchInAllLists;

		CloseListAfterSetChannel _CloseListAfterSetChannel;

		EnterLogosPath _EnterLogosPathPanel;
		UserLogosMostPriority _UserLogosMostPriority;

		MoreOptionsButtonHelper _MoreOptionsButtonHelper;

		bool _bSimpleMode = false;

		public ChannelListOptions(ContextParams cp)
			: base(cp)
		{
			// The history row and its clear button exist only when customization keeps the history
			// button. The button starts disabled when no history tree is needed.
			if (!CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(CPC.Customization.ECpcBool.NoHistoryButton))
			{
				_ChannelsHistory = new ChannelsHistory(this);
				_ChannelsHistoryClear = new ButtonModel(this, cp.Creator.RootGroup, CPC.Loc.g.GetString(ELoc.Button_Clear), "",
					delegate (object s, System.EventArgs e)
				{
					ChList.ChListHistoryTree.ClearHistory();
					_ChannelsHistoryClear.SetEnabled(false);
				});

				if (!ChList.ChListHistoryTree.IsNeedHistoryTree())
					_ChannelsHistoryClear.SetEnabled(false);
			}

			_ChannelsMostPopular = new ChannelsMostPopular(this);
			_ChannelsMostPopularClear = new ButtonModel(this, cp.Creator.RootGroup, CPC.Loc.g.GetString(ELoc.Button_Clear), "",
				delegate (object s, System.EventArgs e)
				{
					ChList.MostPopularTree.ClearMostPopular();
					_ChannelsMostPopularClear.SetEnabled(false);
				});
			// Clear starts disabled when there is no most-popular list yet.
			if (ChList.TreesManager.GetMostPopularList() == null)
				_ChannelsMostPopularClear.SetEnabled(false);

			_ChannelsLastImported = new ChannelsLastImported(this);

			_ShowChannelGuideDescrOption = new ShowChannelGuideDescrOption(this);

			if(!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
			{
				_ShowChannelParamsOptionsCheckBoxPanel = new ShowChannelParamsOptions(this);

				if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ChannelNumberSettings))
					_ChNumberStrategy = new ChNumberStrategy(this);

				if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
				{
					_SkipCryptedChannels = new SkipCryptedChannels(this);
				}

				UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

				// Records whether the platform-dependent pair was added, so the second divider
				// appears only when something sits between the two dividers.
				bool bDiv = false;
				if (((int)CPC.Customization.GlobalCPC.CpcPlatform != 516))
				{
					_CloseListAfterSetChannel = new CloseListAfterSetChannel(this);
					_SearchInAllLists = new SearchInAllLists(this);
					bDiv = true;
				}

				if (bDiv)
					UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				
				// Logo path options are skipped on platform values 515 and 514.
				if ((int)CPC.Customization.GlobalCPC.CpcPlatform != 515
					&& (int)CPC.Customization.GlobalCPC.CpcPlatform != 514)
				{
					_EnterLogosPathPanel = new EnterLogosPath(this);
					_UserLogosMostPriority = new UserLogosMostPriority(this);
				}

				_ChListStyleForLogos = new ChListStyleForLogos(this);
			}

			// The all-screen option also needs TV options shown and a display not already forced
			// to all-screen on small screens.
			if (GlobalCPC.IsAnyIOSPlatform || (int)CPC.Customization.GlobalCPC.CpcPlatform == 256)
			{
				if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV)
					&& !OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen)
				{
					_ChListOnAllScreenOption = new ChListOnAllScreenOption(this);
				}

				_ChListInOneСolumnOption = new ChListInOneColumnOption(this);
			}



			_MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
		}

		public override string GetCaption()
		{
			// The caption depends on whether TV options are hidden, matching the smaller set of
			// rows built in that case.
			if(!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
				return CPC.Loc.g.GetString("Options_ChannelList");
			else
				return CPC.Loc.g.GetString("Epg_List");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			if (_bSimpleMode == simple)
				return;
			_bSimpleMode = simple;

			// Only these three rows hide in simple mode, and each may be null depending on the
			// constructor's conditions.
			if (_ShowChannelParamsOptionsCheckBoxPanel != null) _ShowChannelParamsOptionsCheckBoxPanel.SetVisible(!simple);
			if (_SkipCryptedChannels != null) _SkipCryptedChannels.SetVisible(!simple);
			if (_SearchInAllLists != null) _SearchInAllLists.SetVisible(!simple);

			if (_MoreOptionsButtonHelper != null)
				_MoreOptionsButtonHelper.OnSimple(simple);

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override EApplyDialogResult ApplyOptions()
		{
			// The path is read before the base apply writes new values. If it changed, the logo
			// folder is reinitialized and `Changed` replaces whatever the base returned.
			string savedPath = ChList.ChListOptions.UserLogosPath;

			EApplyDialogResult ret = base.ApplyOptions();

			if (savedPath != ChList.ChListOptions.UserLogosPath)
			{
				Tools.ChLogos.ChannelLogosUserFolder._m.Init2();
				ret = EApplyDialogResult.Changed;
			}

			return ret;
		}
	}
}
