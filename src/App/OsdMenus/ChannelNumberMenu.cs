/*
 * Binds OSDChannelNumberForm to the OSD base, taking its name from LocalizedStrings and building a
 * new form on each CreateForm call.
 */
using System.Windows.Forms;
using ElmeVex;



namespace App.OsdMenus
{
  internal class ChannelNumberMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.qo();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDChannelNumberForm();
      return true;
    }
    #endregion
  }
}
