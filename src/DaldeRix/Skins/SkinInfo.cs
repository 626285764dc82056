using System.Drawing;

namespace DaldeRix.Skins
{
	/// <summary>Description of a skin file: its name, "GUI" or "OSD" mode, versions and a screenshot.</summary>
	public class SkinInfo
	{
		public string Name { get; set; }
		public string Mode { get; set; }
		public string ApplicationVersion { get; set; }
		public string InterfaceVersion { get; set; }
		public Bitmap ScreenShot { get; set; }

		/// <summary>Reads the description of a skin file or folder; null when it is not a skin.</summary>
		public static SkinInfo Create(string fileName)
		{
			SkinInfo info;
			Skin.Load(fileName, out info, true);
			return info;
		}
	}
}
