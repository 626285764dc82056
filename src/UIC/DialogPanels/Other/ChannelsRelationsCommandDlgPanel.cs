/*
 * Presents six channel-relation commands as menu items, each forwarding a simple command to the
 * owning window. SetRelationMode switches between relations mode and time-offset mode and sets
 * which items are visible. The NoTasks and AnyTasks commands rerun it with the notZero flag off or
 * on while keeping the mode. Focus is passed as positions in _AllList.
 */
using System;
using System.Collections.Generic;
using UIC.Helpers;
using UIC.Actions;
using UIC.MenuModels;
using UIC.AppWindows;
using UIC.UIElementModels;
using static CPC.Loc;
using CPC.Customization;
using static CPC.PlatformDepended;
using CPC.Engines;

namespace UIC.DialogPanels.Other
{
	public class ChannelsRelationsCommandDlgPanel : BaseDlgPanel
	{
		MenuItemModel _StrictAutoSet;
		MenuItemModel _NotStrictAutoSet;
		MenuItemModel _OffsetForAll;
		MenuItemModel _Reset;
		MenuItemModel _TimeOffsetMode;
		MenuItemModel _Relations;
		bool _RelationMode;
		bool _NotZeroMode;
		/// <summary>
		/// Its order matches indexes 0 to 5 given to MenuItemModel, so IndexOf in this list gives
		/// the index used for ILeftMenuPageOwnerApi_SetFocus.
		/// </summary>
		List<MenuItemModel> _AllList = new List<MenuItemModel>();

		public ChannelsRelationsCommandDlgPanel(ContextParams cp, ref int focusedItem) :
			base(cp)
		{
			_StrictAutoSet = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, g.GetString("Strict auto set"), StrictAutoSetClick), -1);
			_NotStrictAutoSet = new MenuItemModel(this, 1, new UicMenuItem(OwnerAppWindow, g.GetString("Not strict auto set"), NotStrictAutoSetClick), -1);
			_OffsetForAll = new MenuItemModel(this, 2, new UicMenuItem(OwnerAppWindow, g.GetString("Offset for all"), OffsetForAllSetClick), -1);
			_Reset = new MenuItemModel(this, 3, new UicMenuItem(OwnerAppWindow, g.GetString("Relation reset"), ResetClick), -1);
			_TimeOffsetMode = new MenuItemModel(this, 4, new UicMenuItem(OwnerAppWindow, g.GetString("Time offset table"), TimeOffsetModeClick), -1);
			_Relations = new MenuItemModel(this, 5, new UicMenuItem(OwnerAppWindow, g.GetString("Relations table"), RelationsClick), -1);

			_AllList.Add(_StrictAutoSet);
			_AllList.Add(_NotStrictAutoSet);
			_AllList.Add(_OffsetForAll);
			_AllList.Add(_Reset);
			_AllList.Add(_TimeOffsetMode);
			_AllList.Add(_Relations);
			// Starts in relations mode with notZero false, which shows "Time offset table" and
			// hides the auto-set, offset-for-all and "Relations table" items.
			SetRelationMode(true, false);
			focusedItem = FindFirstVisibleButton();
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override string GetCaption()
		{
			return g.GetString("Channels Relations");
		}

		public override bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd, AppWindows.UICSimpleCommandsArgs args)
		{
			switch (cmd)
			{
				case AppWindows.EUICSimpleCommands.NoTasks:
					// Keeps the current mode and only switches off the notZero-dependent items.
					SetRelationMode(_RelationMode, false);
					return true;

				case AppWindows.EUICSimpleCommands.AnyTasks:
					SetRelationMode(_RelationMode, true);
					return true;

				case AppWindows.EUICSimpleCommands.BackFocusToMenuPanel:
					{
						// Returns true even when no item is visible, in which case focus is left
						// alone.
						int first = FindFirstVisibleButton();
						if (first >= 0)
						{
							Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(first);
						}
					}
					return true;
			}

			return base.SendSimpleCommand(cmd, args);
		}

		public override void BeforeDestroy()
		{
			_AllList.Clear();
			base.BeforeDestroy();
			return;
		}

		/// <summary>
		/// Gives the index of the first visible item in _AllList, or -1 when none is visible.
		/// </summary>
		private int FindFirstVisibleButton()
		{
			for (int index = 0; index < _AllList.Count; index++)
			{
				if (_AllList[index].IsVisible())
					return index;
			}
			return -1;
		}

		void StrictAutoSetClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_StrictAutoSet);
		}

		void NotStrictAutoSetClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_NotStrictAutoSet);
		}

		private void ResetClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_Reset);
		}

		private void OffsetForAllSetClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_OffsetForAll);
		}

		/// <summary>
		/// With en=true and notZero=true, the two auto-set items and "Time offset table" show. With
		/// en=false and notZero=true, "Offset for all" and "Relations table" show. Reset is never
		/// toggled here.
		/// </summary>
		private void SetRelationMode(bool en, bool notZero)
		{
			_RelationMode = en;
			_NotZeroMode = notZero;
			_StrictAutoSet.SetVisible(en && notZero);
			_NotStrictAutoSet.SetVisible(en && notZero);
			_OffsetForAll.SetVisible(!en && notZero);
			_TimeOffsetMode.SetVisible(en);
			_Relations.SetVisible(!en);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		private void TimeOffsetModeClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_TimeOffset);
			// After switching to offset mode, focus moves to "Relations table", the item that
			// switches back.
			SetRelationMode(false, _NotZeroMode);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_Relations));
		}

		private void RelationsClick()
		{
			OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Relation_RelationsMode);
			// Mirrors TimeOffsetModeClick: it returns to relations mode and focuses "Time offset
			// table".
			SetRelationMode(true, _NotZeroMode);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_TimeOffsetMode));
		}
	}
}
