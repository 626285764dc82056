/*
 * Controls which panel fills the window's left side area and forwards input, state saving and
 * captions to the current panel fragment. SetMode2 is the central switch: it either hands new
 * parameters to the panel already shown, or records the new mode, asks the overridable
 * CreateAndSetPanel hook to build the panel, runs the animation hooks and raises OnChangeMenuMode.
 * The base class leaves panel creation and animation empty, so a subclass supplies them. While
 * _UiFragment is null, each forwarding method reports "not handled" or does nothing. A
 * localization handler is registered in the constructor and removed in OnDestroy.
 */
using System;
using EPG;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.OptionsElements;
using UIC.RightSide;
using UIC.UIElementModels;

namespace UIC.AppWindows {
	public class LeftSideManager {
		public AppWindow OwnerAppWindow;
		
		public event ChangeMenuModeEventHandler OnChangeMenuMode;
		public delegate void ChangeMenuModeEventHandler( ELeftSideMode mode );

		/// <summary>
		/// Starts as Unknow, so a first SetMode2 call with any other mode takes the full switching
		/// path instead of the unchanged-mode paths.
		/// </summary>
		protected ELeftSideMode _LeftSizeMode = ELeftSideMode.Unknow;
		protected MyBundle _InstanceState;

		public ERightSideMode FutureVideoModeInSetMenuMode = ERightSideMode.Unknow;
		/// <summary>
		/// Parameters of the last full switch, exposed by CurrentMenuPanelParam and saved with the
		/// mode in OnSaveInstanceState; set to null when SetMode2 switches with null params.
		/// </summary>
		DlgPanelInitParams _LastSideInitParams = new DlgPanelInitParams();
		
		protected UicLeftSideUiFragment _UiFragment = null;
		public ChannelListOrMoviesMode MoviesMode = null;

		public LeftSideManager( AppWindow wnd ) {
			this._LeftSizeMode = ELeftSideMode.Unknow;
			OwnerAppWindow = wnd;
			MoviesMode = new ChannelListOrMoviesMode( this );
			Loc.OnLocalizationChanged += Loc_OnLocalizationChanged;
		}

		/// <summary>
		/// Re-reads the caption from the current fragment so it shows in the new language; with no
		/// fragment there is nothing to relabel.
		/// </summary>
		void Loc_OnLocalizationChanged () {
			if( _UiFragment != null )
				SetMenuCaption( _UiFragment.GetCaption() );
		}

		public ELeftSideMode LeftSideMode => _LeftSizeMode;

		public DlgPanelInitParams CurrentMenuPanelParam
		{
			get
			{
				return _LastSideInitParams;
			}
		}

		public virtual void UpdateMenuPanelView() {
			
		}

		/// <summary>
		/// Mode and last params are written first, then the fragment adds its own state to the same
		/// bundle.
		/// </summary>
		public void OnSaveInstanceState( MyBundle state ) {
			SavedBundleParams.SaveInstanceState( state, LeftSideMode, CurrentMenuPanelParam );

			if( _UiFragment != null )
				_UiFragment.OnSaveInstanceState( state );
		}

		public void OnRestoreInstanceState( MyBundle state ) {
			// The bundle is only kept here; nothing in this class applies it.
			_InstanceState = state;
		}

		/// <summary>
		/// False both when no panel exists and when the panel does not handle the command.
		/// </summary>
		public bool SendSimpleCommand( EUICSimpleCommands cmd, UICSimpleCommandsArgs args = null ) {
			return _UiFragment != null && _UiFragment.SendSimpleCommand( cmd, args );
		}

		protected UIC.Managers.AnimationManager.EDirection GetAnimationDirection() {
			if( OwnerAppWindow.DisplayState.IsPortrait )
				return Options.RightMenuMode != true
					? UIC.Managers.AnimationManager.EDirection.BottomPanel
					: UIC.Managers.AnimationManager.EDirection.BottomPanel;

			// In landscape the panel slides from the left unless RightMenuMode is exactly true.
			return Options.RightMenuMode != true
				? UIC.Managers.AnimationManager.EDirection.LeftPanel
				: UIC.Managers.AnimationManager.EDirection.RightPanel;
		}

		protected virtual void DoHideWithAnimation( DlgPanelInitParams imps ) {
			// not start anything
		}

		protected virtual void DoAnimationBeforeShow( bool fade ) {
		}

		protected virtual void DoAnimationAfterShow( bool fade ) {
		}

		public virtual void SetMenuCaption( string s ) {
			// The main window writes the caption into its toolbar caption model, tagged as the
			// channel list source, and skips it if no model exists; other window classes delegate
			// to MultiAppWindow.
			if( OwnerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main ) {
				if( OwnerAppWindow.LeftMenuPanelCaptionModel != null ) {
					OwnerAppWindow.LeftMenuPanelCaptionModel.SetCaption( s, Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList );
				}
			} else
				MultiAppWindow.SetMenuCaption( OwnerAppWindow, s );
		}

		/// <summary>
		/// Mode in place before the latest full switch, or NoneButHiding when a switch to None
		/// starts an animated hide.
		/// </summary>
		ELeftSideMode _PrevMenuPanelMode = ELeftSideMode.Unknow;
		/// <returns>true, if left menu badge geometry(size) changed</returns>
		public bool SetMode2( ELeftSideMode mode, DlgPanelInitParams imps, Boolean fromTv2Tv, ERightSideMode vm ) {
			Boolean bRet = false;
			// Staying in a none mode without a forced reset keeps the current panel and only hands
			// it the new params; null params are just logged, and the method returns false.
			if( mode == _LeftSizeMode && UIC.LeftSide.LeftSideMode.IsNone( mode ) && ( imps == null || !imps.ForceLeftPanelReset ) ) {
				if( _UiFragment != null ) {
					if( imps == null ) {
						CPC.UILog.Log( "Not params in UpdateUpdateParams" );
					} else {
						_LastSideInitParams = imps;
						_UiFragment.OnUpdateOfParameter( imps );
					}
				}
			} else {
				// some tasks can change channel list that channel search panel use
				OwnerAppWindow.ChannelListState.DoOnStopSearchMode( false );

				// Each full switch, including hides, is reported to the VOD manager before the
				// mode changes.
				UIC.RightSide.UicVOD.UicVodManager.OnLeftMenuMode( mode );

				// Here imps may be null, as in the check above; a null is treated as no reset.
				if( mode == LeftSideMode && ( imps == null || !imps.ForceLeftPanelReset ) ) {
					// Same non-none mode without reset: the panel only receives the new params,
					// and _LastSideInitParams, the animations and the event are left untouched.
					if( _UiFragment != null && imps != null )
						_UiFragment.OnUpdateOfParameter( imps );

					return false;// geometry not changed
				}

				// True whenever the mode differs; a forced reset of the same mode reaches here
				// with false.
				bRet = _LeftSizeMode != mode;

				_LastSideInitParams = imps;
				_PrevMenuPanelMode = _LeftSizeMode;
				Boolean fade = false;
				// Computed from the old mode before the next line overwrites it: animation only
				// when opening from a none mode with fromTv2Tv set.
				Boolean animated = UIC.LeftSide.LeftSideMode.IsNone( _LeftSizeMode ) && fromTv2Tv;

				_LeftSizeMode = mode;

				switch( mode ) {
				case ELeftSideMode.None:
				case ELeftSideMode.NoneButHiding:
					animated = false;

					// _LeftSizeMode already equals mode here, so the test excludes a NoneButHiding
					// target. Only a None target with fromTv2Tv and an existing panel goes through
					// DoHideWithAnimation; otherwise the None panel is set at once with null
					// params.
					if( fromTv2Tv && _UiFragment != null && !( _LeftSizeMode == ELeftSideMode.NoneButHiding ) ) {
						_PrevMenuPanelMode = ELeftSideMode.NoneButHiding;
						DoHideWithAnimation( imps );
					} else
						CreateAndSetPanel( ELeftSideMode.None, null );
					break;
				default:
					if( animated )
						DoAnimationBeforeShow( fade );

					CreateAndSetPanel( mode, imps );
					break;
				}

				// Exactly one follow-up runs: the after-animation hook, or a direct
				// OnAfterShowAnimation on whatever panel CreateAndSetPanel left.
				if( animated )
					DoAnimationAfterShow( fade );
				else if( _UiFragment != null ) {
					_UiFragment.OnAfterShowAnimation();
				}

				// Subscribers get the new mode, including the None and NoneButHiding hide modes.
				if( OnChangeMenuMode != null ) {
					OnChangeMenuMode( _LeftSizeMode );
				}
			}

			return bRet;
		}

		protected virtual void CreateAndSetPanel( ELeftSideMode mode, DlgPanelInitParams imps ) {
			// not implemented here
		}

		protected virtual void DoSetMenuPanel( UicLeftSideUiFragment panel ) {
			// not implemented here
		}


		public void OnResume() {
			// not implemented here
		}

		public virtual void AfterRefreshChannelList() {
			// not implemented here
		}

		/// <summary>
		/// The fragment reference is cleared after destroying it, so every forwarding method
		/// becomes a no-op.
		/// </summary>
		public virtual void OnDestroy() {
			Loc.OnLocalizationChanged -= Loc_OnLocalizationChanged;

			if( _UiFragment != null )
				_UiFragment.OnDestroy();

			_UiFragment = null;
		}

		public void OnReset() {
			// After the switch, the mode is forced to Unknow so the next SetMode2 never counts as
			// unchanged. Example: a later SetMode2(None) with no reset skips the fast path and
			// rebuilds the panel.
			SetMode2( ELeftSideMode.None, new DlgPanelInitParams(), false, ERightSideMode.NoneNone );
			_LeftSizeMode = ELeftSideMode.Unknow;
		}

		public void ApplyMenuPanelResult( MenuPanelResult mr ) {
			// With no earlier history entry, nothing happens.
			MenuHistory.Item mi = OwnerAppWindow.MenuHistory.PopPrevState( OwnerAppWindow );
			if( mi != null ) {
				DlgPanelInitParams intentPanelInitParams = mi.DlgPanelInitParams;
				if( intentPanelInitParams != null )
					intentPanelInitParams.Result = mr;

				// The right side mode is restored only when the video panel is currently NoneExt2
				// and the saved entry's mode is not; otherwise NoChange keeps it as it is.
				ERightSideMode newMode = ERightSideMode.NoChange;
				if( OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.NoneExt2 && mi.RightSideMode != ERightSideMode.NoneExt2 ) {
					newMode = mi.RightSideMode;
				}

				OwnerAppWindow.IUIMainApi_SwitchMode( mi.MenuPanelMode, newMode, intentPanelInitParams );
			}
		}

		public Boolean OnMenuButton( MenuEventParams menuEventParams, ref MenuListResult result ) {
			if( _UiFragment == null )
				return false;

			return _UiFragment.OnMenuButton( menuEventParams, ref result );
		}

		public Boolean IsReserveThisKey ( UIC.Actions.MyKeycode key ) {
			if( _UiFragment == null )
				return false;
			
			return _UiFragment.IsReserveThisKey( key );
		}

		public ChList.Node GetCurrentNodeIfChannelList() {
			return _UiFragment != null ? _UiFragment.GetCurrentNodeIfChannelList() : null;
		}

		public void UpdateNodeIfChannelList( ChList.Node node ) {
			if( _UiFragment != null )
				_UiFragment.UpdateNodeIfChannelList( node );
		}

		/// <summary>
		/// True only when the panel handled the button.
		/// </summary>
		public Boolean OnBackPressed( ELeftSideDialogButton btn, bool isHardwareKey ) {
			if( _UiFragment != null && _UiFragment.OnBackPressed( btn, isHardwareKey ) )
				return true;

			return false;
		}
	}
}
