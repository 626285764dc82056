/*
 * Adds to a dialog panel's root group an optional disable-source button and a status line, each
 * preceded by a vertical divider. Null or empty error text hides the status line and other text is
 * shown as an error. The owning panel forwards OnDestroy.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using System;
using CPC;
using UIC.UIElementModels;
using Providers.Devices;
using CPC.Customization;

public class StatusAndDisableButtonHelper
{
    public StatusLineModel _StatusLine;

    public StatusAndDisableButtonHelper(BaseDlgPanel context, ProvidersEngine.DialogResultAction? ra, Providers.Devices.DeviceInfoWrapper? di, bool showDisableSource)
    {
        if (showDisableSource)
        {
            // Divider and button are created only when the caller asks for the disable option.
            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(context.Creator.RootGroup);

            new OptionsDisableTvSourceButton2(context, di, ra);
        }

        UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(context.Creator.RootGroup);
        _StatusLine = new StatusLineModel(context, context.Creator.RootGroup);
    }

    public void OnDestroy()
    {
        _StatusLine.OnDestroy();
    }

    public void ApplyErrorText(string text)
    {
        if (String.IsNullOrEmpty(text))
        {
            _StatusLine.Hide();
        }
        else
        {
            _StatusLine.SetErrorText(text);
        }
    }

}
