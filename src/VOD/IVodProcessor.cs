/*
 * Declares what the VOD pages call on a catalogue source to navigate folders, request details,
 * search, sort, pick genres and use favourites. Detail results arrive later through
 * FileDetailsReceived. That event carries the tag that was passed to RequestDetails, so the
 * receiver knows which waiting action to carry out.
 */
using System;
using System.Collections.Generic;

namespace VOD
{
    /// <summary>What the VOD pages ask of the catalogue browser.</summary>
    public delegate void FileDetailsReceivedHandler(VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, ERequestDetailsTag tag);

    public interface IVodProcessor
    {
        event FileDetailsReceivedHandler FileDetailsReceived;
        ESourceFlags GetSourceFlags();
        string GetCurrentFolderCaption();
        bool DoItem(VodNode node);
        bool RequestDetails(VodNode node, ERequestDetailsTag tag, TimeSpan delay);
        void ApplyCurrentPath(VodNode node);
        void GoHome();
        void RefreshRequest();
        void StopCurrentDownloadProcess();
        bool IsProcessIndicator();
        List<VodNode> SearchInReceivedListOrTakeAll(string text);
        void SearchRequest(VodFilterParams p);
        List<VodSortType> GetSortTypes();
        VodSortType GetCurrentSortType();
        void SelectSortBy(VodSortType t);
        List<VodGenre2> GetLastGenres();
        VodGenre2 GetLastGenreInPath();
        void DoSelectGenre(VodGenre2 g);
        List<VodNode> GetVodFavoritesList();
        bool IsFavoritesListSelected();
        void SelectFavoritesList(bool b);
    }
}
