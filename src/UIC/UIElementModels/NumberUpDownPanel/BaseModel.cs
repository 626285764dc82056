/*
 * Shared behaviour of integer spinner fields. Subclasses give the stored value, range and caption,
 * and may override step, state key, tooltip, lower border and left/right handling. The view is
 * started from saved dialog state under GetValueName or from GetValue, and every value change
 * through ValueChanged or SetValue rewrites the caption from the new number. OnOK in subclasses
 * compares GetValueFromUI with the stored option.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.NumberUpDownPanel
{
    /// <summary>
    /// Base of the integer spinner models. The constructor makes the view; the caption may show
    /// the current value (GetCaption(int)). The view reads Min/Max/Step and reports edits to ValueChanged.
    /// </summary>
    public abstract class BaseModel : UIElementBaseModel
    {
        protected INumberUpDownPanelView _View;

        protected abstract int GetValue();
        protected abstract int GetMinValue();
        protected abstract int GetMaxValue();
        protected abstract string GetCaption(int p);

        public BaseModel(BaseDlgPanel context, IGroup group = null)
            : base(context)
        {
            if (group == null) group = context.Creator.RootGroup;
            _View = UIElementModelsViewCreator.Factory.CreateNumberUpDownPanelView(group, this);
            // Abstract and virtual methods run here in the base constructor, before a subclass
            // constructor body, so overrides must not depend on fields that body sets.
            int v = context.State == null ? GetValue() : context.State.GetInt(GetValueName(), GetValue());
            _View.SetValue(v);
            _View.SetCaption(GetCaption(v));
            string t = GetToolTip();
            // A null tooltip leaves the view's tooltip as created; an empty string is still passed
            // on.
            if (t != null) _View.SetToolTip(t);
        }

        public int Min { get { return GetMinValue(); } }
        public int Max { get { return GetMaxValue(); } }
        public int Step { get { return GetStepValue(); } }
        // Lowest value the spinner offers; Min may be lower (typed values).
        public int MinBorder { get { return GetMinBorderValue(); } }

        protected virtual int GetMinBorderValue()
        {
            return GetMinValue();
        }

        // Left/right keys on the view; true when the model handled them instead of stepping.
        public bool LeftClick() { return OnLeftClick(); }
        public bool RightClick() { return OnRightClick(); }

        protected virtual bool OnLeftClick()
        {
            return false;
        }

        protected virtual bool OnRightClick()
        {
            return false;
        }

        protected virtual int GetStepValue()
        {
            // Subclasses override this for coarser steps, e.g. 5 in TimeHorizontalPosition.
            return 1;
        }

        protected virtual string GetValueName()
        {
            return "";
        }

        protected virtual string GetToolTip()
        {
            return null;
        }

        // Called by the view after the user changed the number.
        public void ValueChanged(int v)
        {
            OnChanged(v);
        }

        protected virtual void OnChanged(int v)
        {
            _View.SetCaption(GetCaption(v));
        }

        protected void OnChangeMaxValue()
        {
            _View.OnChangeMaxValue();
        }

        public virtual int GetValueFromUI()
        {
            // While _View is still null, e.g. before the factory call in the constructor has
            // returned, the stored value from GetValue is used.
            return _View == null ? GetValue() : _View.GetValue();
        }

        public void SetValue(int v)
        {
            _View.SetValue(v);
            _View.SetCaption(GetCaption(v));
        }

        public virtual void UpdateValue()
        {
            // Reads the option again, discarding any unsaved edit in the view.
            SetValue(GetValue());
        }

        public void UpdateCaption()
        {
            // Uses the number shown in the view, so an edited but unsaved value keeps its own
            // caption after a language change.
            _View.SetCaption(GetCaption(GetValueFromUI()));
        }

        public void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _View.SetMinWidthID(param);
        }



        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void SetEnabled(bool en)
        {
            _View.SetEnabled(en);
        }

        public void Enable(bool en)
        {
            _View.SetEnabled(en);
        }

        public void RequestFocus()
        {
            _View.RequestFocus();
        }

        public override void OnSkinChanged()
        {
            _View.OnSkinChanged();
        }

        public override void OnChangeLocalization()
        {
            UpdateCaption();
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            // Stored as an int under GetValueName; the constructor reads it back with
            // State.GetInt.
            state.PutInt(GetValueName(), GetValueFromUI());
        }
    }
}
