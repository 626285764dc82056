using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Scheduler;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Layouts;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.UIElementModels;

namespace UIC.RightSide.Scheduler
{
	/// <summary>
	/// The scheduler view on the right side (ERightSideMode.Scheduler): the scheduler toolbar and the
	/// scheduler's tasks by start time (time, channel, kind). Choosing a task opens its properties
	/// panel (reminder or record task), where it is changed or deleted; the list follows the
	/// scheduler's changes.
	/// </summary>
	public class SchedulerTasksPage : UicRightSideUiFragment, ToolBarLayoutBase.IButtonsAndSearchLayoutOwner
	{
		readonly SchedulerToolbarLayout _Toolbar;
		readonly BaseDlgPanel _List;

		public SchedulerTasksPage(AppWindow wnd, IGroup toolbarGroup, UIElementModelsViewCreator listCreator)
			: base(wnd)
		{
			_Toolbar = new SchedulerToolbarLayout(this, toolbarGroup, wnd);
			_List = new BaseDlgPanel(new BaseDlgPanel.ContextParams(null, listCreator, wnd));
		}

		public override void AfterCreatePanel()
		{
			SchedulerProcessor.OnUpdateSchedulerList += OnUpdateSchedulerList;
			FillList();
		}

		public override void OnBeforeDestroyView()
		{
			SchedulerProcessor.OnUpdateSchedulerList -= OnUpdateSchedulerList;
			_Toolbar.OnDestroy();
		}

		/// <summary> the scheduler reports from its timer thread too </summary>
		void OnUpdateSchedulerList(object sender, EventArgs e)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(FillList);
		}

		void FillList()
		{
			List<SchedulerItem> tasks = CPCScheduler._m.GetList();
			tasks.Sort((a, b) => a.m_UtcStartTime.CompareTo(b.m_UtcStartTime));
			_List.Creator.RootGroup.ClearChilds();
			_List.List.Clear();
			for (int i = 0; i < tasks.Count; i++)
			{
				SchedulerItem task = tasks[i];
				new MenuItemModel(_List, i, new UicMenuItem(OwnerAppWindow, GetCaption(task), () => OpenTask(task)));
			}
			_List.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		static string GetCaption(SchedulerItem task)
		{
			Channel ch = ChList.ChannelList._m.FindChannel(task.m_ChannelID);
			return task.m_UtcStartTime.ToLocalTime().ToString("g") + "   " + (ch != null ? ch.m_Caption : "") + "   " + CPC.Loc.g.GetString(task.m_Type.ToString());
		}

		/// <summary> the panel edits a copy; OK hands it to the scheduler, Delete removes the task </summary>
		void OpenTask(SchedulerItem task)
		{
			DlgPanelInitParams p = new DlgPanelInitParams();
			p.SchedulerItem = task.Clone();
			OwnerAppWindow.RaisePopupDlgPanel(task.m_Type == EType.Reminder ? ELeftSideMode.ReminderPropertiesTask : ELeftSideMode.SchedulerTask, p);
		}

		#region ToolBarLayoutBase.IButtonsAndSearchLayoutOwner
		/// <summary> the toolbar's own place lays its items out </summary>
		public double GetWidth(out double horizontalPadding)
		{
			horizontalPadding = 0;
			return 0;
		}
		public void SetVisible(bool visible)
		{
		}
		public void FromToolBarLayoutBaseOnDestroy()
		{
		}
		#endregion
	}
}
