/*
 * Holds one menu entry: its text, logo, check and enabled state, and one of three actions run by
 * RaiseAction. The action opens a submenu mode, calls an event handler, or invokes a plain
 * delegate. Submenu contents come from GetSubMenuList, which prefers an opening handler and
 * otherwise asks MenuModelsFactory. So the mode, the shared Param field and the owner window
 * together decide what a submenu shows.
 */
using BaseEngine;
using CPC;
using DaldeRix;
using System;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using EMenuMode = UIC.LeftSide.EMenuMode;

namespace UIC.MenuModels {
	public class UicMenuItem {
		public string Text;
		public object PublicParam { get { return Param; } set { Param = value; } }
		/// <summary>
		/// SubList and PublicParam share the Param field, so setting one replaces the other.
		/// SubList reads null when Param holds anything but a list.
		/// </summary>
		public UicMenuItemList SubList { get { return Param as UicMenuItemList; } set { Param = value; } }

		public void SetChecked(bool v) { IsCheckable = true; Checked = v; }

		/// <summary>
		/// An item counts as a submenu when it has a submenu mode or an opening handler, the two
		/// sources GetSubMenuList draws from.
		/// </summary>
		public bool IsSubMenu { get { return ActionSubMenu != UIC.LeftSide.EMenuMode.None || OpeningEventProc != null; } }

		public EMenuLogos MenuLogos = EMenuLogos.None;
		public bool bEnabled = true;
		public MyKeycode Hotkey = MyKeycode.Unknown;

		public event EventHandler EventProc;
		public delegate void EventHandler(AppWindow wnd, int index, object param);

		public event OpeningEventHandler OpeningEventProc;
		public bool IsOpeningEventPresent { get { return OpeningEventProc != null; } }
		public UicMenuItemList DoOpeningEvent() {
			if (OpeningEventProc != null) return OpeningEventProc(this);
			else return null;
		}
		public delegate UicMenuItemList OpeningEventHandler(UicMenuItem parent);

		public UIC.LeftSide.EMenuMode ActionSubMenu = EMenuMode.None;
		protected System.Action Method;
		protected object Param;

		public AppWindow OwnerAppWindow;
		public void RaiseAction(int index) {
			try {
				// A submenu mode wins: it switches the left side to the menu panel and ignores any
				// handler. Otherwise EventProc receives the owner window, index and Param, and
				// only then is Method run.
				if (ActionSubMenu != EMenuMode.None) {
					DlgPanelInitParams p = new DlgPanelInitParams(ActionSubMenu);
					if (ActionSubMenu == UIC.LeftSide.EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2) {
						// Lets MenuModelsFactory.CreateMenus2 use this item's stored SubList as
						// the new menu.
						p.ParentItem = this;
					}
					OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.NoChange, p);
				} else if (EventProc != null) {
					EventProc(OwnerAppWindow, index, Param);
				} else {
					Method.DynamicInvoke();
				}
			} catch (Exception e) { UILog.Log("UicMenuItem Action Crash " + e.ToString()); }
		}
		public bool IsCheckable, Checked;
		public bool IsRecordInd;
		/// <summary>
		/// No current node is passed, so the factory uses this item's Param as its object
		/// parameter.
		/// </summary>
		public UicMenuItemList GetSubMenuList(GraphID graphID, bool withSubItems = true) {
			if (IsOpeningEventPresent) {
				return DoOpeningEvent(); // or null
			} else if (ActionSubMenu != EMenuMode.None) {
				return MenuModelsFactory.GetSubList(this, null, graphID);
			}
			return null;
		}
		public bool IsDiv;

		#region menu logos
		public enum EMenuLogos {
			None, Record, TV, Radio, SelectInd, ColorSircle, Remark, WhiteSircle, RadioBox
		}
		
		#endregion menu logos
		protected UicMenuItem(AppWindow wnd) {
			OwnerAppWindow = wnd;
		}
		public UicMenuItem(AppWindow wnd, string txt) {
			OwnerAppWindow = wnd;
			Text = txt;
		}
		public UicMenuItem(AppWindow wnd, string txt, UicMenuItem.EventHandler proc, object p) {
			OwnerAppWindow = wnd;
			Text = txt;
			EventProc = proc;
			Param = p;
		}
		/// <summary>
		/// The stored-sublist mode makes GetSubList return this list directly instead of building
		/// one.
		/// </summary>
		public UicMenuItem(string txt, UicMenuItemList list) {
			OwnerAppWindow = list.OwnerAppWindow;
			Text = txt;
			ActionSubMenu = EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
			Param = list;
		}
		public UicMenuItem(AppWindow wnd, string txt, System.Action method) {
			OwnerAppWindow = wnd;
			Text = txt;
			Method = method;
			Param = null;
		}
		public UicMenuItem(AppWindow wnd, string caption, EMenuMode submenu) {
			OwnerAppWindow = wnd;
			Text = caption;
			ActionSubMenu = submenu;
		}
		public UicMenuItem(AppWindow wnd, EMenuMode submenu, object p = null) {
			OwnerAppWindow = wnd;
			// The caption comes from MenuModelsFactory.GetMenuCaption for the mode, with this item
			// passed as its param.
			Text = UIC.MenuModels.MenuModelsFactory.GetMenuCaption(submenu, this, wnd);
			Param = p;
			ActionSubMenu = submenu;
		}
	}
}
