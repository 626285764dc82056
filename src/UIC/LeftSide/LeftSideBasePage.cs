/*
 * Defines the base model for pages in the application's left-side panel, and a static factory that
 * builds the right page for an ELeftSideMode. Each page holds a ContextParams (bundle state, view
 * creator, owning window) and a List of element models. Skin, localization, save-state, OK and
 * Cancel calls are passed on to every element in that List. On OK, DoSelfOK runs ApplyOptions,
 * then either prompts for an app restart or refreshes the playing channel, and decides whether the
 * page stays open. The constructor subscribes to localization and skin events that BeforeDestroy
 * unsubscribes, so the two must be paired.
 */
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Scheduler;
using CPC.Tuners.NET;
using NoPCL;
using Providers;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide.ChListModel;
using UIC.LeftSide.MenuPage;
using UIC.LeftSide.OtherPages;
using UIC.Managers;
using UIC.MenuModels;
using UIC.MultiChannel;
using UIC.OptionsPages;
using UIC.PD.WinLicense;
using UIC.PopupDialogs;
using UIC.RightSide.UicVOD;
using UIC.Teletext;
using UIC.TVSources;
using UIC.TVSources.Helpers;
using UIC.UIElementModels;
using static CPC.Customization.BaseCustom;
using static ExchangeHub.AppUpdate;
using static UIC.AppWindows.LeftSideStates;
using static UIC.Helpers.ShortFunctions;
using static UIC.LeftSide.ChListModel.ChannelListPageModel;
using static UIC.UIElementModels.UIElementBaseModel;
using ChTree = ChList.ChannelTree;

namespace UIC.LeftSide
{
	public class LeftSideBasePage
	{
		/// <summary>
		/// DoSelfOK returns NoClose after showing the restart prompt or when the combined apply
		/// result is negative, and Normal otherwise.
		/// </summary>
		public enum EResult
		{
			Normal,
			NoClose
		}
		public static string NO_OK_BUTTON = "NO_OK_BUTTON";

		/// <summary>
		/// Optional hook that Create consults first: a non-null page it returns is used as is,
		/// while a null return falls through to the built-in switch.
		/// </summary>
		public delegate LeftSideBasePage CreateHookHandler (CreateParams p);

		public static event CreateHookHandler CreateHook = null;


		public bool bAfterCreateLeftPanelCalled;
		public ButtonModel _SpecialCustomButton;

		//==============================================
		public class ContextParams
		{
			/// <summary>
			/// State is replaced in OnSaveInstanceState, so every holder of the same ContextParams
			/// object sees the new bundle.
			/// </summary>
			public MyBundle 				State;
			public UIElementModelsViewCreator	Creator;
			public AppWindow 			OwnerAppWindow;
			/// <summary>
			/// Defaults to false; CreateParams copies its own flag in after constructing this
			/// object.
			/// </summary>
			public bool 				bRightOptionsMode = false;

			public ContextParams (MyBundle s, UIElementModelsViewCreator creator, AppWindow w)
			{
				State = s;
				Creator = creator;
				OwnerAppWindow = w;
			}
		}
		/// <summary>
		/// The properties below read through this object on each access, so they reflect its
		/// current values rather than values captured at construction.
		/// </summary>
		protected ContextParams 			_ContextParams;
		public 	  MyBundle 				State { get { return _ContextParams.State; } }
		public 	  AppWindow 			OwnerAppWindow { get { return _ContextParams.OwnerAppWindow; } }
		public 	  UIElementModelsViewCreator	Creator { get { return _ContextParams.Creator; } }
		public 	  bool 				bRightOptionsMode { get { return _ContextParams.bRightOptionsMode; } }

		/// <summary>
		/// Element models of the page; each fan-out method (skin, localization, save, OK, cancel)
		/// walks this list in order.
		/// </summary>
		public List <UIElementBaseModel> List = new List<UIElementBaseModel>();

		//==============================================
		public class CreateParams // для создание моделей
		{
			/// <summary>
			/// Built in the constructor below; most cases in Create pass this to the page
			/// constructor, while a few pass the whole CreateParams instead.
			/// </summary>
			public LeftSideBasePage.ContextParams	cp;

			public ELeftSideMode 			LeftSideMode;
			public LeftSideInitParams 		Imps;
			public object 				Parent;
			public MyBundle 			State;
			public UIElementModelsViewCreator	Creator;
			public AppWindow 			OwnerAppWindow;
			public bool 				bRightOptionsMode = false;
			/// <summary>
			/// Passed by ref to some page constructors in Create, so those pages can write a new
			/// value back into this field.
			/// </summary>
			public int				FocusedItem;


			public CreateParams (ELeftSideMode leftSideMode, LeftSideInitParams imps, object parent, MyBundle state, UIElementModelsViewCreator creator, AppWindow wnd, bool bRightOptionsMode, int focusedItem)
			{
				LeftSideMode = leftSideMode;
				Imps = imps;
				Parent = parent;
				State = state;
				Creator = creator;
				OwnerAppWindow = wnd;
				this.bRightOptionsMode = bRightOptionsMode;
				this.FocusedItem = focusedItem;

				// Builds the page context from the same state, creator and window, and copies the
				// bRightOptionsMode flag set on CreateParams into it.
				cp = new LeftSideBasePage.ContextParams (state, Creator, wnd);
				cp.bRightOptionsMode = bRightOptionsMode;
			}
		}

		//==============================================
		public LeftSideBasePage (ContextParams cp)
		{
			// These subscriptions keep Loc and the owner window referencing this page until
			// BeforeDestroy removes both handlers.
			_ContextParams = cp;
			Loc.OnLocalizationChanged += OnChangeLocalization;
			OwnerAppWindow.OnSkinChange += OnSkinChanged;
		}

		void OnSkinChanged ()
		{
			foreach (var i in List)
			{
				i.OnSkinChanged ();
			}
		}

		//================================================
		public void OnChangeLocalization()
		{
 			foreach(var e in List)
				e.OnChangeLocalization();

		}

		public virtual void OnSaveInstanceState(MyBundle v)
		{
			// The new bundle is stored in the shared context first, so each element receives it
			// through the State property.
			_ContextParams.State = v;
			foreach(var e in List)
				e.OnSaveInstanceState(State);
		}

		/// <summary>
		/// The base caption is empty; derived pages override this to supply a title.
		/// </summary>
		public virtual String GetCaption () {
			return "";

		}
		public virtual String GetOKButtonCaptionOrNull () {
			return null;
		}
		public virtual String GetCancelCaption () {
			return Loc.g.GetString (Loc.S.Button_Cancel);
		}

		public virtual String GetCustomButtonCaptionOrNull() {
			return null;
		}
		public virtual String GetSecondCustomButtonCaptionOrNull() {
			return null;
		}

		public virtual bool IsNeedButtons() { return true; }

		public virtual bool IsNoSleep() { return false; }

		public virtual void SwitchSimpleMode (bool simple)
		{
		}

		public virtual void UpdateSettingsOnUI(AllSettings s)
		{
		}

		public virtual void SwitchToThisPage()
		{
		}

		/// <summary>
		/// Calls OnOK on each element in List order and ORs the results together, so the return
		/// carries every flag any element raised. An Error ends the loop at once and is returned
		/// alone, and the elements after it get no OnOK call. With an empty List the result is
		/// NoChanged.
		/// </summary>
		public virtual EApplyDialogResult ApplyOptions ()
		{// вызывается при нажатии на кнопку "OK"
			EApplyDialogResult res = EApplyDialogResult.NoChanged;
			foreach(UIElementBaseModel e in List)
			{
				EApplyDialogResult r = e.OnOK ();
				if (r == EApplyDialogResult.Error)
					return r;
				res |= r;
			}

			return res;
		}

		public virtual bool IsLeftButtonToBack () { return true; }
		public virtual bool IsCancelBackButton () { return false; }

		public virtual object GetViewObjectForListMode()
		{
			return null;
		}

		public virtual bool IsCustomFocusElement () { return false; }

		//=================================================================
		public virtual bool OnCancel ()
		{
			// Every element is told to cancel; the base always returns false.
			foreach(UIElementBaseModel e in List)
				e.OnCancel ();

			return false;
		}

		//=================================================================
		public virtual bool DoCustomButton ()
		{
			return false;
		}

		//=================================================================
		public virtual bool DoSecondCustomButton()
		{
			return false;
		}

		//=================================================================
		public virtual EResult DoSelfOK (bool isHardwareKey)
		{
			EApplyDialogResult apply = ApplyOptions ();

			// The combined flags are compared as integers. For example, if one element returns a
			// value that casts to 2 and another returns 4, res is 6, which is at least 4, so the
			// restart prompt is shown and the page stays open; the restart itself runs only from
			// the dialog's callback.
			if ((int)apply >= 4) {
				String m = Loc.g.GetString (Loc.S.Result_Your_must_restart).Replace("ProgTV", Manager.OrigenalAppName);
				MessageBox_Dlg (Loc.g.GetString (Loc.S.Caption_Confirmation), m, () => CPC.PlatformDepended.Application.RestartApp (), OwnerAppWindow);
				return EResult.NoClose;
			}
			// Only values 2 and 3 get here, because 4 and above returned earlier; the current
			// channel is refreshed only while something is playing.
			if ((int)apply >= 2 && Main.IsAnyPlayback ()) {
				// bSkipSwitchMode is raised only around the refresh and is cleared right after it,
				// so later channel switches run normally.
				if (ProgTVMultiChannelManager.bNeedSkipSwitchMode)
					PlaybackChannelTypeDetector.bSkipSwitchMode = true;

				RefreshChannelAfterUpdateSettings ();

				PlaybackChannelTypeDetector.bSkipSwitchMode = false;
				if (ProgTVMultiChannelManager.bNeedSkipSwitchMode)
					apply = EApplyDialogResult.NoChanged;
			}

			// Any negative combined value keeps the page open; all other values let it close.
			if ((int)apply < 0)
				return EResult.NoClose;
			else
				return EResult.Normal;
		}

		public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			return false;
		}


		//==========
		public virtual void OnUpdateOfParameter (LeftSideInitParams imps)
		{
		}

		public virtual void AfterCreateLeftPanel ()
		{
		}

		public virtual void AfterFinishAnimation ()
		{
		}

		//==========
		public virtual void BeforeDestroy() // пришел запрос на уничтожение, сюда заходим перед уничтожением тяжелго объекта
		{
			// Overrides need to reach this base call, or the page stays subscribed to localization
			// and skin events after destruction.
			Loc.OnLocalizationChanged -= OnChangeLocalization;
			OwnerAppWindow.OnSkinChange -= OnSkinChanged;
		}

		//===========
		public virtual bool OnMenuButton()
		{
			return false;
		}

		public virtual ChList.Node GetCurrentNodeIfChannelList ()
		{return null;}

		public virtual void UpdateNodeIfChannelList(ChList.Node node)
		{return;}

		//=======================
		public static LeftSideBasePage Create(CreateParams p)
		{
			// When several handlers are attached to the event, only the last handler's return
			// value is checked.
			if (CreateHook != null) {
				LeftSideBasePage re = CreateHook (p);
				if (re != null)
					return re;
			}

			// A mode without a case in this switch falls out to the final return null, so callers
			// must handle a null page.
			switch(p.LeftSideMode)
			{
				case ELeftSideMode.Options_AudioParams:
					return new AudioOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_AudioCodecs:
					return new AudioCodecsOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_Subtitles:
					return new SubtitlesOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_Controls:
					return new ControlsOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_UI:
					return new UiPageOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_ChannelList:
					return new ChannelListOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_VideoGeo:
					return new VideoOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_VideoCodecs:
					return new VideoCodecsOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_VideoColor:
					return new VideoColorsOptions(p.Parent, p.cp);

				case ELeftSideMode.Options_Video3D:
					return new Video3DOptions(p.Parent, p.cp);

				case ELeftSideMode.Options_Controls_Bind:
					return new BindPageOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_ResetAppConfics:
					return new ResetAppOptions(p.Parent, p.cp);

				case ELeftSideMode.Options_ProgDvbOsdOptions:
					return new ProgDvbOsdOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_ProgDvbGuide:
					return new ProgDvbGuideOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_Scanner:
					return new ScannerOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_Scheduler:
					return new SchedulerOptions(p.Parent, p.cp);

				case ELeftSideMode.ProgDVB_Playback:
					return new ProgDvbPlaybackOptions(p.Parent, p.cp);
				case ELeftSideMode.ProgDVB_ChannelList:
					return new ProgDvbChannelListOptions(p.Parent, p.cp);


				case ELeftSideMode.ProgDvb_ParentControl:
					return new ProgDvbParentControlOptions(p.Parent, p.cp);




				case ELeftSideMode.Options_Player:
				case ELeftSideMode.Options_Codecs:
				case ELeftSideMode.Options_Timeshift:
				case ELeftSideMode.Options_Record:
				// Each of the four modes grouped by the outer labels is dispatched again here and
				// returns its own page.
				switch(p.LeftSideMode)
					{
						case ELeftSideMode.Options_Player:
							return new PlayersOptions(p.Parent, p.cp);
						case ELeftSideMode.Options_Codecs:
							return new CodecsOptions (p.Parent, p.cp);
						case ELeftSideMode.Options_Timeshift:
							return new TimeshiftOptions (p.Parent, p.cp);
						case ELeftSideMode.Options_Record:
							return new RecordOptions (p.Parent, p.cp);
					}
					break;

			case ELeftSideMode.Options_Modules:
				return new ModulesOptions (p.Parent, p.cp);

				//=================
			case ELeftSideMode.AppRegistration:
				return new AppRegistrationPage (p.Parent, p.cp);

				//=================
				case ELeftSideMode.AboutMe:
					return new AboutMePage (p.Parent, p.cp, ref p.FocusedItem);
				case ELeftSideMode.AboutMe_Credits:
					return new AboutCreaditsPage (p.Parent, p.cp);
				case ELeftSideMode.UpdatingStatus:
					return new UpdatingStatusPage (p.Parent, p.cp);

				case ELeftSideMode.Options_ParentControl:
					return new ParentControlOptions (p.Parent, p.cp);
				case ELeftSideMode.Options_AppData:
					return new AppDataOptions (p.Parent, p.cp);
				case ELeftSideMode.Options_Debug:
					return new DebugOptions (p.Parent, p.cp);

				// DebugInfo2 builds the same DebugOptions page as Options_Debug.
				case ELeftSideMode.DebugInfo2:
					return new DebugOptions(p.Parent, p.cp);
				case ELeftSideMode.Options_Debug_MediaCodecs:
					return new DebugMediaCodecsOptions(p.Parent, p.cp);

				case ELeftSideMode.Options_Network:
					return new NetworkOptions (p.Parent, p.cp);
				case ELeftSideMode.IPTV_Properties:
					return new IPTVProviderProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.IPTV_IptvOrg:
					return new IptvOrgProviderProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.DVB_OverIP:
					return new DvbOverIpProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.YoutubeProviderProperties:
					return new YouTubeProviderProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.InternetTVProperties:
					return new InternetTVProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.OTTProperties:
					return new OttProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.IPTV_GenUrl:
					return new IptvGenUrlProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.M3U_Template:
					return new M3uTemplateProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.ProgMediaClientProperties:
					return new ProgMediaClientProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.XtreamCustom:
					return new XtreamCustomProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.Sat2IpProperties:
					return new SatIpProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.DVBTunerProperties:
					// This constructor takes the whole CreateParams rather than Parent and cp.
					return new DvbTunerProperties (p);
				case ELeftSideMode.LnbProperties:
					return new LnbProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.SatPositionsProperties:
					return new SatelliteListProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.PositionerProperties:
					return new PositionerProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.BlindSearchParams:
					return new BlindSearchProperties (p.Parent, p.cp, p.Imps);
				// The page type depends on the provider: a PelroFenProvider gets the M3U page,
				// any other provider the OTT page.
				case ELeftSideMode.IPTV_PelroFen:
					if (p.Imps.Provider as PelroFenProvider != null)
						return new PelroFenPropertiesM3U (p.Parent, p.cp, p.Imps);
					else
						return new PelroFenPropertiesOTT (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.IPTV_VodList:
					return new VodListProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.IPTV_VodFilesFolder:
					return new VodFilesFolderProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.LocalFolderProperties:
					return new LocalFolderProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.IPTV_Tricolor:
					return new TricolorReceiverProperties (p.Parent, p.cp, p.Imps);

				case ELeftSideMode.GlobalGuideLinks:
					return new GlobalGuideLinks (p.Parent, p.cp, p.Imps);

				case ELeftSideMode.TvSources:
					return new TvSourcesSettingsPage (p.Parent, p.cp, p.Imps);

				case ELeftSideMode.WaitingUpdateOfList:
					return new WaitingOfChannelListUpdatePage (p.Parent, p.cp);
				case ELeftSideMode.WaitingSavingData:
					return new WaitingSavingDataPage (p.Parent, p.cp);
				case ELeftSideMode.Menu:
					return new MenuPage.MenuPage (p.Parent, p.cp, p.Imps.MenuMode, p.Imps, ref p.FocusedItem);
				case ELeftSideMode.SchedulerCommandsMenu:
					return new SchedulerCommandsPage (p.Parent, p.cp);
				case ELeftSideMode.ChannelsRelationsCommandMenu:
					return new ChannelsRelationsCommandPage (p.Parent, p.cp, ref p.FocusedItem);
				case ELeftSideMode.TeletextMenu:
					return new TeletextCommandPage (p.Parent, p.cp);
				case ELeftSideMode.VOD:
					return new UICVodLeftMenuPageModel (p.Parent, p.cp);
				case ELeftSideMode.VODInfo:
					return new VODFilmdInfoLeftMenuModel (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.ChannelList_TvRadio: {
						ChannelListPageModel re;
						// BoolParam is read only when Imps is present; with null Imps the flag
						// passed is false.
						re = new ChannelListPageModel (p, p.Imps != null && p.Imps.BoolParam, null);
						return re;
					}
				case ELeftSideMode.ChannelList_Undelete: {
						ChannelListUndeletePageModel re;
						re = new ChannelListUndeletePageModel (p, p.Imps != null && p.Imps.BoolParam);
						return re;
					}
				case ELeftSideMode.ChannelSearching: {
						ScannerPageModel re;
						re = new ScannerPageModel (p.Parent, p.cp, p.Imps);
						return re;
					}

				case ELeftSideMode.LeftMenuEpgList:
					return new LeftMenuEpgListPageModel(p.Parent, p.cp);

				//--------------------
				case ELeftSideMode.ChannelProperties:{
						// ObjectParam is tried as a Node, a Channel and a List of Node; each cast
						// that does not match leaves its field null.
						DialogParams d = new DialogParams (p.OwnerAppWindow) {
							Node = p.Imps.ObjectParam as ChList.Node,
							Channel = p.Imps.ObjectParam as BaseTypes.Channel,
							Nodes = p.Imps.ObjectParam as List<Node>,
							isNew = p.Imps.BoolParam
						};
						d.GetChannelIfPossible ();
						var re = CreateChannelOrFilePropertiesDialog (d);
						// Popup pages built in this switch get InitElements called here with the
						// state and creator before they are returned.
						re.InitElements (p.State, p.Creator, null);
						return re;
					}

				case ELeftSideMode.NewVersionNotify: {
						var d = new PopupNewVersionNotificator (new DialogParams (p.OwnerAppWindow) { vp = p.Imps.ObjectParam as VersionParams });
						d.InitElements (p.State, p.Creator, null);
						return d;
					}

				case ELeftSideMode.AccessAuthentication: {
						var d = new PopupAccessAuthenticationDlg (new DialogParams (p.OwnerAppWindow) { Channel = p.Imps.ObjectParam as BaseTypes.Channel, CustomText = p.Imps.ErrorText });
						d.InitElements (p.State, p.Creator, null);
						return d;
					}


				case ELeftSideMode.ChannelList_Properties:
					return new ChannelListProperties (p.Parent, p.cp, p.Imps);
				case ELeftSideMode.ChannelList_RemoveChannelsFromBase:
					return new RemoveChannelsFromBaseMode (p.Parent, p.cp, p.Imps);
					
				case ELeftSideMode.PresetupOnFirstStart:
					return new PresetupOnFirstStartPage(p.cp, p.Imps);
				
			}

			return null;
		}

		public static PopupLeftSideBasePage CreateChannelOrFilePropertiesDialog (DialogParams d)
		{
			// A channel whose tuner type is Lan gets the local-file page; a null channel or any
			// other tuner type gets the channel page.
			var ch = d.GetChannelIfPossible ();
			if (ch != null && ch.m_TunerType == BaseTypes.ETunerType.Lan)
				return new PopupLocalFileProperties (d);
			else
				return new PopupChannelProperties (d);
		}

		/// <summary>
		/// List-mode pages are the channel lists (as decided by LeftSideMode.IsChannelList), the
		/// channel search page and the left EPG list.
		/// </summary>
		public static bool IsListModeDialog (ELeftSideMode mode)
		{
			if (LeftSideMode.IsChannelList (mode))
				return true;
			if (mode == ELeftSideMode.ChannelSearching)
				return true;
			if (mode == ELeftSideMode.LeftMenuEpgList)
				return true;
			return false;
		}

		//===================

		public static bool IsNeedFillToParent (ELeftSideMode mode)
		{
			// Every list-mode page also fills its parent; VOD is the only other mode that does.
			if (IsListModeDialog (mode))
				return true;

			if (mode == ELeftSideMode.VOD)
				return true;
			return false;
		}

		public static bool IsNeedFocusAfterCreate (AppWindow w)
		{
			// Focus is taken only when the channel-list state is not in EPG mode and the channel
			// search view is not visible.
			return !w.UIChListState.bEpgMode && !w.ChannelSearchManager.IsSearchModeVisible ();
		}

		public static bool IsHideBackButton (ELeftSideMode mode) {
			// The saving page always hides Back. The channel-list wait page hides it only when the
			// NoExitFromWaitingOfChannelListUpdatePage default is true. All other modes show it.
			switch (mode) {
				case ELeftSideMode.WaitingUpdateOfList:
					return Manager.Current.GetDefault_BoolValue (EBool.NoExitFromWaitingOfChannelListUpdatePage);
				case ELeftSideMode.WaitingSavingData:
					return true;
			}

			return false;
		}
	}
}
