namespace VOD
{
    /// <summary>Why the details of an item were asked for (what to do when they arrive).</summary>
    public enum ERequestDetailsTag
    {
        None, CurrentItem, Description, ForInfoView, ForMenu, ForOpenWithDownload, ForOpenCheckChildsWithDownload,
        FilmDoItem, DoItemChannel, DoItemChannelWhenFirstVodList, OpenIndo, OpenVodInfo, OpenLongPress,
        RequestInfo, TryPlayBy, Forced,
    }
}
