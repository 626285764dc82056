/*
 * Builds a check box view from the abstract value and caption hooks, seeds it from saved dialog
 * state when there is any, and then forwards caption, tooltip, visibility, enabling, focus and
 * skin calls to that view. The public constructors either make the view at once or, in the
 * callback form, store the callback first. The protected constructor with createView false leaves
 * CreateView to the subclass. User toggles come in through OnChanged2, which raises Changed and
 * then runs the callback. OnSaveInstanceState writes the UI value under GetValueName, the same key
 * that CreateView reads back.
 */
using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
    /// <summary>
    /// Base of the check box models: a bool setting with a caption. The constructor makes the view,
    /// so GetValue/GetCaption run before the subclass constructor body.
    /// </summary>
    public abstract class BaseModel : UIElementBaseModel
    {
        public delegate void BoolEventHandler(bool v);
        public event BoolEventHandler Changed;

        protected ICheckPanelView _View;
        private Action _OnChanged;

        protected abstract bool GetValue();
        protected abstract string GetCaption();

        public BaseModel(BaseDlgPanel context, IGroup group = null)
            : this(context, group, true)
        {
        }

        public BaseModel(BaseDlgPanel context, Action onChanged, IGroup group = null)
            : this(context, group, false)
        {
            _OnChanged = onChanged;
            CreateView(context, group);
        }

        /// <summary>
        /// With createView false the caller must call CreateView before UpdateCaption, SetVisible,
        /// SetEnabled, RequestFocus or OnSkinChanged, because these use _View without a null check.
        /// </summary>
        protected BaseModel(BaseDlgPanel context, IGroup group, bool createView)
            : base(context)
        {
            if (createView) CreateView(context, group);
        }

        protected void CreateView(BaseDlgPanel context, IGroup group)
        {
            // A null group falls back to the creator's root group.
            if (group == null) group = context.Creator.RootGroup;
            _View = UIElementModelsViewCreator.Factory.CreateCheckPanelView(group, this);
            _View.ICheckPanelView_SetText(GetCaption());
            // Saved dialog state wins over the stored value.
            _View.ICheckPanelView_SetValue(context.State == null ? GetValue() : context.State.GetBoolean(GetValueName(), GetValue()));
            UpdateTooltip();
        }

        /// <summary>
        /// Models that keep this default all use the key "" in saved state, so their restored
        /// values can overwrite each other.
        /// </summary>
        protected virtual string GetValueName()
        {
            return "";
        }

        protected virtual string GetToolTip()
        {
            return null;
        }

        public virtual bool GetValueFromUI()
        {
            // Before CreateView has run, the stored setting is returned in place of the UI value.
            return _View == null ? GetValue() : _View.ICheckPanelView_GetValue();
        }

        public void SetValue(bool v)
        {
            if (_View != null) _View.ICheckPanelView_SetValue(v);
        }

        public virtual void UpdateValue()
        {
            SetValue(GetValue());
        }

        public void UpdateCaption()
        {
            _View.ICheckPanelView_SetText(GetCaption());
        }

        public void UpdateTooltip()
        {
            string s = GetToolTip();
            // A null tooltip leaves whatever tooltip the view already has, while SetToolTip always
            // overwrites it.
            if (s != null) _View.ICheckPanelView_SetToolTip(s);
        }

        public void SetToolTip(string s)
        {
            _View.ICheckPanelView_SetToolTip(s);
        }


        // Called by the view when the user toggles the box.
        public virtual void OnChanged2(bool v)
        {
            // Event subscribers run before the callback passed to the constructor.
            if (Changed != null) Changed(v);
            if (_OnChanged != null) _OnChanged();
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void SetEnabled(bool en)
        {
            _View.ICheckPanelView_Enable(en);
        }

        public void RequestFocus()
        {
            _View.ICheckPanelView_RequestFocus();
        }

        public override void OnSkinChanged()
        {
            _View.OnSkinChanged();
        }

        public override void OnChangeLocalization()
        {
            UpdateCaption();
            UpdateTooltip();
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutBoolean(GetValueName(), GetValueFromUI());
        }
    }
}
