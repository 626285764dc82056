/*
 * Wraps one full path and maps each PclFile operation onto System.IO, reading and writing text as
 * UTF-8 when no encoding is passed. Static helpers measure and empty the program's temp folder,
 * the one File_GetTempFile fills, ignoring IO errors. Streams opened for reading let others keep
 * writing, and streams opened for writing truncate the file and let others read.
 */
using System;
using System.IO;
using System.Text;
using NoPCL;

namespace NoPCLImp
{
	/// <summary>
	/// A file given by its full path. Text is read and written as UTF-8 unless an encoding is given.
	/// </summary>
	public class PclFileImp : PclFile
	{
		string _Path;

		public PclFileImp(string path) { _Path = path; }

		/// <summary>
		/// Folder of the temp files this program makes (File_GetTempFile).
		/// </summary>
		internal static string TempFolder
		{
			// Recomputed on each call from the user's temp path.
			get { return Path.Combine(Path.GetTempPath(), "ElmeVex"); }
		}

		public static long GetTempSizeIfPossibleForSomeOSs()
		{
			long size = 0;
			try
			{
				// Only top-level files count; any error, e.g. a file removed during the loop, ends
				// the sum and returns what was added so far.
				if (Directory.Exists(TempFolder))
					foreach (string f in Directory.GetFiles(TempFolder))
						size += new FileInfo(f).Length;
			}
			catch { }
			return size;
		}

		public static void ClearTempIfPossibleForSomeOSs()
		{
			try
			{
				// The inner catch skips a file that cannot be deleted, e.g. one still open, and
				// goes on with the rest.
				if (Directory.Exists(TempFolder))
					foreach (string f in Directory.GetFiles(TempFolder))
						try { File.Delete(f); } catch { }
			}
			catch { }
		}

		public string GetLongFileName() { return _Path; }
		public string onlyWin32GetFileName() { return _Path; }
		public string GetShortFileName2() { return Path.GetFileName(_Path); }
		public string[] ReadAllLines(Encoding encoding = null) { return File.ReadAllLines(_Path, encoding ?? Encoding.UTF8); }
		public string ReadAllText(Encoding encoding = null) { return File.ReadAllText(_Path, encoding ?? Encoding.UTF8); }
		public void WriteAllTextUtf8(string text) { File.WriteAllText(_Path, text, Encoding.UTF8); }
		public void WriteAllLinesDef(string[] lines) { File.WriteAllLines(_Path, lines, Encoding.UTF8); }
		public void WriteAllLinesEnc(string[] lines, Encoding encoding = null) { File.WriteAllLines(_Path, lines, encoding ?? Encoding.UTF8); }
		public void WriteAllTextEnc(string lines, Encoding encoding = null) { File.WriteAllText(_Path, lines, encoding ?? Encoding.UTF8); }
		public void WriteAllBytes(byte[] data) { File.WriteAllBytes(_Path, data); }
		public byte[] ReadAllBytes() { return File.ReadAllBytes(_Path); }
		public void AppendUtfText(string text) { File.AppendAllText(_Path, text, Encoding.UTF8); }
		public bool IsExists() { return File.Exists(_Path); }
		public void DeleteFile() { File.Delete(_Path); }
		public Stream OpenExistsStreamForRead() { return new FileStream(_Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite); }
		public Stream OpenOrCreateStreamForWrite() { return new FileStream(_Path, FileMode.Create, FileAccess.Write, FileShare.Read); }
		public void AfterCloseLastStream() { }

		/// <summary>
		/// An existing dest is overwritten.
		/// </summary>
		public void CopyTo(PclFile dest) { File.Copy(_Path, dest.GetLongFileName(), true); }
		public void MoveTo(PclFile dest)
		{
			// File.Move throws when the target exists, so dest is deleted first; if the move then
			// fails, the old dest is already gone.
			if (dest.IsExists())
				dest.DeleteFile();
			File.Move(_Path, dest.GetLongFileName());
		}
		public long GetFileSize() { return new FileInfo(_Path).Length; }
		public DateTime GetWriteDateTime() { return File.GetLastWriteTime(_Path); }
		public PclFile OpenOtherFileInSameFolder(string name) { return new PclFileImp(Path.Combine(Path.GetDirectoryName(_Path), name)); }
		public void ClearReadOnlyAttributes()
		{
			FileAttributes a = File.GetAttributes(_Path);
			// Clears only the read-only bit and keeps the other attributes.
			if ((a & FileAttributes.ReadOnly) != 0)
				File.SetAttributes(_Path, a & ~FileAttributes.ReadOnly);
		}
	}
}
