namespace UIC.OSD.Timeshift
{
    // Gets the time chosen on the timeshift bar once DelayActionTimer fires.
    public interface IDelayActionTimerOwner
    {
        void ApplyCurrentTimeToEngine();
    }
}
