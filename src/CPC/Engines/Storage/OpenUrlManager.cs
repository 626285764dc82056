using BaseTypes;
using Tools;

namespace CPC.Engines.Storage
{
    /// <summary>
    /// Plays a url the user typed as a channel; optionally the channel is added to the list
    /// once it plays (the UI does that while bWaitingAddChannelToList is set).
    /// </summary>
    public class OpenUrlManager
    {
        const string SECTION = "OpenUrl";
        static NetIniFile _Ini;
        static bool _bAddChannelToList;

        public static bool bWaitingAddChannelToList;
        public static bool bCurrentAddChannelToList;

        public static bool bAddChannelToList
        {
            get { return _bAddChannelToList; }
            set
            {
                _bAddChannelToList = value;
                if (_Ini != null)
                    _Ini.WriteBool(SECTION, "AddChannelToList", value);
            }
        }

        public static void LoadSettings(NetIniFile ini)
        {
            _Ini = ini;
            _bAddChannelToList = ini.ReadBool(SECTION, "AddChannelToList", false);
        }

        public static bool OpenNewChannelFromUrlProgTV(string url, bool addChannel, string caption)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            url = url.Trim();
            Channel ch = ItvFunctions.GetChannelForCustomUrl(url, caption);

            bCurrentAddChannelToList = addChannel;
            bWaitingAddChannelToList = addChannel;
            InputHistory._m.AddHistory(InputHistory.Aliases.QuickLine, url);
            if (Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsInvalid)
            {
                bWaitingAddChannelToList = false;
                return false;
            }
            // it plays: the UI offers the new channel for the list
            if (addChannel)
                CpcApi2.Owner.Dlg_OnNewNetworkChannel(ch);
            return true;
        }
    }
}
