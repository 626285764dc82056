/*
 * Path setting model that remembers its starting value and save name, and on OK reports Changed
 * only when the value in the UI differs from that starting value.
 */
using CPC.Loc;
using CPC.Options.UI;
using UIC.LeftMenuPages;
using UIC.PopupDialogs;


namespace UIC.UIElemetModels.Folder
{
    public class RecordPath : BaseModel
    {
        string _SaveName;
        string _Value;

        public RecordPath(LeftMenuPageModelContext context, string lngCaption, string value, string SaveName)
            : base(context, context.Creater.RootGroup, lngCaption, "")
        {
            _SaveName = SaveName;
            _Value = value;
            SetUIValue(_Value);
        }

        protected override string GetValue()
        {
            return _Value;
        }

        protected override string GetValueName()
        {
            return _SaveName;
        }

        public override EApplyDialogResult OnOK()
        {

            // _Value is assigned only in the constructor, so this compares against the value shown
            // when the model was created.
            return GetValue() == GetValueFromUI() ? EApplyDialogResult.NoChanged : EApplyDialogResult.Changed;
        }

        protected override void OnChangePath()
        {
            GetValueFromUI();
        }


    }
}
