using System.IO;
using ChList;
using CPC.Engines;
using CPC.Engines.Settings;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using Xunit;

// The test classes share one process and its singletons: they run in one order, by name (the
// default order is new at each run).
[assembly: TestCollectionOrderer("ElmeVex.Tests.ByName", "ElmeVex.Tests")]

namespace ElmeVex.Tests
{
	public class ByName : ITestCollectionOrderer
	{
		public System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> collections)
		{
			return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName, System.StringComparer.Ordinal);
		}
	}

	/// <summary>
	/// The core's start as the program makes it (owner, settings, TV sources, engine), once for the
	/// test run; later calls put back the channel list and sources another test took away.
	/// </summary>
	static class CoreStart
	{
		/// <summary> newList: a channel list in dir (else the test's own list, already set) </summary>
		public static void Start(string dir, bool newList = true)
		{
			if (Main.Engines.Current == null)
			{
				new UIC.CpcOwnerInUIC(true);
				NetIniFile ini = new NetIniFile(new PclFileImp(Path.Combine(dir, MyFolders.OsDependedIniFileName)));
				CpcEnginesOptions.LoadSettingsIfFirstTime(ini);
				EnginesSettings.Load2(ini, new NetIniFile(new PclFileImp(Path.Combine(dir, "ProgTV.ini"))), "");
				InitParameters p = new InitParameters();
				p.ApplicationDataPath = p.LogsPath = new PclFolderImp(dir);
				if (newList) p.ChannelList = new ChannelList(new PclFolderImp(dir));
				ProvidersEngineInterface.Init(p, null);
				Main.Start3();
			}
			if (ChannelList._m == null) new ChannelList(new PclFolderImp(dir));
			if (Providers.ProvidersManager._m == null) Providers.ProvidersManager._m = new Providers.ProvidersManager(new PclFolderImp(dir), null);
		}
	}
}
