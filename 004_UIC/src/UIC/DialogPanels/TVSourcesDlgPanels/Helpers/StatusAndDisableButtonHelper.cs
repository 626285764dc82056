/*
 * Adds to a dialog an optional disable-source button and then a status line, each preceded by a
 * vertical divider. ApplyErrorText hides the line for null or empty text and shows it as an error
 * otherwise, and OnDestroy passes teardown to the status line.
 */
using System;
using UIC.UIElementModels;
using ProvidersEngine;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
	public class StatusAndDisableButtonHelper
	{
		public StatusLineModel _StatusLine;

		public StatusAndDisableButtonHelper(BaseDlgPanel context, DialogResultAction ra, Providers.Devices.DeviceInfoWrapper di, bool showDisableSource)
		{
			if (showDisableSource)
			{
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
}
