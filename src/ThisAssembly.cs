using System.Reflection;

// The exe's file version (read by UIC.Helpers.AppVersion for Help->About) is this release's.
[assembly: AssemblyFileVersion(ThisAssembly.Git.SemVer.Major + "." + ThisAssembly.Git.SemVer.Minor + "." + ThisAssembly.Git.SemVer.Patch)]

/// <summary>
/// These are const fields, so their values are copied into any assembly that reads them at compile
/// time; a changed value only shows up there after that assembly is rebuilt.
/// </summary>
class ThisAssembly
{
	public ThisAssembly()
	{
	}

	public class Git
	{
		// Indicates whether there were uncommitted changes at compilation time.
		public const bool IsDirty = false;

		// string representation of IsDirty.
		public const string IsDirtyString = "false";

		// Branch at compilation time.
		public const string Branch = "release-5.0.0-sr11";

		// Short commit at compilation time.
		public const string Commit = "9f26f70d6";

		// Full commit SHA at compilation time.
		public const string Sha = "9f26f70d6afff2fb5f27179216363c61f0d518e0";

		// Commit height.
		public const string Commits = "927";

		// Full name of the current tag, if any (empty otherwise).
		public const string Tag = "release-5.0.0-sr11";
		// Full name of the base tag, if any (empty otherwise).
		public const string BaseTag = "release-5.0.0-sr11";

		public Git()
		{
		}

		public class BaseVersion
		{
			public const string Major = "5";
			public const string Minor = "0";
			public const string Patch = "0";
			public BaseVersion()
			{
			}
		}


		public class SemVer
		{
			public const string Major = "5";
			public const string Minor = "0";
			/// <summary>
			/// Matches Commits (927) rather than BaseVersion.Patch (0), so each commit gives a
			/// distinct patch number.
			/// </summary>
			public const string Patch = "927";
			public const string Label = "";
			/// <summary>
			/// Empty because Label is empty; with a label it would read "-" plus Label.
			/// </summary>
			public const string DashLabel = "";
			public const string Source = "File";
			public SemVer()
			{
			}
		}
	}
}
