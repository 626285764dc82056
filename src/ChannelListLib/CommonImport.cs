using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseTypes;
using ChList.Import;

namespace ChannelListLib
{
	/// <summary>Shared steps of the playlist imports: text encoding and conversion to channels.</summary>
	public static class CommonImport
	{
		/// <summary>The given code page, else UTF-8 when the file has a BOM or is valid UTF-8, else the system code page.</summary>
		public static Encoding DetectTextEncoding(int codepage, string fileName)
		{
			if (codepage > 0)
			{
				try { return Encoding.GetEncoding(codepage); } catch (ArgumentException) { } catch (NotSupportedException) { }
			}
			try
			{
				var b = System.IO.File.ReadAllBytes(fileName);
				if (b.Length >= 2 && b[0] == 0xFF && b[1] == 0xFE) return Encoding.Unicode;
				new UTF8Encoding(false, true).GetString(b);
				return Encoding.UTF8;
			}
			catch (Exception)
			{
				return Encoding.Default;
			}
		}

		/// <summary>Makes channels of the source's device from the entries that pass the filter.</summary>
		public static List<Channel> ConvertToProgDVBChannels(List<BaseImportedChannel> list, ImportParams pr, Providers.BaseNetProvider prov)
		{
			var p = new ConvertParams { ImportTime = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds };
			var id = new ChannelID();
			if (prov != null)
			{
				id.m_DevID = prov.GetDeviceID();
				var t = prov.GetProviderType() as Providers.BaseNetProviderType;
				if (t != null) p.ProviderEpgShift = t.ProviderEpgShift;
			}
			IEnumerable<BaseImportedChannel> src = list;
			if (pr.Filter == ImportParams.EFilter.TV) src = src.Where(c => c.IsTV);
			else if (pr.Filter == ImportParams.EFilter.VOD) src = src.Where(c => !c.IsTV);
			if (prov != null && prov.EnhancersSettings.bMergeChannelsWithSameName)
			{
				var merged = new List<BaseImportedChannel>();
				foreach (var g in src.GroupBy(c => c.Name))
				{
					var first = g.First();
					var rest = g.Skip(1).ToList();
					first.SameNameList = rest.Count > 0 ? rest : null;
					merged.Add(first);
				}
				src = merged;
			}
			var res = new List<Channel>();
			int i = 0;
			foreach (var c in src) res.Add(c.GetAsEngineChannel(i++, id, p));
			return res;
		}
	}
}
