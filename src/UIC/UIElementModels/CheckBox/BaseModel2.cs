/*
 * Keeps the caption, start value and tooltip in fields, so it uses the base constructor that
 * defers the view and calls CreateView only after those fields are set. Otherwise the hooks would
 * read null and false.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
    /// <summary>
    /// Check box with a caption and start value given by the caller; read it back with GetValueFromUI.
    /// </summary>
    public class BaseModel2 : BaseModel
    {
        private string _Caption;
        private bool _Value;
        private string _ToolTip;

        public BaseModel2(BaseDlgPanel context, string caption, bool value, IGroup group = null, string tooltip = null)
            : base(context, group, false)
        {
            _Caption = caption;
            _Value = value;
            _ToolTip = tooltip;
            CreateView(context, group);
        }

        public BaseModel2(BaseDlgPanel context, string caption, bool value, string tooltip)
            : this(context, caption, value, null, tooltip)
        {
        }

        protected override bool GetValue()
        {
            return _Value;
        }

        protected override string GetCaption()
        {
            return _Caption;
        }

        /// <summary>
        /// The caption is also the saved-state key, so two boxes with the same caption in one
        /// dialog restore the same value.
        /// </summary>
        protected override string GetValueName()
        {
            return _Caption;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }
    }
}
