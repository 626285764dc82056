using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Small pictures of media files for the file browser. The desktop makes them for
		/// picture files; other files have none.
		/// </summary>
		public static class FileThumbnails
		{
			public static bool IsAvailable
			{
				get { return true; }
			}

			/// <summary>
			/// Whether network share paths (\\server\share) can be opened like local ones.
			/// </summary>
			public static bool CanReadRemotePaths
			{
				get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
			}

			/// <summary>
			/// PNG of the picture scaled to fit width x height, or null.
			/// </summary>
			public static byte[] TryGetThumbnail(string fileName, int width, int height)
			{
				string ext = Path.GetExtension(fileName).ToLowerInvariant();
				if (ext != ".jpg" && ext != ".jpeg" && ext != ".png" && ext != ".bmp" && ext != ".gif")
					return null;
				using (Image src = Image.FromFile(fileName))
				{
					double k = Math.Min((double)width / src.Width, (double)height / src.Height);
					int w = Math.Max(1, (int)(src.Width * k));
					int h = Math.Max(1, (int)(src.Height * k));
					using (Bitmap b = new Bitmap(src, w, h))
					using (MemoryStream ms = new MemoryStream())
					{
						b.Save(ms, ImageFormat.Png);
						return ms.ToArray();
					}
				}
			}
		}
	}
}
