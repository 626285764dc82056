/*
 * Turns template text into a new TemplateM3uListProviderType with a fresh virtual device id and
 * registers it with ProvidersManager. It also keeps the template so its comment can later be
 * looked up by that device id.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseTypes;
using NoPCL;

namespace Providers.TvSourcesTemplates
{
	/// <summary>Installs source templates as TV sources.</summary>
	public static class TvSourcesTemplateManager
	{
		/// <summary>
		/// Held in memory only; GetProviderComment searches it by device id.
		/// </summary>
		static readonly List<TvSourcesTemplate> g_Installed = new List<TvSourcesTemplate>();

		/// <summary>Reads the template (from the stream if given, else the file) and adds it as a source.</summary>
		public static bool Install(PclFile file, Stream streamOrNull, out TvSourcesTemplate templ, string name)
		{
			templ = null;
			string[] lines;
			// Stream text is split on '\n' and any trailing '\r' is removed, so both line-ending
			// styles parse alike; the reader disposes the stream.
			if (streamOrNull != null)
				using (var r = new StreamReader(streamOrNull)) lines = r.ReadToEnd().Split('\n').Select(x => x.TrimEnd('\r')).ToArray();
			else if (file != null && file.IsExists()) lines = file.ReadAllLines(null);
			else return false;
			templ = TvSourcesTemplate.Parse(lines);
			// A template without a usable url line installs nothing and returns false, with templ
			// still set.
			if (templ.Urls.Count == 0) return false;
			// The template's own #name line wins over the given name.
			if (templ.Name.Length == 0) templ.Name = name ?? "";
			templ.m_DeviceID = Devices.VirtualDevID.GetUniqDeviceID(Devices.NetProviders.g_PresetM3uIptv.m_BaseDeviceID);
			var t = new TemplateM3uListProviderType(templ.m_DeviceID) { Template = templ };
			t.SetCaption(templ.Name);
			g_Installed.Add(templ);
			ProvidersManager.AddNewProviderTypeBeforeAction(t);
			if (ProvidersManager._m != null) ProvidersManager._m.Save();
			return true;
		}

		public static string GetProviderComment(DeviceID id)
		{
			var t = g_Installed.FirstOrDefault(x => x.GetDeviceID().All == id.All);
			return t == null ? "" : t.Comment;
		}
	}
}
