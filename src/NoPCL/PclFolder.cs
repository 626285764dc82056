namespace NoPCL
{
	/// <summary>
	/// A folder of the platform file system; names passed in are relative to it.
	/// </summary>
	public interface PclFolder
	{
		string GetPath();
		PclFile OpenFileInfo(string name);
		PclFolder OpenDirInfo(string name);
		PclFolder OpenOrCreateFolder(string name);
		bool FileExists(string name);
		string[] GetShortFileNames(string mask);
		string[] GetDirectoriesShortNames();
		bool DirectoryExists();
		void DeleteDirectory();
		void RenameFolder(string newName);
	}
}
