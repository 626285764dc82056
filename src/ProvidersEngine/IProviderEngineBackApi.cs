using System.Text;
using NoPCL;

namespace ProvidersEngine
{
	/// <summary>What the TV-source engine asks of the program that hosts it.</summary>
	public interface IProviderEngineBackApi
	{
		PclFolder GetRecordDirectoryAndAsk();
		Encoding Win_GetBytesArrayEncoding(byte[] block, Encoding defEncoding);
	}
}
