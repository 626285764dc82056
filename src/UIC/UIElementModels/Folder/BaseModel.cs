/*
 * Holds one folder path field: subclasses give the start value, caption, state key and tooltip
 * through overrides, and CreateView builds the view. The view starts from a value saved in the
 * dialog state under GetValueName when there is state, and from GetValue otherwise. The public
 * constructor creates the view at once; the protected one with createView false lets a subclass
 * set its own fields first and then call CreateView. Edits stay in the view until GetValueFromUI
 * reads them, as OnOK and OnSaveInstanceState do.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Folder
{
    /// <summary>
    /// Base of the folder path fields; the constructor makes the view.
    /// </summary>
    public abstract class BaseModel : UIElementBaseModel
    {
        protected IFolderView _View;

        protected abstract string GetValue();
        protected abstract string GetCaption();

        public BaseModel(BaseDlgPanel context, IGroup group = null)
            : this(context, group, true)
        {
        }

        protected BaseModel(BaseDlgPanel context, IGroup group, bool createView)
            : base(context)
        {
            if (createView) CreateView(context, group);
        }

        protected void CreateView(BaseDlgPanel context, IGroup group)
        {
            if (group == null) group = context.Creator.RootGroup;
            _View = UIElementModelsViewCreator.Factory.CreateFolderView(group, this);
            _View.SetCaption(GetCaption());
            _View.SetValue(context.State == null ? GetValue() : context.State.GetString(GetValueName(), GetValue()));
            string t = GetToolTip();
            // A null or empty tooltip leaves the view's tooltip as created.
            if (!string.IsNullOrEmpty(t)) _View.SetTooltip(t);
        }

        protected virtual string GetValueName()
        {
            return "";
        }

        protected virtual string GetToolTip()
        {
            return null;
        }

        public string GetValueFromUI()
        {
            return _View.GetValue();
        }

        public void SetUIValue(string s)
        {
            _View.SetValue(s);
        }

        public void Enable(bool en)
        {
            _View.SetEnabled(en);
        }

        public override void SetEnabled(bool en)
        {
            _View.SetEnabled(en);
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void OnSkinChanged()
        {
            _View.OnSkinChanged();
        }

        public override void OnChangeLocalization()
        {
            // Only the caption is re-read; the path text in the view is kept.
            _View.SetCaption(GetCaption());
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutString(GetValueName(), GetValueFromUI());
        }
    }
}
