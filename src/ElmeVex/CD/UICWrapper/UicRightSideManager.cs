using System.Windows.Forms;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.RightSide;
using UIC.RightSide.Scheduler;
using ElmeVex.CD.UICWrapper.UIElements;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// The right side of a desktop window that shows UIC panels: for the Scheduler mode the
	/// scheduler view (its toolbar above the task list) in the window's right part; other modes
	/// leave it empty.
	/// </summary>
	class UicRightSideManager : RightSideManager
	{
		readonly Control _Place;

		public UicRightSideManager(AppWindow wnd, Control place)
			: base(wnd)
		{
			_Place = place;
		}

		protected override void CreateAndSetPanel(ERightSideMode mode, DlgPanelInitParams imps)
		{
			if (_UiFragment != null)
			{
				_UiFragment.OnBeforeDestroyView();
				_UiFragment.OnAfterDestroyView();
				_UiFragment = null;
			}
			_Place.Controls.Clear();
			if (mode != ERightSideMode.Scheduler)
				return;

			var toolbar = new FlowLayoutPanel();
			toolbar.Dock = DockStyle.Top;
			toolbar.AutoSize = true;
			toolbar.WrapContents = false;
			var list = new UicDialogPanelBase(8, _Place);
			_Place.Controls.Add(toolbar);
			_UiFragment = new SchedulerTasksPage(OwnerAppWindow, new WFRootGroup(toolbar), list.Creator);
			_UiFragment.AfterCreatePanel();
		}
	}
}
