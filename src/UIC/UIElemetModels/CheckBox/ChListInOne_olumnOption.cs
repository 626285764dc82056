/*
 * A checkbox option model that exposes the CPC.UIOptions.bForceOneColumnList flag, with a
 * localized caption, and on OK writes back the checkbox value only when it differs.
 */
using System.Text;
using UIC.LeftMenuPages;

namespace UIC.UIElemetModels.CheckBox
{
    class ChListInOneСolumnOption: BaseModel
    {
        public ChListInOneСolumnOption(LeftMenuPageModelContext context)
            : base(context, null)
        {
        }

        /// <summary>
        /// Returns NoChanged without writing when the UI value equals the stored flag; otherwise
        /// stores it and returns Changed.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (CPC.UIOptions.bForceOneColumnList == GetValueFromUI())
            {
                return EApplyDialogResult.NoChanged;
            }

            CPC.UIOptions.bForceOneColumnList = GetValueFromUI();              

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return CPC.UIOptions.bForceOneColumnList;
        }

        protected override string GetValueName()
        {
            return "Options_ChListOneСolumn";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Always one column");
        }
    }
}
