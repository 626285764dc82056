/*
 * Gives the base OSD helper a localized name and a new main dialog form to use.
 */
using System.Windows.Forms;

namespace ElmeVex
{
  #region OSDMainDialogForm

  internal class OSDWindowHelper_OSDMainDialogForm : OSDWindowHelper
  {
    public override string GetName()
    {
      return Localization.msg_MainDialog;  
    }
    
    public override bool CreateForm()
    {
      // The form goes into the inherited m_Form field, and returning true reports that creation
      // succeeded.
      m_Form = new OSDMainDialogForm();
      return true;
    }
  }


  #endregion OSDMainDialogForm

}
