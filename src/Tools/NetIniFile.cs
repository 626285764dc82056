using System.Text;
using NoPCL;

namespace Tools
{
	/// <summary>
	/// Ini file reached through the platform file layer. Every write is stored at once and every
	/// read reads the file, so Save, SetNotReadedState and the transaction calls have nothing to do.
	/// </summary>
	public class NetIniFile : IniFiles.CIniFile
	{
		public NetIniFile(PclFile file, bool autoSave = true, Encoding encoding = null)
			: base(file.GetLongFileName())
		{
		}

		public void Save() { }
		public void SetNotReadedState() { }
		public void BeginTransaction() { }
		public void EndTransaction() { }
	}
}
