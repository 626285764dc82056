/*
 * Holds an editable copy of an action's user key, OS key and remote-control key string, shows them
 * in a view, and writes them back to the action only in OnOK or SetBindUserKeyAndUpdateCodes.
 * OnClick opens the LearnKey popup with this model as its parameter. Learned keys come back
 * through OnLearnKey and OnLearnRcKey, which ask the owner to clear conflicting bindings and then
 * refresh the view.
 */
using UIC.Actions;
using UIC.DialogPanels;
using UIC.LeftSide;
using EApplyDialogResult = UIC.DialogPanels.EApplyDialogResult;

namespace UIC.UIElementModels
{
	public class BindKeyItemModel : UIElementBaseModel
	{
		IBindKeyItemView _View;
		public TextChangedEventHandler TextChanged;
		internal BaseAction _Action;
		internal MyKeycode _UserKey;
		internal MyKeycode _OsKey;
		internal string _RcKey;
		IBindKeyItemModelOwner _Owner = null;
		//===================================================
		public BindKeyItemModel(BaseDlgPanel context, IGroup group, BaseAction act, IBindKeyItemModelOwner own) : base(context)
		{
			// Without a dialog context no view is created, and UpdateValuesInView then does
			// nothing.
			_View = context != null ? UIElementModelsViewCreator.Factory.CreateBindKeyView(group, this, act) : null;

			_Action = act;
			_Owner = own;

			_UserKey = act.BindUserKey;
			_OsKey = act.BindKey_OS;
			_RcKey = act.RcKey;
			UpdateValuesInView();
		}

		public void SetBindUserKeyAndUpdateCodes(BaseAction a)
		{
			// Writes the edited keys into the action passed in, which need not be the one this
			// model was built from.
			a.SetBindUserKeyAndUpdateCodes(_UserKey, _OsKey, _RcKey);
		}

		//===================================================
		public void UpdateValuesInView()
		{
			if (_View != null)
			{
				// View slots 0, 1 and 2 hold the user key, OS key and remote-control key text.
				_View.SetValue(0, MyKeycodes.KeyCode2String(_UserKey));
				_View.SetValue(1, MyKeycodes.KeyCode2String(_OsKey));
				_View.SetValue(2, _RcKey);
			}
		}

		//===================================================
		public override void OnSaveInstanceState(MyBundle state)
		{
		}

		//===================================================
		public void OnClick()
		{
			DlgPanelInitParams p = new DlgPanelInitParams();
			p.ObjectParam = this;
			_Context.OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.LearnKey, p);
		}

		//===================================================
		public override EApplyDialogResult OnOK()
		{
			_Action.SetBindUserKeyAndUpdateCodes(_UserKey, _OsKey, _RcKey);
			return EApplyDialogResult.Changed;
		}

		//===================================================
		public void OnLearnRcKey(string rckey)
		{
			_RcKey = rckey;
			if (_Owner!=null)
				_Owner.ClearForConflicts(_Action, MyKeycode.Unknown, rckey);
			UpdateValuesInView();
		}

		//===================================================
		public void OnLearnKey(MyKeycode key)
		{
			// A key already bound here is ignored. Otherwise the user slot is filled first and
			// later keys overwrite the OS slot: learning A, B, C from empty leaves user A, OS C.
			if (key == _UserKey || key == _OsKey)
				return;

			if (_UserKey == MyKeycode.Unknown)
			{
				_UserKey = key;
			}
			else
			{
				_OsKey = key;
			}

			if (_Owner != null)
				_Owner.ClearForConflicts(_Action, key, "");
			UpdateValuesInView();
		}

		//===================================================
		public void OnClear()
		{
			// Clears both keyboard keys but keeps the remote-control key.
			_UserKey = MyKeycode.Unknown;
			_OsKey = MyKeycode.Unknown;
			UpdateValuesInView();
		}

		//===================================================
		public delegate void TextChangedEventHandler(TextBoxModel sender);
	}
}
