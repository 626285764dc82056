/*
 * Tracks virtual keyboard state for subclasses, which set State and bIsPressent.
 * RaiseOnKeyboardVisible tells subscribers whether the keyboard is now visible. The show, hide and
 * event-check methods do nothing and return false by default.
 */
using System;

using UIC.Actions;
using BaseTypes;
using CPC.Helpers;
using CPC.PlatformDepended;
using UIC.UIElementModels.SearchPanel;

namespace UIC.PlatformDepended
{
	public class IVirtKeyboard
	{
		/// <summary>
		/// Starts as Unknow, which IsVisible treats as not visible.
		/// </summary>
		protected EState State = EState.Unknow;

		public enum EState
		{
			Unknow, Visibled, Hided
		}

		public bool bIsPressent = false;

		public delegate void OnKeyboardVisibleHandler (bool visible);

		public event OnKeyboardVisibleHandler OnKeyboardVisible;

		/// <summary>
		/// With no subscribers nothing happens; otherwise each subscriber receives true only when
		/// the state is Visibled.
		/// </summary>
		public void RaiseOnKeyboardVisible ()
		{
			if (OnKeyboardVisible != null) {
				OnKeyboardVisible (State == EState.Visibled);
			}
		}

		/// <summary>
		/// IsVisible virtual keyboard
		/// </summary>
		virtual public bool IsVisible ()
		{
			return State == EState.Visibled;
		}

		/// <summary>
		/// present at all
		/// </summary>
		virtual public bool IsPresent ()
		{
			return bIsPressent;
		}

		virtual public bool IsEventFromVirtualKeyboard (object nativeArg)
		{
			return false;
		}

		virtual public bool HideKeyboardIfNeed ()
		{
			return false;
		}

		virtual public bool ShowKeyboard (object pObj)
		{
			return false;
		}

		virtual public void HideKeyboard (object pView)
		{
		}

		virtual public void HideKeyboardForActivity (object activityOrNull)
		{
		}

		virtual public void ShowPopupKeyboardTypeDialog (SearchTextPanelModel2 textEdit, bool includeTextByNumbers, EventHandler ev)
		{
		}

		/// <summary>
		/// Both flags are set whatever the display format, so the default assumes both touch and
		/// remote control input.
		/// </summary>
		virtual public void DetectInputType (EDisplayFormat displayFormat, ref bool bTouchPressentDefault, ref bool bRcPressentDefault)
		{
			// default - both
			bTouchPressentDefault = true;
			bRcPressentDefault = true;
		}
	}
}
