/*
 * Gathers the engine-wide options and one instance of each settings group into static fields
 * shared by the whole process. Load2 stores the OS ini in _Ini, reads the top-level keys of the
 * "Engines" section, and then has each group load from the same file. Save writes only the
 * top-level keys; the groups' own Save methods write theirs through _Ini. _Ini is null until Load2
 * runs, so Load2 has to come before any Save.
 */
using BaseTypes;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Settings of the playback engines, kept in the OS ini file. Load2 reads them once at start;
    /// each group writes itself back with its Save.
    /// </summary>
    public static class EnginesSettings
    {
        /// <summary>
        /// Members get consecutive values from 0 in the order written, and the ini stores that
        /// number, so inserting or moving a name changes which engine a saved setting selects.
        /// Alike-looking names such as LibVlc and LibVLC are separate values.
        /// </summary>
        public enum EEngine
        {
            Unknown, ProgDVB, ProgDVBEngine, ProgDvb, DVBEngine, DS, Vlc, LibVlc, LibVLC, MediaPlayer,
            InternalMediaPlayer, ExoPlayer, Exoplayer, FFmpeg, ffmpeg, ExternalPlayer, External, NetEngine,
            Engine_1, ProgrammRuning, c_CPCEngine, GstAmlSmart
        }

        /// <summary> AC3 sound: played as is (no) or passed to the S/PDIF output </summary>
        public enum EAc3PlaybackWay { no, SpDif }

        /// <summary>
        /// The same ordering rule applies here: Yadif is 2, BWDif 3 and Bwdif 4, and the ini keeps
        /// these numbers.
        /// </summary>
        public enum EDeinterlaceMode { Disabled, RecommendedForBest1080i, Yadif, BWDif, Bwdif, W3FDif, W3Fdif }

        const string SECTION = "Engines";

        /// <summary>
        /// Set only by Load2 in the code here; the groups write through it in their Save.
        /// </summary>
        public static NetIniFile _Ini;
        public static NetIniFile OsIni { get { return _Ini; } }

        public static RecordSettings Record = new RecordSettings();
        public static AVSettings AV = new AVSettings();
        public static OtherSettings Other = new OtherSettings();
        public static TimeshiftSettings TimeShift = new TimeshiftSettings();
        public static DVBEngineSettings DVBEngine = new DVBEngineSettings();
        public static LanguagesOptions Languages = new LanguagesOptions();
        public static LibVlcSettings LibVlc = new LibVlcSettings();

        /// <summary>
        /// Kept as the fallback when the ini has no "UsedEngine" key.
        /// </summary>
        public static EEngine UsedEngine = EEngine.ProgDVBEngine;
        public static bool bEnableSubtitles = true;
        public static bool bUseEngineForExternalPlayer;
        public static string ExternalPlayerPackageName = "";
        public static EPlayerWay Ac3PlaybackWay = EPlayerWay.Default;
        public static EPlayerWay VodPlaybackWay = EPlayerWay.Default;
        public static EDeinterlaceMode bDeinterlaceOfH264;
        public static EDeinterlaceMode DeinterlaceOfMpeg2 = EDeinterlaceMode.RecommendedForBest1080i;
        public static bool VideoRenderer32bppMode;
        public static bool bRemuxForOpenMAX;
        public static bool bSavePictureFromPreviousChannel;
        /// <summary>
        /// Milliseconds; 3000 stays when the ini lacks the key.
        /// </summary>
        public static int BufferingMS = 3000;

        public static EEngine GetDefaultEngineIfProgDVBEngineNotPossible()
        {
            // Returns LibVlc whatever the current settings are.
            return EEngine.LibVlc;
        }

        public static EEngine GetDefaultEngineIfMeldaTraEngineNotPossible()
        {
            // Returns LibVlc whatever the current settings are.
            return EEngine.LibVlc;
        }

        /// <summary>
        /// Reads all settings; commonIni and region are kept for groups that have shared defaults.
        /// </summary>
        public static void Load2(NetIniFile osIni, NetIniFile commonIni, string region)
        {
            _Ini = osIni;
            // Reads that pass the current field as fallback keep its initial value when a key is
            // absent; the other reads fall back to 0 or false.
            UsedEngine = (EEngine)_Ini.ReadInt(SECTION, "UsedEngine", (int)UsedEngine);
            bEnableSubtitles = _Ini.ReadBool(SECTION, "bEnableSubtitles", bEnableSubtitles);
            bUseEngineForExternalPlayer = _Ini.ReadBool(SECTION, "bUseEngineForExternalPlayer", false);
            ExternalPlayerPackageName = _Ini.ReadString(SECTION, "ExternalPlayer", "");
            Ac3PlaybackWay = (EPlayerWay)_Ini.ReadInt(SECTION, "Ac3PlaybackWay", 0);
            VodPlaybackWay = (EPlayerWay)_Ini.ReadInt(SECTION, "VodPlaybackWay", 0);
            bDeinterlaceOfH264 = (EDeinterlaceMode)_Ini.ReadInt(SECTION, "bDeinterlaceOfH264", (int)EDeinterlaceMode.Disabled);
            DeinterlaceOfMpeg2 = (EDeinterlaceMode)_Ini.ReadInt(SECTION, "DeinterlaceOfMpeg2", (int)DeinterlaceOfMpeg2);
            VideoRenderer32bppMode = _Ini.ReadBool(SECTION, "VideoRenderer32bppMode", false);
            bRemuxForOpenMAX = _Ini.ReadBool(SECTION, "bRemuxForOpenMAX", false);
            bSavePictureFromPreviousChannel = _Ini.ReadBool(SECTION, "bSavePictureFromPreviousChannel", false);
            BufferingMS = _Ini.ReadInt(SECTION, "BufferingMS", BufferingMS);

            // The groups load only after _Ini is set. AV and DVBEngine reset themselves before
            // reading, so calling Load2 a second time also resets those two.
            Record.Load(_Ini);
            AV.Load(_Ini);
            Other.Load(_Ini);
            TimeShift.Load(_Ini);
            DVBEngine.Load(_Ini);
            Languages.Load(_Ini);
            LibVlc.Load(_Ini);
        }

        public static void Save()
        {
            // Group settings are not written here; each group's own Save does that.
            _Ini.WriteInt(SECTION, "UsedEngine", (int)UsedEngine);
            _Ini.WriteBool(SECTION, "bEnableSubtitles", bEnableSubtitles);
            _Ini.WriteBool(SECTION, "bUseEngineForExternalPlayer", bUseEngineForExternalPlayer);
            // Stored under the key "ExternalPlayer" rather than the field's name, so Load2 and
            // Save must use the same key.
            _Ini.WriteString(SECTION, "ExternalPlayer", ExternalPlayerPackageName);
            _Ini.WriteInt(SECTION, "Ac3PlaybackWay", (int)Ac3PlaybackWay);
            _Ini.WriteInt(SECTION, "VodPlaybackWay", (int)VodPlaybackWay);
            _Ini.WriteInt(SECTION, "bDeinterlaceOfH264", (int)bDeinterlaceOfH264);
            _Ini.WriteInt(SECTION, "DeinterlaceOfMpeg2", (int)DeinterlaceOfMpeg2);
            _Ini.WriteBool(SECTION, "VideoRenderer32bppMode", VideoRenderer32bppMode);
            _Ini.WriteBool(SECTION, "bRemuxForOpenMAX", bRemuxForOpenMAX);
            _Ini.WriteBool(SECTION, "bSavePictureFromPreviousChannel", bSavePictureFromPreviousChannel);
            _Ini.WriteInt(SECTION, "BufferingMS", BufferingMS);
        }

        /// <summary>
        /// Sets the engine; true when it changed (the caller then saves and restarts playback).
        /// </summary>
        public static bool SetValues2(EEngine e)
        {
            // Passing the engine already in use returns false and changes nothing. Nothing is
            // saved here in either case.
            if (UsedEngine == e)
                return false;
            UsedEngine = e;
            return true;
        }
    }
}
