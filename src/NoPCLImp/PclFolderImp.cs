using System.IO;
using NoPCL;

namespace NoPCLImp
{
	/// <summary>
	/// A folder given by its full path; an empty path stands for no folder.
	/// </summary>
	public class PclFolderImp : PclFolder
	{
		string _Path;

		public PclFolderImp(string path) { _Path = path ?? ""; }

		public string GetPath() { return _Path; }
		public PclFile OpenFileInfo(string name) { return new PclFileImp(Path.Combine(_Path, name)); }
		public PclFolder OpenDirInfo(string name) { return new PclFolderImp(Path.Combine(_Path, name)); }
		public PclFolder OpenOrCreateFolder(string name)
		{
			string p = Path.Combine(_Path, name);
			Directory.CreateDirectory(p);
			return new PclFolderImp(p);
		}
		public bool FileExists(string name) { return File.Exists(Path.Combine(_Path, name)); }

		public string[] GetShortFileNames(string mask)
		{
			if (!Directory.Exists(_Path))
				return new string[0];
			string[] r = Directory.GetFiles(_Path, mask);
			for (int i = 0; i < r.Length; i++)
				r[i] = Path.GetFileName(r[i]);
			return r;
		}

		public string[] GetDirectoriesShortNames()
		{
			if (!Directory.Exists(_Path))
				return new string[0];
			string[] r = Directory.GetDirectories(_Path);
			for (int i = 0; i < r.Length; i++)
				r[i] = Path.GetFileName(r[i]);
			return r;
		}

		public bool DirectoryExists() { return Directory.Exists(_Path); }

		/// <summary>
		/// Removes the folder when it is empty.
		/// </summary>
		public void DeleteDirectory() { Directory.Delete(_Path); }

		/// <summary>
		/// Renames the folder in its parent; this object then names the new folder.
		/// </summary>
		public void RenameFolder(string newName)
		{
			string p = Path.Combine(Path.GetDirectoryName(_Path.TrimEnd('/', '\\')), newName);
			Directory.Move(_Path, p);
			_Path = p;
		}

		public override string ToString() { return _Path; }
	}
}
