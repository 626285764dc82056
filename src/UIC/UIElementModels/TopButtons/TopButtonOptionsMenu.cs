/*
 * An options menu button whose click opens the menu that fits what the owning window shows.
 * OnUpdateVisible sets the enabled state from the right side mode, then the left side mode, header
 * visibility and search mode. OnClick gives the search manager, VOD and history selection a chance
 * in that order before choosing a menu by right side mode.
 */
namespace UIC.UIElementModels.TopButtons
{
	using CPC.DataModel.ChList;

	using UIC.AppWindows;
	using UIC.LeftSide;
	using UIC.RightSide;
	using UIC.UIElementModels.ChList;

	public class TopButtonOptionsMenu : TopButtonBase
	{
		/// <summary>
		/// This is fixed at construction and selects the image name.
		/// </summary>
		private bool _bIsGridMode;

		public TopButtonOptionsMenu(IGroup group, TopButtonsParams prms, bool isEpgGridMode)
			: base(group, prms)
		{
			this._bIsGridMode = isEpgGridMode;
			if (isEpgGridMode)
			{
				// The image is refreshed right away so the grid image replaces the default list
				// one.
				this._TopButtonView.ITopButtonView_UpdateImage(false);
			}
		}

		public override string GetImageName()
		{
			return this._bIsGridMode ? "toolbar_menu" : "toolbar_menu_list";
		}

		protected override bool IsForceVisible()
		{
			return true;
		}

		public override void OnUpdateVisible(ELeftSideMode lsm, ERightSideMode vmp)
		{
			var _b = false;
			// When customization hides channel list options, the button stays disabled in every
			// mode.
			if (!CPC.Customization.Manager.Current.IsHide(
				 CPC.Customization.BaseCustom.EHideFlags.HideChannelListsOption))
			{
				switch (vmp)
				{
					case ERightSideMode.EPG_GridNormal:
					case ERightSideMode.EPG_GridTV:
					case ERightSideMode.Teletext:
					case ERightSideMode.Video2:
					case ERightSideMode.RadioOnRight:
					case ERightSideMode.RadioOnTop2:
						// In these right side views the button is shown only while the window
						// header is hidden.
						_b = !this._ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
						break;
					case ERightSideMode.NoneNone:
					case ERightSideMode.NoneExtOrRadio:
					case ERightSideMode.NoneExt2:
						switch (lsm)
						{
							case ELeftSideMode.ChannelList_TvRadio:
								_b = !this._ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
								break;
							case ELeftSideMode.VOD:
								// In VOD the button is enabled whether or not the header is
								// visible.
								_b = true;
								break;
							default:
								break;
						}
						break;
				}

				if (_b)
				{
					// In search mode the search manager decides, and it can disable a button the
					// modes had enabled.
					if (this._ButtonBaseParams._Owner.ILeftSideCaptionPanelOwner_IsSearchMode())
					{
						_b = this._ButtonBaseParams.OwnerAppWindow.ChannelSearchManager.IsNeedSearchOptionsButton();
					}
				}
			}
			this._bEnabled = _b;

			this.ApplyVisible();
		}

		public override void OnClick()
		{
			AppWindow ow = this._ButtonBaseParams.OwnerAppWindow;
			// A true result means the search manager consumed the press, so no menu is opened
			// here.
			if (ow.ChannelSearchManager.OnMenu())
			{
				return;
			}

			if (ow.IUIMainApi_GetMenuMode() == ELeftSideMode.VOD)
			{
				ow.LeftSideManager.OnMenuButton();
				return;
			}

			// A selected history tree entry in the channel list gets the history context menu
			// instead of the usual list menu.
			if ((ow.IUIMainApi_GetMenuMode() == ELeftSideMode.ChannelList_TvRadio) && ChList.ChListHistoryTree.IsSelected())
			{
				ow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(EMenuMode.HistoryContext));
				return;
			}

			switch (ow.IUIMainApi_VideoPanel_GetMode())
			{
				case ERightSideMode.EPG_GridNormal:
				case ERightSideMode.EPG_GridTV:
					ow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(EMenuMode.EpgToolsMenu_Grid));
					return;
				case ERightSideMode.EPG_List:
					ow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(EMenuMode.EpgToolsMenu_List));
					return;
				case ERightSideMode.Teletext:
					ow.IUIMainApi_SwitchMode(ELeftSideMode.TeletextMenu, ERightSideMode.NoChange, new LeftSideInitParams());
					return;
				default:
					// At the channel list root, TV sources open and the right side is set to
					// NoneExtOrRadio. Deeper in the list, the channel list context menu opens
					// instead.
					if (ow.UIChListState.IsRoot)
					{
						ow.IUIMainApi_SwitchMode(ELeftSideMode.TvSources, ERightSideMode.NoneExtOrRadio, new LeftSideInitParams());
					}
					else
					{
						ow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(EMenuMode.ChannelListContext));
					}

					return;
			}
		}
	}
}
