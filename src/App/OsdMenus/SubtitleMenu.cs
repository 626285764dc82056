/*
 * Binds OSDSubtitleForm to the OSD base; CreateForm replaces m_Form with a new instance and always
 * returns true.
 */
using System.Windows.Forms;
using ElmeVex;



namespace App.OsdMenus
{
  internal class SubtitleMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.qp();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDSubtitleForm();
      return true;
    }
    #endregion
  }
}
