/*
 * Holds where recordings and screenshots go, which ERecordFormat TV and radio recordings use,
 * whether all audio streams are kept, split limits, a minimum record length and some Android
 * media-store options, and maps them to the "Record" ini section. RecordPath resolves the folder
 * actually used from the user folder, a customization folder, or a default under the user's
 * videos. Load starts from SetDefault and converts the ini's megabytes, minutes and seconds into
 * bytes and TimeSpans. Save converts them back, and GetOldEngine copies only the record folder
 * from another ini.
 */
using System;
using System.IO;
using BaseEngine;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Where and how records and screenshots are written. Ini section "Record".
    /// </summary>
    public class RecordSettings
    {
        /// <summary>
        /// Each alias shares the value of its uppercase name, so both spellings store the same
        /// integer, 0 to 3, in the ini.
        /// </summary>
        public enum EScreenshotFormat { BMP, JPG, PNG, TIFF, Bmp = BMP, Jpeg = JPG, Png = PNG, Tiff = TIFF }

        const string SECTION = "Record";

        public string m_Folder;
        public string m_SecondFolder;
        public string m_ScreenShortsFolder;
        public string m_AndroidMediaStoreRecordFolder;
        public bool m_AndroidMediaStoreMode;
        public bool m_AndroidUseExternalDialog;
        public EScreenshotFormat m_ScreenshotFormat;
        public ERecordFormat m_TvChannels;
        public ERecordFormat m_RadioChannels;
        public bool m_bAllAudioStreams;
        /// <summary> bytes; 0 = do not split </summary>
        public long m_SplitBySize;
        public TimeSpan m_SplitByTime;
        /// <summary> shorter records are deleted </summary>
        public TimeSpan m_MinFileRec;

        /// <summary> record folder a customization forces; used while m_Folder is empty </summary>
        public string RecordPath_ForCustom;

        /// <summary>
        /// Picks the first non-empty of m_Folder and RecordPath_ForCustom, else a "Records" folder
        /// under the user's video folder; that default is recomputed on each get and not stored.
        /// </summary>
        public string RecordPath
        {
            get
            {
                if (!string.IsNullOrEmpty(m_Folder))
                    return m_Folder;
                if (!string.IsNullOrEmpty(RecordPath_ForCustom))
                    return RecordPath_ForCustom;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "Records");
            }
        }

        public void SetDefault()
        {
            m_Folder = "";
            m_SecondFolder = "";
            m_ScreenShortsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Screenshots");
            m_AndroidMediaStoreRecordFolder = "";
            m_AndroidMediaStoreMode = false;
            m_AndroidUseExternalDialog = false;
            m_ScreenshotFormat = EScreenshotFormat.PNG;
            m_TvChannels = ERecordFormat.RT_TS;
            m_RadioChannels = ERecordFormat.RT_MPA;
            m_bAllAudioStreams = true;
            m_SplitBySize = 0;
            m_SplitByTime = TimeSpan.Zero;
            m_MinFileRec = TimeSpan.Zero;
        }

        public void Load(NetIniFile ini)
        {
            SetDefault();
            m_Folder = ini.ReadString(SECTION, "RecordDir", m_Folder);
            m_SecondFolder = ini.ReadString(SECTION, "RecordDir2", m_SecondFolder);
            m_ScreenShortsFolder = ini.ReadString(SECTION, "ScreenshotDir", m_ScreenShortsFolder);
            m_AndroidMediaStoreRecordFolder = ini.ReadString(SECTION, "MediaStoreDir", m_AndroidMediaStoreRecordFolder);
            m_AndroidMediaStoreMode = ini.ReadBool(SECTION, "MediaStoreMode", m_AndroidMediaStoreMode);
            m_AndroidUseExternalDialog = ini.ReadBool(SECTION, "UseExternalDialog", m_AndroidUseExternalDialog);
            // Any stored integer is cast to the enum unchecked; missing keys keep the SetDefault
            // values.
            m_ScreenshotFormat = (EScreenshotFormat)ini.ReadInt(SECTION, "ScreenshotFormat", (int)m_ScreenshotFormat);
            m_TvChannels = (ERecordFormat)ini.ReadInt(SECTION, "TvFormat", (int)m_TvChannels);
            m_RadioChannels = (ERecordFormat)ini.ReadInt(SECTION, "RadioFormat", (int)m_RadioChannels);
            m_bAllAudioStreams = ini.ReadBool(SECTION, "AllAudioStreams", m_bAllAudioStreams);
            // Casts to long before shifting so that large megabyte counts do not overflow int: 700
            // becomes 734,003,200 bytes. A missing key gives 0, meaning no splitting.
            m_SplitBySize = (long)ini.ReadInt(SECTION, "SplitBySizeMB", 0) << 20;
            m_SplitByTime = TimeSpan.FromMinutes(ini.ReadInt(SECTION, "SplitByTimeMin", 0));
            m_MinFileRec = TimeSpan.FromSeconds(ini.ReadInt(SECTION, "MinFileRecSec", 0));
        }

        public void Save()
        {
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteString(SECTION, "RecordDir", m_Folder);
            ini.WriteString(SECTION, "RecordDir2", m_SecondFolder);
            ini.WriteString(SECTION, "ScreenshotDir", m_ScreenShortsFolder);
            ini.WriteString(SECTION, "MediaStoreDir", m_AndroidMediaStoreRecordFolder);
            ini.WriteBool(SECTION, "MediaStoreMode", m_AndroidMediaStoreMode);
            ini.WriteBool(SECTION, "UseExternalDialog", m_AndroidUseExternalDialog);
            ini.WriteInt(SECTION, "ScreenshotFormat", (int)m_ScreenshotFormat);
            ini.WriteInt(SECTION, "TvFormat", (int)m_TvChannels);
            ini.WriteInt(SECTION, "RadioFormat", (int)m_RadioChannels);
            ini.WriteBool(SECTION, "AllAudioStreams", m_bAllAudioStreams);
            // Shifting back drops any part below 1 MB, so 1.5 MB held in bytes is saved as 1.
            ini.WriteInt(SECTION, "SplitBySizeMB", (int)(m_SplitBySize >> 20));
            // Truncates to whole minutes and whole seconds, so a 90-second split time is saved as
            // 1 minute.
            ini.WriteInt(SECTION, "SplitByTimeMin", (int)m_SplitByTime.TotalMinutes);
            ini.WriteInt(SECTION, "MinFileRecSec", (int)m_MinFileRec.TotalSeconds);
        }

        /// <summary>
        /// Takes the record folder from the ini of the old engine.
        /// </summary>
        public void GetOldEngine(NetIniFile ini)
        {
            // Unlike Load, this does not reset the other fields, and it keeps the current folder
            // when the key is missing.
            m_Folder = ini.ReadString(SECTION, "RecordDir", m_Folder);
        }
    }
}
