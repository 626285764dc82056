namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Licence state and purchase of the full version; the platform's implementation is in
		/// PlatformDepended.AppBilling.
		/// </summary>
		public abstract class IAppBilling
		{
			public enum ERegState
			{
				ERegisterPayed,
				ETrial,
				ETrialExpired,
				Expired,
				ExpiredTrial,
				Registered,
				Trial,
				MeldaTra,
			}

			public abstract void Start();
			/// <summary>
			/// False, after telling the user, when the licence does not allow the function.
			/// </summary>
			public abstract bool CheckAndShowLimitMessage();
			public abstract ERegState GetRegState(ref int trialdays);
			public abstract string GetRegistrationCaption();
			public abstract bool IsNeedMenuForUpgrateToPro();
			public abstract void RaiseUpgrateToPro();
			public abstract string GetRegistrationTextStatus();

			/// <summary>
			/// In-app purchase and its restore; platforms without a store show the upgrade way.
			/// </summary>
			public virtual void DoPurchase() { RaiseUpgrateToPro(); }
			public virtual void DoRestore() { RaiseUpgrateToPro(); }
		}
	}
}
