/*
 * Each switch reads false from the base customization except HidePositionForDisableProviders, so
 * an edition turns another one on only by overriding GetDefault_BoolValue.
 */
namespace CPC.Customization
{
    /// <summary>Yes/no switches a customization answers through CpcEnginesBaseCustom.GetDefault_BoolValue.</summary>
    public enum ECpcBool
    {
        AutostartRadio, ChooseBestReserveChannelIfAny, Common_GroupInGuideContext_1,
        CpcEngines1ModeTVRadioCompression, CustomVideoOptionsManager_bUseOpenGL, DirectCodecNoCache,
        DoChannelChange_OpenProviderWhileStop, EpgList_ShowWaiting, Epg_ShowNotChannelInEpgList,
        ForceEnableOnInvalidPoints, GetSortedChannelsHistory, HidePositionForDisableProviders,
        IsEnabledOnlyTodayEventsForEpg, KeepAlive3echonds, NoChannelHistory, NotUseGlobalVolume, OpenGlEnable,
        ServersRotateStrategy, ShortChannelProperties, ShowBufferingProgress, ShowChannelSourceIDSelector,
        StoreArchive, StoreArchive2Weeks, TimelineDisable, TvSourceDescriptionShowTunerTypeIfEmpty,
        bIsHidden_SectionRecordHistory, b_ChannelList_HideRecentlyViewedChannelSettings,
        /// <summary>
        /// A switch appended here also starts false, because the base check compares against that
        /// one member only.
        /// </summary>
        setLnbToOutPortsOfSwitch,
    }
}
