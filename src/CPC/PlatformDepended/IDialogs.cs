namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Messages the core shows; implemented by UIC.PD.UicImplementOfCpcDialogs.
		/// </summary>
		public interface IDialogs
		{
			void ErrorMessageBox(string error);
			void ShowRecordErrorMessage(BaseEngine.ERecordResult rr, string fname);
			void ShowNewVersionNotificator(ExchangeHub.AppUpdate.VersionParams vp);
		}

		public enum EOptionsPages
		{
			Opt_Default,
			OptPage_GENERAL,
		}
	}
}
