using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using NoPCL;

namespace Tools
{
	/// <summary>
	/// File helpers: zip extraction, stream copies, folder cleaning.
	/// </summary>
	public static class MyFileFunctions
	{
		/// <summary> the same for the zip file zipFile; false when it cannot be read </summary>
		public static bool ExtractZip(string zipFile, string destDir)
		{
			try
			{
				using (ZipArchive a = new ZipArchive(File.OpenRead(zipFile)))
					return ExtractZip(a, destDir);
			}
			catch (IOException)
			{
				return false;
			}
			catch (InvalidDataException)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes every entry under destDir, replacing existing files; false on any error.
		/// </summary>
		public static bool ExtractZip(ZipArchive archive, string destDir)
		{
			try
			{
				foreach (ZipArchiveEntry e in archive.Entries)
				{
					string dest = Path.Combine(destDir, e.FullName);
					if (e.FullName.EndsWith("/") || e.FullName.EndsWith("\\"))
					{
						Directory.CreateDirectory(dest);
						continue;
					}
					string dir = Path.GetDirectoryName(dest);
					if (!string.IsNullOrEmpty(dir))
						Directory.CreateDirectory(dir);
					e.ExtractToFile(dest, true);
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public static bool ZipStreamToFolder(string folder, Stream zip)
		{
			using (ZipArchive a = new ZipArchive(zip, ZipArchiveMode.Read, true))
				return ExtractZip(a, folder);
		}

		/// <summary>
		/// Deletes the files of the folder; subfolders stay.
		/// </summary>
		public static void RemoveAllFilesInDirectory(PclFolder folder)
		{
			foreach (string f in folder.GetShortFileNames("*"))
				folder.OpenFileInfo(f).DeleteFile();
		}

		public static void StreamToFile(Stream s, string fname)
		{
			using (FileStream f = new FileStream(fname, FileMode.Create, FileAccess.Write))
				s.CopyTo(f);
		}

		public static string[] ReadAllLines(Stream s)
		{
			List<string> r = new List<string>();
			using (StreamReader sr = new StreamReader(s, System.Text.Encoding.UTF8, true, 4096, true))
			{
				string l;
				while ((l = sr.ReadLine()) != null)
					r.Add(l);
			}
			return r.ToArray();
		}

		/// <summary>
		/// Reader for guide files: whitespace skipped, DTDs ignored.
		/// </summary>
		public static XmlReader CreateXmlReader(TextReader r)
		{
			XmlReaderSettings set = new XmlReaderSettings();
			set.IgnoreWhitespace = true;
			set.DtdProcessing = DtdProcessing.Ignore;
			set.CheckCharacters = false;
			return XmlReader.Create(r, set);
		}
	}
}
