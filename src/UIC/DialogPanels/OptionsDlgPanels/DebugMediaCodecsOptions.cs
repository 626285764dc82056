/*
 * Builds a read-only page listing the device's media codecs, audio then video, gathered by
 * PlatformDeviceInfo into one text shown in a single label.
 */
using System.Text;

using UIC.UIElementModels;
using CPC.Customization;

using CPC.PlatformDepended;
using CPC.Engines.Settings;
using CPC.Engines.Codecs;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class DebugMediaCodecsOptions : BaseDlgPanel
    {
        public DebugMediaCodecsOptions(ContextParams cp) : base(cp)
        {
            StringBuilder sb = new StringBuilder();
            // Both lists go into the same builder, with a blank line between them.
            PlatformDeviceInfo.GetCodecsText("Audio:", sb, true);
            sb.AppendLine();
            PlatformDeviceInfo.GetCodecsText("Video:", sb, false);

            LabelModel lm = new LabelModel(this, Creator.RootGroup, sb.ToString(), false, false, false);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Media Codec list");
        }

        /// <summary>
        /// Returning false leaves this page without dialog buttons.
        /// </summary>
        public override bool IsNeedButtons()
        {
            return false;
        }
    }
}
