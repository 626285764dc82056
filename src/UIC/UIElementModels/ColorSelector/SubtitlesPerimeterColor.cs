/*
 * Binds AVSettings.SubtitlesPerimeterColor to a colour selector. OnOK writes the picked ARGB value
 * back only when it differs from the stored one, returning Changed or NoChanged.
 */
using UIC.DialogPanels;
using CPC.Engines.Settings;

namespace UIC.UIElementModels.ColorSelector
{
    public class SubtitlesPerimeterColor : BaseModel
    {
        public SubtitlesPerimeterColor(BaseDlgPanel context, IGroup group)
            : base(context, group)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            if (AVSettings.SubtitlesPerimeterColor == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            AVSettings.SubtitlesPerimeterColor = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override uint GetValue()
        {
            return AVSettings.SubtitlesPerimeterColor;
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Subtitles outline color");
        }
    }
}
