/*
 * Checks the parent password before letting a protected action go ahead. A correct entry runs the
 * OK callback. A wrong entry runs the separate failure callback. So does closing the popup without
 * submitting, because BeforeDestroy runs it when _bProcessed was never set. Focus is moved to the
 * password field half a second after the opening animation ends.
 */
using System.Threading.Tasks;
using ChList;
using CPC.Loc;
using CPC.PlatformDepended;
using Layout;
using LayoutHelpers;
using NoPCL;
using UIC.LeftSide;
using UIC.UIElementModels;
namespace UIC.PopupDialogs
{
	internal class PopupParentControlDlg : PopupLeftSideBasePage
	{
		private SimpleEventHandler _EventAfterPassword;

		private SimpleEventHandler _OKCancelForControlPassword;

		private PasswordModel _Password;

		private string m_Caption;

		/// <summary>
		/// Set once DoSelfOK has handled the entry, so BeforeDestroy does not fire the failure
		/// callback a second time.
		/// </summary>
		private bool _bProcessed;

		public PopupParentControlDlg(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			_EventAfterPassword = p.OKEvent;
			_OKCancelForControlPassword = p.OKCancelForControlPassword;
			m_Caption = Loc.g.GetString("Please enter parent password");
			m_Caption = m_Caption.Replace(". ", ".\n");
		}

		public override string GetCaption()
		{
			return m_Caption;
		}

		public override bool IsCustomFocusElement()
		{
			return true;
		}

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
			_Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
		}

		public override void AfterCreateLeftPanel()
		{
			base.AfterCreateLeftPanel();
		}

		public override void AfterFinishAnimation()
		{
			// The delay continuation runs off the UI thread, so the focus request is posted back
			// to the UI thread.
			Task.Delay(500).ContinueWith(delegate
			{
				Sync.UIRunAsync(delegate
				{
					_Password.RequestFocusOnEditor();
				});
			});
		}

		private void DoneAndNextEvent()
		{
			DoSelfOK(isHardwareKey: false);
		}

		/// <summary>
		/// The entry is checked before closing. The flag is set before the close, so the teardown
		/// that follows does not run the failure callback again.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			bool flag = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
			_bProcessed = true;
			_PopupOwner.IPopupLeftSideBasePageOwner_Close();
			if (flag)
			{
				_EventAfterPassword?.Invoke();
			}
			else
			{
				_OKCancelForControlPassword?.Invoke();
			}
			return EResult.NoClose;
		}

		public override void BeforeDestroy()
		{
			if (!_bProcessed && _OKCancelForControlPassword != null)
			{
				_OKCancelForControlPassword();
			}
			base.BeforeDestroy();
		}
	}
}
