using System;
using System.IO;

namespace DaldeRix.Skins
{
	/// <summary>Reads and writes skin files, choosing the format by extension.</summary>
	public static class Skin
	{
		internal static bool IsPacked(string fileName)
		{
			string ext = Path.GetExtension(fileName).ToLowerInvariant();
			return ext == ".xskinz" || ext == ".skinz" || ext == ".zip";
		}

		internal static bool IsJson(string fileName)
		{
			return Directory.Exists(fileName) || string.Equals(Path.GetExtension(fileName), ".json", StringComparison.OrdinalIgnoreCase);
		}

		public static SkinObjectCollection Load(string fileName, out SkinInfo info)
		{
			return Load(fileName, out info, false);
		}

		internal static SkinObjectCollection Load(string fileName, out SkinInfo info, bool infoOnly)
		{
			SkinObjectCollection skins;
			if (IsPacked(fileName) || IsJson(fileName))
				skins = SkinJsonFormat.Load(fileName, out info, infoOnly);
			else
				skins = SkinXmlFormat.Load(fileName, out info, infoOnly);
			if (skins != null)
				skins.ResolveReferences(skins);
			return skins;
		}

		public static void Save(SkinObjectCollection skins, string fileName, SkinInfo info, SkinJsonSaveOptions options)
		{
			if (IsPacked(fileName)) {
				string tmp = Path.Combine(Path.GetTempPath(), "Skin_" + Guid.NewGuid().ToString("N"));
				try {
					SkinJsonFormat.Save(skins, tmp, info, options);
					SkinJsonFormat.Pack(tmp, fileName);
				} finally {
					if (Directory.Exists(tmp))
						Directory.Delete(tmp, true);
				}
			} else if (IsJson(fileName) || !Path.HasExtension(fileName)) {
				string folder = Directory.Exists(fileName) || !Path.HasExtension(fileName) ? fileName : Path.GetDirectoryName(Path.GetFullPath(fileName));
				SkinJsonFormat.Save(skins, folder, info, options);
			} else
				SkinXmlFormat.Save(skins, fileName, info);
		}
	}
}
