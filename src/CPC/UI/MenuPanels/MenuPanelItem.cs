/*
 * A menu entry that runs one of three actions when chosen: it switches the left panel to a
 * submenu, calls an EventHandler with its index and parameter, or runs a parameterless Action.
 * Action picks them in that order, and any exception is logged instead of passed on.
 */
using System;
using PritaRio;

namespace CPC.UI.MenuPanels
{
    public class MenuPanelItem
    {
        public delegate void EventHandler(int index, object param);

        public string Text;
        /// <summary>
        /// Set only by the Action constructor; the other constructors leave it null.
        /// </summary>
        System.Action Method;
        object Param;
        public EMenuMode ActionSubMenu;
        public int Index;
        public bool IsCheckable;
        public bool Checked;
        public bool IsRecordInd;
        public bool IsDiv;
        /// <summary>
        /// Read-only view of the parameter passed to a constructor.
        /// </summary>
        public object PublicParam { get { return Param; } }
        public event EventHandler EventProc;

        public void Action()
        {
            try
            {
                // A submenu wins over any handler; items built from an EventHandler or Action
                // depend on ActionSubMenu equalling EMenuMode.None, which those constructors do
                // not set.
                if (ActionSubMenu != EMenuMode.None)
                {
                    UIC.UIManager.MainUIManager._m.IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, new MenuPanelInitParams(ActionSubMenu));
                }
                else if (EventProc != null)
                {
                    EventProc.Invoke(Index, Param);
                }
                else
                {
                    // Reached when there is neither a submenu nor a handler; a null Method throws
                    // here and ends in the logging catch.
                    Method.DynamicInvoke();
                }
            }
            catch (Exception e)
            {
                UILog.Log("MenuPanelItem Action Crash " + e.ToString());
            }
        }

        public MenuPanelItem(string txt, EventHandler proc, object p)
        {
            Text = txt;
            EventProc = proc;
            Param = p;
        }

        public MenuPanelItem(string txt, System.Action method)
        {
            Text = txt;
            Method = method;
            Param = null;
        }

        public MenuPanelItem(string caption, EMenuMode submenu)
        {
            Text = caption;
            ActionSubMenu = submenu;
        }

        public MenuPanelItem(EMenuMode submenu, object p = null)
        {
            // The caption comes from the submenu mode, and the optional parameter is kept for that
            // submenu.
            Text = MenuPanelFunctions.GetMenuCaption(submenu);
            Param = p;
            ActionSubMenu = submenu;
        }
    }
}
