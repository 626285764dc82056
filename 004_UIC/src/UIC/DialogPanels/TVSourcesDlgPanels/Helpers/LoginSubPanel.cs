/*
 * Keeps login and password editors behind a Login button, and all three start hidden. The owner
 * calls ShowOneButton to reveal the button, and if the login field already holds text, the panel
 * expands straight to the editors. SetParameters copies both fields into the provider parameters
 * whether or not they are visible.
 */
using System;
using System.Linq;
using System.Text;
using UIC.UIElementModels;
using CPC.Loc;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
	class LoginSubPanel
	{
		private ButtonModel _LoginButton;
		private TextBoxModel _Login;
		private PasswordModel _Password;
		private UIElementModelsViewCreator _Creator;


		public LoginSubPanel(BaseDlgPanel c, Providers.CustomListProvider CustomListProvider)
		{
			_Creator = c.Creator;
			_LoginButton = new ButtonModel(c, c.Creator.RootGroup, g.GetString("Login"), null, ShowLogin, false, false);
			_LoginButton.SetVisible(false);
			_Login = new TextBoxModel(c, c.Creator.RootGroup, g.GetString("Login"), CustomListProvider.ProviderParams.m_Login, "Options_Login", null);
			_Login.SetVisible(false);
			_Password = new PasswordModel(c, c.Creator.RootGroup, PasswordModel.EType.Single, CustomListProvider.ProviderParams.m_Password, "");
			_Password.SetVisible(false);
		}


		public void SetParameters(Providers.CustomListProvider CustomListProvider)
		{
			CustomListProvider.ProviderParams.m_Login = _Login.GetValueFromUI();
			CustomListProvider.ProviderParams.m_Password = _Password.GetValueFromUI();
		}


		internal void ShowOneButton()
		{
			_LoginButton.SetVisible(true);
			// A saved login means the editors open without the user pressing the button.
			if (_Login.GetValueFromUI() != "")
				ShowLogin(null, null);
		}

		internal void ShowLogin(object sender, EventArgs ev)
		{
			_LoginButton.SetVisible(false);
			_Login.SetVisible(true);
			_Password.SetVisible(true);
			// The page layout must be redone after the visibility changes.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}
	}
}
