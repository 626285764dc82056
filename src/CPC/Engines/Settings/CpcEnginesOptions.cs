/*
 * Holds engine-wide settings as static fields read from one NetIniFile, and writes each change
 * straight back to it. LoadSettingsIfFirstTime must run first, because it stores the ini and fills
 * the fields, and most setters write through _Ini. PlaybackWays keeps one PlaybackWay per codec
 * class. Each PlaybackWay reads and saves its decoding method under ProgEngineCodecs and appends
 * an alias=value pair to the engine's option string. AllSettings groups the settings objects from
 * EnginesSettings. On first run, CheckFirstLoad copies values into them from MeldaTraEngine.ini in
 * the data folder.
 */
using BaseTypes;
using System;
using System.Collections.Generic;
using System.Text;
using Tools;
using BaseEngineCP;
using CPC.Engines.MP;
using CPC.Engines.MultiChannel;
using CPC.Customization;

namespace CPC.Engines.Settings
{
    //НАСТРОЙКИ ПРОГРАММЫ! ВЕЗДЕ В МАССУ
    public class CpcEnginesOptions
    {
        /// <summary>
        /// Set only by LoadSettingsIfFirstTime; every setter except EnableLog uses it without a
        /// null check.
        /// </summary>
        private static NetIniFile _Ini = null; /////===== ОСНОВНОЙ INI ФАЙЛ
        public static NetIniFile Ini { get { return _Ini; } }

        private static string _RecordFormat;
        private static ELogMode _LogEnabled;

        private static bool _bUseGlobalVolume = false;
        private static int _Volume = 100;			//0..100
        private static bool _Mute;

        private static int _Brightness = 0;
        private static int _Contrast = 0;
        private static int _Saturation = 0;
        private static int _Hue = 0;

        private static bool _bStopEngineInBackground;
        private static bool _bStopRadioInBackground;

        public const string ControlKey = "Controls";
        public const string UiKey = "UI";


        /// <summary>
        /// Kept without the .txt extension when read from UI/Loc or set through Localization.
        /// </summary>
        public static string _Localization;

        public static string RecordFormat
        {
            get { return _RecordFormat; }
            set
            {
                // Like most setters here, this one writes to the ini only when the value changes,
                // so assigning the same value does no I/O.
                if (_RecordFormat != value)
                {
                    _RecordFormat = value;
                    _Ini.WriteString("AVManager_Record", "RecordFormat", _RecordFormat);
                }
            }
        }

        public static bool bLogEnabled
        {
            // True for every mode except Disabled.
            get { return _LogEnabled != ELogMode.Disabled; }
        }

        public static ELogMode LogEnabled
        {
            get { return _LogEnabled; }
        }

        /// <summary>
        /// Returns whether the mode changed. Before LoadSettingsIfFirstTime, while _Ini is null,
        /// only the field is updated.
        /// </summary>
        public static bool EnableLog(ELogMode v)
        {
            if (_LogEnabled != v)
            {
                _LogEnabled = v;
                if (_Ini != null)
                    _Ini.WriteInt("Debug", "Logs", (int)_LogEnabled);

                return true;
            }
            return false;
        }

        public static bool bUseGlobalVolume
        {
            get { return _bUseGlobalVolume; }
            set
            {
                if (_bUseGlobalVolume != value)
                {
                    _bUseGlobalVolume = value;
                    _Ini.WriteBool("Audio", "bUseGlobalVolume", _bUseGlobalVolume);
                }
            }
        }


        /// <summary>
        /// Raised with null sender and arguments after Volume or Mute changes, before the new value
        /// is written to the ini.
        /// </summary>
        public static EventHandler AudioLevelChanged = null;

        public static int Volume
        {
            get
            {
                return _Volume;
            }
            set
            {
                // Clamped before comparing: 150 stores 100 and -5 stores 0, so setting 150 again
                // after that is a no-op and raises no event.
                var nv = Math.Max(0, Math.Min(value, 100));
                if (_Volume != nv)
                {
                    _Volume = nv;

                    if (AudioLevelChanged != null)
                        AudioLevelChanged(null, null);

                    _Ini.WriteInt("Audio", "Volume", _Volume);
                }
            }
        }

        public static bool Mute
        {
            get { return _Mute; }
            set
            {
                if (_Mute != value)
                {
                    _Mute = value;

                    if (AudioLevelChanged != null)
                        AudioLevelChanged(null, null);


                    _Ini.WriteBool("Audio", "Mute", _Mute);
                }
            }
        }

        public static double BrightnessDouble
        {
            // Maps brightness onto a fraction: 50 gives (50 + 100) / 200 = 0.75, -100 gives 0 and
            // 100 gives 1.
            get { return ((double)_Brightness + 100f) / 200f; }
            set
            {
                var nv = (int)(value * 200d - 100);
                if (_Brightness != nv)
                {
                    // The inverse mapping: 0.75 * 200 - 100 = 50. The fraction is truncated by the
                    // int cast. The check compares the stored int with the converted value.
                    _Ini.WriteInt("Video", "Brightness", _Brightness = nv);
                }
            }
        }
        /// <summary>
        /// Shares _Brightness and the Video/Brightness key with BrightnessDouble, so each property
        /// sees changes made through the other.
        /// </summary>
        public static int Brightness
        {
            get { return _Brightness; }
            set
            {
                if (_Brightness != value)
                {
                    _Ini.WriteInt("Video", "Brightness", _Brightness = value);
                }
            }
        }

        public static int Contrast
        {
            get { return _Contrast; }
            set
            {
                if (_Contrast != value)
                {
                    _Ini.WriteInt("Video", "Contrast", _Contrast = value);
                }
            }
        }

        public static int Saturation
        {
            get { return _Saturation; }
            set
            {
                if (_Saturation != value)
                {
                    _Ini.WriteInt("Video", "Saturation", _Saturation = value);
                }
            }
        }

        public static int Hue
        {
            get { return _Hue; }
            set
            {
                if (_Hue != value)
                {
                    _Ini.WriteInt("Video", "Hue", _Hue = value);
                }
            }
        }


        /// <summary>
        /// Each call replaces _Ini and reads every field again; nothing checks for an earlier call.
        /// Defaults come from CpcEnginesCustomManager.Current and, for volume, from CpcApi2.Owner.
        /// </summary>
        public static void LoadSettingsIfFirstTime(NetIniFile ini)
        {
            _Ini = ini;

            _LogEnabled = (ELogMode)_Ini.ReadInt("Debug", "Logs", (int)CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_LogMode());

            _bStopRadioInBackground = _Ini.ReadBool(ControlKey, "StopRadioInBackground", false);
            _bStopEngineInBackground = _Ini.ReadBool(ControlKey, "bStopEngineInBackground", true);

            _bUseGlobalVolume = _Ini.ReadBool("Audio", "bUseGlobalVolume", CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.NotUseGlobalVolume));
            // Without an owner, the default is the current _Volume, initially 100. The stored
            // value bypasses the setter's 0..100 clamp.
            _Volume = _Ini.ReadInt("Audio", "Volume", CpcApi2.Owner!=null ? CpcApi2.Owner.GetDefaultVolume() : _Volume);
            _Mute = _Ini.ReadBool("Audio", "Mute", false);

            _Brightness = _Ini.ReadInt("Video", "Brightness", 0);
            _Contrast = _Ini.ReadInt("Video", "Contrast", 0);
            _Saturation = _Ini.ReadInt("Video", "Saturation", 0);
            _Hue = _Ini.ReadInt("Video", "Hue", 0);

            _RecordFormat = _Ini.ReadString("AVManager_Record", "RecordFormat", "");
            // An empty stored format falls back to the first entry of
            // RecordFileNameGenerator._m.Examples, or to "%channel%" when that list is empty.
            if (string.IsNullOrEmpty(_RecordFormat))
            {
                _RecordFormat = Tools.RecordFileNameGenerator._m.Examples.Count > 0 ? Tools.RecordFileNameGenerator._m.Examples[0] : "%channel%";
            }

            // UI/Loc is read first, with .txt stripped.
            _Localization = _Ini.ReadString(UiKey, "Loc", "");
            _Localization = _Localization.Replace(".txt", "");

            // Only when UI/Loc is empty is the UI/Localization key used. Its value is kept as
            // read, extension included, except that "English.txt" becomes empty.
            if (string.IsNullOrEmpty(_Localization))
            {
                _Localization = _Ini.ReadString(UiKey, "Localization", "");
                if (_Localization == "English.txt")
                    _Localization = "";
            }
        }

        //================================================
        public static bool IsPlaybackInBackGroundIsPossible
        {
            get
            {
                // Evaluated on each read; nothing is cached here.
                return CPC.Engines.Main.IsProgEngineWorking;
            }
        }

        public static bool bStopEngineInBackground
        {
            get { return _bStopEngineInBackground; }
            // Unlike the other setters, this one and bStopRadioInBackground write on every
            // assignment, even when the value is unchanged.
            set
            {
                _bStopEngineInBackground = value;
                _Ini.WriteBool(ControlKey, "bStopEngineInBackground", _bStopEngineInBackground);
            }
        }

        public static bool bStopRadioInBackground
        {
            get { return _bStopRadioInBackground; }
            set
            {
                _bStopRadioInBackground = value;
                _Ini.WriteBool(ControlKey, "StopRadioInBackground", _bStopRadioInBackground);
            }
        }

        public static string Localization
        {
            get { return _Localization; }
            set
            {
                // A null value throws NullReferenceException here; "Russian.txt" is stored and
                // written as "Russian".
                _Localization = value.Replace(".txt", "");
                Ini.WriteString(UiKey, "Loc", _Localization);
            }
        }
    }

    //===================================================
    public class PlaybackWays
    {
        /// <summary>
        /// Filled once by Init in a fixed order: Mpeg2, H264_Low, H264_1080, H265.
        /// </summary>
        private List<PlaybackWay> Ways = new List<PlaybackWay>();

        /// <summary>
        /// Returns at once when already filled, so a later call with a different ini changes
        /// nothing. H264_Low and H264_1080 share the H264 MediaCodec default codec name but have
        /// separate default ways.
        /// </summary>
        public void Init(NetIniFile ini)
        {
            if (Ways.Count != 0)
                return;

            var c = CpcEnginesCustomManager.Current;
            Ways.Add(new PlaybackWay(EChannelCodecClass.Mpeg2, "mpg", "mpg").Load(ini, c.GetDefault_PlaybackWay_Mpeg2(), c.GetDefault_PlaybackWay_Mpeg2MediaCodec()));
            Ways.Add(new PlaybackWay(EChannelCodecClass.H264_Low, "h264", "h264").Load(ini, c.GetDefault_PlaybackWay_H264Low(), c.GetDefault_PlaybackWay_H264MediaCodec()));
            Ways.Add(new PlaybackWay(EChannelCodecClass.H264_1080, "hres", "hres").Load(ini, c.GetDefault_PlaybackWay_H264HiRes(), c.GetDefault_PlaybackWay_H264MediaCodec()));

            Ways.Add(new PlaybackWay(EChannelCodecClass.H265, "h265", "h265").Load(ini, c.GetDefault_PlaybackWay_H265(), c.GetDefault_PlaybackWay_H265MediaCodec()));
        }

        public void Save()
        {
            // Writes through EnginesSettings._Ini, not through the ini that was passed to Init.
            NetIniFile ini = EnginesSettings._Ini;
            foreach (PlaybackWay x in Ways)
                x.Save(ini);
        }

        public void AddStringToEngine(StringBuilder sb)
        {
            foreach (PlaybackWay x in Ways)
                x.AddStringToEngine(sb);
        }

        /// <summary>
        /// Linear search; returns null for a class Init did not add, such as None, and for every
        /// class before Init runs.
        /// </summary>
        public PlaybackWay Find(EChannelCodecClass id)
        {
            foreach (PlaybackWay x in Ways)
                if (x.ID == id)
                    return x;

            return null;
        }

        /// <summary>
        /// Shared instance, created when the type is first used and empty until Init.
        /// </summary>
        public static PlaybackWays _m = new PlaybackWays();

        /// <summary>
        /// H_264 and AVC both map to H264_Low; no video type maps to H264_1080 or H265's
        /// neighbours, and any unlisted type gives None.
        /// </summary>
        public static EChannelCodecClass GetCodecTypeByVideoType(EVideoFormatType vt)
        {
            switch(vt)
            {
                case EVideoFormatType.MPEG: return EChannelCodecClass.Mpeg2;
                case EVideoFormatType.H_264:
                case EVideoFormatType.AVC: return EChannelCodecClass.H264_Low;
                case EVideoFormatType.H265: return EChannelCodecClass.H265;
                default: return EChannelCodecClass.None;
            }
        }

    }

    /// <summary>
    /// One codec class's decoding method. ConfigName is its key under ProgEngineCodecs, and
    /// ApiAlias is its name in the engine option string.
    /// </summary>
    public class PlaybackWay
    {
        /// <summary>
        /// For the two MediaPlayerPlus ways, these tokens go into the engine string only, while the
        /// ini uses "mpp" and "mpphls".
        /// </summary>
        private const string EngineApiCodec_OpenMAX = "openmax";
        private const string EngineApiCodec_FFmpeg = "ffmpeg";
        private const string EngineApiCodec_amcodec = "amcodec";
        private const string EngineApiCodec_MediaPlayerPlusTS = "mp+";
        private const string EngineApiCodec_MediaPlayerPlusHLS = "mp+hls";
        private const string EngineApiCodec_ExternalPlayer = "ep+";

        public enum EWay { OpenMAX, FFmpeg, MediaCodec, amcodec, MediaPlayerPlusTS, MediaPlayerPlusHLS}
        public EChannelCodecClass ID;
        private string ApiAlias;
        private string ConfigName;
        public EWay Way;
        public string CodecName;

        /// <summary>
        /// Starts as FFmpeg with no codec name until Load applies the ini or the defaults.
        /// </summary>
        public PlaybackWay(EChannelCodecClass id, string apiAlias, string cfgName)
        {
            ID = id;
            ApiAlias = apiAlias;
            ConfigName = cfgName;
            Way = EWay.FFmpeg;
            CodecName = "";
        }

        public void Save(NetIniFile ini)
        {
            // All six EWay values are handled, so "error" is written only for a value outside
            // them. MediaCodec with CodecName "x" is saved as "mc:x", and with an empty name as
            // "mc".
            string w = "error";
            switch (Way)
            {
                case EWay.amcodec: w = EngineApiCodec_amcodec; break;
                case EWay.FFmpeg: w = EngineApiCodec_FFmpeg; break;
                case EWay.MediaCodec: w = string.IsNullOrEmpty(CodecName) ? "mc" : "mc:" + CodecName; break;
                case EWay.MediaPlayerPlusTS: w = "mpp"; break;
                case EWay.MediaPlayerPlusHLS: w = "mpphls"; break;
                case EWay.OpenMAX: w = EngineApiCodec_OpenMAX; break;
            }

            ini.WriteString("ProgEngineCodecs", ConfigName, w);
        }

        /// <summary>
        /// Returns this so that Init can construct and load in one expression. An empty or missing
        /// key applies both defaults.
        /// </summary>
        public PlaybackWay Load(NetIniFile ini, EWay defWay, string defCodecName)
        {
            string w = ini.ReadString("ProgEngineCodecs", ConfigName, "");
            if (!string.IsNullOrEmpty(w))
            {
                CodecName = "";

                // Splits at the first colon: "mc:abc" gives way "mc" and codec name "abc". A token
                // outside the switch leaves Way unchanged, although CodecName has already been
                // reset.
                int ii = w.IndexOf(':');
                if (ii >= 0)
                {
                    CodecName = w.Substring(ii + 1);
                    w = w.Substring(0, ii);
                }

                switch (w)
                {
                    case EngineApiCodec_amcodec: Way = EWay.amcodec; break;
                    case EngineApiCodec_FFmpeg: Way = EWay.FFmpeg; break;
                    case "mc": Way = EWay.MediaCodec; break;
                    case EngineApiCodec_OpenMAX: Way = EWay.OpenMAX; break;
                    case "mpp": Way = EWay.MediaPlayerPlusTS; break;
                    case "mpphls": Way = EWay.MediaPlayerPlusHLS; break;
                }
            }
            else
            {
                Way = defWay;
                CodecName = defCodecName;
            }

            return this;
        }

        /// <summary>
        /// Appends "||v", the alias, "=" and the token, e.g. "||vh264=ffmpeg". For MediaCodec the
        /// bare codec name is appended, so an empty name gives "||vh264=".
        /// </summary>
        public void AddStringToEngine(StringBuilder sb)
        {
            sb.Append("||v");
            sb.Append(ApiAlias);
            sb.Append("=");
            switch (Way)
            {
                case EWay.amcodec: sb.Append(EngineApiCodec_amcodec); break;
                case EWay.FFmpeg: sb.Append(EngineApiCodec_FFmpeg); break;
                case EWay.MediaPlayerPlusTS: sb.Append(EngineApiCodec_MediaPlayerPlusTS); break;
                case EWay.MediaPlayerPlusHLS: sb.Append(EngineApiCodec_MediaPlayerPlusHLS); break;
                case EWay.OpenMAX: sb.Append(EngineApiCodec_OpenMAX); break;
                case EWay.MediaCodec: sb.Append(CodecName); break;
            }
        }

        /// <summary>
        /// Builds the ways offered on this device in a fixed order: OpenMAX, FFmpeg,
        /// MediaPlayerPlusTS, MediaPlayerPlusHLS. MediaCodec and amcodec are never added here.
        /// </summary>
        public List<EWay> GetPossibilityList()
        {
            List<EWay> ret = new List<EWay>();
            if (GlobalCPC.IsOpenMAXPossible)
            {
                ret.Add(EWay.OpenMAX);
            }

            // FFmpeg needs both the GlobalCPC flag and the FFmpeg bit in the platform's codec
            // caps; the mask ignores all other bits.
            if (GlobalCPC.IsFFMpegPossible && (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_GetEngineCodecsCaps() & CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpeg) == CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps.FFmpeg)
                ret.Add(EWay.FFmpeg);

            if (GlobalCPC.IsMeldaTraEnginePossible)
            {
                ret.Add(EWay.MediaPlayerPlusTS);
            }

            if (GlobalCPC.IsMPPlusHLSPossible)
                ret.Add(EWay.MediaPlayerPlusHLS);

            return ret;
        }
    }

    /// <summary>
    /// Groups the six settings objects so they can be read, reset or imported together.
    /// </summary>
    public class AllSettings
    {
        public RecordSettings Record;
        public AVSettings AV;
        public OtherSettings Other;
        public TimeshiftSettings TimeShift;
        public DVBEngineSettings DVBEngine;
        public LanguagesOptions Lng;

        /// <summary>
        /// Gathers the objects currently held by EnginesSettings.
        /// </summary>
        public static AllSettings GetAll()
        {
            return new AllSettings()
            {
                Record = Engines.Settings.EnginesSettings.Record,
                AV = Engines.Settings.EnginesSettings.AV,
                Other = Engines.Settings.EnginesSettings.Other,
                TimeShift = Engines.Settings.EnginesSettings.TimeShift,
                DVBEngine = Engines.Settings.EnginesSettings.DVBEngine,
                Lng = EnginesSettings.Languages,
            };
        }

        /// <summary>
        /// Creates fresh objects and calls SetDefault on five of them; the LanguagesOptions is left
        /// as constructed.
        /// </summary>
        public static AllSettings GetDefault()
        {
            var ret = new AllSettings()
            {
                Record = new RecordSettings(),
                AV = new AVSettings(),
                Other = new OtherSettings(),
                TimeShift = new TimeshiftSettings(),
                DVBEngine = new DVBEngineSettings(),
                Lng = new LanguagesOptions(),
            };

            ret.Record.SetDefault();
            ret.AV.SetDefault();
            ret.Other.SetDefault();
            ret.TimeShift.SetDefault();
            ret.DVBEngine.SetDefault();

            return ret;
        }

        /// <summary>
        /// Resets all six to defaults, with Lng given an empty string. It then overlays values from
        /// the given ini for Record, DVBEngine, TimeShift and AV, so Other and Lng keep their
        /// defaults. Always returns true.
        /// </summary>
        public static bool GetOldEngine(AllSettings s, NetIniFile ini)
        {
            s.Record.SetDefault();
            s.AV.SetDefault();
            s.Other.SetDefault();
            s.TimeShift.SetDefault();
            s.DVBEngine.SetDefault();
            s.Lng.SetDefault("");

            s.Record.GetOldEngine(ini);
            s.DVBEngine.GetOldEngine(ini);
            s.TimeShift.GetOldEngine(ini);
            s.AV.GetOldEngine(ini);
            return true;
        }

        /// <summary>
        /// Imports only when Record/RecordDir is missing or empty in the main ini, so
        /// LoadSettingsIfFirstTime must have set Ini first. When MeldaTraEngine.ini exists in the
        /// data folder, its values are loaded into the objects returned by GetAll.
        /// </summary>
        public static void CheckFirstLoad()
        {
            if (CpcEnginesOptions.Ini.ReadString("Record", "RecordDir", "") != "")
                return;

            var fo = Tools.MyFolders.GetDataPath().OpenFileInfo("MeldaTraEngine.ini");
            if (fo.IsExists())
            {
                NetIniFile ini = new NetIniFile(fo, false, null);
                AllSettings.GetOldEngine(AllSettings.GetAll(), ini);
            }
        }
    }
}
