/*
 * Binds AVSettings.SubtitlesColor to a colour selector. OnOK compares the picked ARGB value with
 * the setting and writes it only when they differ.
 */
using UIC.DialogPanels;
using CPC.Engines.Settings;

namespace UIC.UIElementModels.ColorSelector
{
    public class SubtitlesColor : BaseModel
    {
        public SubtitlesColor(BaseDlgPanel context, IGroup group)
            : base(context, group)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An equal value returns NoChanged and leaves the setting untouched.
            if (AVSettings.SubtitlesColor == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            AVSettings.SubtitlesColor = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override uint GetValue()
        {
            return AVSettings.SubtitlesColor;
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Subtitles color");
        }
    }
}
