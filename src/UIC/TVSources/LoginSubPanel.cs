/*
 * Login and password block inside the IPTV extra options. It starts hidden; ShowOneButton shows it
 * as a single Login button, and ShowLogin expands it into the text and password fields.
 * SetParameters copies both fields onto the provider's ProviderParams.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using Providers;
using UIC.UIElemetModels.DigitText;
using UIC.UIElemetModels.NumberUpDownPanel;
using UIC.UIElemetModels.TextBox;
using UIC.UIElemetModels.TextUpDownPanel;
using UIC.UIElemetModels.RadioButtons;
using UIC.UIElemetModels.ComboBox;
using UIC.UIElemetModels.CheckBox;

namespace UIC.TVSources
{
	class
		LoginSubPanel
	{
		ButtonModel
			_LoginButton;
		TextBoxModel
			_Login;
		PasswordModel
			_Password;
		UIElemetModelsViewCreator
			_Creator;
	
		public LoginSubPanel(LeftMenuPageModelContext c, CustomListProvider CustomListProvider)
		{
			_Creator = c.Creater;
			_LoginButton = new ButtonModel(c, c.Creater.RootGroup, CPC.Loc.g.GetString("Login"), null, ShowLogin);
			_LoginButton.SetVisible(false);

			_Login = new TextBoxModel(c, c.Creater.RootGroup
				, CPC.Loc.g.GetString("Login"), CustomListProvider.ProviderParams.m_Login, "Options_Login");
			_Login.SetVisible(false);

			_Password = new PasswordModel(c
				, c.Creater.RootGroup, PasswordModel.EType.Single, CustomListProvider.ProviderParams.m_Password, "");
			_Password.SetVisible(false);
		}

		public void SetParameters(CustomListProvider CustomListProvider)
		{
			// Values are written back exactly as read from the UI, with no trimming.
			CustomListProvider.ProviderParams.m_Login = _Login.GetValueFromUI();
			CustomListProvider.ProviderParams.m_Password = _Password.GetValueFromUI();
		}

		internal void ShowOneButton()
		{
			_LoginButton.SetVisible(true);
			// If a login is already filled in, the fields are expanded at once so the stored
			// credentials show without pressing the button.
			if (_Login.GetValueFromUI() != "") ShowLogin(null, null);
		}

		internal void ShowLogin(object sender, System.EventArgs ev)
		{
			_LoginButton.SetVisible(false);
			_Login.SetVisible(true);
			_Password.SetVisible(true);
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}
	}
}
