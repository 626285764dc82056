/*
 * Keeps snapshot settings (image format, folder, file name mask) in the "SnapShot" INI section;
 * SetDefault fills the fields, Load reads each key and Save writes them back.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

using Tools;

namespace ElmeVex.bc.Options
{
  public class SnapshotOptions
  {
    private static string KEY_NAME = "SnapShot";

    /// <summary>
    /// Saved as its integer position, so reordering these members changes how stored values load.
    /// </summary>
    public enum EFormat
    {
      BMP,
      JPG,
      PNG,
      TIFF
    }
    public EFormat m_Format;
    public string m_Path;
    public string m_NameMask;

    public SnapshotOptions()
    {
    }
    
    internal void Load( NetIniFile ini )
    {
      // Each current field value is the fallback, so calling SetDefault first covers missing keys.
      m_Format = (EFormat)ini.ReadInt( KEY_NAME, "Format", (int)m_Format );
      m_Path = ini.ReadString( KEY_NAME, "Path", m_Path );
      m_NameMask = ini.ReadString( KEY_NAME, "NameMask", m_NameMask );
    }
    internal void Save( NetIniFile ini )
    {
      ini.WriteInt( KEY_NAME, "Format", (int)m_Format );
      ini.WriteString( KEY_NAME, "Path", m_Path );
      ini.WriteString( KEY_NAME, "NameMask", m_NameMask );
    }
    internal void SetDefault()
    {
      m_Format = EFormat.PNG;
      m_Path = CMyOptions.GetApplicationDataPath() + "SnapShots";
      // Takes the second generator example when more than one exists, otherwise "%channel%".
      m_NameMask = (RecordFileNameGenerator._m.Examples.Count > 1) ? RecordFileNameGenerator._m.Examples[1] : "%channel%";
    }
  }
}
