using ExchangeHub.AppUpdate;
using VersionInfo = ElmeVex.bc.ExchangeHub.VersionInfo;

namespace ExchangeHub
{
    /// <summary>
    /// Remembers the latest version seen on the update source and the version the user chose to skip.
    /// </summary>
    public class NewVersionNotificatorStore
    {
        const string Section = "NewVersion";
        VersionParams _Last = new VersionParams();

        static Tools.NetIniFile Ini { get { return CPC.Engines.Settings.CpcEnginesOptions.Ini; } }

        public bool IsEnabled
        {
            get { return Ini == null || Ini.ReadString(Section, "Enabled", "1") == "1"; }
        }

        public void SetEnableState(bool b)
        {
            if (Ini != null)
                Ini.WriteString(Section, "Enabled", b ? "1" : "0");
        }

        public VersionParams GetLastVersionOnSite() { return _Last; }

        HistoryBaseDownloaderTask.NewVersionEventHandler _OnNewVersion;

        /// <summary>onNewVersion hears of each newer version data from the site.</summary>
        public void Init(HistoryBaseDownloaderTask.NewVersionEventHandler onNewVersion)
        {
            _OnNewVersion = onNewVersion;
        }

        public void AfterReceiveNewVersionData(VersionParams vp)
        {
            if (vp != null && new VersionInfo(vp.LastVersionOnSite) > new VersionInfo(_Last.LastVersionOnSite))
            {
                _Last = vp;
                if (_OnNewVersion != null)
                    _OnNewVersion(vp);
            }
        }

        /// <summary>The skipped version; with bOrCurrent the running version when nothing was skipped.</summary>
        public VersionInfo GetLastNotInterestingVersion(bool bOrCurrent)
        {
            string v = Ini == null ? "" : Ini.ReadString(Section, "Skipped", "");
            if (v == "" && bOrCurrent)
                v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return new VersionInfo(v);
        }

        /// <summary>A newer version than the running one and than the skipped one is known.</summary>
        public bool IsNewVersionAvailable()
        {
            if (!IsEnabled || string.IsNullOrEmpty(_Last.LastVersionOnSite))
                return false;
            return new VersionInfo(_Last.LastVersionOnSite) > GetLastNotInterestingVersion(true);
        }

        public void DoSkip()
        {
            if (Ini != null && !string.IsNullOrEmpty(_Last.LastVersionOnSite))
                Ini.WriteString(Section, "Skipped", _Last.LastVersionOnSite);
        }
    }
}
