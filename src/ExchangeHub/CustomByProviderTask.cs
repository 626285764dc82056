namespace ExchangeHub
{
    /// <summary>A task whose work a provider does itself and which reports its own progress.</summary>
    public abstract class CustomByProviderTask : Task
    {
        /// <summary>0..100, set by the running work.</summary>
        protected volatile int m_Progress100;

        protected CustomByProviderTask(EForceMode mode)
            : base(mode)
        {
        }

        public int GetProgress100() { return m_Progress100; }
    }
}
