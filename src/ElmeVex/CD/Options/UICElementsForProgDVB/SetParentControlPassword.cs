/*
 * Button model captioned "Set password". When clicked, it opens the parental control dialog
 * through UicDialogsManager._m with fresh init parameters, and holds no value of its own.
 */
using System.Text;
using ElmeVex.CD.UICWrapper;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class SetParentControlPassword : UIC.UIElementModels.ButtonModel
  {

		public SetParentControlPassword(UIC.DialogPanels.BaseDlgPanel context)
      : base(context, context.Creator.RootGroup, ElmeVex.PLoc.P.GetString("Set password"),"", null)
		{ }

    public override void OnClick()
    {
      UicDialogsManager._m.ShowDialog(UIC.LeftSide.ELeftSideMode.ParentControl, UIC.RightSide.ERightSideMode.ReParentControl, new DlgPanelInitParams());
    }



  }
}
