/*
 * Adds an "Addition options" button for a BDA tuner device to a dialog group. Clicking it loads
 * the device's BDA options from the engine platform API and replaces the button with option models
 * bound to that options object. In satellite mode it also adds DiSEqC repeat and delay text boxes.
 * GetParametersFromUI then pushes each model's value into the same object through OnOK and sends
 * it back with BDA_Set. It only does anything after ShowOptions has loaded options.
 */
using CPC.Engines.ProgEngine;
using CPC.Loc;
using CPC.Types;
using System;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB;

internal class BdaPropertiesHelper
{
    private BaseTypes.DeviceID _DeviceID;

    /// <summary>
    /// Options object shared by every option model created in ShowOptions. It stays null until the
    /// engine returns options for _DeviceID.
    /// </summary>
    private BaseEngine.BDAOptions _BDA;

    private UIElementModelsViewCreator _Creator;

    private BaseDlgPanel _Context;

    private bool _bSatMode;

    private MyGroupModel _MyLayout;

    private ButtonModel _OptionsButton;

    private IDivLineView _Div1;

    private BdaApiMode _BdaApiMode;

    private BdaUseDemux _BdaUseDemux;

    private BdaUseTunerRequest _BdaUseTunerRequest;

    private BdaSymbolInKS _BdaSymbolInKS;

    private BdaHybrCT _BdaHybrCT;

    private TextBoxModel _DiseqRepeats;

    private TextBoxModel _DiseqDelay;

    private BdaNoMoreOne _BdaNoMoreOne;

    /// <summary>
    /// Builds only the divider and the options button. The option models wait until the user asks
    /// for them.
    /// </summary>
    internal BdaPropertiesHelper(BaseDlgPanel context, IGroup group, BaseTypes.DeviceID dev, bool needTopDiv, bool satMode)
    {
        _DeviceID = dev;
        _Creator = context.Creator;
        _Context = context;
        _bSatMode = satMode;
        _MyLayout = new MyGroupModel(context);
        _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
        _OptionsButton = new ButtonModel(context, _MyLayout.GetGroup(), g.GetString("Addition options"), "", ModuleDialog_Click, bSelected: false, bToggle: false);
        if (!needTopDiv)
        {
            // The divider is hidden until options are shown, when ShowOptions makes it visible
            // regardless of needTopDiv.
            _Div1.IDivLineView_SetVisible(value: false);
        }
    }

    private void ModuleDialog_Click(object sender, EventArgs e)
    {
        ShowOptions();
    }

    public void ShowOptions()
    {
        _BDA = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Get_BDA(_DeviceID);
        // With no BDA options for this device, the device's own dialog opens instead and no models
        // are built. GetParametersFromUI then returns false.
        if (_BDA == null)
        {
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Devices_ShowDialog(_Context.Creator.LeftMenuPageOwnerApi.GetParentWndForDialog(), _DeviceID);
            return;
        }

        _OptionsButton.SetVisible(bVisible: false);
        _Div1.IDivLineView_SetVisible(value: true);
        _BdaApiMode = new BdaApiMode(_Context, _MyLayout.GetGroup(), _BDA);
        _BdaUseDemux = new BdaUseDemux(_Context, _MyLayout.GetGroup(), _BDA);
        _BdaUseTunerRequest = new BdaUseTunerRequest(_Context, _MyLayout.GetGroup(), _BDA);
        _BdaSymbolInKS = new BdaSymbolInKS(_Context, _MyLayout.GetGroup(), _BDA);
        // The hybrid cable/terrestrial model exists only when the options allow it. This is why
        // GetParametersFromUI calls it with ?.
        if (_BDA.m_bHybridTuner_C_T_Possible)
        {
            _BdaHybrCT = new BdaHybrCT(_Context, _MyLayout.GetGroup(), _BDA);
        }

        UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
        _BdaNoMoreOne = new BdaNoMoreOne(_Context, _MyLayout.GetGroup(), _BDA);
        if (_bSatMode)
        {
            // Repeat count and delay boxes are created only in satellite mode. Their null checks
            // in GetParametersFromUI rely on this.
            _DiseqRepeats = new TextBoxModel(_Context, _MyLayout.GetGroup(), g.GetString("repeat diseqc"), _BDA.m_DiseqRepeatCount2.ToString(), "BDA_rep");
            _DiseqRepeats.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
            // The delay is shown in milliseconds, for example a 250 ms TimeSpan shows "250". It is
            // read back with TimeSpan.FromMilliseconds.
            _DiseqDelay = new TextBoxModel(_Context, _MyLayout.GetGroup(), g.GetString("Diseqc delay"), _BDA.m_DiseqDelay.TotalMilliseconds.ToString(), "BDA_delay");
            _DiseqDelay.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
        }

        // The owner page is told to re-layout because the button was hidden and new rows were
        // added.
        _Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    public bool GetParametersFromUI()
    {
        if (_BDA == null)
        {
            return false;
        }

        // Each OnOK writes its model's UI value into the shared _BDA object before it is sent back
        // below.
        _BdaApiMode.OnOK();
        _BdaUseDemux.OnOK();
        _BdaUseTunerRequest.OnOK();
        _BdaSymbolInKS.OnOK();
        _BdaHybrCT?.OnOK();
        _BdaNoMoreOne.OnOK();
        if (_DiseqRepeats != null)
        {
            // The typed text is converted through MyStrings.SafeToInt before being stored.
            _BDA.m_DiseqRepeatCount2 = MyStrings.SafeToInt(_DiseqRepeats.GetValueFromUI());
        }

        if (_DiseqDelay != null)
        {
            _BDA.m_DiseqDelay = TimeSpan.FromMilliseconds(MyStrings.SafeToInt(_DiseqDelay.GetValueFromUI()));
        }

        // True only when the engine accepts the updated options with an OK result.
        return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.BDA_Set(_DeviceID, _BDA) == IEnginePlatformApi.EDialogResult.OK;
    }
}
