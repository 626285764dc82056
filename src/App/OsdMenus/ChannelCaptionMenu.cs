/*
 * Binds OSDChannelCaptionForm to the OSD base; each CreateForm call overwrites m_Form and always
 * returns true.
 */
using System.Windows.Forms;
using ElmeVex;



namespace App.OsdMenus
{
  internal class ChannelCaptionMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.ro();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDChannelCaptionForm();
      return true;
    }
    #endregion
  }
}
