/*
 * Builds the channel-list page of the options dialog from control models chosen by a default
 * engine flag, the hide flags and the platform. Most controls sit in a block built only when the
 * TV options are not hidden, and iOS and tvOS get two extra layout options. SwitchSimpleMode hides
 * just the channel-parameters and encrypted-channel checkboxes and lets the more-options helper
 * react. ApplyOptions reloads the user logo folder when its path changed.
 */
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.Folder;
using UIC.OptionsPages.Helpers;
using CPC.Customization;
using CPC.Loc;
using ChList;
using Tools.ChLogos;

namespace UIC.OptionsPages
{
	public class ChannelListOptions : LeftSide.LeftSideBasePage
	{
		ChListStyleForLogos _ChListStyleForLogos = null;
		ChListOnAllScreenOption _ChListOnAllScreenOption = null;
		ChListInOneColumnOption _ChListInOneСolumnOption = null;

		ChannelsHistory _ChannelsHistory = null;
		ChannelsLastImported _ChannelsLastImported = null;
		ChannelsMostPopular _ChannelsMostPopular = null;

		ShowChannelParamsOptions _ShowChannelParamsOptionsCheckBoxPanel = null;
		ShowChannelGuideDescrOption _ShowChannelGuideDescrOption = null;
		ChNumberStrategy _ChNumberStrategy = null;

		SkipCryptedChannels _SkipCryptedChannels = null;
		EditChannelListByDragAndDrop _EditChannelListByDragAndDrop = null;
		CloseListAfterSetChannel _CloseListAfterSetChannel = null;

		EnterLogosPath _EnterLogosPathPanel = null;
		UserLogosMostPriority _UserLogosMostPriority = null;

		MoreOptionsButtonHelper _MoreOptionsButtonHelper = null;
		
		bool _bSimpleMode = false;

		public ChannelListOptions(object parentView, ContextParams cp) : base(cp)
		{
			// The history list is offered only when the default for Epg_ShowNotChannelInEpgList is
			// false.
			if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.Epg_ShowNotChannelInEpgList))
				_ChannelsHistory = new ChannelsHistory(this);

			_ChannelsMostPopular = new ChannelsMostPopular(this);
			_ChannelsLastImported = new ChannelsLastImported(this);

			_ShowChannelGuideDescrOption = new ShowChannelGuideDescrOption(this);

			if(!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
			{
				_ShowChannelParamsOptionsCheckBoxPanel = new ShowChannelParamsOptions(this);

				if(!Manager.Current.IsHide(BaseCustom.EHideFlags.ChannelNumberSettings))
					_ChNumberStrategy = new ChNumberStrategy(this);


				if(GlobalCPC.IsMeldaTraEnginePossible)
					_SkipCryptedChannels = new SkipCryptedChannels(this);


				UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

					
				// Linux desktop gets both the drag-and-drop and the close-after-select options,
				// WPF only drag-and-drop, and every other platform only close-after-select. In
				// each case addedDrag ends true and one divider follows them.
				bool addedDrag = false;
				//На iOS это не надо так как будет неудобно делать длинный нажим, 
				//а потом проводить еще и удаленный водит палец вниз/вверх тоже длиннно
				if (GlobalCPC.CpcPlatform == ECpcPlatform.UniversalLinuxDesktop
					|| GlobalCPC.CpcPlatform == ECpcPlatform.WindowsWPF)
				{
					_EditChannelListByDragAndDrop = new EditChannelListByDragAndDrop(this);
					addedDrag = true;
				}

				if(GlobalCPC.CpcPlatform != ECpcPlatform.WindowsWPF)
				{
					//На устройствах (где нет мыши) будем по одному считать когда в настройке выключен
					//_EditChannelListByDragAndDrop, то задачу этого решит CloseListAfterSetChannel
					_CloseListAfterSetChannel = new CloseListAfterSetChannel(this);			
					addedDrag = true;
				}			

				if(addedDrag)
					UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				
							
				// Windows Phone and Android get no user logo path settings, while the logo style
				// option below is created on every platform inside this block.
				if(GlobalCPC.CpcPlatform != ECpcPlatform.UniversalWP
					&& GlobalCPC.CpcPlatform != ECpcPlatform.UniversalAndroid)
				{
					_EnterLogosPathPanel = new EnterLogosPath(this);
					_UserLogosMostPriority = new UserLogosMostPriority(this);
				}

				_ChListStyleForLogos = new ChListStyleForLogos(this);		
			}



			if(GlobalCPC.IsAnyIOSPlatform || GlobalCPC.CpcPlatform == ECpcPlatform.IOS9Tvos)
			{
				// The all-screen option is skipped when the display already forces all-screen on a
				// small screen. The one-column option is created on every iOS and tvOS platform.
				if(!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV)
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
			// The caption follows the same OptionsForTV flag that decides whether the
			// constructor's main block was built.
			if(!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				return CPC.Loc.g.GetString("Options_ChannelList");

			return CPC.Loc.g.GetString("Epg_List");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			if(_bSimpleMode == simple)
				return;

			_bSimpleMode = simple;
			

			if(_ShowChannelParamsOptionsCheckBoxPanel!= null)
				_ShowChannelParamsOptionsCheckBoxPanel.SetVisible(!simple);

			if(_SkipCryptedChannels != null)
				_SkipCryptedChannels.SetVisible(!simple);

			if(_MoreOptionsButtonHelper != null)
				_MoreOptionsButtonHelper.OnSimple(simple);

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override EApplyDialogResult ApplyOptions()
		{
			// Read before the base apply so that a new path written during that call is detected.
			var oldUserPath = ChListOptions.UserLogosPath;

			var result = base.ApplyOptions();

			if(oldUserPath != ChListOptions.UserLogosPath)
			{
				//Папка с пользовательскими логотипами изменилась
				ChannelLogosUserFolder._m.Init2();
				// A changed logo path reinitialises the user logo folder and replaces the base
				// result with Changed, even if the base reported no change.
				result = EApplyDialogResult.Changed;
			}
			return result;
		}
	}
}
