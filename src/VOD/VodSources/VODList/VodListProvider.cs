/*
 * Holds the url or file path of a playlist and persists it in the providers config under the key
 * "Url", next to whatever the base provider saves.
 */
using BaseTypes;
using Providers;

namespace VOD.VodSources.VODList
{
    /// <summary>The provider of a film list: keeps the list url.</summary>
    public class VodListProvider : Provider
    {
        string _Url = "";

        public VodListProvider(DeviceIDWT devID, ProviderType type)
            : base(devID, type)
        {
        }

        public string Url { get { return _Url; } }

        /// <summary>
        /// Null becomes an empty string, so Url is never null.
        /// </summary>
        public void SetUrl(string url) { _Url = url ?? ""; }

        public override void Save(ProvidersConfigFile ini, string key)
        {
            base.Save(ini, key);
            ini.WriteString(key, "Url", _Url);
        }

        public override void Load(ProvidersConfigFile ini, string key)
        {
            base.Load(ini, key);
            _Url = ini.ReadString(key, "Url", "");
        }
    }
}
