/*
 * Manages a scrolling panel docked to fill a parent control, plus a view creator built on that
 * panel. Subclasses supply the model context and name. RefreshData clears the panel, lets the
 * subclass rebuild it, then notifies the model.
 */
using System.Windows.Forms;

namespace ElmeVex.CD.UICWrapper
{
	class UicDialogPanelBase
	{
		protected Panel _RootPanel = new Panel();
		protected UIC.UIElementModels.UIElementModelsViewCreator _Creator;
		internal Panel RootPanel
		{
			get => _RootPanel;
		}

		internal UIC.UIElementModels.UIElementModelsViewCreator Creator
		{
			get => _Creator;
		}

		internal virtual UIC.DialogPanels.BaseDlgPanel ModelContext
		{
			get => null;
		}

		internal virtual string Name
		{
			get => null;
		}

		public UicDialogPanelBase(int border, Control parent)
		{
			// The top gets no padding; the left, right and bottom get the border width.
			_RootPanel.Padding = new Padding(border, 0, border, border);
			_RootPanel.AutoScroll = true;
			_RootPanel.Dock = DockStyle.Fill;
			parent.Controls.Add(_RootPanel);

			_Creator = new UIC.UIElementModels.UIElementModelsViewCreator(new UIElements.WFRootGroup(_RootPanel), null, null);
		}

		protected virtual void RefreshDataImp()
		{
		}

		/// <summary>
		/// Subclasses must override ModelContext with a non-null model before this runs, because
		/// both notifications are called on it.
		/// </summary>
		internal void RefreshData()
		{
			_RootPanel.SuspendLayout();
			_RootPanel.Controls.Clear();
			this.RefreshDataImp();
			this.ModelContext.AfterCreateLeftPanel();
			this.ModelContext.AfterFinishAnimation();
			_RootPanel.ResumeLayout();
		}

		public void BeforeDestroy()
		{
			ModelContext.BeforeDestroy();
		}

		public int UpdateElementsHeight()
		{
			return UIElements.MyGroupWFLayout.PanelUpdateElementsHeight(_RootPanel);
		}
	}
}
