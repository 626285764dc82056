namespace Providers.ProviderExtApi
{
	/// <summary>The account state a service reports.</summary>
	public class AccountInformation
	{
		public string AccountNumber;
		public bool IsActive;
		public string Balance;
		public string Currency;
		public string PaidUpTo;
		public string TariffName;
		public string Period;
	}
}
