/*
 * Bundles what a TV source's properties dialog needs: the basic dialog parameters, the source and
 * a device ID, which defaults to the source's own ID.
 */
using BaseTypes;

namespace ProvidersEngine
{
	/// <summary>What the properties dialog of a TV source is shown for.</summary>
	public class ProviderPropertiesDlgParams
	{
		public Providers.ProviderType.ShowBasicDialogParams BasicParams;
		public Providers.Provider Provider;
		public DeviceID BaseDeviceID;
		public bool BoolParam;
		public string ErrorText;

		public ProviderPropertiesDlgParams(Providers.ProviderType.ShowBasicDialogParams prms, Providers.Provider provider)
		{
			BasicParams = prms;
			Provider = provider;
			// A null prms leaves BoolParam false, and ResultAction and Owner then return null.
			if (prms != null) BoolParam = prms.BoolParam;
			if (provider != null) BaseDeviceID = provider.GetDeviceID();
		}
		public ProviderPropertiesDlgParams(Providers.ProviderType.ShowBasicDialogParams prms, Providers.Provider provider, DeviceID baseDeviceID) : this(prms, provider)
		{
			// This runs after the chained constructor, so the given ID replaces the one read from
			// the provider.
			BaseDeviceID = baseDeviceID;
		}

		public DialogResultAction ResultAction { get { return BasicParams == null ? null : BasicParams.ResultAction; } }
		public MyDialogOwner Owner { get { return BasicParams == null ? null : BasicParams.Owner; } }
	}
}
