/*
 * Creates the colour selector view in the constructor from the caption and value hooks, so
 * subclass hooks run before the subclass constructor body. Unlike the check box base, it restores
 * no saved state, and it passes the group to the factory without a root-group fallback.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.ColorSelector
{
    /// <summary>
    /// Base of the ARGB colour fields; the constructor makes the view.
    /// </summary>
    public abstract class BaseModel : UIElementBaseModel
    {
        protected IColorSelectorView _View;

        protected abstract uint GetValue();
        protected abstract string GetCaption();

        public BaseModel(BaseDlgPanel context, IGroup group)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateColorSelectorView(this, group);
            _View.SetCaption(GetCaption());
            _View.SetValue(GetValue());
        }

        /// <summary>
        /// No null check is needed because the constructor always assigns _View.
        /// </summary>
        public uint GetValueFromUI()
        {
            return _View.GetValue();
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void OnChangeLocalization()
        {
            _View.SetCaption(GetCaption());
        }
    }
}
