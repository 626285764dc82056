/*
 * Top-bar buttons that open context menus. The base class packs the button's view and the toolbar
 * button size into menu parameters and passes them, with the mode from the subclass's
 * CalcMenuMode, to the owner window's DoContextMenu. Subclasses choose the image and tooltip and
 * work out their enabled state in OnUpdateVisible before calling ApplyVisible.
 * TopButtonChannelOrPlaybackContextMenu inherits the channel-list button but replaces both its
 * mode choice and its visibility rules. A button placed on the left side is further limited to a
 * few right-side modes.
 */
using System.Collections.Generic;

namespace UIC.UIElementModels.TopButtons
{
	/////////////////////////////////////////
	abstract public class TopButtonMenuBase : TopButtonBase
	{
		/////////////////////////////////////////
		abstract protected LeftSide.EMenuMode CalcMenuMode();

		/////////////////////////////////////////
		static public bool IsKeyBoardEvent { get { return false; } }

		///////////////////////////////////////////
		public TopButtonMenuBase(IGroup group, TopButtonsParams prms) : base(group, prms)
		{
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			// The view and size let the menu be positioned relative to the button that was
			// clicked.
			LeftSide.MenuEventParams eventParams = new LeftSide.MenuEventParams();
			{
				eventParams.IsKeyboard = IsKeyBoardEvent;
				eventParams.View		= _TopButtonView.ITopButtonView_GetView();
				eventParams.ButtonSize	= Dimentions.ToolBarButtonSize;
			}
			// The mode is computed at click time, so it follows the current window state rather
			// than the state at the last visibility update.
			_ButtonBaseParams.OwnerAppWindow.IUIMainApi_DoContextMenu(eventParams, CalcMenuMode());
		}
		public enum EContextMenuPlace { LeftSide, RightSide }
	}

	///////////////////////////////////////////
	public class TopButtonTopMenuAsContextMenu : TopButtonMenuBase
	{
		/// <summary>
		/// Where this button sits; LeftSide limits its visibility to a few right-side modes.
		/// </summary>
		TopButtonMenuBase.EContextMenuPlace _Place;
		///////////////////////////////////////////
		public TopButtonTopMenuAsContextMenu(IGroup group, TopButtonsParams prms, EContextMenuPlace place) : base(group, prms)
		{
			_Place = place;
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "toolbar_menu";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("Action_Menu");
		}

		protected override bool IsForceVisible()
		{
			return true;
		}

		///////////////////////////////////////////
		protected override LeftSide.EMenuMode CalcMenuMode()
		{
			return(LeftSide.EMenuMode.TopMainMenu);
		}

		///////////////////////////////////////////
		public override void OnUpdateVisible(LeftSide.ELeftSideMode lsm, RightSide.ERightSideMode rsm)
		{
			// Starts enabled only while the app header is hidden, so the menu is not offered
			// twice.
			bool newEnabled = !_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
			if(newEnabled)
			{
				// On the left side only the NoneNone, NoneExt2 and NoneExtOrRadio right-side modes
				// keep it; for example, Video2 disables it.
				if(_Place == TopButtonMenuBase.EContextMenuPlace.LeftSide)
				{
					switch(rsm)
					{
						case RightSide.ERightSideMode.NoneNone:
						case RightSide.ERightSideMode.NoneExt2:
						case RightSide.ERightSideMode.NoneExtOrRadio:
							break;
						default:
							newEnabled = false;
							break;
					}
				}
			}
			if (newEnabled && _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible())
			{
				newEnabled = _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsNeedSearchOptionsButton();
				newEnabled = false;
			}

			_bEnabled = newEnabled;
			ApplyVisible();
		}
		
		///////////////////////////////////////////
		public override void OnClick()
		{
			// The search manager gets the click first; if it returns true, it has handled the
			// click and no menu opens.
			if (_ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.OnMenu())
				return;

			base.OnClick();
		}
	}

	///////////////////////////////////////////
	public class TopButtonChannelListContextMenu : TopButtonMenuBase
	{
		///////////////////////////////////////////
		public TopButtonChannelListContextMenu(IGroup group, TopButtonsParams prms) : base(group, prms)
		{
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "toolbar_menu_list";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("List properties");
		}

		///////////////////////////////////////////
		protected override bool IsForceVisible()
		{
			return true;
		}

		///////////////////////////////////////////
		public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode rsm)
		{
			// Visible exactly when a click would produce a menu, so visibility and click behaviour
			// agree.
			_bEnabled = (CalcMenuMode() != LeftSide.EMenuMode.None);
			ApplyVisible();
		}

		///////////////////////////////////////////
		protected override LeftSide.EMenuMode CalcMenuMode()
		{
			LeftSide.ELeftSideMode lsm = _ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode;
			// In channel-list modes, and unless customization hides the channel-list option, the
			// list root gets the sources menu, a selected history tree gets the history menu, and
			// anything else gets the list menu. If the option is hidden, control falls through to
			// the VOD check.
			if(LeftSide.LeftSideMode.IsChannelList(lsm))
			{
				if(!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideChannelListsOption))
				{
					if (_ButtonBaseParams.OwnerAppWindow.ChannelListState.IsRoot)
					{
						return LeftSide.EMenuMode.Fake_TvSources;
					}

					if(ChList.ChListHistoryTree.IsSelected())
						return LeftSide.EMenuMode.HistoryContext;

					return LeftSide.EMenuMode.ChannelListContext;
				}
			}

			// Both the VOD list and the VOD info screen use the VOD menu.
			if (lsm == UIC.LeftSide.ELeftSideMode.VOD || lsm == UIC.LeftSide.ELeftSideMode.VODInfo)
				return (LeftSide.EMenuMode.VodMenu);


			// None makes OnUpdateVisible hide the button.
			return(LeftSide.EMenuMode.None);

		}
	}

	///////////////////////////////////////////
	public class TopButtonChannelOrPlaybackContextMenu : TopButtonChannelListContextMenu
	{
		/// <summary>
		/// Placement of this button; LeftSide restricts it to a few right-side modes in
		/// OnUpdateVisible.
		/// </summary>
		TopButtonMenuBase.EContextMenuPlace _Place;
		///////////////////////////////////////////
		public TopButtonChannelOrPlaybackContextMenu(IGroup group, TopButtonsParams prms, EContextMenuPlace place) : base(group, prms)
		{
			_Place = place;
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "toolbar_menu";
		}

		///////////////////////////////////////////
		protected override LeftSide.EMenuMode CalcMenuMode()
		{
			LeftSide.ELeftSideMode lsm = _ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode;
			var rightSideMode = _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode;
			// EPG right-side modes take precedence over playback: either stand-alone grid mode
			// gives the grid tools menu, and the list mode gives the list tools menu.
			switch(rightSideMode)
			{
				case RightSide.ERightSideMode.EPG_StandAlone:	
				case RightSide.ERightSideMode.EPG_StandAloneFS:	return(LeftSide.EMenuMode.EpgToolsMenu_Grid);
				case RightSide.ERightSideMode.EPG_List:	return(LeftSide.EMenuMode.EpgToolsMenu_List);
			}

			// Outside the EPG, the channel menu is offered only while some playback is running.
			if (CPC.Engines.Main.IsAnyPlayback())
				return(LeftSide.EMenuMode.ChannelContext);
			
			return(LeftSide.EMenuMode.None);
		}

		/////////////////////////////////////////
		public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode p, UIC.RightSide.ERightSideMode rsm)
		{
			// Visibility starts from whether a menu mode exists, then the placement filter may
			// narrow it.
			_bEnabled = (CalcMenuMode() != LeftSide.EMenuMode.None);

			if(_bEnabled)
			{
				if(_Place == TopButtonMenuBase.EContextMenuPlace.LeftSide)
				{
					switch(rsm)
					{
						case RightSide.ERightSideMode.NoneNone:
						case RightSide.ERightSideMode.NoneExt2:
						case RightSide.ERightSideMode.NoneExtOrRadio:
							break;
						default:
							_bEnabled = false;
							break;
					}
				}
			}
			if (_bEnabled && _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible())
			{
				_bEnabled = _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsNeedSearchOptionsButton();
				_bEnabled = false;
			}


			ApplyVisible();
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("Properties");
		}
	}
}
