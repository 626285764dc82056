/*
 * Sets up the engine's global singletons in a fixed order and saves them at shutdown. Init builds
 * the main object, loads the channel-list options, and creates and loads the source managers. It
 * then installs and loads the channel list, reporting progress between steps. Done saves the list,
 * the current tree and the sources.
 */
using System;
using Providers;

namespace ProvidersEngine
{
	/// <summary>Start and stop of the TV-source engine: the source list, the channel base and the dialogs.</summary>
	public static class ProvidersEngineInterface
	{
		public static IProviderEngineBackApi BackApi;

		public static void Init(InitParameters p, IInitProgress ip)
		{
			Init(p, ip, null);
		}

		public static void Init(InitParameters p, IInitProgress ip, string logosPath)
		{
			if (p.BackApi != null) BackApi = p.BackApi;
			// PEMain gets the static BackApi, so a value set by an earlier call is used when
			// p.BackApi is null.
			PEMain.st = new PEMain(p, p.DialogsApi, BackApi);
			ChList.ChListOptions._m.Load();
			if (ip != null) ip.InitProgress_AfterStep(false);
			ProvidersManager._m = new ProvidersManager(p.ApplicationDataPath, p.DeviceFilter);
			TvSourcesManager._m = new TvSourcesManager();
			ProvidersManager._m.Load();
			if (ip != null) ip.InitProgress_AfterStep(false);
			var list = p.ChannelList ?? new ChList.ChannelList(null);
			ChList.ChannelList._m = list;
			// This reads m_CurrentTree, so the options must already be loaded.
			list.Load(ChList.ChListOptions._m.m_CurrentTree, p.bRemoveEmptyChannelTreesAfterLoad, ip);
		}

		/// <summary>Called when the UI is up (and after a resume).</summary>
		public static void AfterInitOfUI()
		{
			if (ChList.ChannelList._m != null) ChList.ChannelList._m.SaveIfNeed();
		}

		public static void ReloadConfigs()
		{
			if (ProvidersManager._m != null) ProvidersManager._m.Load();
		}

		public static void Done()
		{
			if (ChList.ChannelList._m != null) ChList.ChannelList._m.SaveIfNeed();
			ChList.ChListOptions._m.WriteCurrentChannelTree();
			if (ProvidersManager._m != null) ProvidersManager._m.Save();
		}
	}
}
