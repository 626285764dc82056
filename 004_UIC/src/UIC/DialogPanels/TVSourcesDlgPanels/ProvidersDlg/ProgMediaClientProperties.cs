/*
 * Edits a media client provider's host, port and password. The constructor fills the fields from
 * the provider. ApplyProviderParams writes them back, turning the port text into an integer with
 * Tools.MyStrings.SafeToInt, and always reports a change.
 */
using System;
using System.Text;
using CPC;
using UIC;
using UIC.UIElementModels;
using Providers;
using Providers.ProviderExtApi;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	public class ProgMediaClientProperties : BaseProviderProperties
	{
		private TextBoxModel _Host;

		private TextBoxModel _Port;

		private PasswordModel _Password;

		public ProgMediaClientProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
			: base(cp, imps)
		{
			if (imps.Provider != null)
			{
				// A provider passed in the init parameters replaces the panel's own, and its
				// result action is adopted with it.
				_Provider = (ProgMediaClientProvider)imps.Provider;
				_ResultAction = imps.ResultAction;
			}
			
			ProgMediaClientProvider cur = _Provider as ProgMediaClientProvider;
			
			_Host = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Host"), cur.m_Url, "Options_Host");

			_Port = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Port"), cur.m_Port.ToString(), "Options_Port");

			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, cur.m_Password);
			
			new UIC.UIElementModels.LabelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Media client TooltipText"), false);

			AddStatusLine();
		}
		/// <summary>
		/// Only the password and port get the standard text box width; the host keeps its default
		/// size.
		/// </summary>
		public override void AfterCreateLeftPanel()
		{
			if (_Password != null)
				_Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

			if (_Port != null)
				_Port.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override bool ApplyProviderParams()
		{
			ProgMediaClientProvider cur = _Provider as ProgMediaClientProvider;
			cur.m_Url = _Host.GetValueFromUI();
			cur.m_Port = Tools.MyStrings.SafeToInt(_Port.GetValueFromUI());
			cur.m_Password = _Password.GetValueFromUI();
			return true;
		}
	}
}
