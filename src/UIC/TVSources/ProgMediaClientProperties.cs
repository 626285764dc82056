/*
 * Builds the options page for a ProgMediaClientProvider and keeps it in step with that provider
 * object. The constructor reads the provider's host, port and password into text and password
 * fields, then adds a tooltip label and a status line. ApplyProviderParams writes the edited
 * values back onto the same provider instance. AfterCreateLeftPanel sets the width of the port and
 * password controls once the left panel exists.
 */
using Providers;
using System;
using System.Text;
using Tools;
using UIC.Creation;
using UIC.LeftSide;
using UIC.TVSources;
using UIC.UIElementModels;
using static UIC.LeftSide.LeftSideBasePage;
using static UIC.TVSources.BaseProviderProperties;

namespace UIC.TVSources
{
    public class ProgMediaClientProperties : BaseProviderProperties
    {
        TextBoxModel _Host;
        TextBoxModel _Port;
        PasswordModel _Password;

        public ProgMediaClientProperties(object parentView, ContextParams cp, LeftSideInitParams imps) :
            base(cp,imps)
        {
            if (imps.Provider != null)
            {
                // The direct cast throws if a provider of another type is passed in, and the
                // result action is taken only when a provider is given.
                _Provider = (ProgMediaClientProvider)imps.Provider;
                _ResultAction = imps.ResultAction;
            }

            ProgMediaClientProvider p = _Provider as ProgMediaClientProvider;
            
            _Host = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Host"), p.m_Url, "Options_Host");
            // The numeric port is shown as text, so 8080 appears as "8080"; ApplyProviderParams
            // converts it back to an int.
            _Port = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Port"), p.m_Port.ToString(), "Options_Port");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, p.m_Password, "");
            
            new LabelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Media client TooltipText"), isTitle: false, isMultiLine: false);
            AddStatusLine();
        }

        override public void AfterCreateLeftPanel()
        {
            if (_Password != null)
                _Password.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxWidth);
            if (_Port != null)
                _Port.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxWidth);
        }
        
        protected override bool ApplyProviderParams()
        {
            ProgMediaClientProvider p = _Provider as ProgMediaClientProvider;

            // Values are assigned in place on the provider this page holds, and the method returns
            // true in every case because no field is checked here.
            p.m_Url = _Host.GetValueFromUI();
            p.m_Port = MyStrings.SafeToInt(_Port.GetValueFromUI());
            p.m_Password = _Password.GetValueFromUI();

            return true;
        }
    }
}
