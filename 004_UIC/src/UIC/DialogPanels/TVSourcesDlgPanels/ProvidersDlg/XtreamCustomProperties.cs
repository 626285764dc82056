/*
 * Edits the login and password of an Xtream-codes provider type in a provider dialog. Both fields
 * start from the type's m_Login and m_Password, and on apply they are written back, reporting
 * whether either value changed.
 */
using CPC.Loc;
using CPC.Types;
using Providers;
using Providers.OTTBase;
using System;
using System.Runtime.CompilerServices;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;

public class XtreamCustomProperties : BaseProviderProperties
{
    private TextBoxModel _Login;

    private PasswordModel _Password;

    public XtreamCustomProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
        : base(cp, imps)
    {
        XtreamCodesProviderType xtreamCodesProviderType = (XtreamCodesProviderType)_Provider.GetProviderType();
        _Login = new TextBoxModel(this, Creator.RootGroup, g.GetString("Login"), xtreamCodesProviderType.m_Login, "Options_Login");
        _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, xtreamCodesProviderType.m_Password);
    }

    public override void AfterCreateLeftPanel()
    {
        _Password?.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
    }

    protected override bool ApplyProviderParams()
    {
        XtreamCodesProviderType xtreamCodesProviderType = (XtreamCodesProviderType)_Provider.GetProviderType();
        // Compared before the two assignments below overwrite the fields. For example, a stored
        // login "a" with "b" typed gives true, while an unchanged login and password give false.
        bool result = xtreamCodesProviderType.m_Login != _Login.GetValueFromUI() || xtreamCodesProviderType.m_Password != _Password.GetValueFromUI();
        xtreamCodesProviderType.m_Login = _Login.GetValueFromUI();
        xtreamCodesProviderType.m_Password = _Password.GetValueFromUI();
        return result;
    }
}
