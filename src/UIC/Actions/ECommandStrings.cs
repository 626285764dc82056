/*
 * Collects the command names the UI passes around as string constants, each identifier mapping to
 * the text used for that command. Several values differ from their identifiers, so compare against
 * the constant and not against a name spelled from memory. Because these are const fields, C#
 * copies their values into every assembly that uses them, so changing a value needs those
 * assemblies rebuilt.
 */
using UIC.Layouts;

namespace UIC.Actions
{
	public class ECommandStrings
	{
		/// <summary>
		/// The value is the short "CH", not the identifier's name.
		/// </summary>
		public const string SetChannel = "CH";
		public const string OpenNewChannel = "ChNew";
		public const string OpenBackgrond2Channel = "ChBg";
		public const string OpenBackgrondRecordChannel = "ChBgRecord";
		public const string SetChannelList = "SetChannelList";
		public const string EqualizerPanel = "EqualizerPanel";

		public const string Mute = "Mute";
		public const string Record = "Record";
		public const string StartRecord = "StartRecord";
		public const string Download = "Download";
		public const string StopRecord = "StopRecord";
		public const string CancelRecord = "CancelRecord";

		public const string Subtitle = "Subtitle";
		public const string SubtitleOnOff = "SubtitleOnOff";

		public const string ChangeAudio = "ChangeAudio";
		public const string PIP = "PIP";

		/// <summary>
		/// Stored as "ChProp", so lookups must use this constant and not the spelled-out name.
		/// </summary>
		public const string ChannelProperties = "ChProp";
		public const string TogglePIP = "TogglePIP";

		public const string StandBy = "StandBy";
		public const string Hibernate = "Hibernate";
		public const string PowerOff = "PowerOff";
		public const string Exit = "Exit";
		public const string ProgDVBSwitch = "ProgDVBSwitch";

		/// <summary>
		/// "AndroidPiP" is a separate string from PIP's "PIP", and ordinary string equality is
		/// case-sensitive, so the two never match each other.
		/// </summary>
		public const string AndroidPip = "AndroidPiP";

		public const string ScreenShot = "ScreenShot";
		public const string VolumeUp = "VolumeUp";
		public const string VolumeDown = "VolumeDown";
		public const string Zoom = "Zoom";
		public const string ZoomIn = "ZoomIn";
		public const string ZoomOut = "ZoomOut";
		public const string BrightnessPlus = "BrightnessPlus";
		public const string BrightnessMinus = "BrightnessMinus";
		public const string Ratio = "Ratio";
		public const string LetterBox = "LetterBox";

		/// <summary>
		/// Identifiers can't start with a digit, so the "3D" command is reached through V3D.
		/// </summary>
		public const string V3D = "3D";
		public const string V3DSwapLR = "3DSwapLR";
		public const string ParallaxPlus = "ParallaxPlus";
		public const string ParallaxMinus = "ParallaxMinus";

		public const string BackChannel = "BackChannel";
		public const string ForwardChannel = "ForwardChannel";
		public const string LastChannel = "LastChannel";

		public const string ToggleFavorite = "ToggleFavorite";

		public const string FullScreen = "FullScreen";
		public const string Maximization = "Maximization";
		public const string Minimization = "Minimization";
		public const string WindowMode = "WindowMode";
		public const string NormalWindowFullscreenMode = "NormalWindowFullscreenMode";

		public const string Play = "Play";
		/// <summary>
		/// TogglePause carries the value "Pause". SetPause and SetPlay are separate values for
		/// setting one state directly.
		/// </summary>
		public const string TogglePause = "Pause";
		public const string SetPause = "SetPause";
		public const string SetPlay = "SetPlay";
		public const string Stop = "Stop";
		public const string PlaybackFirst = "PlaybackFirst";		
		public const string PlaybackPrev = "PlaybackPrev";		
		public const string PlaybackNext = "PlaybackNext";		
		public const string PlaybackLast = "PlaybackLast";

		public const string ChannelInfo = "ChannelInfo";
		public const string Teletext = "Teletext";

		/// <summary>
		/// The OSD guide uses plain "EPG", and the GUI guide uses "EPG_Gui".
		/// </summary>
		public const string EPG_OSD = "EPG";
		public const string EPG_GUI = "EPG_Gui";

		public const string Scheduler = "Scheduler";

		public const string ChannelList = "ChannelList";
		public const string ChannelListGui = "ChannelListGui";

		public const string ShowOSDMainMenu = "ShowOSDMainMenu";

		public const string Up = "Up";
		public const string Down = "Down";
		public const string Left = "Left";
		public const string Right = "Right";

		public const string OK = "OK";
		public const string Back = "Back";

		public const string ChMinus = "ChMinus";
		public const string ChPlus = "ChPlus";
		public const string Up10x = "Up10x";
		public const string Down10x = "Down10x";

		/// <summary>
		/// Digit commands are single-character strings, named N0 to N9 because C# identifiers can't
		/// begin with a digit.
		/// </summary>
		public const string N0 = "0";
		public const string N1 = "1";
		public const string N2 = "2";
		public const string N3 = "3";
		public const string N4 = "4";
		public const string N5 = "5";
		public const string N6 = "6";
		public const string N7 = "7";
		public const string N8 = "8";
		public const string N9 = "9";

		public const string UpdateCurrentChannelList = "UpdateCurrentChannelList";

		public const string SwitchToFavorites = "SwitchToFavorites";
		public const string SwitchToHistory = "SwitchToHistory";

		public const string ToggleDislike = "ToggleDislike";
		public const string ToggleAdult = "ToggleAdult";
	}
}
