namespace ProvidersEngine.Scheduler
{
	/// <summary>How scheduled recordings wake the computer and run.</summary>
	public enum ESchedulerMode { _Nothing = 0, Simple, Microsoft, MsScheduler = Microsoft, ProgService, Service_Server, TV_Standby }
}
