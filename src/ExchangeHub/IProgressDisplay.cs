namespace ExchangeHub
{
    /// <summary>Progress of a long import: Init with the step count, then Inc per step.</summary>
    public interface IProgressDisplay
    {
        void IProgressDisplay_Init(int count);
        void IProgressDisplay_Inc();
    }
}
