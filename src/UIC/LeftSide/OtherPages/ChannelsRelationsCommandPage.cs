/*
 * Shows a six-item command menu for the channel relations screen, which has a relations-table mode
 * and a time-offset mode. Clicks only forward simple commands to the main window; the page itself
 * keeps the current mode and a flag set by the NoTasks and AnyTasks commands, and SetRalationMode
 * turns both into item visibility. Focus is moved by index into _AllList, whose order matches the
 * positions given to each item.
 */
using CPC;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.UIElementModels;

namespace UIC.LeftSide.OtherPages
{
    public class ChannelsRelationsCommandPage : LeftSideBasePage
    {
        UIC.UIElementModels.MenuItemModel _StrictAutoSet;
        UIC.UIElementModels.MenuItemModel _NotStrictAutoSet;
        UIC.UIElementModels.MenuItemModel _OffsetForAll;
        UIC.UIElementModels.MenuItemModel _Reset;
        UIC.UIElementModels.MenuItemModel _TimeOffetMode;
        UIC.UIElementModels.MenuItemModel _Relations;
        /// <summary>
        /// True in relations-table mode, false in time-offset mode.
        /// </summary>
        bool _RelationMode;
        /// <summary>
        /// Set true by AnyTasks and false by NoTasks; the auto-set and offset-for-all items show
        /// only while it is true.
        /// </summary>
        bool _NotZeroMode;

        /// <summary>
        /// Order must match the positions 0 to 5 passed to each MenuItemModel, since list indexes
        /// are handed to SetFocus.
        /// </summary>
        List<MenuItemModel> _AllList = new List<MenuItemModel>();

        public ChannelsRelationsCommandPage(object parentView, ContextParams cp, ref int focusedItem)
            : base(cp)
        {
            _StrictAutoSet = new MenuItemModel(this, 0, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Strict auto set"), StrictAutoSetClick), -1);
            _NotStrictAutoSet = new MenuItemModel(this, 1, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Not strict auto set"), NotStrictAutoSetClick), -1);
            _OffsetForAll = new MenuItemModel(this, 2, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Offset for all"), OffsetForAllSetClick), -1);
            _Reset = new MenuItemModel(this, 3, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Relation reset"), ResetClick), -1);
            _TimeOffetMode = new MenuItemModel(this, 4, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Time offset table"), TimeOffetModeClick), -1);
            _Relations = new MenuItemModel(this, 5, new UicMenuItem(OwnerAppWindow, Loc.g.GetString("Relations table"), RelationsClick), -1);


            _AllList.Add(_StrictAutoSet);
            _AllList.Add(_NotStrictAutoSet);
            _AllList.Add(_OffsetForAll);
            _AllList.Add(_Reset);
            _AllList.Add(_TimeOffetMode);
            _AllList.Add(_Relations);

            // Starts in relations mode with no tasks, so of the items this method controls only
            // the time offset table item is visible.
            SetRalationMode(true, false);


            // Index of the first visible item, or -1 when none is visible.
            focusedItem = FindFirstVisibleButton();
        }

        public override bool IsNeedButtons()
		{
			return false;
		}

        public override string GetCaption()
        {
            return Loc.g.GetString("Channels Relations");
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.NoTasks:
                    SetRalationMode(_RelationMode, false);
                    return true;

                case EUICSimpleCommands.AnyTasks:
                    SetRalationMode(_RelationMode, true);
                    return true;

                case EUICSimpleCommands.BackFocusToMenuPanel:
                    // Focus returns to the first visible item; nothing is focused when every item
                    // is hidden.
                    int need = FindFirstVisibleButton();
                    if (need >= 0)
                    {
                        this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(need);
                    }
                    return true;
            }

            return base.SendSimpleCommand(cmd);
        }


        public override void BeforeDestroy()
        {
            _AllList.Clear();
            base.BeforeDestroy();
        }

        private int FindFirstVisibleButton()
        {
            for (int i = 0; i < _AllList.Count; i++)
            {
                if (_AllList[i].IsVisible())
                {
                    return i;
                }
            }
            return -1;
        }

        

        void StrictAutoSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_StrictAutoSet);
        }

        void NotStrictAutoSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_NotStrictAutoSet);
        }

        void ResetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_Reset);
        }

        void OffsetForAllSetClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_OffsetForAll);
        }

        /// <summary>
        /// Visibility table: auto-set items need relations mode and the flag, offset-for-all needs
        /// offset mode and the flag, and the two table items each show only in the mode they leave,
        /// so one of them always switches to the other mode. Reset's visibility is not changed
        /// here.
        /// </summary>
        private void SetRalationMode(bool en, bool notZero)
        {
            _RelationMode = en;
            _NotZeroMode = notZero;
            _StrictAutoSet.SetVisible(en & notZero);
            _NotStrictAutoSet.SetVisible(en & notZero);
            _OffsetForAll.SetVisible(!en & notZero);
            _TimeOffetMode.SetVisible(en);
            _Relations.SetVisible(!en);
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        void TimeOffetModeClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_TimeOffset);
            // Enters time-offset mode keeping the task flag, then focuses the Relations item
            // (index 5), the one now visible for switching back.
            SetRalationMode(false, _NotZeroMode);
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_Relations));
        }

        void RelationsClick()
        {
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Relation_RelationsMode);
            // Returns to relations mode keeping the task flag, then focuses the time offset item
            // (index 4).
            SetRalationMode(true, _NotZeroMode);
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_SetFocus(_AllList.IndexOf(_TimeOffetMode));
        }

    }
}
