/*
 * A static label in the root group showing the localized "VideoPostProcessorHint" text.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class VideoPostProcessorHint : UIC.UIElementModels.LabelModel
  {
    public VideoPostProcessorHint(UIC.DialogPanels.BaseDlgPanel context)
          : base(context, context.Creator.RootGroup, IxroTor.Tools.PLoc.P.GetString("VideoPostProcessorHint"))
      { }
  }
}
