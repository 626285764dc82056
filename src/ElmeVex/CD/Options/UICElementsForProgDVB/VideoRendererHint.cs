/*
 * A static label in the root group whose text is built once, in the constructor call.
 */
using System.Text;
using UIC.UIElementModels.ComboBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class VideoRendererHint : UIC.UIElementModels.LabelModel
  {
      /// <summary>
      /// The text is a localized heading followed by six lines of the form "name - localized hint",
      /// separated by "\n".
      /// </summary>
      public VideoRendererHint(UIC.DialogPanels.BaseDlgPanel context)
          : base(context, context.Creator.RootGroup, CPC.Loc.g.GetString("VideoRendererHint")+
              "\nVMR7 - "+ CPC.Loc.g.GetString("VideoRendererHintVMR7")+
              "\nVMR9 - " + CPC.Loc.g.GetString("VideoRendererHintVMR9") +
              "\nVMR9 Custom - " + CPC.Loc.g.GetString("VideoRendererHintVMR9Custom") +
              "\nEVR - " + CPC.Loc.g.GetString("VideoRendererHintEVR") +
              "\nEVR Custom - " + CPC.Loc.g.GetString("VideoRendererHintEVRCustom") +
              "\nMPC - " + CPC.Loc.g.GetString("VideoRendererHintMPC"))
      { }
  }
}
