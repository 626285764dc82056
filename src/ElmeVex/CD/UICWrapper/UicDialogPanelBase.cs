/*
 * Base for dialog-panel controllers that host a model-driven page in a scrolling root panel. The
 * constructor docks the root panel into the given parent and builds a UIElementModelsViewCreator
 * over it, passing itself as the left-menu owner API. Derived classes supply ModelContext, Name
 * and RefreshDataImp. RefreshData clears the root panel, lets the derived class rebuild it, then
 * notifies the model. The remaining members answer the creator's owner calls for focus, height
 * updates and the window handle for child dialogs.
 */
using UIC.UIElementModels;
using UIC.DialogPanels;

namespace ElmeVex.CD.UICWrapper
{
    using DaldeRix.Skins;
    using System.Windows.Forms;
    using UIElements;

    /// <summary>
    /// Общие для всех контроллеров страниц опций алгоритмы:
    /// содержит в себе элементы, которые одинаковы для любых контроллеров страниц
    /// </summary>
    internal class UicDialogPanelBase : UIElementModelsViewCreator.ILeftMenuPageOwnerApi
    {
        protected UIC.UIElementModels.UIElementModelsViewCreator _Creator;

        internal Panel RootPanel{get {return _RootPanel;}}

        internal UIElementModelsViewCreator Creator { get { return _Creator; } }

        protected Panel _RootPanel = new Panel();

        /// <summary>
        /// Конструктор производного класса
        /// </summary>
        public UicDialogPanelBase(
            int border,System.Windows.Forms.Control parent)
        {
            // No top padding; border pixels on the left, right and bottom.
            _RootPanel.Padding = new Padding(border,0,border, border);
            _RootPanel.AutoScroll=true;
            _RootPanel.Dock = DockStyle.Fill;

            parent.Controls.Add(_RootPanel);

            // A host that has dialog buttons lets the panels drive them.
            _Creator = new UIElementModelsViewCreator(
                new WFRootGroup(_RootPanel),
                this as UIElementModelsViewCreator.IButtonsControl, this);
        }

        /// <summary>
        /// Null here, yet RefreshData and BeforeDestroy dereference it, so a derived class must
        /// override it before either is called.
        /// </summary>
        internal virtual UIC.DialogPanels.BaseDlgPanel ModelContext
        {
            get { return null; }
        }
        internal virtual string Name
        {
            get { return null; }
        }

        protected virtual void RefreshDataImp()
        {}

        internal void RefreshData()
        {
            _RootPanel.SuspendLayout();
            _RootPanel.Controls.Clear();

            // The derived class rebuilds the controls first, and only then is the model told that
            // creation and animation are finished, in that order.
            RefreshDataImp();
            ModelContext.AfterCreateLeftPanel();
            ModelContext.AfterFinishAnimation();

            _RootPanel.ResumeLayout();
        }

        public void BeforeDestroy()
        {
            ModelContext.BeforeDestroy();
        }

        public int UpdateElementsHeight()
        {
            return MyGroupWFLayout.PanelUpdateElementsHeight(_RootPanel);
        }

        public void ILeftMenuPageOwnerApi_SetFocus(int index)
        {
            // Indexes outside the root panel's controls are ignored.
            if (index >= 0 && index < _RootPanel.Controls.Count)
                _RootPanel.Controls[index].Focus();
        }

        public void ILeftMenuPageOwnerApi_UpdateAfterVisibleChange()
        {
            // The returned height is not used here.
            UpdateElementsHeight();
        }

        /// <summary>
        /// The dialog's buttons belong to the form that hosts the panel.
        /// </summary>
        public void ILeftMenuPageOwnerApi_AddButtonsTo(BaseDlgPanel context, IGroup panel)
        {
        }

        public System.IntPtr GetParentWndForDialog()
        {
            Form f = _RootPanel.FindForm();
            // Returns zero when the root panel is not yet on a form.
            return f != null ? f.Handle : System.IntPtr.Zero;
        }
    }
}
