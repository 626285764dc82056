/*
 * Two read-only label models whose text is assembled once, at construction, from localized strings
 * and passed to the LabelModel base.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class VideoRendererHint : UIC.UIElementModels.LabelModel
    {
        /// <summary>
        /// Joins a general hint with one line per renderer, each starting with a newline and the
        /// renderer's fixed name. These strings come from CPC.Loc.g, while the post-processor hint
        /// below comes from ElmeVex.PLoc.P.
        /// </summary>
        public VideoRendererHint(UIC.DialogPanels.BaseDlgPanel context) 
            : base(context,context.Creator.RootGroup,CPC.Loc.g.GetString("VideoRendererHint")+
                                                     "\nVMR7 - "+CPC.Loc.g.GetString("VideoRendererHintVMR7") +
                                                     "\nVMR9 - "+CPC.Loc.g.GetString("VideoRendererHintVMR9") +
                                                     "\nVMR9 Custom - "+CPC.Loc.g.GetString("VideoRendererHintVMR9Custom")+
                                                     "\nEVR - "+CPC.Loc.g.GetString("VideoRendererHintEVR")+
                                                     "\nEVR Custom - "+CPC.Loc.g.GetString("VideoRendererHintEVRCustom")+
                                                     "\nMPC - "+CPC.Loc.g.GetString("VideoRendererHintMPC"), true,true,false)
        {            
        }
    }


    class VideoPostProcessorHint : UIC.UIElementModels.LabelModel
    {
        public VideoPostProcessorHint(UIC.DialogPanels.BaseDlgPanel context)
            : base(context, context.Creator.RootGroup, ElmeVex.PLoc.P.GetString("VideoPostProcessorHint"), true, true, false)
        {
        }
    }
}
