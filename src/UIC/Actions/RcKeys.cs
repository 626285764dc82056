/*
 * Holds remote-control key names as string constants. Unlike the command strings, many values are
 * human-readable labels with spaces, punctuation or other casing, such as "Power Off", "VOL+" or
 * "Zoom out". These values therefore can't be swapped for the command constants even where the
 * identifiers match.
 */
namespace UIC.Actions
{
	public class RcKeys
	{
		public const string Mute = "Mute";
		public const string Record = "Record";
		public const string Subtitles = "Subtitles";
		public const string ChangeAudio = "ChangeAudio";
		public const string PIP = "PIP";
		/// <summary>
		/// The value has a space, so it never equals a command string like "PowerOff".
		/// </summary>
		public const string PowerOff = "Power Off";
		public const string Exit = "Exit";
		public const string ScreenShot = "Screen Shot";
		/// <summary>
		/// Volume keys use the short labels "VOL+" and "VOL-", not the identifier names.
		/// </summary>
		public const string VolumeUp = "VOL+";
		public const string VolumeDown = "VOL-";
		public const string Zoom = "Zoom";
		public const string ZoomIn = "Zoom In";
		public const string ZoomOut = "Zoom out";
		public const string BrightnessPlus = "Brightness+";
		public const string BrightnessMinus = "Brightness-";
		public const string Ratio = "Ratio";
		public const string LastChannel = "Last channel";
		public const string FullScreen = "FullScreen";
		public const string Pause = "Pause";
		public const string Play = "Play";
		public const string Stop = "Stop";
		public const string Replay = "Replay";
		public const string Rewind = "Rewind";
		public const string Forward = "Forward";
		public const string Skip = "Skip";
		public const string Info = "Info";
		public const string Teletext = "Teletext";
		public const string EPG = "EPG";
		public const string Scheduler = "Scheduler";
		public const string Equalizer = "Equalizer";
		public const string ChannelList = "ChannelList";
		/// <summary>
		/// The Menu key's value is "Main".
		/// </summary>
		public const string Menu = "Main";
		  public const string Cancel = "Cancel";
		public const string OK = "OK";
		public const string Up = "Up";
		public const string Down = "Down";
		public const string Left = "Left";
		public const string Right = "Right";
		 /// <summary>
		 /// Channel keys are "CH+" and "CH-", while the command side uses "ChPlus" and "ChMinus".
		 /// </summary>
		 public const string ChPlus = "CH+";
		 public const string ChMinus = "CH-";
		 /// <summary>
		 /// Only the function-key number is stored; the colour in the identifier isn't part of the
		 /// value.
		 /// </summary>
		 public const string F1_Red = "F1";
		 public const string F2_Green = "F2";
		 public const string F3_Yellow = "F3";
		 public const string F4_Blue = "F4";
		 public const string F5 = "F5";
		 public const string F6 = "F6";
		 public const string F7 = "F7";
		 public const string F8 = "F8";
		 public const string F9 = "F9";
		 public const string Live = "Live";
		 public const string Shuffle = "ScreenShot";
		 public const string Timer = "Timer";
		 public const string Favorites = "Favorites";
		 /// <summary>
		 /// The value contains a slash: "A/B".
		 /// </summary>
		 public const string AB = "A/B";
		 public const string Setup = "Setup";
		 public const string OpenFile = "Play";
		 public const string Radio = "Radio";
		 public const string Sleep = "Sleep";
		 public const string Monitor = "Monitor";
		 public const string DVD_Angle = "DVD Angle";
		 public const string My_Music = "My Music";
		 public const string My_Pictures = "My Pictures";
		 public const string My_TV = "My TV";
		 public const string My_Videos = "My Videos";
		public const string TV_Jump = "TV/Jump";
		public const string Recorded_TV = "Recorded TV";
		public const string Preview = "Preview";
		public const string Tab = "Tab";
	}
}
