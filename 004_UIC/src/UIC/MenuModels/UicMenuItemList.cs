/*
 * Collects menu items for one window and lets builders request dividers lazily. AddSeparatorMark
 * only sets a pending flag, and the next item added through this class's Add or AddList gets IsDiv
 * set. As a result, separators never lead a list, consecutive marks collapse into one, and a
 * trailing mark adds nothing. The Add helpers wrap actions, hotkey actions, submenus and plain
 * procedures in items bound to OwnerAppWindow. They return the new item so callers can adjust it.
 */
using System;
using System.Collections.Generic;

namespace UIC.MenuModels
{
    public class UicMenuItemList : List<UicMenuItem>
    {
        public UIC.AppWindows.AppWindow OwnerAppWindow;
        bool _bNeedDiv = false;

        public UicMenuItemList(UIC.AppWindows.AppWindow wnd) { OwnerAppWindow = wnd; }

        public void AddSeparatorMark() { if (Count > 0) _bNeedDiv = true; }

        /// <summary>
        /// This method hides List.Add with new, so the divider logic runs only when the call is
        /// made on a UicMenuItemList reference. A call through a List&lt;UicMenuItem&gt; reference
        /// skips it.
        /// </summary>
        new public void Add(UicMenuItem item)
        {
            if (_bNeedDiv)
            {
                _bNeedDiv = false;
                item.IsDiv = true;
            }
            base.Add(item);
        }

        /// <summary>
        /// Only the first appended item receives the pending divider, because AddRange goes to the
        /// base list; the other items keep their own IsDiv. An empty list leaves the pending mark
        /// in place for the next item.
        /// </summary>
        public void AddList(UicMenuItemList list)
        {
            if (list.Count == 0)
                return;
            if (_bNeedDiv)
            {
                _bNeedDiv = false;
                list[0].IsDiv = true;
            }
            AddRange(list.ToArray());
        }

        public UicMenuItem AddActionItem(UIC.Actions.EAction id)
        {
            return AddActionItem(id, BaseEngine.GraphID.Invalid());
        }

        public UicMenuItem AddActionItem(UIC.Actions.EAction id, BaseEngine.GraphID graphID)
        {
            // An unknown action id yields null and adds nothing, so callers must check the result.
            UIC.Actions.BaseAction act = UIC.Actions.ActionsManager._m.FintByID(id);
            if (act != null)
            {
                UicMenuItem ret = new UicMenuItem(OwnerAppWindow, act.GetCaption(),
                    () =>
                    {
                        // GraphID.Invalid() marks a call from the one-argument overload, and only
                        // a real graph ID is passed on to Execute. After the action runs,
                        // LeftMenuItemTvRadioBack is called on the owning window.
                        if (graphID.Equals(BaseEngine.GraphID.Invalid()))
                            UIC.Actions.ActionsManager._m.Execute(id);
                        else
                            UIC.Actions.ActionsManager._m.Execute(id, graphID);
                        UIC.MenuModels.MenuPanelFunctions.LeftMenuItemTvRadioBack(OwnerAppWindow);
                    });
                ret.Hotkey = act.GuiHotKey;
                this.Add(ret);
                return ret;
            }
            return null;
        }



        public UicMenuItem AddSubMenu(UIC.LeftSide.EMenuMode submenu, UIC.Actions.EAction actionID = Actions.EAction.None, string text=null)
        {
            // The item opens the given submenu mode. The optional action only supplies its hotkey,
            // and text replaces the caption when given.
            UicMenuItem ret = new UicMenuItem(OwnerAppWindow, submenu, null);
            if (actionID != Actions.EAction.None)
            {
                UIC.Actions.BaseAction act = UIC.Actions.ActionsManager._m.FintByID(actionID);
                if (act != null)
                    ret.Hotkey = act.GuiHotKey;
            }
            if (text != null)
                ret.Text = text;
            this.Add(ret);
            return ret;
        }

        public UicMenuItem AddSubList(string text, UicMenuItemList sublist)
        {
            UicMenuItem ret = new UicMenuItem(text, sublist);
            this.Add(ret);
            return ret;
        }

        public UicMenuItem AddProcItem(string text, System.Action act)
        {
            UicMenuItem ret = new UicMenuItem(OwnerAppWindow, text, act);
            this.Add(ret);
            return ret;
        }

        public UicMenuItem AddMenuHotkeyAction(UIC.Actions.MyKeycode key)
        {
            UIC.Actions.MenuHotKeysActions.BaseMenuHotKeyAction act = UIC.Actions.ActionsManager._m.FindMenuHotkeyAction(key);
            if (act == null)
                return null;

            UicMenuItem ret = new UicMenuItem(OwnerAppWindow, act.Caption,
                () =>
                {
                    // When the hotkey action fails, the only feedback is the error sound.
                    if (!act.Execute())
                        UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            ); 
            ret.Hotkey = act.Key;
            this.Add(ret);
            return ret;
        }

        public UicMenuItem AddProcItemEnable(string text, System.Action act, bool en)
        {
            UicMenuItem ret = new UicMenuItem(OwnerAppWindow, text, act);
            ret.bEnabled = en;
            this.Add(ret);
            return ret;
        }
    }
}
