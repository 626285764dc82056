/*
 * A left-menu page that lists VOD folders and films, shows a status line with a wait text, an
 * error or the item count, and routes clicks, long presses and search to one shared
 * VodUiPageManager. The constructor binds the manager to this page, AfterCreateLeftPanel starts
 * it, and results come back through the IVodUI methods, which fill the list model; BeforeDestroy
 * stops the page and closes the manager. _bIsWorking gates commands and list callbacks to the span
 * between start and destroy. The manager and the search target are static, so the film info page
 * can reach and rebind the same manager.
 */
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using VOD;

namespace UIC.VideoPanels.VOD
{
    class UICVodLeftMenuPageModel : LeftMenuPageModelContext, UIElemetModels.VodCollectionModel.IVodFilmsCollectionViewOwner, IVodUI
    {
        /// <summary>
        /// False while no manager exists; otherwise the manager's flag decides whether UpdateList
        /// takes server results as they are or filters locally.
        /// </summary>
        private bool bOnlineSearchMode => g_VodUiPageManager != null && g_VodUiPageManager.bOnlineSearchMode;

        private UIElemetModels.VodCollectionModel _VodCollectionModel;
        private LabelModel _StatusLine;
        /// <summary>
        /// True only between AfterCreateLeftPanel and BeforeDestroy; outside that span menu
        /// commands are parked and list callbacks dropped.
        /// </summary>
        private bool _bIsWorking = false;
        private bool _bNotSearchMode = true;
        /// <summary>
        /// Shared by every instance of this page and by the film info page; created once, then
        /// rebound to each new page by InitVodUiPageManager.
        /// </summary>
        internal static VodUiPageManager g_VodUiPageManager;
        /// <summary>
        /// Page that search input is routed to; set by the constructor and cleared in
        /// BeforeDestroy.
        /// </summary>
        internal static UICVodLeftMenuPageModel g_VodLeftMenuPageModelForSearch;

        /// <summary>
        /// Holds the last command that arrived while the page was not working; each later one
        /// overwrites it.
        /// </summary>
        EMenuPanelCommands _DelayedCommand;

        public UICVodLeftMenuPageModel(object parentView, ContextParams cp) : base(cp)
        {
            // The manager is bound to this page before the list model exists; the list, a divider
            // and the status line are then added to the root group in that order.
            InitVodUiPageManager(this);
            _VodCollectionModel = new UIElemetModels.VodCollectionModel(this, Creater.RootGroup, this);
            Creater.CreateDivLiveView(Creater.RootGroup);
            _StatusLine = new LabelModel(this, Creater.RootGroup, "");
            _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder / 2);
            g_VodLeftMenuPageModelForSearch = this;
        }

        /// <summary>
        /// Reads the source list on every call; the first call creates the manager, later calls
        /// keep it and hand it the new sources and the page that should receive its callbacks.
        /// </summary>
        internal static void InitVodUiPageManager(IVodUI vodUI)
        {
            var soirs = Providers.ProvidersManager._m.GetVodSourceList(false);
            if (g_VodUiPageManager == null)
                g_VodUiPageManager = new VodUiPageManager(soirs, vodUI);
            else
                g_VodUiPageManager.ReinitAfterNewUI(soirs, vodUI);
        }
        public override void AfterCreateLeftPanel()
        {
            _VodCollectionModel.AfterInitPanel();
            // Set before Start so that callbacks raised by the start are not dropped;
            // BeforeNewRequest shows the wait text meanwhile.
            _bIsWorking = true;
            BeforeNewRequest();
            g_VodUiPageManager.Start();
        }
        public override void BeforeDestroy()
        {
            g_VodLeftMenuPageModelForSearch = null; 
            // Cleared before Closing so callbacks that arrive while the manager shuts down are
            // ignored.
            _bIsWorking = false;
			g_VodUiPageManager.Closing();
            base.BeforeDestroy();
        }
        public override string GetCaption()
        {
            return g_VodUiPageManager.GetCurrentFolderCaption();
        }
        public override bool IsNeedButtons()
        {
            return false;
        }
        public override bool IsCancelBackButton()
        {
            return true;
        }
        public override bool OnCancel()
        {
            // Back navigation is left to the manager, whose result tells the caller whether the
            // back press was used.
            return g_VodUiPageManager.DoBack();
        }
        public override bool SendMenuPanelCommand(EMenuPanelCommands cmd)
        {
            // Parked commands are still reported as handled. FocusToLastItem focuses count minus
            // one, e.g. 9 for 10 items and -1 for an empty list; commands not listed return false.
            lock (this)
            {
                if (_bIsWorking == false)
                {
                    _DelayedCommand = cmd;
                    return true;
                }
                switch (cmd)
                {
                    case EMenuPanelCommands.FocusToLastItem:
                        if (_bNotSearchMode)
                            _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
                        return true;
                    case EMenuPanelCommands.FocusToFirstItem:
                        if (_bNotSearchMode)
                            _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
                        return true;
                    case EMenuPanelCommands.BackFocusToMenuPanel:
                        if (_bNotSearchMode)
                            _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
                        return true;
                }
            }
            return false;
        }
        public override bool OnMenuButton()
        {
            // Uses whatever item sits at the focus index; ShowLongPressMenu leaves out the open
            // row when that item is null.
            int i = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            ShowLongPressMenu(_VodCollectionModel.IVodCollectionModelView_GetItem(i));
            return true;
        }
        void ShowErrorResult(string err)
        {
            _StatusLine.SetText(err);
            _StatusLine.SetErrorColor(true);
        }

        internal void BeforeNewRequest()
        {
            _VodCollectionModel.BeforeRequest();
            _StatusLine.SetText(CPC.Loc.g.GetString("Waiting"));
            _StatusLine.SetErrorColor(false);
        }

        void UpdateList(EListSate listStat)
        {
            List<VodBaseItem> itms;
            // In online search the last server result is shown as it is; otherwise the manager
            // filters its items by the current search text.
            if (bOnlineSearchMode)
                itms = g_VodUiPageManager.GetAllItemFromLastRequest();
            else
                itms = g_VodUiPageManager.OnSearchTextOnly(OwnerAppWindow.ChannelSearchManager.GetCurrentText());
            _VodCollectionModel.ApplyList(listStat, itms);
            AfterUpdateLine();
        }
        void AfterUpdateLine()
        {
            // The status line shows the item count, e.g. 25 after a list of 25 items is applied.
            _StatusLine.SetText(_VodCollectionModel.IVodCollectionModelView_GetCount().ToString());
            _StatusLine.SetErrorColor(false);
        }

        public void IVodFilmsCollectionViewOwner_OnClick(VodBaseItem item, bool isSame)
        {
            // Checks run in order: films with received short data but neither description nor big
            // cover, or with failed season data, are handed to the manager; so are folders;
            // sources flagged OpenFilmOnClick start the film on the UI thread; anything else opens
            // the info page.
            if (item is VodFilm film)
            {
                if ((film.ShortDescriptionDataState == VodBaseItem.EDataState.Received && string.IsNullOrEmpty(film._FilmInfo.GetMaxDescription()) && string.IsNullOrEmpty(film._BigCoverUrl))
                    || film.SeasonState == VodBaseItem.EDataState.Error)
                {
                    g_VodUiPageManager.OnItemClick(item, isSame);
                    return;
                }
            }
            if (item is VodFolderBase)
            {
                g_VodUiPageManager.OnItemClick(item, isSame);
                return;
            }
            if ((g_VodUiPageManager.CurrentSource.IVodSource_VodSourceFlags() & EVodSourceFlags.OpenFilmOnClick) == EVodSourceFlags.OpenFilmOnClick)
            {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    g_VodUiPageManager.OpenFilm(item, VodUiPageManager.EOpenMode.ToDefault);
                });
                return;
            }
            ShowInfo(item);
        }

        public void IVodFilmsCollectionViewOwner_OnLockPress(VodBaseItem item)
        {
            ShowLongPressMenu(item);
        }

        public void IVodFilmsCollectionViewOwner_RequestUpdateOfFilm(VodBaseItem item)
        {
            g_VodUiPageManager.VodManager.RequesUpdateOfFilm(g_VodUiPageManager.RequestParams, item);
        }
        public void IVodUI_OnFilmDetails(VodBaseItem film)
        {
            // Switches the left panel to VOD mode and passes the film as ObjectParam to the page
            // that opens next.
            MenuPanelInitParams imps = new MenuPanelInitParams();
            imps.ObjectParam = film;
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.VOD, EVideoPanelMode.NoneNone, imps);
        }
        public void IVodUI_SerialUpdateReceiver(VodFilm film)
        {
        }
        public void IVodUI_FilesReceivedAfterEmptySubGenres()
        {
            // When a folder has no sub-genres, an All genre captioned like the last path item is
            // appended and the request repeated, so the files appear one level deeper under the
            // same caption.
            VodGenreFolder vgf = new VodGenreFolder(VodGenre.All());
            vgf.Genre.Caption = g_VodUiPageManager.RequestParams.LastItemInPath.IRequestPathItem_GetCaption();
            g_VodUiPageManager.RequestParams.Path2.Add(vgf);
            g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
        }
        public void IVodUI_OnMenuForFilmSubItems(VodFilm film, bool forDownload)
        {
            // captions and files are parallel lists indexed by dialog row. Example: season A with
            // one file and season B with three give five rows: A (its file), B (null), then the
            // three files of B indented by two spaces; a single season with three files gives
            // three unindented rows.
            List<string> captions = new List<string>();
            List<VodFilmFile> files = new List<VodFilmFile>();
            if (film.Seasons != null)
                foreach (var season in film.Seasons)
                {
                    if (film.Seasons.Count > 1)
                    {
                        captions.Add(season.Caption2);
                        files.Add(season.Files.Count == 1 ? season.Files[0] : null);
                    }
                    // A season with exactly one file opens it from its caption row. Every caption
                    // row has a matching entry in files, null for rows that open nothing.
                    if (season.Files.Count > 1)
                        foreach (var f in season.Files)
                        {
                            if (film.Seasons.Count > 1)
                                captions.Add("  " + f.Caption);
                            else
                                captions.Add(f.Caption);
                            files.Add(f);
                        }
                    else if (film.Seasons.Count == 1)
                    {
                        captions.Add(season.Files[0].Caption);
                        files.Add(season.Files[0]);
                    }
                }
            // -1 preselects no row, the same value ShowSort passes when no sort type matches.
            UicApi.Owner.ShowCustomListDlg(captions, -1, null, (index) =>
            {
                // Rows mapped to null, such as headers of multi-file seasons, ignore the choice.
                if (files[index] == null)
                    return;
                if (forDownload)
                    g_VodUiPageManager.DoDownloadFile(film, files[index]);
                else
                    g_VodUiPageManager.OpenFilm2(film, files[index]);
            }, false);

        }
        public void IVodUI_BeforeNewRequest()
        {
            BeforeNewRequest();
        }
        public void IVodUI_AfterStarted(string err, List<VodBaseItem> list)
        {
            // An error shows on the status line with an empty list; an empty start result triggers
            // a first request with the manager's initial parameters; otherwise the list is shown
            // at once.
            if (string.IsNullOrEmpty(err))
            {
                if (list.Count == 0)
                {
                    g_VodUiPageManager.SetupParamsAfterStart();
                    BeforeNewRequest();
                    g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
                }
                else
                {
                    _VodCollectionModel.ApplyList(EListSate.NoError, list);
                    AfterUpdateLine();
                }
            }
            else
            {
                ShowErrorResult(err);
                _VodCollectionModel.ApplyList(EListSate.NoError, new List<VodBaseItem>());
            }
        }
        public void IVodUI_FilesReceived(EListSate listState, string err)
        {
            // Checked twice: here to skip posting, and again on the UI thread because the page can
            // be destroyed before the posted action runs.
            if (_bIsWorking == false)
                return;
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bIsWorking == false) return;
                // The menu caption follows the manager's current folder on every result, error or
                // not.
                OwnerAppWindow.LeftMenuPanelManager.SetMenuCaption(g_VodUiPageManager.GetCurrentFolderCaption());
                if (string.IsNullOrEmpty(err))
                    UpdateList(listState);
                else
                {
                    ShowErrorResult(err);
                    _VodCollectionModel.ApplyList(listState, new List<VodBaseItem>());
                }
            });
        }
        public void IVodUI_FileDetailsReceived(VodBaseItem film, string err)
        {
            if (!string.IsNullOrEmpty(err))
            {
                ShowErrorResult(err);
            }
            else
            {
                // In that manager mode the details lead straight to playback instead of the
                // details panel.
                if (g_VodUiPageManager.bRequestDetailsForSerChannelMode)
                    g_VodUiPageManager.OpenFilm(film);
                else
                    IVodUI_OnFilmDetails(film);
            }
        }
        public void IVodUI_BeforeOpenFilm()
        {
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
            OwnerAppWindow.IUIMainApi_ClearDialogHistory();
        }
        internal void OnSeachTextChanged(string txt)
        {
            // Only for a VOD folder source: filters locally without a server request and keeps the
            // text in SearchLine so later requests carry it.
            if (OwnerAppWindow.ChannelSearchManager.IsVodFilderSource)
            {
                g_VodUiPageManager.RequestParams.SearchLine = OwnerAppWindow.ChannelSearchManager.GetCurrentText();
                var itms = g_VodUiPageManager.OnSearchTextOnly(g_VodUiPageManager.RequestParams.SearchLine);
                _VodCollectionModel.ApplyList(EListSate.NoError, itms);
                AfterUpdateLine();
            }
        }
        internal void OnSeachButton()
        {
            // Unlike text changes, the search button sends the text to the source as a new
            // request.
            g_VodUiPageManager.RequestParams.SearchLine = OwnerAppWindow.ChannelSearchManager.GetCurrentText();
            BeforeNewRequest();
            g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
        }
        void ShowLongPressMenu(VodBaseItem item)
        {
            // Rows vary with the item and with the genres and sort types available, so the
            // callback matches the chosen row by its localized text rather than its index; e.g.
            // with no item and no genres, index 0 is Sort By or Home.
            List<string> captions = new List<string>();
            if (item != null)
                captions.Add(CPC.Loc.g.GetString("OpenChannel"));
            if (g_VodUiPageManager.VodManager.GetGenresInList().Count > 0)
                captions.Add(CPC.Loc.g.GetString("Genres"));
            var sortTypes = g_VodUiPageManager.VodManager.GetSortTypes();
            if (sortTypes != null && sortTypes.Count > 0)
                captions.Add(CPC.Loc.g.GetString("Sort By"));
            captions.Add(CPC.Loc.g.GetString("Teletext_Home"));
            captions.Add(CPC.Loc.g.GetString("Main menu"));
            UicApi.Owner.ShowCustomListDlg(captions, -1, "", (index) =>
            {
                var c = captions[index];
                if (c == CPC.Loc.g.GetString("OpenChannel"))
                {
                    g_VodUiPageManager.OnItemClick(item, true);
                }
                else if (c == CPC.Loc.g.GetString("Genres"))
                {
                    ShowGenres();
                }
                else if (c == CPC.Loc.g.GetString("Sort By"))
                {
                    ShowSort();
                }
                else if (c == CPC.Loc.g.GetString("Teletext_Home"))
                {
                    GoHome();
                }
                else if (c == CPC.Loc.g.GetString("Main menu"))
                {
                    GoMainMenu();
                }
            }, true);
        }

        void GoHome()
        {
            // Returns to the root: path and search text are cleared before the request, while the
            // sort type is kept.
            g_VodUiPageManager.RequestParams.Path2.Clear();
            g_VodUiPageManager.RequestParams.SearchLine = "";
            g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
        }
        void GoMainMenu()
        {
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, new MenuPanelInitParams(EMenuMode.MainMenu));
        }

        public void ShowGenres()
        {
            // Waits 300 ms on a pool thread, then builds the dialog on the UI thread from the
            // genres known at that moment; the chosen index maps into that same list.
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(300);
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    List<string> vodGenresNames = new List<string>();
                    List<VodGenre> vodGenres = g_VodUiPageManager.VodManager.GetGenresInList();
                    foreach (var g in vodGenres)
                        vodGenresNames.Add(g.Caption);
                    UicApi.Owner.ShowCustomListDlg(vodGenresNames, -1, "", (index) =>
                     {
                         VodGenreFolder vgf = new VodGenreFolder(vodGenres[index]);
                         // A chosen genre always replaces the whole path, so deeper folders of
                         // the previous genre are dropped.
                         if (g_VodUiPageManager.RequestParams.Path2.Count == 0)
                             g_VodUiPageManager.RequestParams.Path2.Add(vgf);
                         else
                         {
                             g_VodUiPageManager.RequestParams.Path2.Clear();
                             g_VodUiPageManager.RequestParams.Path2.Add(vgf);
                         }
                         g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
                     }, true);
                });
            });
        }
        public void ShowSort()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(300);
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    List<string> vodSortTypeNames = new List<string>();
                    List<VodSortType> vodSortTypes = g_VodUiPageManager.VodManager.GetSortTypes();
                    // Preselects the row whose type matches the current sort; e.g. a match at the
                    // third type gives 2, no match leaves -1, and if several types match, the last
                    // one wins.
                    int cSel = -1;
                    foreach (var g in vodSortTypes)
                    {
                        if (g.Type == g_VodUiPageManager.RequestParams.SortType.Type)
                            cSel = vodSortTypeNames.Count;
                        vodSortTypeNames.Add(g.Caption);
                    }
                    UicApi.Owner.ShowCustomListDlg(vodSortTypeNames, cSel, "", (index) =>
                    {
                        g_VodUiPageManager.RequestParams.SortType = vodSortTypes[index];
                        g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams);
                    }, true);
                });
            });
        }

        void ShowInfo(VodBaseItem item)
        {
            MenuPanelInitParams imps = new MenuPanelInitParams();
            imps.ObjectParam = item;
            // Any running download is stopped before the info panel opens with the item as its
            // parameter.
            g_VodUiPageManager.StopCurrentDownloadProcess();
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.VODInfo, EVideoPanelMode.NoneNone, imps);
        }
    }
}
