/*
 * Binds OSDChannelListForm to the OSD base; GetName casts a LocalizedStrings result to string, and
 * CreateForm fills the inherited m_Form.
 */
using System.Windows.Forms;

using ElmeVex;
using ProgDvbNet.EPG;


namespace App.OsdMenus
{
  internal class ChannelListMenu : OSD
  {
    #region methods
    public override string GetName()
    {
      return (string)LocalizedStrings.qn();
    }

    public override bool CreateForm()
    {
      m_Form = new OSDChannelListForm();
      return true;
    }
    #endregion
  }
}
