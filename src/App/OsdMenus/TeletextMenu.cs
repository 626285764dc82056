/*
 * Binds OSDTeletextForm to the OSD base, with GetName returning a LocalizedStrings value cast to
 * string.
 */
using System.Windows.Forms;
using ElmeVex;



namespace App.OsdMenus
{
  internal class TeletextMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.ti();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDTeletextForm();
      return true;
    }
    #endregion
  }
}
