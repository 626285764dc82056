/*
 * Builds its Internet TV providers lazily from a data-folder file of "caption|url" lines the first
 * time they are asked for. It rebuilds them for every such type when the file changes.
 */
using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>The free internet channels: playlists listed in internettv.txt in the data folder.</summary>
	public class InternetTVProviderType : BaseNetProviderType
	{
		const string FILE_NAME = "internettv.txt";

		public InternetTVProviderType(DeviceIDWT devID) : base(devID) { }

		public override List<Provider> GetProvidersOfTuner(EGetProvidersType t)
		{
			// An empty list means the file was not read yet or gave no providers; in that case it
			// is read again on each call.
			if (m_Providers.Count == 0) ReadList();
			return base.GetProvidersOfTuner(t);
		}

		void ReadList()
		{
			var f = Tools.MyFolders.GetDataPath().OpenFileInfo(FILE_NAME);
			if (!f.IsExists()) return;
			foreach (var l in f.ReadAllLines(null))
			{
				var p = l.Split('|');
				// Lines without a | are skipped; fields after the second are ignored.
				if (p.Length < 2) continue;
				var pr = new InternetTVProvider(m_ID, this);
				pr.SetUserCaption(p[0], false);
				pr.SetUrl(p[1]);
				m_Providers.Add(pr);
			}
		}

		/// <summary>Rereads the list file after it was downloaded again.</summary>
		public static void UpdateProvidersAfterNewListFile()
		{
			if (ProvidersManager._m == null) return;
			foreach (var t in ProvidersManager._m.GetProviderTypes())
			{
				var it = t as InternetTVProviderType;
				if (it == null) continue;
				it.m_Providers.Clear();
				it.ReadList();
			}
		}
	}
}
