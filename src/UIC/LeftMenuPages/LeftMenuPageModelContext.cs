/*
 * Builds and hosts the model behind one left-menu or options page. A page context keeps a list of
 * element models and forwards skin changes, localization changes, state saving, OK and Cancel to
 * each of them; subclasses override the virtual hooks to set captions, buttons and extra
 * behaviour. OK runs through DoSelfOK, which applies every model and then picks between restarting
 * the app, refreshing the playing channel, keeping the page open or letting it close. The static
 * Create factory maps a panel mode to a concrete page class, and an optional CreateHook is asked
 * first. Create a context through CreateParams, and call BeforeDestroy before dropping it, because
 * the constructor subscribes to global events.
 */
using System;
using System.Collections.Generic;

using UIC.AppWindows;
using UIC.UIElementModels;

using CPC.Loc;

using CPC.Customization;
using CPC.Customization.Features;

using UIC.Helpers;
using ChList;
using BaseTypes;
using CPC.Engines.Settings;
using NoPCL;
using CPC.PlatformDepended;
using UIC.MultiChannel;
using CPC;
using CPC.Engines;
using CPC.Configurations.ProgTv;
using UIC.OptionsPages;
using UIC.PD.WinLicense;
using UIC.Teletext;
using UIC.TVSources;
using VOD;
using UIC.PopupDialogs;
using ExchangeHub.AppUpdate;
using ExchangeHub;


namespace UIC.LeftMenuPages
{
	public class LeftMenuPageModelContext
	{
		/// <summary>
		/// Holds the values shared by a page and its creator. The context keeps a reference to this
		/// object rather than a copy, so OnSaveInstanceState replacing State changes what every
		/// holder of the same object sees.
		/// </summary>
		public class ContextParams
		{
			public UIC.UIElementModels.MyBundle State;
			public UIC.UIElementModels.UIElementModelsViewCreator Creator;
			public AppWindow OwnerAppWindow;
			/// <summary>
			/// Not set by the constructor; CreateParams assigns it right after building the object,
			/// so it stays false when a ContextParams is made any other way.
			/// </summary>
			public bool bRightOptionsMode;

			public ContextParams(
				UIC.UIElementModels.MyBundle s,
				UIC.UIElementModels.UIElementModelsViewCreator creator,
				AppWindow w
				)
			{
				State = s;
				Creator = creator;
				OwnerAppWindow = w;
			}
		}

		/// <summary>
		/// Every property below reads through this field, so it must be non-null from the
		/// constructor onward.
		/// </summary>
		protected ContextParams _ContextParams;
		public UIC.UIElementModels.MyBundle State
		{ get { return _ContextParams.State; } }
		public AppWindow OwnerAppWindow
		{ get { return _ContextParams.OwnerAppWindow; } }
		public UIC.UIElementModels.UIElementModelsViewCreator Creator
		{ get { return _ContextParams.Creator; } }

		public bool bRightOptionsMode
		{ get { return _ContextParams.bRightOptionsMode; } }

		/// <summary>
		/// Public flag with no reader or writer in this class; it starts false for every new
		/// context.
		/// </summary>
		public bool bAfterCreateLeftPanelCalled = false;

		//колекція ДІЙСНИХ моделей поділки на правій сторінці
		public List<UIElementBaseModel> List = new List<UIElementBaseModel>();

		public UIElementModels.ButtonModel _SpecialCustomButton = null;

		/// <summary>
		/// Subscribes to the localization and skin events at once, so OwnerAppWindow must already
		/// be non-null in cp. The publishers keep a reference to this instance until BeforeDestroy
		/// removes the handlers.
		/// </summary>
		public LeftMenuPageModelContext(ContextParams cp)
		{
			_ContextParams = cp;

			Loc.OnLocalizationChanged += OnChangeLocalization;
			OwnerAppWindow.OnSkinChange += OnSkinChanged;
		}

		/// <summary>
		/// Passes a skin change to each model in List, in list order.
		/// </summary>
		private void OnSkinChanged ()
		{
			foreach (UIElementBaseModel m in List) {
				m.OnSkinChanged ();			
			}
		}

		/// <summary>
		/// Passes a localization change to each model in List, in list order.
		/// </summary>
		public void OnChangeLocalization()
		{
			foreach (UIElementBaseModel m in List) {
				m.OnChangeLocalization ();
			}
		}

		//Завантаження параметрів в програмні змінні
		public virtual void OnSaveInstanceState(MyBundle v)
		{
			// The bundle is swapped in before the loop because the State getter reads it from
			// _ContextParams, so each model saves into v rather than the old bundle.
			_ContextParams.State = v;

			foreach (UIElementBaseModel m in List) {
				m.OnSaveInstanceState (State);
			}
		}

		static public string
			NO_OK_BUTTON = "NO_OK_BUTTON";

		public virtual string GetCaption()
		{
			return "";
		}

		public virtual string GetOKButtonCaptionOrNull()
		{
			return null;
		}

		public virtual string GetCancelCaption()
		{
			// The only caption default that is not empty or null: a localized Cancel label.
			return CPC.Loc.g.GetString("Button_Cancel");
		}

		public virtual string GetCustomButtonCaptionOrNull()
		{
			return null;
		}

		public virtual string GetSecondCustomButtonCaptionOrNull()
		{
			return null;
		}

		/*Чи треба показувати кнопки Ok/Cancel?*/
		public virtual bool IsNeedButtons()
		{
			return true;
		}

		public virtual bool IsNoSleep()
		{
			return false;
		}

		public virtual void SwitchSimpleMode(bool simple)
		{ }

		public virtual void UpdateSettingsOnUI(AllSettings s)
		{ }

		public virtual void SwitchToThisPage()
		{ }

		/// <summary>
		/// Calls OnOK on each model in order and ORs their results together. An Error from any
		/// model returns at once, so later models never get OnOK. An empty List gives NoChanged.
		/// Example: NoChanged from one model and RestartApp from the next combine to NoChanged |
		/// RestartApp.
		/// </summary>
		public virtual EApplyDialogResult ApplyOptions()
		{
			EApplyDialogResult er = EApplyDialogResult.NoChanged;

			foreach (UIElementBaseModel m in List) {
				EApplyDialogResult r = m.OnOK ();

				if (r == EApplyDialogResult.Error)
					return r;

				er = r | er;
			}

			return er;
		}

		public virtual bool IsLeftButtonToBack()
		{
			return true;
		}

		public virtual bool IsCancelBackButton()
		{
			return false;
		}

		//Для режиму списку повертаємо об'єкт даних
		public virtual object GetViewObjectForListMode()
		{
			return null;
		}

		public virtual bool IsCustomFocusElement()
		{
			return false;//default setting
		}

		//false - не закривати вікно
		public virtual bool OnCancel()
		{
			// Each model is told to cancel, whatever the outcome; the base then returns false.
			foreach (UIElementBaseModel m in List) {
				m.OnCancel ();
			}

			return false;
		}

		//false - не закривати вікно
		public virtual bool DoCustomButton()
		{			
			return false;
		}

		public virtual bool DoSecondCustomButton()
		{
			return false;
		}

		/// <summary>
		/// DoSelfOK's answer to its caller; NoClose keeps the page open.
		/// </summary>
		public enum EResult
		{
			Normal = 0,

			NoClose = 1,
		}

		public virtual EResult DoSelfOK(bool isHardwareKey)
		{
			// Example: if ApplyOptions reports RestartApp, the user gets a confirmation box whose
			// OK restarts the app, and the page stays open behind it.
			EApplyDialogResult er = ApplyOptions ();

			if (er >= EApplyDialogResult.RestartApp) {
				// The localized text names the app as "ProgTV"; that word is swapped for the
				// configured application name.
				string msg = CPC.Loc.g.GetString ("Result_Your_must_restart").Replace (
					"ProgTV",
					CPC.Customization.Manager.OrigenalAppName);

				ShortFunctions.MessageBox_Dlg (
					CPC.Loc.g.GetString ("Caption_Confirmation"),
					msg,
					() => {
						CPC.PlatformDepended.Application.RestartApp ();
					},
					OwnerAppWindow);

				// NoClose is returned right away, so the channel-refresh branch below is skipped
				// when a restart is requested.
				return EResult.NoClose;
			}

			// Runs only when the applied settings reach DoRunChannel and something is playing;
			// with no playback the result passes through unchanged.
			if ((er >= EApplyDialogResult.DoRunChannel) && (Main.IsAnyPlayback ())) {

				if (ProgTVMultiChannelManager.bNeedSkipSwitchMode) {
					// The skip flag is raised only for the duration of the refresh and is cleared
					// right after it, whichever way the branch goes.
					PlaybackChannelTypeDetector.bSkipSwitchMode = true;
				}

				ShortFunctions.RefreshChannelAfterUpdateSettings ();

				PlaybackChannelTypeDetector.bSkipSwitchMode = false;

				// Under skip-switch mode the result becomes NoChanged, so the page closes with
				// Normal; otherwise it becomes Error, which the check below turns into NoClose.
				if (ProgTVMultiChannelManager.bNeedSkipSwitchMode) {
					er = EApplyDialogResult.NoChanged;
				} else {
					er = EApplyDialogResult.Error;
				}
			}

			if (er <= EApplyDialogResult.Error)
				return EResult.NoClose;

			return EResult.Normal;
		}

		public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
		{ 
			return false;
		}

		public virtual void OnUpdateOfParameter(MenuPanelInitParams imps)
		{ }

		public virtual void AfterCreateLeftPanel()
		{ }

		public virtual void AfterFinishAnimation()
		{ }

		/// <summary>
		/// Removes the two handlers added in the constructor. Overrides must call this base, or Loc
		/// and the owner window keep this page reachable and keep calling its models.
		/// </summary>
		public virtual void BeforeDestroy()
		{
			Loc.OnLocalizationChanged -= OnChangeLocalization;
			OwnerAppWindow.OnSkinChange -= OnSkinChanged;
		}

		public virtual bool OnMenuButton()
		{
			return false;
		}

		public virtual Node GetCurrentNodeIfChannelList()
		{ 
			return null;
		}

		public virtual void UpdateNodeIfChannelList (Node node)
		{ }

		/// <summary>
		/// True for every channel-list mode, for channel searching, VOD and the EPG list; false for
		/// every other mode.
		/// </summary>
		public static bool IsListModeDialog(ELeftPanelMode mode)
		{
			if (LeftPanelMode.IsChannelList (mode))
				return true;

			switch (mode) {
			case ELeftPanelMode.ChannelSearching:
			case ELeftPanelMode.VOD:
				return true;
			}

			if (mode == ELeftPanelMode.LeftMenuEpgList)
				return true;

			return false;
		}

		/// <summary>
		/// The mode argument is not read; the answer depends only on the window: focus is wanted
		/// unless EPG mode is on or the channel search UI is visible.
		/// </summary>
		public static bool IsNeedFocusAfterCreate(AppWindow w, ELeftPanelMode mode)
		{
			return
				(!w.UIChListState.bEpgMode) &&
				(!w.ChannelSearchManager.IsSeachModeVisible());
		}

		/// <summary>
		/// Hides the back button on the saving page every time, and on the list-update page only
		/// when the customization flag allows no exit; every other mode keeps it.
		/// </summary>
		public static bool IsHideBackButton(ELeftPanelMode mode)
		{
			switch (mode) {
			case ELeftPanelMode.WaitingUpdateOfList:
				{
					return CPC.Customization.Manager.Current.GetDefault_BoolValue (CPC.Customization.BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage);
				}

			case ELeftPanelMode.WaitingSavingData:
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns null for a mode with no case below. CreateHook is asked first, and only a
		/// non-null result replaces the switch; as with any multicast delegate, only the last
		/// subscriber's return value reaches this code. Several cases read p.Imps members directly,
		/// so those modes need a non-null Imps.
		/// </summary>
		public static LeftMenuPageModelContext Create(CreateParams p)
		{
			if (CreateHook != null) {
				LeftMenuPageModelContext x = CreateHook (p);
				if (x != null)
					return x;
			}
			
			switch (p.LeftPanelMode) {
			case ELeftPanelMode.Options_AudioParams:
				return new AudioOptions (p.Parent, p.cp);

			case ELeftPanelMode.Options_AudioCodecs:
				return new AudioCodecsOptions (p.Parent, p.cp);

			case ELeftPanelMode.Options_Subtitles:
				return new SubtitlesOptions (p.Parent, p.cp);

            case ELeftPanelMode.Options_Controls:
                    return new ControlsOptions(p.Parent, p.cp);


                case ELeftPanelMode.Options_UI:
				{
					return new UiPageOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_ChannelList:
				{
					return new ChannelListOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_VideoGeo:
				{
					return new VideoOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_VideoCodecs:
				{
					return new VideoCodecsOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_VideoColor:
				{
					return new VideoColorsOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Video3D:
				{
					return new Video3DOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Controls_Bind:
				{
					return new BindPageOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_ResetAppConfics:
				{
					return new ResetAppOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_MeldaTraOsdOptions:
				{
					return new MeldaTraOsdOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_MeldaTraGuide:
				{
					return new MeldaTraGuideOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Scanner:
				{
					return new ScannerOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Scheduler:
				{
					return new SchedulerOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.MeldaTra_Playback:
				{
					return new MeldaTraPlaybackOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.MeldaTra_ChannelList:
				{
					return new MeldaTraChannelListOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.MeldaTra_ParentControl:
				{
					return new MeldaTraParentControlOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Player:
			case ELeftPanelMode.Options_Codecs:
			case ELeftPanelMode.Options_Timeshift:
			case ELeftPanelMode.Options_Record:
				{
					// Each of the four outer modes has its own case here, so the inner default and
					// the break after it leave the outer switch only for a value outside those
					// four.
					switch (p.LeftPanelMode)
					{
					case ELeftPanelMode.Options_Player:
						{
							return new PlayersOptions (p.Parent, p.cp);
						}

					case ELeftPanelMode.Options_Codecs:
						{
							return new CodecsOptions (p.Parent, p.cp);
						}

					case ELeftPanelMode.Options_Timeshift:
						{
							return new TimeshiftOptions (p.Parent, p.cp);
						}

					case ELeftPanelMode.Options_Record:
						{
							return new RecordOptions (p.Parent, p.cp);
						}

					default:
						break;
					}
					break;
				}

			case ELeftPanelMode.Options_Modules:
				{
					return new ModulesOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.AppRegistration:
				{
					return new AppRegistrationPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.AboutMe:
				{
					// FocusedItem is passed by ref, so the page can write a new focus index back
					// into p for the caller to read after Create returns.
					return new AboutMePage (p.Parent, p.cp, ref p.FocusedItem);
				}

			case ELeftPanelMode.AboutMe_Credits:
				{
					return new AboutCreaditsPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.UpdatingStatus:
				{
					return new UpdatingStatusPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_ParentControl:
				{
					return new ParentControlOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_AppData:
				{
					return new AppDataOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Debug:
			case ELeftPanelMode.DebugInfo2:
				{
					return new DebugOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Debug_MediaCodecs:
				{
					return new DebugMediaCodecsOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.Options_Network:
				{
					return new NetworkOptions (p.Parent, p.cp);
				}

			case ELeftPanelMode.IPTV_Properties:
				{
					return new IPTVProviderProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.IPTV_IptvOrg:
				{
					return new IptvOrgProviderProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.DVB_OverIP:
				{
					return new DvbOverIpProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.YoutubeProviderProperties:
				{
					return new YouTubeProviderProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.InternetTVProperties:
				{
					return new InternetTVProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.OTTProperties:
				{
					return new OttProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.IPTV_GenUrl:
				{
					return new IptvGenUrlProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.M3U_Template:
				{
					return new M3uTemplateProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.ProgMediaClientProperties:
				{
					return new ProgMediaClientProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.XtreamCustom:
				{
					return new XtreamCustomProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.Sat2IpProperties:
				{
					return new SatIpProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.DVBTunerProperties:
				{
					// Unlike the other pages, this one receives the whole CreateParams.
					return new DvbTunerProperties (p);
				}

			case ELeftPanelMode.LnbProperties:
				{
					return new LnbProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.SatPositionsProperties:
				{
					return new SatelliteListProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.PositionerProperties:
				{
					return new PositionerProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.BlindSearchParams:
				{
					return new BlindSearchProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.IPTV_PelroFen:
				{
					// Imps must be non-null here. Only a PelroFenProvider selects the M3U page;
					// any other provider, null included, gets the OTT page.
					object pr = p.Imps.Provider;

					if (pr is Providers.PelroFenProvider)
					{
						return new PelroFenPropertiesM3U (p.Parent, p.cp, p.Imps);
					}
					else
					{
						return new PelroFenPropertiesOTT (p.Parent, p.cp, p.Imps);
					}
				}

			case ELeftPanelMode.IPTV_VodList:
				{
					return new VodListProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.IPTV_VodFilesFolder:
				{
					return new VodFilesFolderProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.LocalFolderProperties:
				{
					return new LocalFolderProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.IPTV_Tricolor:
				{
					return new TricolorReceiverProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.GlobalGuideLinks:
				{
					return new TVSources.Helpers.GlobalGuideLinks (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.TvSources:
				{
					return new TvSourcesSettingsPage (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.WaitingUpdateOfList:
				{
					return new WaitingOfChannelListUpdatePage (p.Parent, p.cp);
				}

			case ELeftPanelMode.WaitingSavingData:
				{
					return new WaitingSavingDataPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.Menu:
				{	
					// Needs a non-null Imps, since MenuMode is read from it before the page
					// exists.
					return new MenuPage.MenuPage (p.Parent, p.cp, p.Imps.MenuMode, p.Imps, ref p.FocusedItem);
				}

			case ELeftPanelMode.SchedulerCommandsMenu:
				{	
					return new SchedulerCommandsPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.ChannelsRelationsCommandMenu:
				{	
					return new ChannelsRelationsCommandPage (p.Parent, p.cp, ref p.FocusedItem);
				}

			case ELeftPanelMode.TeletextMenu:
				{	
					return new TeletextCommandPage (p.Parent, p.cp);
				}

			case ELeftPanelMode.VOD:
				{
					return new UICVodLeftMenuPageModel (p.Parent, p.cp);
				}

			case ELeftPanelMode.VODInfo:
				{
					return new VODFilmdInfoLeftMenuModel (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.ChannelList_TvRadio:
				{
					// Here, unlike the popup cases, a null Imps is allowed and the flag simply
					// becomes false.
					return new ChannelListPageModel (p, (p.Imps != null) && (p.Imps.BoolParam), null);
				}

			case ELeftPanelMode.ChannelList_Undelete:
				{
					return new ChannelListUndeletePageModel(p, (p.Imps != null) && (p.Imps.BoolParam));
				}

			case ELeftPanelMode.ChannelSearching:
				{
					return new ScanerPageModel (p.Parent, p.cp, p.Imps);
				}


			case ELeftPanelMode.LeftMenuEpgList:
				{	
					return new LeftMenuEpgListPageModel (p.Parent, p.cp);
				}


			case ELeftPanelMode.ChannelProperties:
				{
					DialogParams dp = new DialogParams (p.OwnerAppWindow);
					// ObjectParam is tried as a node, a channel and a node list; only the cast
					// that matches its runtime type yields a value and the other two stay null.
					dp.Node = p.Imps.ObjectParam as Node;
					dp.Channel = p.Imps.ObjectParam as Channel;
					dp.Nodes = p.Imps.ObjectParam as List<Node>;
					dp.isNew = p.Imps.BoolParam;
					// The returned channel is not kept here; CreateChannelOrFilePropertiesDialog
					// calls GetChannelIfPossible again to choose the dialog type.
					dp.GetChannelIfPossible();

					PopupUIElemetsBaseContext i = CreateChannelOrFilePropertiesDialog (dp);
					// Popup contexts get their elements built here from the bundle and creator
					// before they are returned; the page classes above are returned without this
					// call.
					i.InitElements (p.State, p.Creator, null);
					return i;
				}

			case ELeftPanelMode.NewVersionNotify:
				{
					// A non-VersionParams ObjectParam leaves vp null rather than throwing.
					var i = new PopupNewVersionNotificator (
						new DialogParams (p.OwnerAppWindow) {
							vp = p.Imps.ObjectParam as VersionParams
						});

					i.InitElements (p.State, p.Creator, null);
					return i;
				}

			case ELeftPanelMode.AccessAuthentication:
				{
					// Takes the channel and the error text from Imps, so Imps must be non-null for
					// this mode.
					var i = new PopupAccessAuthenticationDlg (
						new DialogParams (p.OwnerAppWindow) {
							Channel = p.Imps.ObjectParam as Channel,
							CustomText = p.Imps.ErrorText
						});

					i.InitElements (p.State, p.Creator, null);
					return i;
				}

			case ELeftPanelMode.ChannelList_Properties:
				{
					return new ChannelListProperties (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.ChannelList_RemoveChannelsFromBase:
				{
					return new RemoveChannelsFromBaseMode (p.Parent, p.cp, p.Imps);
				}

			case ELeftPanelMode.PresetupOnFirstStart:
				{
					return new PresetupOnFirstStartPage(p.cp, p.Imps);
				}
			}
			
			return null;
		}

		/// <summary>
		/// Picks the dialog from the channel: no channel gives the generic channel dialog, a
		/// LocalFile tuner type gives the local file dialog, and any other tuner type gives the
		/// channel dialog again.
		/// </summary>
		public static PopupUIElemetsBaseContext CreateChannelOrFilePropertiesDialog (DialogParams d)
		{
			Channel ch = d.GetChannelIfPossible ();

			if (ch == null) {
				return new PopupChannelProperties (d);
			}
			
			if (ch.m_TunerType == ETunerType.LocalFile) {
				return new PopupLocalFileProperties (d);
			}
			
			return new PopupChannelProperties (d); 
		}
		/// <summary>
		/// Bundles everything Create needs. The constructor also builds the ContextParams that each
		/// page receives as cp, copying in the bundle, creator, window and right-options flag.
		/// </summary>
		public class CreateParams
		{
			public ContextParams cp;

			public ELeftPanelMode LeftPanelMode;
			public MenuPanelInitParams Imps;
			public object Parent;
			public MyBundle State;
			public UIElementModelsViewCreator Creator;
			public AppWindow OwnerAppWindow;
			public bool bRightOptionsMode;
			/// <summary>
			/// Public field so page constructors can take it by ref and write the focus index back.
			/// </summary>
			public int FocusedItem;

			public CreateParams(ELeftPanelMode leftPanelMode,
				MenuPanelInitParams imps,
				object parent,
				MyBundle state,
				UIElementModelsViewCreator creator,
				AppWindow wnd,
				bool bRightOptionsMode,
				int focusedItem)
			{
				LeftPanelMode = leftPanelMode;
				Imps = imps;
				Parent = parent;
				State = state;
				Creator = creator;
				OwnerAppWindow = wnd;
				this.bRightOptionsMode = bRightOptionsMode;
				this.FocusedItem = focusedItem;

				// The ContextParams gets its own reference to the same bundle; later changes to
				// State on either object are not copied to the other.
				cp = new ContextParams (state, Creator, wnd);
				cp.bRightOptionsMode = bRightOptionsMode;

			}
		}
		public delegate LeftMenuPageModelContext CreateHookHandler(CreateParams p);
		 /// <summary>
		 /// Lets code outside this class supply page contexts before the built-in switch in Create;
		 /// with no subscribers the field stays null and the hook is skipped.
		 /// </summary>
		 static public event CreateHookHandler CreateHook = null;




	}
}
