/*
 * Holds snapshot settings (image format, folder and file name mask) and moves them to and from the
 * "SnapShot" section of an ini file.
 */
using Tools;


namespace ElmeVex.bc.Options
{
    public class SnapshotOptions
    {
        public enum EFormat
        {
            BMP,
            JPG,
            PNG,
            TIFF
        }

        public SnapshotOptions.EFormat m_Format;
        public string m_Path;
        public string m_NameMask;

        private static string KEY_NAME = "SnapShot";

        public SnapshotOptions()
        {
        }
        internal void Load(NetIniFile ini)
        {
            // Current field values serve as read defaults, so SetDefault must run before Load for
            // missing keys to fall back to defaults. The format is stored as the enum's integer
            // position.
            m_Format = (SnapshotOptions.EFormat)(ini.ReadInt(KEY_NAME, "Format", (int)m_Format));
            m_Path = ini.ReadString(KEY_NAME, "Path", m_Path);
            m_NameMask = ini.ReadString(KEY_NAME, "NameMask", m_NameMask);
        }
        internal void Save(NetIniFile ini)
        {
            ini.WriteInt(KEY_NAME, "Format", (int)m_Format);
            ini.WriteString(KEY_NAME, "Path", m_Path);
            ini.WriteString(KEY_NAME, "NameMask", m_NameMask);
        }
        internal void SetDefault()
        {
            m_Format = SnapshotOptions.EFormat.PNG;
            m_Path = PritaRio.CMyOptions.GetApplicationDataPath() + "SnapShots";
            // Uses the generator's second example mask when more than one example exists, else
            // "%channel%".
            m_NameMask = RecordFileNameGenerator._m.Examples.Count > 1 ? RecordFileNameGenerator._m.Examples[1] : "%channel%";
        }
    }
}
