/*
 * Holds the timeshift buffer folder, mode, storage type, size, a record-speed cap and two feature
 * flags, and maps them to the "TimeShift" ini section. Load starts from SetDefault, which gives a
 * 512 MB in-memory buffer in a temp-folder subdirectory. Save writes the buffer size back in whole
 * megabytes.
 */
using System;
using System.IO;
using BaseEngine;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Timeshift buffer settings. Ini section "TimeShift".
    /// </summary>
    public class TimeshiftSettings
    {
        const string SECTION = "TimeShift";

        public string m_TsFolder;
        public ETimeShiftMode m_TsMode;
        public ETimeshiftStoreType m_TsStorageType;
        /// <summary> bytes </summary>
        public long m_TsBufferSize;
        public bool m_bUseTimeshiftEventIfArchive;
        public bool m_bEnableTimeShiftIconsGeneration;
        /// <summary> bytes per second; 0 = no limit </summary>
        public int m_MaxRecordSpeed;

        public void SetDefault()
        {
            m_TsFolder = Path.Combine(Path.GetTempPath(), "Timeshift");
            m_TsMode = ETimeShiftMode.OneChannel;
            m_TsStorageType = ETimeshiftStoreType.Memory;
            // 512 MB as bytes: 512 << 20 = 536,870,912.
            m_TsBufferSize = 512L << 20;
            m_bUseTimeshiftEventIfArchive = true;
            m_bEnableTimeShiftIconsGeneration = false;
            m_MaxRecordSpeed = 0;
        }

        public void Load(NetIniFile ini)
        {
            SetDefault();
            m_TsFolder = ini.ReadString(SECTION, "Folder", m_TsFolder);
            m_TsMode = (ETimeShiftMode)ini.ReadInt(SECTION, "Mode", (int)m_TsMode);
            m_TsStorageType = (ETimeshiftStoreType)ini.ReadInt(SECTION, "StorageType", (int)m_TsStorageType);
            // Reads megabytes, defaulting to the current 512, and casts to long before shifting
            // back to bytes, so values of 2048 MB and above do not overflow int.
            m_TsBufferSize = (long)ini.ReadInt(SECTION, "BufferSizeMB", (int)(m_TsBufferSize >> 20)) << 20;
            m_bUseTimeshiftEventIfArchive = ini.ReadBool(SECTION, "UseEventIfArchive", m_bUseTimeshiftEventIfArchive);
            m_bEnableTimeShiftIconsGeneration = ini.ReadBool(SECTION, "IconsGeneration", false);
            m_MaxRecordSpeed = ini.ReadInt(SECTION, "MaxRecordSpeed", 0);
        }

        public void Save()
        {
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteString(SECTION, "Folder", m_TsFolder);
            ini.WriteInt(SECTION, "Mode", (int)m_TsMode);
            ini.WriteInt(SECTION, "StorageType", (int)m_TsStorageType);
            // Truncates to whole megabytes; a size below 1 MB is saved as 0, which Load then reads
            // as a 0-byte buffer.
            ini.WriteInt(SECTION, "BufferSizeMB", (int)(m_TsBufferSize >> 20));
            ini.WriteBool(SECTION, "UseEventIfArchive", m_bUseTimeshiftEventIfArchive);
            ini.WriteBool(SECTION, "IconsGeneration", m_bEnableTimeShiftIconsGeneration);
            ini.WriteInt(SECTION, "MaxRecordSpeed", m_MaxRecordSpeed);
        }

        public void GetOldEngine(NetIniFile ini)
        {
            // Copies only the folder and does not reset the other fields; a missing key keeps the
            // current folder.
            m_TsFolder = ini.ReadString(SECTION, "Folder", m_TsFolder);
        }
    }
}
