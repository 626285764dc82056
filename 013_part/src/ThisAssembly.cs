/*
 * Holds source-control build details as compile-time constants, grouped into repository state, a
 * base version and a semantic version. No code runs here, and every value is a const that the
 * compiler inlines wherever it is read.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

internal class ThisAssembly {
    public class Git {
        public const bool IsDirty = false;

        /// <summary>
        /// Holds the same value as IsDirty, as text.
        /// </summary>
        public const string IsDirtyString = "false";

        public const string Branch = "release-4.8.0-sr6";

        public const string Commit = "626f756ab";

        public const string Sha = "626f756abd041354744a63e576c86f9b601f5dc1";

        public const string Commits = "410";

        public const string Tag = "release-4.8.0-sr6";

        public const string BaseTag = "release-4.8.0-sr6";

        public class BaseVersion {
            public const string Major = "4";

            public const string Minor = "8";

            public const string Patch = "0";
        }
        public class SemVer {
            public const string Major = "4";

            public const string Minor = "8";

            /// <summary>
            /// Matches Commits, whereas BaseVersion.Patch stays at zero.
            /// </summary>
            public const string Patch = "410";

            public const string Label = "";

            public const string DashLabel = "";

            public const string Source = "File";
        }
    }
}
