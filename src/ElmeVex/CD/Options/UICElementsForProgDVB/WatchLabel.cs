/*
 * A static label in the root group showing the localized "During watching TV" text.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class WatchLabel: UIC.UIElementModels.LabelModel
  {
    public WatchLabel(UIC.DialogPanels.BaseDlgPanel context) : base(context, context.Creator.RootGroup, IxroTor.Tools.PLoc.P.GetString("During watching TV")) { }

  }
}
