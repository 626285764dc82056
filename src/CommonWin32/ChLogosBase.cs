/*
 * Builds a lookup of logo images from two sources: loose image files in a folder and a packed
 * "images.base" archive in the same folder. Init loads the local files first and then the
 * archive's entry table, so first-match searches prefer a local file over an archive entry with
 * the same name. GetLogoFromStrictName does an exact, case-insensitive name lookup, while
 * GetLogoName matches with a looser mask that allows wildcards. Archive images are read on demand
 * through one shared buffered reader, which stays open between calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Tools;

namespace CommonWin32
{
	public class ChLogosBase
	{
		private const string BASE_FILE_NAME = "images.base";
		private const UInt32 BASE_FILE_SIGNATURE = 0x827A34BF;
		private const byte BASE_FILE_VERSION = 3;
		
		/// <summary>
		/// Fields in the order ReadHeader reads them: a 4-byte signature, a 1-byte version, two
		/// Int16 values and two Int32 values.
		/// </summary>
		private class MainHeader
		{
			internal UInt32 m_Signature;
			internal byte m_Version;
			internal Int16 m_HeaderSize;
			internal Int16 m_ImageCount;
			internal int m_ImageHeadersListSize;
			internal int m_FileSize;
		}

		private Stream _BaseStream = null;
		private BinaryReader _BaseReader = null;
		private BufferedStream _BaseBufferStream = null;

		/// <summary>
		/// Size 0 marks a loose file, which is loaded from FileName; a nonzero Size marks an
		/// archive entry at Offset.
		/// </summary>
		private class ChLogosBaseItem
		{
			internal string Name;
			internal int Offset;
			internal int Size;
			internal string FileName = null;
		}

		private List<ChLogosBaseItem> m_Names = new List<ChLogosBaseItem>();
		/// <summary>
		/// Start of the image data, equal to header size plus entry-table size; entry offsets are
		/// relative to it.
		/// </summary>
		private int m_ImagesOffset;
		private string m_Path;

		/// <summary>
		/// Always returns true; any failure leaves only the loose files listed.
		/// </summary>
		public bool Init(string path)
		{
			try
			{
				Destroy();
				m_Path = path;
				string fname = Path.Combine(path, BASE_FILE_NAME);
				MainHeader x = null;
				if (!InitMapping(fname))
				{
					Destroy();
				}
				else
				{
					x = ReadHeader();
					// The recorded file size must equal the real length, which rejects truncated
					// or extended archives.
					if (x.m_Version != BASE_FILE_VERSION ||
						x.m_Signature != BASE_FILE_SIGNATURE ||
						x.m_FileSize != _BaseStream.Length)
					{
						Destroy();
						x = null;
					}
					else
						m_ImagesOffset = x.m_HeaderSize + x.m_ImageHeadersListSize;
				}
				List<string> names = new List<string>();
				EnumImageFiles(path, names);
				foreach (string fn in names)
					AddNewImage(Path.GetFileNameWithoutExtension(fn), 0, 0, fn);
				if (_BaseReader != null)
				{
					// Each entry is an Int32 offset, a byte count of characters, then that many
					// UTF-16 characters (2 bytes each).
					_BaseBufferStream.Position = x.m_HeaderSize;
					int prevoffset = -1;
					for (int i = 0; i < x.m_ImageCount; i++)
					{
						// The next entry's offset is read ahead to get this entry's size, so it is
						// reused here instead of being read again.
						int iofs = (prevoffset >= 0) ? prevoffset : _BaseReader.ReadInt32();
						int len = _BaseReader.ReadByte();
						byte[] bb = _BaseReader.ReadBytes(len * 2);
						int size = 0;
						if (i + 1 < x.m_ImageCount)
						{
							prevoffset = _BaseReader.ReadInt32();
							size = prevoffset - iofs;
						}
						else
						{
							// The last entry runs to the end of the file. For example, with offset
							// 500, file size 2000 and image offset 100, the size is 1400.
							size = x.m_FileSize - m_ImagesOffset - iofs;
						}
						AddNewImage(System.Text.Encoding.Unicode.GetString(bb), iofs, size, null);
					}
				}
			}
			catch
			{
			}
			return true;
		}
		private int CalcSplitParts(string s)
		{
			int res = 0;
			for (int pos = s.IndexOf('@'); pos >= 0; pos = s.IndexOf('@', pos + 1))
				res++;
			return res;
		}
		/// <summary>
		/// Adds lower-cased file names, without their paths, for png, jpg, gif and bmp files;
		/// errors are swallowed.
		/// </summary>
		private void EnumImageFiles(string path, List<string> names)
		{
			try
			{
				if (!Directory.Exists(path))
					return;
				string[] names2 = Directory.GetFiles(path);
				foreach (string s in names2)
				{
					if (s[0] == '.')
						continue;
					string fn = Path.GetFileName(s).ToLower();
					string ext = Path.GetExtension(fn);
					if (ext == ".png" || ext == ".jpg" || ext == ".gif" || ext == ".bmp")
					{
						names.Add(fn);
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// A name such as "a@b" becomes one item per alias, and all of them share the same offset,
		/// size and file.
		/// </summary>
		private void AddNewImage(string name, int offset, int size, string fname)
		{
			string[] names = name.Split(new char[] { '@' });
			foreach (string nn in names)
			{
				ChLogosBaseItem item = new ChLogosBaseItem();
				item.Offset = offset;
				item.Name = nn;
				item.Size = size;
				item.FileName = fname;
				m_Names.Add(item);
			}
		}
		private bool InitMapping(string fname)
		{
			if (!File.Exists(fname))
				return false;

			try
			{
				_BaseStream = new FileStream(fname, FileMode.Open, FileAccess.Read);
				// Files shorter than 20 bytes cannot hold the header and are treated as absent.
				if (_BaseStream.Length < 20)
				{
					return false;
				}
				_BaseBufferStream = new BufferedStream(_BaseStream, 20000);
				_BaseReader = new BinaryReader(_BaseBufferStream);
			}
			catch
			{
				return false;
			}

			return true;
		}
		private MainHeader ReadHeader()
		{
			_BaseBufferStream.Position = 0;
			MainHeader x = new MainHeader();
			x.m_Signature = _BaseReader.ReadUInt32();
			x.m_Version = _BaseReader.ReadByte();
			x.m_HeaderSize = _BaseReader.ReadInt16();
			x.m_ImageCount = _BaseReader.ReadInt16();
			x.m_ImageHeadersListSize = _BaseReader.ReadInt32();
			x.m_FileSize = _BaseReader.ReadInt32();
			return x;
		}
		private void Destroy()
		{
			if (_BaseBufferStream != null)
				_BaseBufferStream.Close();
			_BaseBufferStream = null;
			if (_BaseStream != null)
				_BaseStream.Close();
			_BaseStream = null;
		}

		public void GetImageNames(List<string> r)
		{
			foreach (ChLogosBaseItem x in m_Names)
			{
				r.Add(x.Name);
			}
		}
		/// <summary>
		/// A string that decodes as an inline image wins; otherwise the trimmed, lower-cased name
		/// must equal a stored name exactly.
		/// </summary>
		public Image GetLogoFromStrictName(string ch_name)
		{
			try
			{
				if (ch_name == null)
					return null;
				byte[] bb = MyStrings.TryGetImageFromStringBase64(ch_name);
				if (bb != null)
				{
					return Image.FromStream(new MemoryStream(bb));
				}
				ch_name = ch_name.Trim();
				string ss = ch_name.ToLower();
				ChLogosBaseItem xitem =null;
				foreach (ChLogosBaseItem xx in m_Names)
				{
					if (xx.Name == ss)
					{
						xitem = xx;
						break;
					}
				}
				return (xitem != null) ? CreateImageByIndex(xitem) : null;
			}
			catch
			{
				return null;
			}
		}
		private Image CreateImageByIndex(ChLogosBaseItem item)
		{
			if (item.Size > 0)
			{
				if (_BaseReader == null)
					return null;
				_BaseBufferStream.Position = m_ImagesOffset + item.Offset;
				// The image reads from the stream for its whole life, so the stream is not disposed.
				MemoryStream xme = new MemoryStream(item.Size);
				byte[] ss = new byte[item.Size];
				_BaseBufferStream.Read(ss, 0, item.Size);
				xme.Write(ss, 0, ss.Length);
				xme.Position = 0;
				ss = null;
				return Image.FromStream(xme);
			}
			else
			{
				// Loose files are opened from the folder given to Init.
				return Image.FromFile(Path.Combine(m_Path, item.FileName));
			}
		}
		/// <summary>
		/// The mask is the stored name, and the name is the lower-cased query. Spaces, dots, dashes
		/// and underscores are ignored on both sides, so "tv-1" matches "tv 1".
		/// </summary>
		private bool CompareWithMask(string maskStr, string nameStr)
		{
			maskStr = maskStr.Replace('.', ' ').Replace('-', ' ').Replace('_', ' ');
			char[] maskV = maskStr.ToCharArray();
			char[] nameV = nameStr.ToCharArray();

			int maskpos = 0, namepos = 0;
			int masklen = maskV.Length;
			int namelen = nameV.Length;

			const string SKIP_CHARS = " .-_";

			for (; maskpos < masklen && namepos < namelen; )
			{
				while (maskpos < masklen && SKIP_CHARS.IndexOf(maskV[maskpos]) >= 0)
					maskpos++;
				while (namepos < namelen && SKIP_CHARS.IndexOf(nameV[namepos]) >= 0)
					namepos++;
				if (maskpos >= masklen)
					break;
				char c = maskV[maskpos];
				// '^' is a wildcard: query characters are skipped until one equals the mask
				// character after '^'. For example, "a^b" matches "axxb": 'a' matches, the two 'x'
				// characters are skipped, then 'b' consumes both '^' and 'b'.
				if (c == '^')
				{
					if (maskpos + 1 < masklen && nameV[namepos] == maskV[maskpos + 1])
					{
						maskpos += 2;
					}
				}
				else
				{
					if (namepos < namelen && nameV[namepos] != c)
						return false;
					maskpos++;
				}
				namepos++;
			}
			if (maskpos >= masklen && (namepos >= namelen || nameV[namepos] == ' '))
				return true;

			while (maskpos < masklen && maskV[maskpos] == ' ')
				maskpos++;
			while (namepos < namelen && SKIP_CHARS.IndexOf(nameV[namepos]) >= 0)
				namepos++;

			if (namepos >= namelen && maskpos >= masklen)
				return true;
			// A trailing wildcard matches whatever is left of the query.
			if (maskpos < masklen && maskV[maskpos] == '^')
				return true;

			return (namepos < namelen && maskpos < masklen && maskV[maskpos] == nameV[namepos]);
		}
		/// <summary>
		/// With onlyLocal set, only entries with a nonzero size, meaning archive entries, are
		/// tested; the result is the first matching index or -1.
		/// </summary>
		private int FindByMask(string name, bool onlyLocal)
		{
			name = name.ToLower();
			int ind = 0;
			bool anyItem = !onlyLocal;
			foreach (ChLogosBaseItem item in m_Names)
			{
				if ((anyItem || item.Size != 0) && CompareWithMask(item.Name, name))
				{
					return ind;
				}
				ind++;
			}
			return -1;
		}
		/// <summary>
		/// Returns the stored name rather than the query; a null query throws inside the try block
		/// and yields null.
		/// </summary>
		public string GetLogoName(string ch_name, bool onlyLocal)
		{
			try
			{
				int ind = FindByMask(ch_name.Trim(), onlyLocal);
				if (ind < 0)
					return null;
				return m_Names[ind].Name;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// A shared instance, usable only after Init has been called on it.
		/// </summary>
		public static ChLogosBase _m = new ChLogosBase();
	}
}
