using System;
using BaseTypes;
using EPG.Data;

namespace EPG
{
    /// <summary>
    /// The program's guide: the main store, alias relations, and the hook for events from the engine.
    /// </summary>
    public static class EpgInstance
    {
        public static EpgDataStorage MainStorage = new EpgDataStorage();
        public static EpgChannelsRelations g_Relations = new EpgChannelsRelations();

        const string IniSection = "EPG";

        public static void Init(EpgDataStorage.ITimeshiftEpgApi pTimeshiftEpgApi, bool bReserved)
        {
            var ini = CPC.Engines.Settings.CpcEnginesOptions.Ini;
            if (ini != null)
            {
                EpgDataStorage.bStoreArchiveMode = ini.ReadString(IniSection, "StoreArchive", "0") == "1";
                MainStorage.MainBaseDefaultLanguage.SetLanguageID3(ini.ReadString(IniSection, "DefaultLanguage", "eng"));
            }
            MainStorage.Init(null, pTimeshiftEpgApi, Tools.MyFolders.GetDataPath());
            EpgChannelsRelations.OnEpgAliasUpdated += MainStorage.OnEpgAliasUpdated;
        }

        public static void Done()
        {
            EpgChannelsRelations.OnEpgAliasUpdated -= MainStorage.OnEpgAliasUpdated;
            MainStorage.Done();
            SaveConfig();
        }

        public static void SaveConfig()
        {
            var ini = CPC.Engines.Settings.CpcEnginesOptions.Ini;
            if (ini == null)
                return;
            ini.WriteString(IniSection, "StoreArchive", EpgDataStorage.bStoreArchiveMode ? "1" : "0");
            ini.WriteString(IniSection, "DefaultLanguage", MainStorage.MainBaseDefaultLanguage.GetLanguageID3());
        }

        /// <summary>An event from the engine's stream: stored for the channel it belongs to.</summary>
        public static void AddNewEvent2(NewEpgEventParams rawID, EpgEvent ev)
        {
            Channel c = ChList.ChannelList._m.FindChannel(rawID.ChannelID);
            if (c == null)
                return;
            // Channels that take their guide from an alias ignore the stream's events.
            if (rawID.FromEIT && c.m_EpgAlias != null && !c.m_EpgAlias.IsEmpty())
                return;
            MainStorage.AddNewEIT(c, ev, false);
        }

        public static void OnChannelChange(ChannelID id, ETunerTypes tunerType)
        {
            MainStorage.OnChannelChange(id);
        }

        /// <summary>Null when the guide has neither caption nor description for that time.</summary>
        public static Tools.RecordFileNameGenerator.EpgParams GetEpgItemForRecord(ChannelID id, DateTime utcTime)
        {
            EpgEventText item = MainStorage.GetEpgItemForRecord(id, utcTime);
            if (string.IsNullOrEmpty(item.Caption) && string.IsNullOrEmpty(item.Description))
                return null;
            var ret = new Tools.RecordFileNameGenerator.EpgParams();
            ret.Caption = item.Caption;
            ret.Description = item.Description;
            return ret;
        }
    }
}
