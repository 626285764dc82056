/*
 * Edits the first address-and-port band of a blind-search IPTV source and starts the scanner from
 * it. The constructor fills four text boxes from the provider's first band, or from a new band
 * when there is none, and wires each box to P_TextChanged, which recounts the scan steps and shows
 * the count in a label. ApplyProviderParams writes the proxy settings and the four texts back into
 * the provider, creating band zero if it is missing. DoCustomButton runs it before opening the
 * scanner dialog, so the scan reads the current field values.
 */
using System;
using System.Text;
using CPC.Customization;
using CPC.Scanner;
using static CPC.Loc;
using UIC.UIElementModels;
using BaseTypes;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class BlindSearchProperties : BaseProviderProperties
    {
        TextBoxModel _MulticastFrom;
        TextBoxModel _MulticastTo;
        TextBoxModel _PortFrom;
        TextBoxModel _PortTo;
        LabelModel _StepsText;

        Helpers.UDPProxySubPanel _IPTVProxySubPanel;

        /// <summary>
        /// Limit handed to IPTV_UpdateStepsValue on every recount; it is a mutable static, so a
        /// change to it affects every instance of this panel.
        /// </summary>
        public static int MAX_BLIND_STEPS = 65536;

        /// <summary>
        /// Format for the steps label, loaded from localization on the first text change and reused
        /// after that.
        /// </summary>
        private string _StepsFormat = null;

        public BlindSearchProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          :base(cp, imps)
        {
            var provider = _Provider as Providers.BlindSearchIPTVProvider;
            // A new source has no band yet: its fields show a new band's values, which
            // ApplyProviderParams adds.
            Providers.BlindSearchIPTVProvider.Band band = provider.Bands.Count > 0 ? provider.Bands[0] : new Providers.BlindSearchIPTVProvider.Band();

            _MulticastFrom = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Scanner_Blind_FromAddr"), band.FromMulticast, "Blind_FromAddr", null);
            _MulticastFrom.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            _MulticastTo = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Scanner_Blind_ToAddr"), band.ToMulticast, "Blind_ToAddr", null);
            _MulticastTo.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            _PortFrom = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Scanner_Blind_FromPort"), band.FromPort, "Blind_FromPort", null);
            _PortFrom.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
            _PortTo = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Scanner_Blind_ToPort"), band.ToPort, "Blind_ToPort", null);
            _PortTo.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
            _StepsText = new LabelModel(this, Creator.RootGroup, "");

            _MulticastFrom.TextChanged += P_TextChanged;
            _MulticastTo.TextChanged += P_TextChanged;
            _PortFrom.TextChanged += P_TextChanged;
            _PortTo.TextChanged += P_TextChanged;

            _MulticastFrom.EnabledChangedEvent();
            _MulticastTo.EnabledChangedEvent();
            _PortFrom.EnabledChangedEvent();
            _PortTo.EnabledChangedEvent();

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // The proxy sub-panel gets the same provider that ApplyProviderParams later passes to
            // its SetParameters.
            _IPTVProxySubPanel = new Helpers.UDPProxySubPanel(this, provider);
            _IPTVProxySubPanel.ShowOneButton();

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // The disable-source button is added only when the caller asks for it; with no
            // provider, null device info is passed.
            if (imps.bShowDisableTvSource) new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_Scan");
        }

        protected override bool ApplyProviderParams()
        {
            var p = _Provider as Providers.BlindSearchIPTVProvider;
            if (p == null) return false;

            // Band zero must exist before the indexed writes below; for a new source, this is
            // where the band whose defaults the constructor showed is created.
            if (p.Bands.Count == 0) p.Bands.Add(new Providers.BlindSearchIPTVProvider.Band());

            _IPTVProxySubPanel.SetParameters(p);

            p.Bands[0].FromMulticast = _MulticastFrom.GetValueFromUI();
            p.Bands[0].ToMulticast   = _MulticastTo.GetValueFromUI();
            p.Bands[0].FromPort = _PortFrom.GetValueFromUI();
            p.Bands[0].ToPort   = _PortTo.GetValueFromUI();
            return true;
        }

        /// <summary>
        /// Counts the steps for the current text of the fields; the provider gets it only at OK or
        /// Scan, so Cancel leaves it as it was.
        /// </summary>
        private void P_TextChanged(TextBoxModel sender)
        {
            long cntSteps = 0;
            var provider = _Provider as Providers.BlindSearchIPTVProvider;
            // The counter gets the raw text of all four fields, the step limit and the provider,
            // and returns the number of steps through cntSteps.
            BlindSearchFunctions.IPTV_UpdateStepsValue(null, out cntSteps, _MulticastFrom.GetValueFromUI(), _MulticastTo.GetValueFromUI(), _PortFrom.GetValueFromUI(), _PortTo.GetValueFromUI(), MAX_BLIND_STEPS, provider);
            if (_StepsFormat == null)
            {
                _StepsFormat = Loc.g.GetString("Scanner_Blind_Steps request");
                // A translation without the {0} placeholder would drop the count from
                // String.Format, so the built-in English format is used in its place.
                if (_StepsFormat.IndexOf("{0}")<0) _StepsFormat = "Request {0} steps";
            }
            _StepsText.SetText(String.Format(_StepsFormat, cntSteps));
        }

        public override bool DoCustomButton() // нужно запускать Сканер
        {
            // Copies the fields into the provider before the provider type is registered and the
            // scanner dialog reads the provider.
            ApplyProviderParams();
            var imps = new DlgPanelInitParams();
            imps.Provider = _Provider;
            Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

            // The button's result follows the scanner dialog: false if the dialog could not be
            // started, true otherwise.
            if (!DVB.SatIpProperties.StartScannerDialog(OwnerAppWindow, _Provider))
            {
                return false;
            }
            return true;
        }
    }
}
