/*
 * Edits the host, port and password of a media client provider and writes them back into the
 * provider when applied.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Providers;
using Providers.Devices;

using UIC.UIElementModels;
using UIC.DialogPanels.TVSourcesDlgPanels;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
public class ProgMediaClientProperties : BaseProviderProperties
{
	TextBoxModel	_Host = null;
	TextBoxModel	_Port = null;
	PasswordModel	_Password = null;

	public ProgMediaClientProperties(ContextParams cp, DlgPanelInitParams imps):base(cp, imps)
	{
		if( imps.Provider != null)
		{
			// A provider in the init parameters replaces the base class's provider and brings its
			// own result action.
			_Provider = (ProgMediaClientProvider)imps.Provider;
			_ResultAction = imps.ResultAction;
		}

		ProgMediaClientProvider provider = _Provider as ProgMediaClientProvider;

		_Host = 		new TextBoxModel(this, Creator.RootGroup,	CPC.Loc.g.GetString("Host"),		provider.m_Url, "Options_Host", null);
		// The numeric port is shown as text and converted back in ApplyProviderParams.
		_Port =			new TextBoxModel(this, Creator.RootGroup,	CPC.Loc.g.GetString("Port"),		provider.m_Port.ToString(), "Options_Port", null);
		_Password =		new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single,			provider.m_Password, "");

		new LabelModel( this, Creator.RootGroup, CPC.Loc.g.GetString("Media client TooltipText"), false, false, false);
		AddStatusLine();
	}

	public override void AfterCreateLeftPanel()
	{
		if( _Password != null) _Password.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
		if( _Port != null) _Port.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
	}

	protected override bool ApplyProviderParams()
	{
		ProgMediaClientProvider provider = _Provider as ProgMediaClientProvider;

		provider.m_Url = _Host.GetValueFromUI();
		// The port text is converted with Tools.MyStrings.SafeToInt rather than parsed directly.
		provider.m_Port = Tools.MyStrings.SafeToInt(  _Port.GetValueFromUI());
		provider.m_Password = _Password.GetValueFromUI();
		// Reports a change every time, whether or not any value differed.
		return true;
	}
}
}
