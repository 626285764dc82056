using System.Collections.Generic;

namespace ExchangeHub.AppUpdate
{
    /// <summary>What the update source says about the latest version.</summary>
    public class VersionParams
    {
        public string LastVersionOnSite = "";
        public string Date = "";
        public string InstallerUrl = "";
        public List<string> Comments;
    }
}
