/*
 * Models one menu entry: either an action (an event handler or an Action delegate) or a submenu
 * given by an EMenuMode value, an opening handler or a ready-made list. The Param field is shared
 * by PublicParam and SubList. RaiseAction runs the entry, and GetSubMenuList builds its child list
 * through MenuModelsFactory.
 */
using System;
using BaseEngine;
using ChList;
using UI;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.PageMenus;
using UIC.Actions;
using UIC.RightSide;

namespace UIC.MenuModels
{
	public class UicMenuItem
	{
		public string Text;
		public enum EMenuLogos
		{
			None = 0,
			Record = 1,
			TV = 2,
			Radio = 3,
			SelectInd = 4,
		}

		public delegate void EventHandler(AppWindow wnd, int index, object param);
		public event EventHandler EventProc;

		public delegate UicMenuItemList OpeningEventHandler( UicMenuItem parent );
		public event OpeningEventHandler OpeningEventProc;
		public bool IsOpeningEventPresent { get { return (OpeningEventProc != null); } }
		/// <summary>
		/// Returns null when no opening handler is attached.
		/// </summary>
		public UicMenuItemList DoOpeningEvent()
		{
			if( OpeningEventProc != null )
				return OpeningEventProc( this );

			return null;
		}

		protected System.Action Method;
		/// <summary>
		/// Holds one of three things: the argument passed to EventProc, the object parameter used
		/// when a submenu is built, or a ready-made sublist.
		/// </summary>
		protected object Param;

		public AppWindow OwnerAppWindow;

		public EMenuMode ActionSubMenu = EMenuMode.None;
		public bool bEnabled = true;

		public bool IsCheckable = false;
		public bool Checked = false;
		public bool IsRecordInd = false;
		public bool IsDiv = false;
		public MyKeycode Hotkey = MyKeycode.NONE;

		public EMenuLogos MenuLogos = EMenuLogos.None;

		public object PublicParam
		{
			set { Param = value; }
			get { return Param; }
		}

		public UicMenuItemList SubList
		{
			set { Param = value; }
			// Returns null when Param holds anything other than a UicMenuItemList.
			get { return Param as UicMenuItemList; }
		}

		/// <summary>
		/// Setting a check state also makes the item checkable.
		/// </summary>
		public void SetChecked(bool v)
		{
			IsCheckable = true;			
			Checked = v;
		}


		protected UicMenuItem( AppWindow wnd )
		{
			OwnerAppWindow = wnd;
		}

		public UicMenuItem(AppWindow wnd, string txt, EventHandler proc, object p)
		{
			OwnerAppWindow = wnd;
			Text = txt;
			EventProc = proc;
			Param = p;
		}

		/// <summary>
		/// The special mode makes GetSubList return this stored list unchanged.
		/// </summary>
		public UicMenuItem(string txt, UicMenuItemList list)
		{
			OwnerAppWindow = list.OwnerAppWindow;
			Text = txt;
			ActionSubMenu = EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
			Param = list;
		}

		public UicMenuItem(AppWindow wnd, string txt, System.Action method)
		{
			OwnerAppWindow = wnd;
			Text = txt;
			Method = method;
			Param = null;
		}

		public UicMenuItem(AppWindow wnd, string caption, EMenuMode submenu)
		{
			OwnerAppWindow = wnd;
			Text = caption;
			ActionSubMenu = submenu;
		}

		public UicMenuItem(AppWindow wnd, EMenuMode submenu, object p = null)
		{
			OwnerAppWindow = wnd;
			// The caption is computed from the mode before Param and ActionSubMenu are assigned.
			Text = MenuModelsFactory.GetMenuCaption(submenu, this, wnd);
			Param = p;
			ActionSubMenu = submenu;
		}

		public bool IsSubMenu
		{
			get
			{
				return (ActionSubMenu != EMenuMode.None || OpeningEventProc != null);
			}
		}

		/// <summary>
		/// Checks in this order: submenu mode, then event handler, then Method. index is passed
		/// only to EventProc. Any exception is logged rather than rethrown.
		/// </summary>
		public void RaiseAction(int index)
		{
			try
			{
				if (ActionSubMenu != EMenuMode.None)
				{
					// A submenu opens by switching the left side to Menu. In the sublist mode the
					// item itself is passed, so CreateMenus2 can read its SubList.
					DlgPanelInitParams param = new DlgPanelInitParams(ActionSubMenu);
					if (ActionSubMenu == EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2)
					{
						param.ParentItem = this;
					}

					OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, param);
				}
				else if (EventProc != null)
				{
					EventProc(OwnerAppWindow, index, this.Param);
				}
				else
				{
					Method.DynamicInvoke(null);
				}
			}
			catch (Exception ex)
			{
				CPC.UILog.Log("UicMenuItem Action Crash " + ex.ToString());
			}
		}

		public UicMenuItemList GetSubMenuList(GraphID graphID, bool withSubItems = true)
		{
			// An opening handler takes priority over ActionSubMenu. When neither is present, null
			// is returned.
			if (this.IsOpeningEventPresent)
			{
				UicMenuItemList ret = this.DoOpeningEvent();
				return ret;
			}

			if (this.ActionSubMenu != EMenuMode.None)
			{
				UicMenuItemList ret = MenuModelsFactory.GetSubList(this, null, graphID);
				return ret;
			}

			return null;
		}
	}
}
