/*
 * Shows a read-only page listing the device's audio codecs, then a blank line, then its video
 * codecs, all in one label. The page hides the standard buttons.
 */
using System.Text;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{
	public class DebugMediaCodecsOptions : LeftSideBasePage
	{
		public DebugMediaCodecsOptions(object parentView, ContextParams cp) : base(cp)
		{
			// Both GetCodecsText calls append into the same builder; the bool chooses audio (true)
			// or video (false) under the given heading.
			StringBuilder sb = new StringBuilder();
			PlatformDeviceInfo.GetCodecsText("Audio:", sb, true);
			sb.AppendLine();
			PlatformDeviceInfo.GetCodecsText("Video:", sb, false);

			LabelModel textBox = new LabelModel(this, Creator.RootGroup, sb.ToString(), false, false, false);
		}

		public override string GetCaption()
		{
			return g.GetString("Media Codec list");
		}

		public override bool IsNeedButtons()
		{
			return false;
		}
	}
}
