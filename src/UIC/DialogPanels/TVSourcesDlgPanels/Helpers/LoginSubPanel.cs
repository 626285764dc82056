/*
 * Adds a login button and hidden login and password fields to a dialog panel, prefilled from the
 * provider's ProviderParams. ShowOneButton reveals the button, or opens the fields directly when a
 * login is already filled in. SetParameters copies both field values back.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

using System;
using CPC;
using CPC.Engines.Storage;
using Providers;
using UIC.UIElementModels;


internal class LoginSubPanel
{
    ButtonModel _LoginButton;
    TextBoxModel _Login;
    PasswordModel _Password;

    UIElementModelsViewCreator _Creator;

    public LoginSubPanel(BaseDlgPanel c, CustomListProvider CustomListProvider)
    {
        _Creator = c.Creator;
        _LoginButton = new ButtonModel(c, c.Creator.RootGroup, Loc.g.GetString("Login"), null, ShowLogin);
        _LoginButton.SetVisible(false);

        _Login = new TextBoxModel(c, c.Creator.RootGroup, Loc.g.GetString("Login"), CustomListProvider.ProviderParams.m_Login, "Options_Login");
        _Login.SetVisible(false);
        
        _Password = new PasswordModel(c, c.Creator.RootGroup, PasswordModel.EType.Single, CustomListProvider.ProviderParams.m_Password);
        _Password.SetVisible(false);
    }
    /// <summary>
    /// Writes both values whether or not the fields were ever shown.
    /// </summary>
    public void SetParameters(CustomListProvider CustomListProvider)
    {
        CustomListProvider.ProviderParams.m_Login = _Login.GetValueFromUI();
        CustomListProvider.ProviderParams.m_Password = _Password.GetValueFromUI();
    }

    internal void ShowOneButton()
    {
        _LoginButton.SetVisible(true);
        // A saved login skips the button step and shows the fields at once.
        if (_Login.GetValueFromUI() != "") ShowLogin(null, null!);
    }
    /// <summary>
    /// Swaps the button for the two fields, then asks the left menu page owner to update, since
    /// visibility changed.
    /// </summary>
    internal void ShowLogin(object? sender, EventArgs ev)
    {
        _LoginButton.SetVisible(false);
        _Login.SetVisible(true);
        _Password.SetVisible(true);
        _Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }
}
