/*
 * Jump-to-live button, shown when the timeshift view position lags the buffer end by more than
 * three minutes. A click runs the TimeShiftEnd action.
 */
using System;
using CPC.Engines;
using Providers.Devices;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorToLive : IndicatorBase
    {
        public IndicatorToLive(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "control_end";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // Hidden during right-side timeshift navigation, for file playback (IsFile2), and when
            // the end time is DateTime.MinValue.
            if (OwnerAppWindow.RightSideManager != null)
            {
                if (OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode()) return false;
            }
            if (HybridTimeShift._m.IsFile2) return false;
            DateTime end = HybridTimeShift._m.UtcEndTime;
            if(end == DateTime.MinValue) return false;
            // Example: an end four minutes after the view time gives a 4-minute lag and shows the
            // button. A lag of exactly three minutes is hidden because the comparison is strict.
            TimeSpan dif = end - HybridTimeShift._m.UtcViewTime;
            return dif > TimeSpan.FromMinutes(3);
        }

        public override void OnClick()
        {
            if(IsVisible2)
            {
                Actions.ActionsManager._m.Execute(Actions.EAction.TimeShiftEnd);
            }
        }
    }
}
