/*
 * Asks for the SMB login and password of the server named in Params and returns them through
 * callbacks. The _bProcessed flag makes sure exactly one of OnOk or OnCancel fires per panel: OK
 * or the keyboard Done on the password field gives OnOk, and Cancel or destruction without either
 * gives OnCancel.
 */
using System;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.UIElementModelsViewCreator;

namespace UIC.DialogPanels.Scanner
{
	public class SmbCredentialsDlgPanel : BaseDlgPanel
	{
		public class Params
		{
			public string? Server;
			public string? Login;
			public string? Password;
			public Action<string, string>? OnOk; // (login, password)
			public Action? OnCancel;
		}

		private readonly Params _Params;
		private readonly TextBoxModel _Login;
		private readonly PasswordModel _Password;
		/// <summary>
		/// Set on the first OK, cancel or destroy, so that callbacks never fire twice.
		/// </summary>
		private bool _bProcessed;

		public SmbCredentialsDlgPanel(ContextParams cr, DlgPanelInitParams pip) : base(cr)
		{
			// If pip is null or its ObjectParam is not Params, _Params is null: the fields start
			// empty and no callback is invoked.
			_Params = pip?.ObjectParam as Params;
			string server = _Params?.Server ?? string.Empty;
			string login = _Params?.Login ?? string.Empty;
			string password = _Params?.Password ?? string.Empty;

			_ = new LabelModel(this, cr.Creator.RootGroup, "SMB " + g.GetString("Server") + ": " + server, /*multiLine*/ true, /*canMeasureReturnZero*/false, /*ownerList*/false);

			_Login = new TextBoxModel(this, cr.Creator.RootGroup, g.GetString("Login"), login, "login", null);
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, password, "");
		 
			UiElementModelsViewCreator.Factory.CreateDivLiveView(cr.Creator.RootGroup);
			cr.Creator.bLastControlInBottom = true;
			// Pressing Done on the password keyboard acts as OK.
			_Password.SetDoneAndNextEventFromKeybaord( DoneAndNextEvent );
		}

		public override string GetCaption()
		{
			return g.GetString("Login");
		}

		public override bool IsCustomFocusElement()
		{
			return true;
		} // Keeps the initial button focus correct after this dialog.

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		/// <summary>
		/// Focus moves to the password editor after a 200 ms delay. The continuation runs off the
		/// UI thread, so the focus request is posted back to it.
		/// </summary>
		public override void AfterFinishAnimation()
		{
			System.Threading.Tasks.Task.Delay(200).ContinueWith(_ =>
			{
				Sync.UIRunAsync(delegate
				{
					_Password.RequestFocusOnEditor();
				});
			});
		}

		private void DoneAndNextEvent()
		{
			DoSelfOK(false);
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (_bProcessed)
				return EResult.Normal;

			_bProcessed = true;
			_Params?.OnOk?.Invoke(_Login.GetValueFromUI(), _Password.GetValueFromUI());
			return EResult.Normal;
		}

		public override bool OnCancel()
		{
			if (!_bProcessed)
			{
				_bProcessed = true;
				_Params?.OnCancel?.Invoke();
			}
			return base.OnCancel();
		}

		/// <summary>
		/// Closing without OK or Cancel is reported as a cancel.
		/// </summary>
		public override void BeforeDestroy()
		{
			if (!_bProcessed)
			{
				_bProcessed = true;
				_Params?.OnCancel?.Invoke();
			}
			base.BeforeDestroy();
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return g.GetString("Button_OK");
		}

		public override string GetCancelCaption()
		{
			return g.GetString("Button_Cancel");
		}
	}
}
