/*
 * Folder field whose caption key, start value, state key and tooltip all come from the constructor
 * instead of an option.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Folder
{
    /// <summary>
    /// Folder field with caption (a localization key), start value, state name and tooltip given by the caller.
    /// </summary>
    public class SimplePath : BaseModel
    {
        private string _Caption;
        private string _Value;
        private string _ValueName;
        private string _ToolTip;

        public SimplePath(BaseDlgPanel context, string caption, string value, string valueName, string toolTip)
            : base(context, null, false)
        {
            _Caption = caption;
            _Value = value;
            _ValueName = valueName;
            _ToolTip = toolTip;
            // The getters now return the assigned fields.
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return _Value;
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString(_Caption);
        }

        protected override string GetValueName()
        {
            return _ValueName;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }
    }
}
