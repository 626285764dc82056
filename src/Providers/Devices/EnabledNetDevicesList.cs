/*
 * Keeps the enabled network devices as one "id;tuner type" line each: saving writes DeviceID.All
 * and the tuner type as an int, and reading parses them back.
 */
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace Providers.Devices
{
	/// <summary>The network sources the user turned on, kept in netdevices.txt in the data folder.</summary>
	public static class EnabledNetDevicesList
	{
		const string FILE_NAME = "netdevices.txt";

		static NoPCL.PclFile File() { return Tools.MyFolders.GetDataPath().OpenFileInfo(FILE_NAME); }

		public static List<DeviceIDWT> ReadNetDeviceList()
		{
			var res = new List<DeviceIDWT>();
			var f = File();
			// A missing file means nothing was saved yet, so the kinds marked enabled by default
			// are returned instead.
			if (!f.IsExists()) return NetProviders.GetAll().Where(m => m.m_bDefaultEnabled).Select(m => m.m_BaseDeviceID).ToList();
			foreach (var l in f.ReadAllLines(null))
			{
				var p = l.Split(';');
				uint id;
				int t;
				// Malformed lines are skipped, e.g. "12;x" or "12".
				if (p.Length == 2 && uint.TryParse(p[0], out id) && int.TryParse(p[1], out t))
					res.Add(new DeviceIDWT { m_ID = new DeviceID(id), m_TunerType = (ETunerTypes)t });
			}
			return res;
		}

		public static void SaveNetDeviceList(List<DeviceIDWT> list)
		{
			File().WriteAllLinesDef(list.Select(d => d.m_ID.All + ";" + (int)d.m_TunerType).ToArray());
		}
	}
}
