/// <summary>
/// Exposes Git repository metadata as nested string and bool constants, grouped into branch, commit
/// and tag details, a base version, and a semantic version.
/// </summary>
internal class ThisAssembly
{
	public class Git
	{
		public const bool IsDirty = false;
		public const string IsDirtyString = "false";

		public const string Branch = "release-5.0.0-sr2";
		public const string Commit = "af2c1b01a";
		public const string Sha = "af2c1b01a3acd2704a3cc9d5c830edbb29d41312";

		public const string Commits = "616";

		public const string Tag = "release-5.0.0-sr2";
		public const string BaseTag = "release-5.0.0-sr2";

		public class BaseVersion
		{
			public const string Major = "5";
			public const string Minor = "0";
			public const string Patch = "0";
		}

		public class SemVer
		{
			public const string Major = "5";
			public const string Minor = "0";
			/// <summary>
			/// Patch takes the Commits count (616) rather than the base Patch of 0, so this version
			/// reads 5.0.616 against a base of 5.0.0.
			/// </summary>
			public const string Patch = "616";
			public const string Label = "";
			public const string DashLabel = "";
			public const string Source = "File";
		}
	}
}
