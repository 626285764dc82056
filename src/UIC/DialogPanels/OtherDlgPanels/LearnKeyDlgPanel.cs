/*
 * Waits for the next keyboard or remote-control key and binds it to the BindKeyItemModel passed in
 * ObjectParam. The constructor attaches handlers to two global hooks in ActionsManager. The first
 * key that is accepted detaches both hooks, then on the UI thread closes the owner popup, hands
 * the key to the model and calls UIAfterApplyKey. PopupLearnKeyDlg2 reuses this flow: it runs the
 * OK callback after a key is applied, and its Cancel button, captioned OK, leaves the binding
 * untouched.
 */
using System.Text;

using UIC;
using UIC.Actions;
using UIC.PlatformDepended;
using UIC.UIElementModels;

using NoPCL;

namespace UIC.DialogPanels.OtherDlgPanels
{
	class LearnKeyDlgPanel : BaseDlgPanel
	{
		protected BindKeyItemModel _BindKeyItemModel;
		LabelModel _Text;
		DlgPanelInitParams _Params;

		public LearnKeyDlgPanel(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
			: base(p)
		{
			_BindKeyItemModel = pip.ObjectParam as BindKeyItemModel;
			_Params = pip;

			_Text = new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Press a key"), true, true, false);
			// The hooks stay attached until ClearEvents runs: once a key is taken or the dialog is
			// closed.
			ActionsManager.GlobalKeyHookEvent += new ActionsManager.GlobalKeyHookEventHandler(GlobalKeyHookEventProc);
			ActionsManager.GlobalRcKeyHookEvent += new ActionsManager.GlobalRcKeyHookEventHandler(GlobalRcKeyHookEventProc);
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_Clear");
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Wait for an Event");
		}

		protected void ClearEvents()
		{
			// Removing a newly created delegate works because delegates compare equal by target
			// and method. Calling this again once the handlers are gone has no effect.
			ActionsManager.GlobalKeyHookEvent -= new ActionsManager.GlobalKeyHookEventHandler(GlobalKeyHookEventProc);
			ActionsManager.GlobalRcKeyHookEvent -= new ActionsManager.GlobalRcKeyHookEventHandler(GlobalRcKeyHookEventProc);
		}

		bool GlobalRcKeyHookEventProc(string rckey)
		{
			ClearEvents();

			CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();
					_BindKeyItemModel.OnLearnRcKey(rckey);
					UIAfterApplyKey();
				});

			return true;
		}


		protected virtual void  UIAfterApplyKey()
		{
		}

		public override void BeforeDestroy()
		{
			ClearEvents();
			base.BeforeDestroy();
		}

		bool GlobalKeyHookEventProc(MyKeycode key, bool isDown)
		{
			// Keys without the NOT_SYSKEY bit are declined with false and are never learnt.
			if ((key & MyKeycode.NOT_SYSKEY) == 0)
			{
				return false;
			}
			// For a Cursor action, arrow, OK, PreviewOK and Back keys can be learnt. For any other
			// action type they are declined with false.
			if (_BindKeyItemModel._Action.GetActionType() == EActionType.Cursor)
			{

			}
			else if (MyKeycodes.IsArrowKey2(key)
				|| MyKeycodes.IsOKKey(key) || key== MyKeycode.PreviewOK
				|| MyKeycodes.IsBackKey(key))
			{
				return false;
			}

			// Only a key press binds. A key release that gets past the filters returns true
			// without learning anything.
			if (isDown)
			{
				ClearEvents();

				CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{
						if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();
						_BindKeyItemModel.OnLearnKey(key);
						UIAfterApplyKey();
					});
			}

			return true;
		}

		public override bool OnCancel()
		{
			// The binding is cleared only when a close callback for the owner popup exists. Either
			// way the cancel goes ahead.
			if (_Params.PopupDoCloseOwner2 != null)
				_BindKeyItemModel.OnClear();


			return true;
		}
	}

	class PopupLearnKeyDlg2 : LearnKeyDlgPanel
	{

		SimpleEventHandler OKEvent;

		public PopupLearnKeyDlg2(BaseDlgPanel.ContextParams cp, DlgPanelInitParams pip)
			:base(cp,  pip)
		{
			OKEvent = pip.PopupOKEvent;
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_OK");
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return null;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Wait for an Event");
		}

		protected override void UIAfterApplyKey()
		{
			if (OKEvent != null) OKEvent();
		}


		/// <summary>
		/// This override does not clear the binding, so closing with this button keeps whatever key
		/// was learnt.
		/// </summary>
		public override bool OnCancel()
		{
			  
			return true;
		}

	}
}
