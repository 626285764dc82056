/*
 * Adds a visualization button to the channel info bar. Both its visibility and its click are
 * handed to AudioVisualizationOptions, using the current channel and the owning window.
 */
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.Loc;
using UIC.OptionsElements;
using static UIC.PlatformDepended.API;

namespace UIC.OSD.ChannelInfo.Indicators
{
	class IndicatorToggleSpectr : IndicatorBase
	{
		public IndicatorToggleSpectr(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
		{

		}

		public override string GetResourceID()
		{
			return "equalizer_spectrum";
		}

		public override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Visualization");
		}

		protected override bool IsItRequiredToShow(UpdateVisibleParams p)
		{
			// Only for radio channels on that engine. See IsPossibleVisualisation.
			return AudioVisualizationOptions.IsPossibleVisualisation(p.Channel);
		}

		public override void OnClick()
		{
			// The chosen entry is saved for the window's current layout: TV, radio portrait or
			// radio landscape.
			AudioVisualizationOptions.ShowListDialog(OwnerAppWindow);
		}
	}
}
