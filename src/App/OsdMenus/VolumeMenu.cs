/*
 * Binds OSDVolumeForm to the OSD base; CreateForm never returns false and stores a fresh form in
 * the inherited m_Form.
 */
using System.Windows.Forms;
using ElmeVex;
namespace App.OsdMenus
{
  internal class VolumeMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.rn();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDVolumeForm();
      return true;
    }
    #endregion
  }
}
