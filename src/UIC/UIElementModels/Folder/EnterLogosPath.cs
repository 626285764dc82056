/*
 * Edits the user logos folder option: the view starts from ChListOptions.UserLogosPath or its
 * saved state, and OnOK writes the view's text back.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Folder
{
    /// <summary>
    /// Folder of the user's own channel logos (ChListOptions.UserLogosPath).
    /// </summary>
    public class EnterLogosPath : BaseModel
    {
        public EnterLogosPath(BaseDlgPanel context)
            : base(context)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Identical text returns NoChanged and leaves the option alone, so the caller can tell
            // whether anything was applied.
            if (ChList.ChListOptions.UserLogosPath == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            ChList.ChListOptions.UserLogosPath = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override string GetValue()
        {
            return ChList.ChListOptions.UserLogosPath;
        }

        protected override string GetValueName()
        {
            return "Options_UserLogosPath";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Logos folder");
        }
    }
}
