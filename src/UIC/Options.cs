using System;
using System.Collections.Generic;
using System.Text;

using Tools;
using NoPCL;

using ChList.Tree;

using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.Storage;

using EPG.Data;

using UIC.OptionsElements;
using UIC.Managers;

namespace UIC
{
	/// <summary>
	/// Static holder for UI settings. Each property setter updates the cached field and writes it
	/// straight to its configuration file; LoadSettingsIfFirstTime fills all fields from those
	/// files.
	/// </summary>
	public class Options
	{
		/// <summary>
		/// Section names used in the configuration files; changing them orphans values already
		/// stored.
		/// </summary>
		public const String ControlKey = "Controls";
		public const String UiKey = "UI";
		/// <summary>
		/// Public and mutable. The font-size clamps read these at call time, so changing them
		/// affects later loads and sets only.
		/// </summary>
		public static int MinFontSize = 30;
		public static int MaxFontSize = 300;
		public static int MinFontSize2 = 30;
		public static int MaxFontSize2 = 300;
		public static int DelayForAutomaticOpenFirstChannelInSearchListMS = 3000;
		public static int DelayForEnterOneCharByNumberMS = 3000;
		public static bool bDisableOfBufferingOSDMessage = true;
		#region enums
		public enum EProVersionRegistredState
		{
			None,
			Purchased,
			FreeRegion,
			CustomPro
		}

		public enum EColorScheme
		{
			Blue,
			Black,
			Grey,
			Red,
			Green2,
			Light
		};
		public enum EEnabledOrAuto
		{
			Disabled,
			Enabled,
			Auto
		};

		public enum ECloseListAfterSetChannelMode
		{
			NoClose,
			Close,
			SecondOK
		}

		public enum ELeftRightActions
		{
			Zoom,
			Volume,
			List_Properties,
			Timeshift
		}
		public enum ESetLastChannelMode
		{
			None,
			SetLastChannel,
			SetFirstChannelInList,
			ChannelList,
		}
		public enum EStartupWindowPosition
		{			
			Default,
			Stored,
			Fullscreen
		}
		#endregion enums
		#region public state
		public static bool _AdvancedMode;
		static bool _ExitDialog;
		static int _FontSize;
		static int _FontSize2;
		static bool _bAlwaysToShowTime = false;
		static int _TimeHorizontalPosition = 100;
		static TimeSpan _ChannelInfoAutoHideDelay;
		static bool _bMoreFormatInformation;
		static TimeSpan _MenuAutoHideDelay;
		static bool _RightMenuMode;
		static String _SkinFileName;
		static EColorScheme _ColorScheme;
		static int _OsdTransparency;
		static bool _bHiContrastFocus;
		static bool _bShowRadioEqualizer;
		static bool _bShowChannelParameters;
		static bool _bShowGuideDescriptionInChannelList;
		static bool _bChListOnAllScreenLandscape = false;
		static bool _bChListOnAllScreenPortret = false;
		static bool _bAbilityToEditTheList = false;
		static bool _bForceOneColumnList = false;
		static ETreeLayoutStyle _ChListStyleForLogos;
		static bool _bSearchInAllLists = false;
		static bool _bShowChannelInfoAfterSelectFromList = false;
		static bool _bShowAppMenuHeader = false;
		static bool _MultiWindow = false;
		static bool _StartApplicationAfterBoot = false;
		static ESetLastChannelMode _SetLastChannelOnStartMode;
		static EStartupWindowPosition _StartupWindowPosition;
		static bool _bCyclicMoving = false;
		static bool _bNextChannelByUpKey = false;
		static bool _bLeftKeyForBack = false;
		static bool _bDoubleClickVolumeButtonsToSwitch = false;
		static ELeftRightActions _LeftRightActions;
		static int _VolumeStep = 5;
		static int _SleepTimerDelay;
		static bool _bRightChannelDescriptioPanel = false;
		static ECloseListAfterSetChannelMode _CloseListAfterSetChannel;
		static bool _bRepeatAfterFinishOfList = false;
		static bool _bRandomNextChannelforLocals;
		static bool _bRecordSizeinBytes = false;
		static short _EqualizerPreset;
		static List<short> _UserPresetValues;
		static bool _bShowTimeshiftForRadio = false;
		static EEnabledOrAuto _bShowTimeshiftForTV;
		static String _LastTextFileForSource;
		static bool _bProVersionCheck = false;
		static EProVersionRegistredState _ProVersionRegistred = EProVersionRegistredState.None;
		static bool _ProVersionRegistredPurchased = false;
		#endregion
		#region public methods

		public static bool IsProVersion()
		{
			return true;
		}

		public static bool g_NeedRegistrationAfterStart = false;
		public static NetIniFile g_OsdForProgDVBIni = null;
		static NetIniFile _CommonIni = null;
		static NetIniFile _OsIni = null;

		/// <summary>
		/// Marks both files as unread so the next access rereads them from disk. Call this before
		/// LoadSettingsIfFirstTime(true) to pick up external edits.
		/// </summary>
		public static void BeforeReload()
		{
			CommonIni.SetNotReadedState();
			OsIni.SetNotReadedState();
		}

		static bool g_bFirstLoadSettings = true;
		public static bool LoadSettingsIfFirstTime(
			bool force
			)
		{
			String sLocalRegion = CPC.PlatformDepended.Localization.GetLocalRegion();

			// The flag is cleared before loading starts. A load that throws halfway is therefore
			// not retried on the next call unless force is passed.
			if (!g_bFirstLoadSettings && !force)
				return false;

			g_bFirstLoadSettings = false;

			// Must run before any setting is read. It may rename the old file, or split the common
			// file into the OS-specific one, and reads after that must see the migrated files.
			UpdateConfigsIfNeed();

			//load conroller settings
			if (CPC.Scanner.DvbHardwareScannerBandsManager._m != null)
				CPC.Scanner.DvbHardwareScannerBandsManager._m.Load();

			CpcEnginesOptions.LoadSettingsIfFirstTime(CommonIni);
			EnginesSettings.Load2(OsIni, CommonIni, sLocalRegion);

			VideoTapMode.LoadSettings();

			_bShowChannelInfoAfterSelectFromList = CommonIni.ReadBool(ControlKey, "ShowChannelInfoAfterSelectFromList", true);
			_bShowAppMenuHeader = CommonIni.ReadBool(ControlKey, "AppMenuHdr2", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.DefaultAppTopMenu));

			
			//load hot keys
			InputTypeManager.LoadSettings();

			//load video settings
			VideoOptionsManager.LoadSettings();

			//load epg grid settings
			EpgGridSettings.LoadSettings();

			//load scheduler settings
			SchedulerOptions.Load(OsIni);

			//load orientation lock settings (tablet)
			LockOrientation.LoadSettings();

			//load audio visualizer settings
			AudioVisualizationOptions.Load();

			//load settings
			_AdvancedMode = CommonIni.ReadBool(UiKey, "Advanced", false);
			_ExitDialog = CommonIni.ReadBool(UiKey, "ExitDialog", CPC.Customization.GlobalUI.bDefault_ForceExitDialog);
			Is24HTimeFormat = CommonIni.ReadBool(UiKey, "24HTimeFormat", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.DefaultIs24HMode));

			Tools.TimeFormat.b24HTimeMode2 = Is24HTimeFormat;
			
			// When the key is absent, the customization default is used and written back at once.
			// Later changes to that default then no longer affect this installation.
			if (CommonIni.IsKeyExists(ControlKey, "StartApplicationAfterBoot"))
			{
				_StartApplicationAfterBoot = CommonIni.ReadBool(ControlKey, "StartApplicationAfterBoot", false);
			}
			else
			{
				_StartApplicationAfterBoot = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.StartApplicationAfterBoot);
				CommonIni.WriteBool(ControlKey, "StartApplicationAfterBoot", _StartApplicationAfterBoot);
			}
			_MultiWindow = OsIni.ReadBool(ControlKey, "MultiWindow", true);
			_SetLastChannelOnStartMode = (ESetLastChannelMode)CommonIni.ReadInt(ControlKey, "SetLastChannelOnStart", (int)CPC.Customization.Manager.Current.GetDefault_SetLastChannelMode());
			// The default 1 is EStartupWindowPosition.Stored.
			_StartupWindowPosition = (EStartupWindowPosition)CommonIni.ReadInt(ControlKey, "StartupWindowPosition", 1);

			_RightMenuMode = CommonIni.ReadBool(UiKey, "RightMenuMode", false);
			_bCyclicMoving = CommonIni.ReadBool(ControlKey, "CyclicMoving", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.DefaultCyclicMoving));
			_bNextChannelByUpKey = CommonIni.ReadBool(ControlKey, "NextChannelByUpKey", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.NextChannelByUpKey));
			_bLeftKeyForBack = CommonIni.ReadBool(ControlKey, "LeftKeyForBack", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.LeftKeyForBack));
			_bDoubleClickVolumeButtonsToSwitch = CommonIni.ReadBool(ControlKey, "DblClickVolume", false);
			_LeftRightActions = (ELeftRightActions)CommonIni.ReadInt(ControlKey, "LeftRightActions", (int)CPC.Customization.Manager.Current.GetDefault_LeftRightActions());
			_SleepTimerDelay = CommonIni.ReadInt(ControlKey, "SleepTimerDelay", 15);
			_VolumeStep = CommonIni.ReadInt(ControlKey, "VolumeStep", 5);
			_bRightChannelDescriptioPanel = CommonIni.ReadBool(ControlKey, "RightChannelDescr", true);
			_CloseListAfterSetChannel = (ECloseListAfterSetChannelMode)CommonIni.ReadInt(ControlKey, "CloseListAfterSetChannel", (int)CPC.Customization.Manager.Current.GetDefault_CloseListAfterSetChannel());
			_bRepeatAfterFinishOfList = CommonIni.ReadBool(ControlKey, "Repeat", true);
			_bRandomNextChannelforLocals = CommonIni.ReadBool(ControlKey, "Random", false);
			// Stored in whole seconds. SaveTimeShiftSettings truncates fractions, so 2.7 s is
			// saved as 2.
			HybridTimeShift.m_TimeshiftStep = TimeSpan.FromSeconds(CommonIni.ReadInt(ControlKey, "TimeshiftStep", CPC.Customization.Manager.Current.GetTimeShiftStepInSeconds()));
			HybridTimeShift.m_MaxScaleDuration = TimeSpan.FromSeconds(CommonIni.ReadInt(ControlKey, "MaxScaleDuration", CPC.Customization.Manager.Current.GetTimeShiftMaxScaleDurationInSeconds()));

			OpenUrlManager.LoadSettings(CommonIni);

			_bRecordSizeinBytes = CommonIni.ReadBool(UiKey, "RecordSizeinBytes", false);

			// An empty string is used when no skin is stored.
			_SkinFileName = OsdForProgDVBIni.ReadString(UiKey, "SkinFileName", "");
			_ColorScheme = (EColorScheme)OsdForProgDVBIni.ReadInt(UiKey, "BlackTheme", (int)CPC.Customization.Manager.Current.GetDefault_ColorScheme());
			// -1 is returned when the key is absent.
			_OsdTransparency = OsdForProgDVBIni.ReadInt(UiKey, "OsdTransparency", -1);
			_bHiContrastFocus = CommonIni.ReadBool(UiKey, "HiContrastFocus", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.HighVisibleColorScheme));
			_bShowRadioEqualizer = CommonIni.ReadBool(UiKey, "ShowRadioEq", false);
			int nFontSize = OsIni.ReadInt(UiKey, "FontSize", CPC.Customization.Manager.Current.GetDefault_FontSize());
			// Clamped to [MinFontSize, MaxFontSize]; with the defaults, 500 becomes 300 and 10
			// becomes 30.
			_FontSize = Math.Max(MinFontSize, Math.Min(MaxFontSize, nFontSize));

			int nRadioFontSize = OsIni.ReadInt(UiKey, "FontSize2", 100);
			_FontSize2 = Math.Max(MinFontSize2, Math.Min(MaxFontSize2, nRadioFontSize));

			TopMostOptions.Load();

			_bAlwaysToShowTime = CommonIni.ReadBool(UiKey, "bAlwaysToShowTime", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.AlwaysToShowTime));
			_TimeHorizontalPosition = CommonIni.ReadInt(UiKey, "TimePosition", 100);
			_bMoreFormatInformation = CommonIni.ReadBool(UiKey, "FormatInChInfo", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.FormatInChInfo));
			// Stored in milliseconds. Values under 2 ms, including 0 and negatives, are replaced
			// by 2 seconds (2000 ms). The setter does not apply this floor; it is applied only
			// here on load.
			_ChannelInfoAutoHideDelay = TimeSpan.FromMilliseconds(CommonIni.ReadInt(UiKey, "ChannelInfoWindowDelay", CPC.Customization.Manager.Current.GetDefault_ChannelInfoAutoHideDelay()));
			if (_ChannelInfoAutoHideDelay.TotalMilliseconds < 2)
				_ChannelInfoAutoHideDelay = TimeSpan.FromSeconds(2);
			_MenuAutoHideDelay = TimeSpan.FromMilliseconds(CommonIni.ReadInt(UiKey, "MenuAutoHideDelay", CPC.Customization.Manager.Current.GetDefault_MenuAutoHideDelay()));
			if (_MenuAutoHideDelay.TotalMilliseconds < 2)
				_MenuAutoHideDelay = TimeSpan.FromSeconds(2);
			AnimationManager.LoadSettings();

			_bShowTimeshiftForRadio = CommonIni.ReadBool(UiKey, "ShowTimeshiftForRadio", true);
			_bShowTimeshiftForTV = (EEnabledOrAuto)CommonIni.ReadInt(UiKey, "TVChInfoShowTimeshift", (int)CPC.Customization.Manager.Current.GetDefault_ShowTimeshiftForTV());

			_bShowChannelParameters = CommonIni.ReadBool(UiKey, "bShowChannelParameters", false);
			_bShowGuideDescriptionInChannelList = CommonIni.ReadBool(UiKey, "ShowGuideDescr", false);
			// The default is the field's current value: false on the first load, or the previous
			// value on a forced reload.
			_bChListOnAllScreenPortret = OsIni.ReadBool(UiKey, "ChListOnAllScreenPort", _bChListOnAllScreenPortret);
			_bChListOnAllScreenLandscape = OsIni.ReadBool(UiKey, "ChListOnAllScreen", _bChListOnAllScreenLandscape);

			_bForceOneColumnList = OsIni.ReadBool(UiKey, "OneColumnList", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ForceOneColumnList));
			_ChListStyleForLogos = (ETreeLayoutStyle)OsIni.ReadInt(UiKey, "ChListStyleForLogos", 0);
			_bAbilityToEditTheList = OsIni.ReadBool(UiKey, "AbilityToEditTheList", true);
			_bSearchInAllLists = OsIni.ReadBool(UiKey, "SearchInAllLists", true);

			// -100 is the value used when no preset is stored.
			_EqualizerPreset = (short)CommonIni.ReadInt("Audio", "EqualizerPreset", -100);
			String sUserPresetValues = CommonIni.ReadString("Audio", "UserPresetValues", "");
			_UserPresetValues = new List<short>();
			if (!String.IsNullOrEmpty(sUserPresetValues))
			{
				// A value such as "10;-5;3" becomes the list [10, -5, 3]. An empty or missing
				// value gives an empty list, never null.
				String[] sValues = sUserPresetValues.Split(';');
				foreach (String s in sValues)
				{
					_UserPresetValues.Add((short)MyStrings.SafeToInt(s));
				}
			}
			_LastTextFileForSource = OsIni.ReadString("Files", "LastTextFileForSource", "");
			
			_bProVersionCheck = OsIni.ReadBool(UiKey, "ProVersionCheck", false);
			_ProVersionRegistredPurchased = OsIni.ReadBool(UiKey, "ProRegistred", _ProVersionRegistredPurchased);
			
			// Set on every load from IsProVersion(). The bUseXmlReader key written by the property
			// setter is not read here.
			EPG.Data.Import.bUseXmlReaderAlways = IsProVersion();

			return true;
		}


		/// <summary>
		/// One-time migration of configuration files. Failures are swallowed so a locked or missing
		/// file never stops startup; the old files are then left as they were.
		/// </summary>
		static void UpdateConfigsIfNeed()
		{
			const String sOldName = "ProgTVAndroid.ini";
			const String sNewName = "ProgTV.ini";
			const String sNewestName = Tools.MyFolders.OsDependedIniFileName;


			PclFile iniFileOld = Tools.MyFolders.GetDataPath().OpenFileInfo(sOldName);
			// If ProgTV.ini already exists, the old-named file is deleted. Otherwise it is moved
			// to become ProgTV.ini, so settings from the old name are kept.
			if (iniFileOld.IsExists())
			{
				//remove old named ini file
				try
				{
					PclFile iniFileCommon = Tools.MyFolders.GetDataPath().OpenFileInfo(sNewName);
					if (iniFileCommon.IsExists())
						iniFileOld.DeleteFile();
					else
						iniFileOld.MoveTo(iniFileCommon);
				}
				catch (Exception)
				{
				}
			}

			// The split happens only while no ProgTV.*.ini file exists yet. The whole common file
			// is copied to the OS-specific file, and then the engine-related sections are stripped
			// from the common file.
			String[] sFileNames = Tools.MyFolders.GetDataPath().GetShortFileNames("ProgTV.*.ini");
			if (sFileNames == null || sFileNames.Length == 0)
			{
				PclFile iniFileCommon = Tools.MyFolders.GetDataPath().OpenFileInfo(sNewName);
				if (iniFileCommon.IsExists())
				{
					try
					{
						PclFile iniFileOsDepended = Tools.MyFolders.GetDataPath().OpenFileInfo(sNewestName);
						iniFileCommon.CopyTo(iniFileOsDepended);

						// EnableSubtitles is read before the ProgEngine section is deleted and
						// written back afterwards, so it is the only key of that section left in
						// the common file.
						bool bEnableSubtitles = CommonIni.ReadBool("ProgEngine", "EnableSubtitles");
						CommonIni.DeleteSection("Codecs");
						CommonIni.DeleteSection("TS");
						CommonIni.DeleteSection("Record");
						CommonIni.DeleteSection("RecordTr");
						CommonIni.DeleteSection("ProgEngine");
						CommonIni.DeleteSection("AV");
						CommonIni.DeleteSection("Scheduler");
						CommonIni.WriteBool("ProgEngine", "EnableSubtitles", bEnableSubtitles);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public static void SaveTimeShiftSettings()
		{
			CommonIni.WriteInt(ControlKey, "TimeshiftStep", (int)HybridTimeShift.m_TimeshiftStep.TotalSeconds);
			CommonIni.WriteInt(ControlKey, "MaxScaleDuration", (int)HybridTimeShift.m_MaxScaleDuration.TotalSeconds);
		}

		/// <summary>
		/// Returns true only when the flag is missing or true, and clears it in the same call. A
		/// second call therefore returns false.
		/// </summary>
		public static bool IsFirstStart()
		{
			if (CommonIni.ReadBool(UiKey, "IsFirstStart", true))
			{
				CommonIni.WriteBool(UiKey, "IsFirstStart", false);
				return true;
			}
			return false;
		}

		#endregion
		#region public properties

		public static Boolean AdvancedMode
		{
			get
			{
				return _AdvancedMode;
			}
			set
			{
				_AdvancedMode = value;
				CommonIni.WriteBool(UiKey, "Advanced", _AdvancedMode);
			}
		}
		public static Boolean ExitDialog
		{
			get
			{
				return _ExitDialog;
			}
			set
			{
				_ExitDialog = value;
				CommonIni.WriteBool(UiKey, "ExitDialog", _ExitDialog);
			}
		}
		public static Boolean Is24HTimeFormat
		{
			get
			{
				return Tools.TimeFormat.b24HTimeMode2;
			}
			set
			{
				// Writes only on an actual change, so assigning the current value during load does
				// not touch the file.
				if (Tools.TimeFormat.b24HTimeMode2 != value)
				{
					Tools.TimeFormat.b24HTimeMode2 = value;
					CommonIni.WriteBool(UiKey, "24HTimeFormat", Tools.TimeFormat.b24HTimeMode2);
				}
			}
		}
		public static int FontSize
		{
			get { return _FontSize; }
			set
			{
				// The same clamp as on load, using the limits as they are at the time of the set.
				_FontSize = Math.Max(MinFontSize, Math.Min(MaxFontSize, value));
				OsIni.WriteInt(UiKey, "FontSize", _FontSize);
			}
		}
		public static int FontSize2
		{
			get { return _FontSize2; }
			set
			{
				_FontSize2 = Math.Max(MinFontSize2, Math.Min(MaxFontSize2, value));
				OsIni.WriteInt(UiKey, "FontSize2", _FontSize2);
			}
		}
		public static bool bAlwaysToShowTime
		{
			get { return _bAlwaysToShowTime; }
			set
			{
				_bAlwaysToShowTime = value;
				CommonIni.WriteBool(UiKey, "bAlwaysToShowTime", _bAlwaysToShowTime);
			}
		}
		public static int TimeHorizontalPosition
		{
			get { return _TimeHorizontalPosition; }
			set
			{
				_TimeHorizontalPosition = value;
				CommonIni.WriteInt(UiKey, "TimePosition", value);
			}
		}
		public static TimeSpan ChannelInfoAutoHideDelay
		{
			get { return _ChannelInfoAutoHideDelay; }
			set
			{
				_ChannelInfoAutoHideDelay = value;
				// Saved in milliseconds with fractions truncated. No lower bound is applied here,
				// only on the next load.
				CommonIni.WriteInt(UiKey, "ChannelInfoWindowDelay", (int)_ChannelInfoAutoHideDelay.TotalMilliseconds);
			}
		}
		public static Boolean bMoreFormatInformation
		{
			get
			{
				return _bMoreFormatInformation;
			}
			set
			{
				_bMoreFormatInformation = value;
				CommonIni.WriteBool(UiKey, "FormatInChInfo", _bMoreFormatInformation);
			}
		}
		public static TimeSpan MenuAutoHideDelay
		{
			get { return _MenuAutoHideDelay; }
			set
			{
				_MenuAutoHideDelay = value;
				CommonIni.WriteInt(UiKey, "MenuAutoHideDelay", (int)_MenuAutoHideDelay.TotalMilliseconds);
			}
		}
		public static Boolean RightMenuMode
		{
			get
			{
				return _RightMenuMode;
			}
			set
			{
				_RightMenuMode = value;
				CommonIni.WriteBool(UiKey, "RightMenuMode", _RightMenuMode);
			}
		}
		public static String SkinFileName
		{
			get
			{
				return _SkinFileName;
			}
			set
			{
				_SkinFileName = value;
				OsdForProgDVBIni.WriteString(UiKey, "SkinFileName", _SkinFileName);
			}
		}
		public static EColorScheme ColorScheme
		{
			get { return _ColorScheme; }
			set
			{
				_ColorScheme = value;
				OsdForProgDVBIni.WriteInt(UiKey, "BlackTheme", (Int32)_ColorScheme);
			}
		}
		public static Int32 OsdTransparency
		{
			get { return _OsdTransparency; }
			set
			{
				_OsdTransparency = value;
				OsdForProgDVBIni.WriteInt(UiKey, "OsdTransparency", _OsdTransparency);
			}
		}
		public static Boolean bHiContrastFocus
		{
			get
			{
				return _bHiContrastFocus;
			}
			set
			{
				_bHiContrastFocus = value;
				CommonIni.WriteBool(UiKey, "HiContrastFocus", _bHiContrastFocus);
			}
		}
		public static Boolean bShowRadioEqualizer
		{
			get
			{
				return _bShowRadioEqualizer;
			}
			set
			{
				_bShowRadioEqualizer = value;
				CommonIni.WriteBool(UiKey, "ShowRadioEq", _bShowRadioEqualizer);
			}
		}
		public static Boolean bShowChannelParameters
		{
			get
			{
				return _bShowChannelParameters;
			}
			set
			{
				_bShowChannelParameters = value;
				CommonIni.WriteBool(UiKey, "bShowChannelParameters", _bShowChannelParameters);
			}
		}
		public static Boolean bShowGuideDescriptionInChannelList
		{
			get
			{
				return _bShowGuideDescriptionInChannelList;
			}
			set
			{
				_bShowGuideDescriptionInChannelList = value;
				CommonIni.WriteBool(UiKey, "ShowGuideDescr", _bShowGuideDescriptionInChannelList);
			}
		}
		/// <summary>
		/// Portrait and landscape keep separate values, chosen by the window's current orientation.
		/// </summary>
		public static Boolean GetChListOnAllScreen(AppWindows.AppWindow w)
		{
			return w.DisplayState.IsPortrait ? _bChListOnAllScreenPortret : _bChListOnAllScreenLandscape;
		}
		public static void SetChListOnAllScreen(AppWindows.AppWindow w, Boolean value)
		{
			if (w.DisplayState.IsPortrait)
			{
				// The assignment inside the call updates the field and passes the new value in one
				// step.
				OsIni.WriteBool(UiKey, "ChListOnAllScreenPort", _bChListOnAllScreenPortret = value);
			}
			else
			{
				OsIni.WriteBool(UiKey, "ChListOnAllScreen", _bChListOnAllScreenLandscape = value);
			}
		}
		public static bool bAbilityToEditTheList {
            get
            {
                return false;
            }
			set
			{
				_bAbilityToEditTheList = value;
				OsIni.WriteBool(UiKey, "AbilityToEditTheList", _bAbilityToEditTheList);
			}
		}
		public static Boolean bForceOneColumnList
		{
			get { return _bForceOneColumnList; }
			set
			{
				_bForceOneColumnList = value;
				OsIni.WriteBool(UiKey, "OneColumnList", _bForceOneColumnList);
			}
		}
		public static Boolean bChListCompactStyle
		{
			get
			{
				return false;
			}
		}
		public static ETreeLayoutStyle ChListStyleForLogos
		{
			get { return _ChListStyleForLogos; }
			set
			{
				_ChListStyleForLogos = value;
				OsIni.WriteInt(UiKey, "ChListStyleForLogos", (int)_ChListStyleForLogos);
			}
		}
		public static Boolean bSearchInAllLists
		{
			get
			{
				return _bSearchInAllLists;
			}
			set
			{
				_bSearchInAllLists = value;
				OsIni.WriteBool(UiKey, "SearchInAllLists", _bSearchInAllLists);
			}
		}
		/// <summary>
		/// Has no stored value of its own; it mirrors ExitDialog.
		/// </summary>
		public static bool bDoubleBackForExit
		{
			get
			{
				return ExitDialog;
			}
		}
		public static Boolean bShowChannelInfoAfterSelectFromList
		{
			get
			{
				return _bShowChannelInfoAfterSelectFromList;
			}
			set
			{
				_bShowChannelInfoAfterSelectFromList = value;
				CommonIni.WriteBool(ControlKey, "ShowChannelInfoAfterSelectFromList", _bShowChannelInfoAfterSelectFromList);
			}
		}
		public static Boolean bShowAppMenuHeader
		{
			get
			{
				return _bShowAppMenuHeader;
			}
			set
			{
				// Writing and raising OnShowAppMenuHeaderChanged happen only when the value really
				// changes.
				if (_bShowAppMenuHeader != value)
				{
					_bShowAppMenuHeader = value;
					CommonIni.WriteBool(ControlKey, "AppMenuHdr2", _bShowAppMenuHeader);
					if (OnShowAppMenuHeaderChanged != null)
						OnShowAppMenuHeaderChanged();
				}
			}
		}
		public static NoPCL.SimpleEventHandler OnShowAppMenuHeaderChanged;
		public static Boolean bMultiWindow
		{
			get
			{
				return _MultiWindow;
			}
			set
			{
				_MultiWindow = value;
				OsIni.WriteBool(ControlKey, "MultiWindow", _MultiWindow);
			}
		}
		public static Boolean bStartApplicationAfterBoot
		{
			get
			{
				return _StartApplicationAfterBoot;
			}
			set
			{
				_StartApplicationAfterBoot = value;
				CommonIni.WriteBool(ControlKey, "StartApplicationAfterBoot", _StartApplicationAfterBoot);
			}
		}
		public static ESetLastChannelMode SetLastChannelOnStartMode
		{
			get
			{
				return _SetLastChannelOnStartMode;
			}
			set
			{
				_SetLastChannelOnStartMode = value;
				CommonIni.WriteInt(ControlKey, "SetLastChannelOnStart", (int)_SetLastChannelOnStartMode);
			}
		}
		public static EStartupWindowPosition StartupWindowPosition
		{
			get { return _StartupWindowPosition; }
			set
			{
				_StartupWindowPosition = value;
				CommonIni.WriteInt(ControlKey, "StartupWindowPosition", (int)_StartupWindowPosition);
			}
		}
		public static Boolean bCyclicMoving
		{
			get
			{
				return _bCyclicMoving;
			}
			set
			{
				_bCyclicMoving = value;
				CommonIni.WriteBool(ControlKey, "CyclicMoving", _bCyclicMoving);
			}
		}
		public static Boolean bNextChannelByUpKey
		{
			get
			{
				return _bNextChannelByUpKey;
			}
			set
			{
				_bNextChannelByUpKey = value;
				CommonIni.WriteBool(ControlKey, "NextChannelByUpKey", _bNextChannelByUpKey);
			}
		}
		public static Boolean bLeftKeyForBack
		{
			get
			{
				return _bLeftKeyForBack;
			}
			set
			{
				_bLeftKeyForBack = value;
				CommonIni.WriteBool(ControlKey, "LeftKeyForBack", _bLeftKeyForBack);
			}
		}
		public static Boolean bDoubleClickVolumeButtonsToSwitch
		{
			get
			{
				return _bDoubleClickVolumeButtonsToSwitch;
			}
			set
			{
				_bDoubleClickVolumeButtonsToSwitch = value;
				CommonIni.WriteBool(ControlKey, "DblClickVolume", _bDoubleClickVolumeButtonsToSwitch);
			}
		}
		public static ELeftRightActions LeftRightActions
		{
			get { return _LeftRightActions; }
			set
			{
				_LeftRightActions = value;
				CommonIni.WriteInt(ControlKey, "LeftRightActions", (int)_LeftRightActions);
			}
		}
		public static int VolumeStep
		{
			get
			{
				return _VolumeStep;
			}
			set
			{
				_VolumeStep = value;
				CommonIni.WriteInt(ControlKey, "VolumeStep", _VolumeStep);
			}
		}
		public static int SleepTimerDelay
		{
			get { return _SleepTimerDelay; }
			set
			{
				_SleepTimerDelay = value;
				CommonIni.WriteInt(ControlKey, "SleepTimerDelay", _SleepTimerDelay);
			}
		}
		public static Boolean bRightChannelDescriptioPanel
		{
			get
			{
				return _bRightChannelDescriptioPanel;
			}
			set
			{
				_bRightChannelDescriptioPanel = value;
				CommonIni.WriteBool(ControlKey, "RightChannelDescr", _bRightChannelDescriptioPanel);
			}
		}
		public static ECloseListAfterSetChannelMode CloseListAfterSetChannel
		{
			get
			{
				return _CloseListAfterSetChannel;
			}
			set
			{
				_CloseListAfterSetChannel = value;
				CommonIni.WriteInt(ControlKey, "CloseListAfterSetChannel", (int)_CloseListAfterSetChannel);
			}
		}
		public static Boolean bRepeatAfterFinishOfList
		{
			get
			{
				return _bRepeatAfterFinishOfList;
			}
			set
			{
				_bRepeatAfterFinishOfList = value;
				CommonIni.WriteBool(ControlKey, "Repeat", _bRepeatAfterFinishOfList);
			}
		}
		public static Boolean bRandomNextChannelforLocals
		{
			get
			{
				return _bRandomNextChannelforLocals;
			}
			set
			{
				_bRandomNextChannelforLocals = value;
				CommonIni.WriteBool(ControlKey, "Random", _bRandomNextChannelforLocals);
			}
		}
		public static Boolean bRecordSizeinBytes
		{
			get
			{
				return _bRecordSizeinBytes;
			}
			set
			{
				_bRecordSizeinBytes = value;
				CommonIni.WriteBool(UiKey, "RecordSizeinBytes", _bRecordSizeinBytes);
			}
		}

		public static String CurrentOpenFileDir
		{
			get { return OsIni.ReadString("State", "CurrentOpenFileDir", "/"); }
			set { OsIni.WriteString("State", "CurrentOpenFileDir", value); }
		}

		public static String ExportPath
		{
			get { return OsIni.ReadString(Options.UiKey, "ExportPath"); }
			set { OsIni.WriteString(Options.UiKey, "ExportPath", value); }
		}

		public static short EqualizerPreset
		{
			get
			{
				return _EqualizerPreset;
			}
			set
			{
				// Skips the file write when the preset is unchanged.
				if (_EqualizerPreset != value)
				{
					_EqualizerPreset = value;
					CommonIni.WriteInt("Audio", "EqualizerPreset", _EqualizerPreset);
				}
			}
		}

		public static List<short> UserPresetValues
		{
			get
			{
				return _UserPresetValues;
			}
			set
			{
				// value must not be null. An element-wise equal list causes no write. The caller's
				// list object itself is kept, so later changes made to it by the caller are not
				// saved.
				Boolean bIsEqual = _UserPresetValues.Count == value.Count;
				for (Int32 i = 0; i < value.Count && bIsEqual; ++i)
				{
					bIsEqual = _UserPresetValues[i] == value[i];
				}
				if (!bIsEqual)
				{
					// Serialises as "1;2;3" for [1, 2, 3]; the trailing separator is removed. An
					// empty list is saved as an empty string.
					StringBuilder oSB = new StringBuilder();
					foreach (Int16 n in value)
					{
						oSB.Append(n);
						oSB.Append(';');
					}
					if (oSB.Length > 0)
						oSB.Remove(oSB.Length - 1, 1);
					_UserPresetValues = value;
					CommonIni.WriteString("Audio", "UserPresetValues", oSB.ToString());
				}
			}
		}

		public static Boolean bShowTimeshiftForRadio
		{
			get
			{
				return _bShowTimeshiftForRadio;
			}
			set
			{
				_bShowTimeshiftForRadio = value;
				CommonIni.WriteBool(UiKey, "ShowTimeshiftForRadio", _bShowTimeshiftForRadio);
			}
		}
		public static EEnabledOrAuto ShowTimeshiftForTV
		{
			get
			{
				return _bShowTimeshiftForTV;
			}
			set
			{
				_bShowTimeshiftForTV = value;
				CommonIni.WriteInt(UiKey, "TVChInfoShowTimeshift", (Int32)_bShowTimeshiftForTV);
			}
		}

		public static String LastTextFileForSource
		{
			get
			{
				return _LastTextFileForSource;
			}
			set
			{
				_LastTextFileForSource = value;
				_OsIni.WriteString("Files", "LastTextFileForSource", _LastTextFileForSource);
			}
		}

		public static Boolean bProVersionCheck
		{
			get
			{
				return _bProVersionCheck;
			}
			set
			{
				if (_bProVersionCheck != value)
				{
					_bProVersionCheck = value;
					OsIni.WriteBool(UiKey, "ProVersionCheck", _bProVersionCheck);
				}
			}
		}

		public static EProVersionRegistredState ProVersionRegistred
		{
			get
			{
				// The persisted Purchased flag takes precedence. Only Purchased is written to the
				// file, so FreeRegion and CustomPro last only for the current run.
				return _ProVersionRegistredPurchased ? EProVersionRegistredState.Purchased : _ProVersionRegistred;
			}
			set
			{
				_ProVersionRegistred = value;
				_ProVersionRegistredPurchased = value == EProVersionRegistredState.Purchased;
				if (OsIni != null)
					OsIni.WriteBool(UiKey, "ProRegistred", _ProVersionRegistredPurchased);
			}
		}
		public static bool bUseXmlReader
		{
			get { return EPG.Data.Import.bUseXmlReaderAlways; }
			set
			{
				EPG.Data.Import.bUseXmlReaderAlways = value;
				CommonIni.WriteBool(UiKey, "bUseXmlReader", EPG.Data.Import.bUseXmlReaderAlways);
			}
		}

		public static NetIniFile CommonIni
		{
			get
			{
				// Created lazily on first use; the shared file is ProgTV.ini in the data folder.
				if (_CommonIni == null)
					_CommonIni = new NetIniFile(Tools.MyFolders.GetDataPath().OpenFileInfo("ProgTV.ini"));
				return _CommonIni;
			}
		}

		public static NetIniFile OsIni
		{
			get
			{
				// Created lazily. This OS-specific file receives the engine sections split off by
				// UpdateConfigsIfNeed.
				if (_OsIni == null)
					if (_OsIni == null)
						_OsIni = new NetIniFile(Tools.MyFolders.GetDataPath().OpenFileInfo(Tools.MyFolders.OsDependedIniFileName));
				return _OsIni;
			}
		}

		public static NetIniFile OsdForProgDVBIni
		{
			get
			{
				// When not assigned from outside, this falls back to CommonIni. Skin, colour
				// scheme and transparency then live in the common file.
				if (g_OsdForProgDVBIni == null)
					g_OsdForProgDVBIni = CommonIni;
				return g_OsdForProgDVBIni;
			}
		}
		#endregion
	}
}
