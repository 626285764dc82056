using System;
using BaseTypes;

namespace ChannelListLib
{
	/// <summary>Settings of the source that apply to every imported entry.</summary>
	public class ConvertParams
	{
		public bool IsNeedImportEpgAlias = true;
		public TimeSpan ProviderEpgShift;
		public EpgAliasFileID EpgFileID;
		public int ImportTime;
	}
}
