/*
 * Adds to a source's settings page a disable-source button, unless the static bHideDisableSource
 * flag is set, and then a status line. ApplyErrorText shows the given error text, or hides the
 * line for null or empty text.
 */
using System;
using UIC.UIElementModels;
using Tools;

namespace UIC.TVSources.Helpers
{
	internal class StatusAndDisableButtonHelper
	{

		public StatusLineModel _StatusLine;

		public StatusAndDisableButtonHelper(LeftSide.LeftSideBasePage context
			, ProvidersEngine.DialogResultAction ra
			, Providers.Devices.DeviceInfoWrapper di
			, bool forceHideDisableButton = false)
		{
			
			if (!BaseProviderProperties.bHideDisableSource)
			{
				UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(context.Creator.RootGroup);
				// The button instance is not kept; its constructor receives the page context.
				_ = new OptionsDisableTvSourceButton2(context, di, ra);
			}
			UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(context.Creator.RootGroup);
			_StatusLine = new StatusLineModel(context, context.Creator.RootGroup);
		}

		public void OnDestroy()
		{
			_StatusLine.OnDestroy();
		}

		public void ApplyErrorText(String text)
		{
			if (String.IsNullOrEmpty(text))
			{
				_StatusLine.Hide();
			}
			else {
				_StatusLine.SetErrorText(text);
			}
		}
	}
}
