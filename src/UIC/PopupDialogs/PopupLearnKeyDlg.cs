/*
 * Learns a key binding by listening to every key press in the application while the popup is open.
 * InitElements subscribes two global hooks, one for ordinary keys and one for remote-control keys.
 * The first accepted key unsubscribes both hooks and closes the popup on the UI thread. It then
 * hands the key to the bind model and calls the UIAfterApplyKey hook for subclasses. The Clear
 * button also unsubscribes the hooks, and it wipes the binding.
 */
using CPC.Loc;
using CPC.PlatformDepended;
using Layout;
using LayoutHelpers;
using UIC.Actions;
using UIC.UIElementModels;
namespace UIC.PopupDialogs
{
	internal class PopupLearnKeyDlg : PopupLeftSideBasePage
	{
		protected BindKeyItemModel _BindKeyItemModel;

		private LabelModel _Text;

		public PopupLearnKeyDlg(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			_BindKeyItemModel = p._BindKeyItemModel;
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_Clear");
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Wait for an Event");
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			_Text = new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Press a key"), bHasFormatTags: true, bHasWordWrap: true, bScrollable: false);
			// These subscriptions are static events. They stay alive until ClearEvents removes
			// them, which happens on the first learned key or on cancel.
			ActionsManager.GlobalKeyHookEvent += GlobalKeyHookEventProc;
			ActionsManager.GlobalRcKeyHookEvent += GlobalRcKeyHookEventProc;
		}

		protected void ClearEvents()
		{
			ActionsManager.GlobalKeyHookEvent -= GlobalKeyHookEventProc;
			ActionsManager.GlobalRcKeyHookEvent -= GlobalRcKeyHookEventProc;
		}

		private bool GlobalRcKeyHookEventProc(string rckey)
		{
			// The hooks are unsubscribed before the async UI work is queued, so a second key
			// arriving in the meantime cannot be learned twice.
			ClearEvents();
			Sync.UIRunAsync(delegate
			{
				_PopupOwner.IPopupLeftSideBasePageOwner_Close();
				_BindKeyItemModel.OnLearnRcKey(rckey);
				UIAfterApplyKey();
			});
			return true;
		}

		protected virtual void UIAfterApplyKey()
		{
		}

		/// <summary>
		/// Returns false for keys this dialog lets through, and true for keys it captures. A key-up
		/// returns true but learns nothing, so only the key-down event binds.
		/// </summary>
		private bool GlobalKeyHookEventProc(MyKeycode key, bool isDown)
		{
			// Keys without the NOT_SYSKEY bit are never learned.
			if ((key & MyKeycode.NOT_SYSKEY) == 0)
			{
				return false;
			}
			// For actions other than Cursor, arrows, OK, PreviewOK and Back are not captured. A
			// Cursor action can bind them.
			if (_BindKeyItemModel._Action.GetActionType() != EActionType.Cursor)
			{
				if (MyKeycodes.IsArrowKey2(key) || MyKeycodes.IsOKKey(key) || key == MyKeycode.PreviewOK || MyKeycodes.IsBackKey(key))
				{
					return false;
				}
			}
			if (isDown)
			{
				ClearEvents();
				Sync.UIRunAsync(delegate
				{
					_PopupOwner.IPopupLeftSideBasePageOwner_Close();
					_BindKeyItemModel.OnLearnKey(key);
					UIAfterApplyKey();
				});
			}
			return true;
		}

		public override bool OnCancel()
		{
			ClearEvents();
			if (_PopupOwner != null)
			{
				// The binding is cleared only when the popup has an owner.
				_BindKeyItemModel.OnClear();
			}
			return true;
		}
	}
}
