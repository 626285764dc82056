/*
 * DVB EPG indicator, shown while the engine flag for DVB EPG presence is set. The constructor
 * subscribes to StaticEngineEvents.DvbEpgPresent and OnDestroy removes the handler. On each event,
 * visibility is re-evaluated on the UI thread and the image refreshed. A click does nothing.
 */
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Engines.ProgEngine;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorDvbEpg : IndicatorBase
    {
        public IndicatorDvbEpg(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {
            StaticEngineEvents.DvbEpgPresent += OnDvbEpgPresent;
        }

        public override void OnDestroy()
        {
            StaticEngineEvents.DvbEpgPresent -= OnDvbEpgPresent;
        }

        private void OnDvbEpgPresent()
        {
            // Runs on the UI thread. Passing null works with this class's rule, which does not
            // read its parameters.
            Sync.UIRunAsync(() => 
            {
                UpdateVisible2(null);
                _Button.UpdateLogoImageAndVisible();
            });
        }

        public override string GetResourceID()
        {
            return "menu_ind_report";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("DVB");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {            
            return EngineBackApi._bDvbEpgPresent;
        }

        public override void OnClick()
        {

        }
    }
}
