/*
 * Shows the command menu for the channel relations view: six fixed items whose visibility follows
 * two flags, whether the relations table or the time offset table is active and whether there are
 * any tasks. SetRalationMode is where those flags are applied. The NoTasks and AnyTasks commands
 * change only the task flag, while the two table items switch the mode, send the matching command
 * to the owner window and move focus to the item that switches back. _AllList keeps the items in
 * the order of their menu indices, so a list index doubles as the focus index given to the left
 * menu page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Actions;
using UIC.PlatformDepended.API;
using UIC.MenuModels;

namespace UIC.DialogPanels.Other
{
    public class ChannelsRelationsCommandDlgPanel : BaseDlgPanel
    {
        MenuItemModel _StrictAutoSet;
        MenuItemModel _NotStrictAutoSet;
        MenuItemModel _OffsetForAll;
        MenuItemModel _Reset;
        MenuItemModel _TimeOffetMode;
        MenuItemModel _Relations;

        /// <summary>
        /// True while the relations-mode items are shown, false for the time offset mode.
        /// </summary>
        bool _RelationMode = false;
        /// <summary>
        /// Becomes true on AnyTasks and false on NoTasks; the auto-set and offset items need it to
        /// be true.
        /// </summary>
        bool _NotZeroMode = false;

        /// <summary>
        /// Order must match the indices 0 to 5 passed to the MenuItemModel constructors, because
        /// FindFirstVisibleButton and IndexOf results go straight to SetFocus.
        /// </summary>
        List<MenuItemModel> _AllList = new List<MenuItemModel>();

        public ChannelsRelationsCommandDlgPanel(BaseDlgPanel.ContextParams cp, ref int focusedItem)
            : base(cp)
        {
            _StrictAutoSet = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Strict auto set"), StrictAutoSetClick));
            _NotStrictAutoSet = new MenuItemModel(this, 1, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Not strict auto set"), NotStrictAutoSetClick));
            _OffsetForAll = new MenuItemModel(this, 2, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Offset for all"), OffsetForAllSetClick));
            _Reset = new MenuItemModel(this, 3, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Relation reset"), ResetClick));
            _TimeOffetMode = new MenuItemModel(this, 4, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Time offset table"), TimeOffetModeClick));
            _Relations = new MenuItemModel(this, 5, new UicMenuItem(OwnerAppWindow, CPC.Loc.g.GetString("Relations table"), RelationsClick));

            _AllList.Add(_StrictAutoSet);
            _AllList.Add(_NotStrictAutoSet);
            _AllList.Add(_OffsetForAll);
            _AllList.Add(_Reset);
            _AllList.Add(_TimeOffetMode);
            _AllList.Add(_Relations);

            // Starts in relations mode with no tasks, which hides the first three items, so the
            // initial focus search skips them.
            SetRalationMode(true, false);

            focusedItem = FindFirstVisibleButton();
        }

        public override bool IsNeedButtons()
        {
            return false;
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Channels Relations");
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.NoTasks:
                    SetRalationMode(_RelationMode, false);
                    return true;

                case EUICSimpleCommands.AnyTasks:
                    SetRalationMode(_RelationMode, true);
                    return true;

                // Returns focus to the first visible item; when nothing is visible the result is
                // -1 and focus is left alone, but the command still counts as handled.
                case EUICSimpleCommands.BackFocusToMenuPanel:
                    {
                        int find = FindFirstVisibleButton();
                        if (find >= 0)
                        {
                            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(find);
                        }
                                           
                        return true;
                    }

            }

            // Every other command is left to the base class.
            return base.SendSimpleCommand(cmd, args);
        }

        public override void BeforeDestroy()
        {
            _AllList.Clear();
            base.BeforeDestroy();
        }

        /// <summary>
        /// Returns the list index of the first visible item, or -1 when none is visible.
        /// </summary>
        int FindFirstVisibleButton()
        {
            for (int i = 0; i < _AllList.Count; i++)
            {
                if (_AllList[i].IsVisible())
                    return i;
            }

            return -1;
        }

        void StrictAutoSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_StrictAutoSet);
        }

        void NotStrictAutoSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_NotStrictAutoSet);
        }

        void ResetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_Reset);
        }

        void OffsetForAllSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_OffsetForAll);
        }

        /// <summary>
        /// Example: en true and notZero true shows strict, not-strict and time-offset; en false and
        /// notZero true shows offset-for-all and relations; notZero false hides all three auto or
        /// offset items. Reset is not touched here. The page is then asked to lay out again.
        /// </summary>
        void SetRalationMode(bool en, bool notZero)
        {
            _RelationMode = en;
            _NotZeroMode = notZero;
            _StrictAutoSet.SetVisible(en && notZero);
            _NotStrictAutoSet.SetVisible(en && notZero);
            _OffsetForAll.SetVisible(!en && notZero);

            _TimeOffetMode.SetVisible(en);
            _Relations.SetVisible(!en);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        /// <summary>
        /// Switches to time offset mode, keeping the task flag, and focuses the Relations item,
        /// which that mode makes visible.
        /// </summary>
        void TimeOffetModeClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_TimeOffset);
            SetRalationMode(false, _NotZeroMode);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_Relations));
        }

        /// <summary>
        /// Switches back to relations mode, keeping the task flag, and focuses the time offset
        /// item, which that mode makes visible.
        /// </summary>
        void RelationsClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Relation_RelationsMode);
            SetRalationMode(true, _NotZeroMode);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_TimeOffetMode));
        }
    }
}
