/*
 * Shows and edits the first band of a blind-search IPTV source: a multicast address range, a port
 * range, a live step count and a proxy sub-panel. The constructor fills the four text boxes from
 * Bands[0], or from a fresh band when there is none. Each text change recounts the steps from the
 * current field text without touching the provider. ApplyProviderParams is where field values
 * reach the provider, and DoCustomButton runs it before handing the provider to the scanner
 * dialog, so a scan uses what is on screen.
 */
using System;

using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class BlindSearchProperties : BaseProviderProperties
    {
        /// <summary>
        /// Step limit passed to the step counter on each text change; it is a public static field,
        /// not a constant, so any code can change it for every panel.
        /// </summary>
        public static int MAX_BLIND_STEPS = 65536;

        TextBoxModel _MulticastFrom;
        TextBoxModel _MulticastTo;
        TextBoxModel _PortFrom;
        TextBoxModel _PortTo;
        LabelModel _StepsText;
        Helpers.UDPProxySubPanel _IPTVProxySubPanel;
        /// <summary>
        /// Format for the step label, loaded on the first text change and then reused for the
        /// panel's lifetime.
        /// </summary>
        string _StepsFormat;

        public BlindSearchProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var provider = _Provider as BlindSearchIPTVProvider;
            // A new source has no band yet: its fields show a new band's values, which
            // ApplyProviderParams adds.
            var b = provider.Bands.Count > 0 ? provider.Bands[0] : new BlindSearchIPTVProvider.Band();
            _MulticastFrom = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Scanner_Blind_FromAddr"), b.FromMulticast, "Blind_FromAddr");
            _MulticastFrom.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            _MulticastTo = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Scanner_Blind_ToAddr"), b.ToMulticast, "Blind_ToAddr");
            _MulticastTo.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            _PortFrom = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Scanner_Blind_FromPort"), b.FromPort, "Blind_FromPort");
            _PortFrom.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

            _PortTo = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Scanner_Blind_ToPort"), b.ToPort, "Blind_ToPort");
            _PortTo.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

            _StepsText = new LabelModel(this, Creator.RootGroup, "");

            // All four boxes share one handler, because the step count depends on both ranges
            // together.
            _MulticastFrom.TextChanged += P_TextChanged;
            _MulticastTo.TextChanged += P_TextChanged;
            _PortFrom.TextChanged += P_TextChanged;
            _PortTo.TextChanged += P_TextChanged;

            _MulticastFrom.EnabledChangedEvent();
            _MulticastTo.EnabledChangedEvent();
            _PortFrom.EnabledChangedEvent();
            _PortTo.EnabledChangedEvent();

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            // The sub-panel gets the provider here, and ApplyProviderParams writes its values back
            // through SetParameters.
            _IPTVProxySubPanel = new Helpers.UDPProxySubPanel(this, provider);
            _IPTVProxySubPanel.ShowOneButton();

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // The disable button is added only when the caller asks for it through the init
            // params.
            if (imps.bShowDisableTvSource)
            {
                new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
            }
        }
        public override string GetCustomButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_Scan");
        }
        /// <summary>
        /// Returns false only when the provider is not a blind-search provider; otherwise it copies
        /// all four fields into Bands[0] and returns true. Any bands after the first are left as
        /// they are.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            var provider = _Provider as BlindSearchIPTVProvider;
            if (provider == null)
            {
                return false;
            }
            if (provider.Bands.Count == 0)
            {
                provider.Bands.Add(new BlindSearchIPTVProvider.Band());
            }

            _IPTVProxySubPanel.SetParameters(provider);

            provider.Bands[0].FromMulticast = _MulticastFrom.GetValueFromUI();
            provider.Bands[0].ToMulticast = _MulticastTo.GetValueFromUI();
            provider.Bands[0].FromPort = _PortFrom.GetValueFromUI();
            provider.Bands[0].ToPort = _PortTo.GetValueFromUI();

            return true;
        }

        /// <summary>
        /// Counts the steps for the current text of the fields; the provider gets it only at OK or
        /// Scan, so Cancel leaves it as it was.
        /// </summary>
        void P_TextChanged(TextBoxModel sender)
        {
            long iSteps = 0;
            var provider = _Provider as BlindSearchIPTVProvider;
            // Field text is passed as read, with MAX_BLIND_STEPS and the provider as extra inputs,
            // and the count comes back through the out parameter.
            CPC.Scanner.BlindSearchFunctions.IPTV_UpdateStepsValue(null, out iSteps, _MulticastFrom.GetValueFromUI(), _MulticastTo.GetValueFromUI(), _PortFrom.GetValueFromUI(), _PortTo.GetValueFromUI(), MAX_BLIND_STEPS, provider);

            if (_StepsFormat == null)
            {
                _StepsFormat = CPC.Loc.g.GetString("Scanner_Blind_Steps request");
                // A translation without a {0} slot would leave the number out of string.Format, so
                // the built-in English pattern is used instead.
                if (_StepsFormat.IndexOf("{0}") < 0)
                {
                    _StepsFormat = "Request {0} steps";
                }
            }
            _StepsText.SetText(string.Format(_StepsFormat, iSteps));
        }
        public override bool DoCustomButton()
        {
            ApplyProviderParams();

            var imps = new DlgPanelInitParams();
            imps.Provider = _Provider;
            // The provider type is registered before the scanner dialog opens; if the dialog does
            // not start, false is returned.
            ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());
            if (!DVB.SatIpProperties.StartScannerDialog(OwnerAppWindow, _Provider))
            {
                return false;
            }
            return true;
        }
    }
}
