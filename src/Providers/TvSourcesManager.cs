/*
 * Keeps one DvbTunerProviderType per enabled engine device, along with the tree of LNBs, switches
 * and positioners on their ports. It loads that tree from tvsources.ini at construction and writes
 * it back in SaveTree. Each tree object is an ini section named by the tuner's device id and its
 * port path, e.g. "<id>.0.2" for port 2 of the object on port 0. Provider lookups and the menu
 * tree merge these tuners with ProvidersManager's source types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using NoPCL;
using Providers.Satellite.Objects;

namespace Providers
{
	/// <summary>The tuners of the engine's device list with what is wired to them (LNBs, switches,
	/// positioners), saved in tvsources.ini in the data folder.</summary>
	public class TvSourcesManager
	{
		public static TvSourcesManager _m;
		const string FILE_NAME = "tvsources.ini";

		/// <summary>
		/// Kept in step with the enabled devices by UpdateTreeObjects; matched by the full device
		/// id.
		/// </summary>
		List<DvbTunerProviderType> m_Tuners = new List<DvbTunerProviderType>();

		public TvSourcesManager()
		{
			// The tuners must exist before LoadTree, which reads sections only for current tuners.
			UpdateTreeObjects();
			LoadTree(Tools.MyFolders.GetDataPath(), FILE_NAME, false);
		}

		/// <summary>Brings the tuner list in step with the engine's enabled devices.</summary>
		public void UpdateTreeObjects()
		{
			var devs = Devices.DeviceInfoWrapper.GetDeviceList(Devices.DeviceInfoWrapper.EGetParams.ONLY_ENABLED, false);
			// Drops tuners whose device is gone or disabled, together with their trees.
			m_Tuners.RemoveAll(t => !devs.Exists(d => d.m_ID.m_ID.All == t.GetDeviceID().All));
			foreach (var d in devs)
			{
				// Existing tuners keep their trees; only new devices get a fresh tuner.
				if (m_Tuners.Exists(t => t.GetDeviceID().All == d.m_ID.m_ID.All)) continue;
				var t = new DvbTunerProviderType(d.m_ID) { DeviceInfo = d };
				m_Tuners.Add(t);
			}
		}

		public ProviderType GetTunerForDevice(DeviceID id)
		{
			// A tuner held here wins; otherwise this falls back to ProvidersManager's source type
			// with the same id, or null.
			return (ProviderType)m_Tuners.FirstOrDefault(t => t.GetDeviceID().All == id.All)
				?? (ProvidersManager._m == null ? null : ProvidersManager._m.GetProviderTypes().FirstOrDefault(t => t.GetDeviceID().All == id.All));
		}

		public List<DvbTunerProviderType> GetProvidersForDeviceOptions() { return new List<DvbTunerProviderType>(m_Tuners); }
		/// <summary>Satellite tuners that have no position set yet.</summary>
		public List<DvbTunerProviderType> GetNotCompletedTuners()
		{
			// A satellite tuner counts as set up once any LNB anywhere under it has at least one
			// position.
			return m_Tuners.Where(t => t.GetTunerType() == ETunerTypes.DVB_S && !t.GetAllChildren().OfType<Lnb>().Any(l => l.GetLnbPositionsList().Count > 0)).ToList();
		}
		/// <summary>
		/// Simple mode fits at most one tuner, with no switch or positioner anywhere in its tree;
		/// zero tuners also qualify.
		/// </summary>
		public bool IsGoodForSimple() { return m_Tuners.Count <= 1 && !m_Tuners.Any(t => t.GetAllChildren().Any(c => c is Switch || c is Positioner)); }

		public void PublicGetProviders(List<Provider> list, EGetProvidersType t)
		{
			// The Contains check keeps each provider once, even when both loops yield it.
			foreach (var tu in m_Tuners)
				foreach (var p in tu.GetProvidersOfTuner(t))
					if (!list.Contains(p)) list.Add(p);
			// and the network sources, which ProvidersManager holds (the TV Sources comparer reads them here)
			if (ProvidersManager._m != null)
				foreach (var pt in ProvidersManager._m.GetProviderTypes())
					foreach (var p in pt.GetProvidersOfTuner(t))
						if (!list.Contains(p)) list.Add(p);
		}

		public Provider FlexyFindProviderForChannelID(ChannelID id, ETunerTypes type) { return FlexyFindProviderForChannelID(id, type, TvSourceItem.EObjectFindMode.Default); }
		/// <summary>The provider of the channel's device (and satellite position), else any of the device.</summary>
		public Provider FlexyFindProviderForChannelID(ChannelID id, ETunerTypes type, TvSourceItem.EObjectFindMode mode)
		{
			var all = new List<Provider>();
			PublicGetProviders(all, EGetProvidersType.All);
			if (ProvidersManager._m != null) all.AddRange(ProvidersManager._m.GetProviderTypes().SelectMany(t => t.GetProvidersOfTuner(EGetProvidersType.All)));
			// Filters to the channel's device; for a satellite channel, a provider at the matching
			// position wins, e.g. position 192 over 130 on the same device.
			var dev = all.Where(p => p.GetDeviceID().All == id.m_DevID.All).ToList();
			if (type == ETunerTypes.DVB_S)
			{
				var s = dev.OfType<SatelliteTunerProvider>().FirstOrDefault(p => p.SatPosition == id.Position);
				if (s != null) return s;
			}
			// Otherwise this takes the device's first provider. With AnyDevice and none found, it
			// takes the first provider of the same tuner type from any device.
			var r = dev.FirstOrDefault();
			if (r == null && mode == TvSourceItem.EObjectFindMode.AnyDevice) r = all.FirstOrDefault(p => p.GetTunerType() == type);
			return r;
		}

		public MenuTree.Item GetMenuTree(MenuTree.EMode mode, bool withAll)
		{
			var root = new MenuTree.Item();
			// The optional "All" node comes first.
			if (withAll) root.Nodes.Add(new MenuTree.Item { Text = CPC.Loc.g.GetString("All"), IsAll = true });
			var types = new List<ProviderType>(m_Tuners);
			if (mode == MenuTree.EMode.All && ProvidersManager._m != null) types.AddRange(ProvidersManager._m.GetProviderTypes().Where(t => !types.Contains(t))); // a tuner set up in TV Sources is in both
			foreach (var t in types)
			{
				var it = new MenuTree.Item { Text = t.GetCaption(), Tag = t };
				// Each type node lists its providers as children, tagged for the caller.
				foreach (var p in t.GetProvidersOfTuner(EGetProvidersType.All)) it.Nodes.Add(new MenuTree.Item { Text = p.GetCaption(), Tag = p });
				root.Nodes.Add(it);
			}
			return root;
		}

		public void ShowDiseqPositionerDialog(ProvidersEngine.MyDialogOwner owner)
		{
			// Only the first positioner found gets its dialog, searching tuner by tuner, depth
			// first.
			var p = m_Tuners.SelectMany(t => t.GetAllChildren()).OfType<Positioner>().FirstOrDefault();
			if (p != null) p.ShowDialog(new ProviderType.ShowBasicDialogParams(owner, null));
		}

		/// <summary>At start: asks for the setup of new tuners, then refreshes the sources.</summary>
		public void StartupInitSettingsAndUpdateProvidersIfNeed_FromStartApplication(ProvidersEngine.MyDialogOwner owner)
		{
			UpdateTreeObjects();
			// A basic dialog is shown for each satellite tuner still lacking positions.
			foreach (var t in GetNotCompletedTuners()) t.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(owner, new ProvidersManager.MyProviderResultAction(null, null)));
		}

		#region file
		static void SaveItem(ProvidersConfigFile ini, string key, TvSourceItem it)
		{
			// The ID value picks the object class when LoadItem reads the section back.
			ini.WriteString(key, "ID", ((int)it.GetID()).ToString());
			var lnb = it as Lnb;
			if (lnb != null)
			{
				// Five fields in this order; LoadItem reads them only when exactly five come back.
				ini.WriteString(key, "LOF", lnb.m_LOF1 + ";" + lnb.m_LOF2 + ";" + lnb.m_Switch + ";" + (int)lnb.m_LnbType + ";" + (lnb.m_bPower ? 1 : 0));
				ini.WriteString(key, "Positions", string.Join(";", lnb.GetLnbPositionsList()));
				// Aliases follow the same order as Positions, so the two pair up by index.
				ini.WriteString(key, "Aliases", string.Join(";", lnb.GetLnbPositionsList().Select(lnb.GetAliasForPosition)));
			}
			var sw = it as Switch;
			if (sw != null) ini.WriteString(key, "Switch", ((int)sw.GetSwitchType()).ToString());
			// GetPortCount bounds the ports written: the switch type's count, otherwise the filled
			// slots. A child on port 1 under key K goes to K.1.
			for (int i = 0; i < it.GetPortCount(); i++)
				if (it.GetPort(i) != null) SaveItem(ini, key + "." + i, it.GetPort(i));
		}

		static void LoadItem(ProvidersConfigFile ini, string key, TvSourceItem parent, int port)
		{
			// A missing section ends that branch of the tree.
			if (!ini.HasSection(key)) return;
			int id;
			// A missing or bad ID reads as 0 (Base), which falls to the default case and adds
			// nothing.
			int.TryParse(ini.ReadString(key, "ID", "0"), out id);
			TvSourceItem it;
			switch ((TvSourceItem.EObjID)id)
			{
				case TvSourceItem.EObjID.LNB:
					var lnb = new Lnb(parent);
					var v = ini.ReadString(key, "LOF", "").Split(';');
					// Otherwise the LNB keeps its default frequencies.
					if (v.Length == 5)
					{
						int.TryParse(v[0], out lnb.m_LOF1); int.TryParse(v[1], out lnb.m_LOF2); int.TryParse(v[2], out lnb.m_Switch);
						int t; int.TryParse(v[3], out t); lnb.m_LnbType = (ELnbTypes)t; lnb.m_bPower = v[4] == "1";
					}
					var pos = new List<int>();
					foreach (var s in ini.ReadString(key, "Positions", "").Split(';')) { int x; if (int.TryParse(s, out x)) pos.Add(x); }
					// the satellite list page's rows: position, its alias
					var aliases = ini.ReadString(key, "Aliases", "").Split(';');
					var rows = new List<int>();
					// Rebuilds the position/alias pairs that SetPositionsList expects. A missing
					// or unreadable alias becomes 0, which keeps that position; e.g. Positions
					// "192;130" with Aliases "5" gives rows 192,5,130,0.
					for (int i = 0; i < pos.Count; i++) { int a; int.TryParse(i < aliases.Length ? aliases[i] : "", out a); rows.Add(pos[i]); rows.Add(a); }
					lnb.SetPositionsList(rows);
					it = lnb;
					break;
				case TvSourceItem.EObjID.Switch:
					var sw = new Switch(parent);
					int st; int.TryParse(ini.ReadString(key, "Switch", "0"), out st);
					sw.SetSwitchType((EDiseqTypes)st);
					it = sw;
					break;
				case TvSourceItem.EObjID.Positioner: it = new Positioner(parent); break;
				// Unknown kinds are not restored, and neither are their children.
				default: return;
			}
			// SetPort grows the port list as needed and sets the parent.
			parent.SetPort(port, it);
			// Tries sixteen child ports, the most any switch type has, whatever the object's kind.
			for (int i = 0; i < 16; i++) LoadItem(ini, key + "." + i, it, i);
		}

		public void SaveTree() { SaveTree(null, null); }
		public void SaveTree(PclFile file) { SaveTree(null, file == null ? null : file.GetLongFileName()); }
		public void SaveTree(PclFolder folder, string name)
		{
			var ini = new ProvidersConfigFile();
			foreach (var t in m_Tuners)
				for (int i = 0; i < t.GetPortCount(); i++)
					if (t.GetPort(i) != null) SaveItem(ini, t.GetDeviceID().All + "." + i, t.GetPort(i));
			ini.Save(File(folder, name));
			if (ProvidersManager._m != null) ProvidersManager._m.Save();
		}

		public void LoadTree(PclFile file) { LoadTree(null, file == null ? null : file.GetLongFileName(), true); }
		public void LoadTree(PclFolder folder, string name, bool update)
		{
			var ini = ProvidersConfigFile.Load(File(folder, name));
			foreach (var t in m_Tuners)
				for (int i = 0; i < 4; i++)
					LoadItem(ini, t.GetDeviceID().All + "." + i, t, i);
		}

		static PclFile File(PclFolder folder, string name)
		{
			// A rooted name with no folder is opened as its own path. Otherwise the name, or
			// tvsources.ini when it is empty, is opened in the given folder or the data folder.
			if (folder == null && !string.IsNullOrEmpty(name) && System.IO.Path.IsPathRooted(name)) return NoPCL.API.Owner.File_FromUri(name);
			return (folder ?? Tools.MyFolders.GetDataPath()).OpenFileInfo(string.IsNullOrEmpty(name) ? FILE_NAME : name);
		}
		#endregion
	}
}
