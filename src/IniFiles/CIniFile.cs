/*
 * Keeps an INI file name and stores booleans as integers through ReadInt and WriteInt, with 1
 * meaning true and 0 meaning false.
 */
namespace IniFiles
{
    public partial class CIniFile
    {
        public CIniFile(string name) { m_IniName = name; }
        public bool ReadBool(string Section, string name) { return ReadBool(Section, name, false); }
        public bool ReadBool(string Section, string name, bool def)
        {
            // Any nonzero stored integer, such as 2 or -1, reads as true.
            return (ReadInt(Section, name, def ? 1 : 0) != 0);
        }

        public void WriteBool(string Section, string name, bool value)
        {
            WriteInt(Section, name, value ? 1 : 0);
        }

        #region private
        private string m_IniName;
        #endregion
    }
}
