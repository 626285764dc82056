using System.Text;
using NoPCL;
using ProvidersEngine;

namespace ElmeVex.PEWrapper
{
    /// <summary>
    /// What the TV-source engine asks back of the program's window: the record folder (for the
    /// record calls, the scheduler's among them) and a text encoding.
    /// </summary>
    public class ProviderEngineBackApiWF : IProviderEngineBackApi
    {
        public PclFolder GetRecordDirectoryAndAsk()
        {
            return NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());
        }

        public Encoding Win_GetBytesArrayEncoding(byte[] block, Encoding defEncoding)
        {
            return defEncoding;
        }
    }
}
