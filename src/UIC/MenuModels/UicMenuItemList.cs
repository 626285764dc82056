/*
 * A List of UicMenuItem tied to an owner window, with helpers that create each kind of item.
 * Separators are not stored as items. AddSeparatorMark sets a pending flag, and the next Add or
 * AddList marks its first new item IsDiv and clears the flag. So a mark on an empty list adds
 * nothing, repeated marks give one divider, and a trailing mark gives none. Action helpers look up
 * the action and return null when it is absent. AddProcItem, AddProcItemEnable, AddSubMenu and
 * AddSubList always add and return an item.
 */
using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;
using UIC.Actions;
using EMenuMode = UIC.LeftSide.EMenuMode;

namespace UIC.MenuModels
{
    public class UicMenuItemList : System.Collections.Generic.List<UicMenuItem>
    {
        public UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// Pending divider request, consumed by the next Add or non-empty AddList.
        /// </summary>
        private bool _bNeedDiv;
        public UicMenuItemList() { }
        public UicMenuItemList(UIC.AppWindows.AppWindow wnd) { this.OwnerAppWindow = wnd; }

        public void AddSeparatorMark()
        {
            if (Count > 0)
                this._bNeedDiv = true;
        }
        /// <summary>
        /// Hides List.Add rather than overriding it. A call made through a List&lt;UicMenuItem&gt;
        /// reference skips the divider handling.
        /// </summary>
        public void Add(UicMenuItem item)
        {
            if (this._bNeedDiv)
            {
                this._bNeedDiv = false;
                item.IsDiv = true;
            }
            base.Add(item);
        }
        public void AddList(UicMenuItemList list)
        {
            // An empty list leaves a pending divider in place for the next item.
            if (list.Count == 0) return;
            if (this._bNeedDiv)
            {
                this._bNeedDiv = false;
                list[0].IsDiv = true;
            }
            // AddRange does not go through Add, so only the first appended item can receive the
            // pending divider. The other items keep their own IsDiv values.
            base.AddRange(list.ToArray());
        }
        public UicMenuItem AddActionItem(EAction id)
        {
            // GraphID.Invalid() is the sentinel for "no specific graph", checked again when the
            // item is clicked.
            return AddActionItem(id, GraphID.Invalid());
        }
        public UicMenuItem AddActionItem(EAction id, GraphID graphID)
        {
            UIC.Actions.BaseAction a = UIC.Actions.ActionsManager._m.FindByID(id);
            if (a != null)
            {
                UicMenuItem item = new UicMenuItem(this.OwnerAppWindow, a.GetCaption(),
                    delegate ()
                    {
                        // With the sentinel graph the action runs without a graph. In both
                        // branches LeftMenuItemTvRadioBack then runs for the owner window.
                        if (graphID.Equals(GraphID.Invalid()))
                        {
                            ActionsManager._m.Execute(id);
                        }
                        else
                        {
                            ActionsManager._m.Execute(id, graphID);
                        }
                        MenuPanelFunctions.LeftMenuItemTvRadioBack(this.OwnerAppWindow);
                    });
                item.Hotkey = a.GuiHotKey;
                this.Add(item);
                return item;
            }
            return null;
        }
        public UicMenuItem AddSubMenu(EMenuMode submenu,
            UIC.Actions.EAction actionID = UIC.Actions.EAction.None, string text = null)
        {
            // text replaces the item's caption only when given. A hotkey is shown only if actionID
            // names a registered action.
            UicMenuItem item = new UicMenuItem(this.OwnerAppWindow, submenu, null);
            if (actionID != UIC.Actions.EAction.None)
            {
                UIC.Actions.BaseAction a = UIC.Actions.ActionsManager._m.FindByID(actionID);
                if (a != null)
                {
                    item.Hotkey = a.GuiHotKey;
                }
            }
            if (text != null) item.Text = text;
            this.Add(item);
            return item;
        }
        public UicMenuItem AddSubList(string text, UicMenuItemList sublist)
        {
            // This constructor takes no owner window, unlike the other helpers.
            UicMenuItem item = new UicMenuItem(text, sublist);
            this.Add(item);
            return item;
        }
        public UicMenuItem AddProcItem(string text, System.Action act)
        {
            UicMenuItem item = new UicMenuItem(this.OwnerAppWindow, text, act);
            this.Add(item);
            return item;
        }
        public UicMenuItem AddMenuHotkeyAction(UIC.Actions.MyKeycode key)
        {
            UIC.Actions.MenuHotKeysActions.BaseMenuHotKeyAction ac = UIC.Actions.ActionsManager._m.FindMenuHotkeyAction(key);
            if (ac == null) return null;
            UicMenuItem item = new UicMenuItem(this.OwnerAppWindow, ac.Caption,
                delegate ()
                {
                    // If the hotkey action reports failure, the UI error sound is played instead.
                    if (!ac.Execute())
                        PlatformDepended.API.UiSounds.PlayError();
                });
            item.Hotkey = ac.Key;
            this.Add(item);
            return item;
        }
        public UicMenuItem AddProcItemEnable(string text, System.Action act, bool en)
        {
            UicMenuItem item = new UicMenuItem(this.OwnerAppWindow, text, act);
            // The enabled state is set before Add, so the item is added already enabled or
            // disabled.
            item.bEnabled = en;
            this.Add(item);
            return item;
        }
    }
}
