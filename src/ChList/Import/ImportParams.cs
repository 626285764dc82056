using System;

namespace ChList.Import
{
	/// <summary>What to import from a playlist file.</summary>
	public class ImportParams
	{
		public enum EFilter { ALL = 0, TV, VOD }
		public EFilter Filter;
		public NoPCL.PclFile File;
		public int Codepage;
		public bool bNoFileError;
		public string M3uUrl;
		public bool bIsRadioChannels;
	}
}
