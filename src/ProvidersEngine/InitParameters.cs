/*
 * Services and settings handed to ProvidersEngineInterface.Init; the caller fills the public
 * fields before the call.
 */
using BaseTypes;
using NoPCL;

namespace ProvidersEngine
{
	/// <summary>What the program gives the TV-source engine at start.</summary>
	public class InitParameters
	{
		/// <summary>
		/// When null, Init creates a new list and installs that instead.
		/// </summary>
		public ChList.ChannelList ChannelList;
		public IDialogsInterface DialogsApi;
		/// <summary>
		/// When null, Init keeps any BackApi set by an earlier call.
		/// </summary>
		public IProviderEngineBackApi BackApi;
		public ISyncController SyncController;
		public Providers.Devices.IDeviceFilter DeviceFilter;
		public PclFolder ApplicationDataPath;
		public PclFolder ApplicationRootPath;
		public PclFolder LogsPath;
		public string ApplicationName;
		public string ApplicationVersion;
		public string LastVersionOnSiteCfgPrefix;
		public string m_HistoryFileUri;
		public string m_OrigenalRegionName;
		public bool bCommandLinePresent;
		public bool bHideUrls;
		public bool bIsAndroid;
		public bool bIsProVersion;
		/// <summary>
		/// Passed to the channel list's Load.
		/// </summary>
		public bool bRemoveEmptyChannelTreesAfterLoad;
		public bool bStoreGuideArchiveMyDefault;
	}
}
