using System.Drawing;
using System.Drawing.Imaging;
using CPC.Engines.Settings;
using UIC.PlatformDepended;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// The desktop's framework functions for the UIC layer: a screenshot's BMP saved in the format of
	/// the snapshot options.
	/// </summary>
	class WinFormsFrameworkFunctions : IFrameworkFunctions
	{
		public override bool ConvertBitmap(RecordSettings.EScreenshotFormat format, string fname, string newName)
		{
			ImageFormat f;
			switch (format)
			{
				case RecordSettings.EScreenshotFormat.Jpeg: f = ImageFormat.Jpeg; break;
				case RecordSettings.EScreenshotFormat.Png: f = ImageFormat.Png; break;
				case RecordSettings.EScreenshotFormat.Tiff: f = ImageFormat.Tiff; break;
				default: return false;
			}
			using (Bitmap bm = new Bitmap(fname))
				bm.Save(newName, f);
			return true;
		}
	}
}
