/*
 * Opens a file either for reading an existing file while others may still write it, or for writing
 * a new or truncated file.
 */
using System.IO;

namespace NoPCL
{
	/// <summary>
	/// File stream made by INoPCL.FileStream_Create.
	/// </summary>
	public class MyFileStream : FileStream
	{
		public MyFileStream(string filename, bool openForRead)
			: base(filename, openForRead ? FileMode.Open : FileMode.Create, openForRead ? FileAccess.Read : FileAccess.Write, openForRead ? FileShare.ReadWrite : FileShare.Read)
		{
		}
	}
}
