/*
 * Record button. It shows whenever Record.IsPossibleRecord for the current graph returns anything
 * other than None. A click runs the SwitchRecord action. The image is always "control_record".
 */
using BaseTypes;
using CPC.Engines;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorStartStopRecord : IndicatorBase
    {
        public IndicatorStartStopRecord(object parent, IIndicatorButtonFactory factory)
            : base(parent, factory)
        {
        }

        public override string GetResourceID()
        {
            return "control_record";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Options_Record");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // p.RP is passed by reference, so the call may assign to the caller's parameters.
            return Record.IsPossibleRecord(BaseEngine.GraphID.Current(), ref p.RP) != Record.EPossible.None;
        }

        public override void OnClick()
        {
            if(IsVisible2)
            {
                Actions.ActionsManager._m.Execute(UIC.Actions.EAction.SwitchRecord);
            }
        }
    }
}
