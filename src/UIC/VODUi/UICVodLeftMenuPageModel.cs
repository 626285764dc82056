/*
 * Left-panel page that lists VOD items with a status line beneath them and hands user actions to a
 * static page manager shared with the film info page. The constructor creates or rebinds that
 * manager with the current VOD sources. AfterCreateLeftPanel marks the page as working and starts
 * the manager. The manager reports back through the IVodUI methods, which fill the list and the
 * status line. The menu button and long press open a context list that leads to genres, sorting,
 * the home folder or the main menu. The genre and sort choices change the shared request
 * parameters and send a new request.
 */
using BaseEngine;
using CPC;
using CPC.PlatformDepended;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UIC.Managers;
using UIC.UIElemetModels;
using VOD;

namespace UIC.VODUi
{
  class UICVodLeftMenuPageModel : LeftMenuPages.LeftMenuPageModelContext, VodCollectionModel.IVodFilmsCollectionViewOwner, IVodUI
  {
    VodCollectionModel _VodCollectionModel;
    LabelModel _StatusLine;
    /// <summary>
    /// Becomes true only in AfterCreateLeftPanel. Until then SendMenuPanelCommand stores commands
    /// instead of running them, and IVodUI_FilesReceived discards results.
    /// </summary>
    bool _bIsWorking;
    /// <summary>
    /// Static, so it outlives this page. InitVodUiPageManager reuses it, and
    /// VODFilmdInfoLeftMenuModel reaches it through this field.
    /// </summary>
    internal static VodUiPageManager g_VodUiPageManager;
    /// <summary>
    /// False when no manager exists yet.
    /// </summary>
    bool bOnlineSearchMode => (g_VodUiPageManager != null) && g_VodUiPageManager.bOnlineSearchMode;
    bool _bNotSearchMode = true;
    /// <summary>
    /// Keeps only the latest command received before the page was working; a later one overwrites
    /// it.
    /// </summary>
    CPC.UI.EMenuPanelCommands _DelayedCommand;
    /// <summary>
    /// The page instance the search code talks to; set in the constructor and cleared in
    /// BeforeDestroy.
    /// </summary>
    internal static UICVodLeftMenuPageModel g_VodLeftMenuPageModelForSearch;

    public UICVodLeftMenuPageModel(Object parentView, UIElemetModels.MyBundle state, UIElemetModels.UIElemetModelsViewCreator cr)
      : base(state, cr)
    {
      // The manager is bound to this page before the collection and status line exist.
      InitVodUiPageManager(this);
      _VodCollectionModel = new VodCollectionModel(this, cr.RootGroup, this);
      Creater.CreateDivLiveView(cr.RootGroup);
      _StatusLine = new LabelModel(this, cr.RootGroup, "");
      _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder/2);
      g_VodLeftMenuPageModelForSearch = this;
    }

    /// <summary>
    /// Reads the VOD source list on every call. The first call creates the manager; later calls
    /// rebind the existing one to the new UI, so its request state carries over between pages. The
    /// manager sends its callbacks to whichever page called this last.
    /// </summary>
    internal static void InitVodUiPageManager(IVodUI vodUI)
    {
      var list = Providers.ProvidersManager._m.GetVodSourceList(false);
      if (g_VodUiPageManager == null)
      {
        g_VodUiPageManager = new VodUiPageManager(list, vodUI);
      }
      else
      {
        g_VodUiPageManager.ReinitAfterNewUI(list, vodUI);
      }
    }

    public override void AfterCreateLeftPanel()
    {
      _VodCollectionModel.AfterInitPanel();
      // Set before Start so that results triggered by Start are not discarded by
      // IVodUI_FilesReceived.
      _bIsWorking = true;
      BeforeNewRequest();
      g_VodUiPageManager.Start();
    }

    public override void BeforeDestroy()
    {
      g_VodLeftMenuPageModelForSearch = null;
      g_VodUiPageManager.Closing();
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
      return g_VodUiPageManager.DoBack();
    }

    /// <summary>
    /// Locks on this page so the working check and the stored command stay consistent. Each focus
    /// command returns true. The last-item command targets count minus one, for example index 4
    /// when there are 5 items. Any other command returns false.
    /// </summary>
    public override bool SendMenuPanelCommand(CPC.UI.EMenuPanelCommands cmd)
    {
      lock (this)
      {
        if (!_bIsWorking)
        {
          _DelayedCommand = cmd;
          return true;
        }
        switch (cmd)
        {
          case CPC.UI.EMenuPanelCommands.FocusToLastItem:
            // _bNotSearchMode starts as true and no shown code changes it, so focus is requested
            // before the item is set.
            if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
            _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
            return true;
          case CPC.UI.EMenuPanelCommands.FocusToFirstItem:
            if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
            _VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
            return true;
          case CPC.UI.EMenuPanelCommands.BackFocusToMenuPanel:
            if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
            _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
            return true;
        }
      }

      return false;
    }

    public override bool OnMenuButton()
    {
      var focused = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
      ShowLongPressMenu(_VodCollectionModel.IVodCollectionModelView_GetItem(focused));
      return true;
    }

    #region Internal functions

    void ShowErrorResult(string err)
    {
      _StatusLine.SetText(err);
      _StatusLine.SetErrorColor(true);
    }

    /// <summary>
    /// Resets the collection for a new request and shows the localized Waiting text in normal
    /// colour.
    /// </summary>
    internal void BeforeNewRequest()
    {
      _VodCollectionModel.BeforeRequest();
      _StatusLine.SetText(Loc.g.GetString("Waiting"));
      _StatusLine.SetErrorColor(false);
    }
    #endregion
    #region IVODFilmsCollectionViewOwner

    /// <summary>
    /// In online search mode this shows every item from the last request. Otherwise it filters
    /// locally using the current search text.
    /// </summary>
    void UpdateList(EListSate listStat)
    {
      var list = bOnlineSearchMode ? g_VodUiPageManager.GetAllItemFromLastRequest() :
        g_VodUiPageManager.OnSearchTextOnly(ChannelSearchManager.GetCurrentText());
      _VodCollectionModel.ApplyList(listStat, list);
      AfterUpdateLine();
    }

    /// <summary>
    /// The status line shows the item count, for example 12.
    /// </summary>
    void AfterUpdateLine()
    {
      _StatusLine.SetText(_VodCollectionModel.IVodCollectionModelView_GetCount().ToString());
      _StatusLine.SetErrorColor(false);
    }

    #region IVodFilmsCollectionViewOwner

    public void IVodFilmsCollectionViewOwner_OnClick(VodBaseItem item, bool isSame)
    {
      if (item is VodFilm film)
      {
        // Since && binds tighter than ||, the condition reads as: no short description loaded, no
        // description and no big cover, or else defective seasons. Either case lets the manager
        // handle the click.
        if (film.ShortDescriptionDataState == VodBaseItem.EDataState.NotLoaded &&
          string.IsNullOrEmpty(film._FilmInfo.GetMaxDescription()) &&
          string.IsNullOrEmpty(film._BigCoverUrl) ||
          film.SeasonState == VodBaseItem.EDataState.Deffective)
        {
          g_VodUiPageManager.OnItemClick(item, isSame, false);
          return;
        }
      }
      if (item is VodFolderBase)
      {
        g_VodUiPageManager.OnItemClick(item, isSame, false);
        return;
      }
      // Sources flagged DoNotShowInfo open the film at once, posted to the UI thread, and skip the
      // info page.
      if ((g_VodUiPageManager.CurrentSource.IVodSource_VodSourceFlags() & Providers.EVodSource.Flags.DoNotShowInfo) == Providers.EVodSource.Flags.DoNotShowInfo)
      {
        Sync.AlwaysAsyncUIRun(() =>
        {
          g_VodUiPageManager.OpenFilm(item, VodUiPageManager.EOpenMode.Simple);
        });
        return;
      }
      ShowInfo(item);
    }


    public void IVodFilmsCollectionViewOwner_OnLockPress(VodBaseItem item)
    {
      ShowLongPressMenu(item);
    }

    /// <summary>
    /// Forwards the item together with the manager's current request parameters.
    /// </summary>
    public void IVodFilmsCollectionViewOwner_RequestUpdateOfFilm(VodBaseItem item)
    {
      g_VodUiPageManager.VodManager.RequesUpdateOfFilm(g_VodUiPageManager.RequestParams, item);
    }


    #endregion
    #region IVodUI

    public void IVodUI_OnFilmDetails(VodBaseItem film)
    {
      // The film travels in the ObjectParam slot of the parameters for the VOD panel mode.
      CPC.UI.MenuPanelInitParams mpip = new CPC.UI.MenuPanelInitParams();
      mpip.ObjectParam = film;
      UIManager.MainUIManager._m.IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.VOD, CPC.UI.EVideoPanelMode.NoneNone, mpip);
    }

    public void IVodUI_SerialUpdateReceiver(VodFilm film)
    {

    }

    /// <summary>
    /// Adds an All genre folder, captioned like the last path item, to the request path and then
    /// requests again.
    /// </summary>
    public void IVodUI_FilesReceivedAfterEmptySubGenres()
    {
      VodGenreFolder subGenres = new VodGenreFolder(VodGenre.All());
      subGenres.Genre.Caption = g_VodUiPageManager.RequestParams.LastItemInPath.IRequestPathItem_GetCaption();
      g_VodUiPageManager.RequestParams.Path2.Add(subGenres);
      g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
    }

    /// <summary>
    /// Seasons with more than one file list every file, indented under a season caption when there
    /// are several seasons. A single-file season adds one row for its file, and season header rows
    /// have no file, so indexes in captions and files always line up.
    /// </summary>
    public void IVodUI_OnMenuForFilmSubItems(VodFilm film, bool forDownload)
    {
      List<string> captions = new List<string>();
      List<VodFilmFile> files = new List<VodFilmFile>();
      if (film.Seasons != null)
        foreach (var season in film.Seasons)
        {
          if (season.Files.Count > 1)
          {
            if (film.Seasons.Count > 1) { captions.Add(season.Caption2); files.Add(null); }
            foreach (var file in season.Files)
            {
              if (film.Seasons.Count > 1) captions.Add("  " + file.Caption);
              else captions.Add(file.Caption);
              files.Add(file);
            }
            continue;
          }
          // With several seasons the row shows the season's Caption2; otherwise it shows the
          // file's caption. For example, with two seasons holding 3 files and 1 file, the list has
          // a header row, 3 indented files and one season row, 5 rows in all.
          captions.Add(film.Seasons.Count > 1 ? season.Caption2 : season.Files[0].Caption);
          files.Add(season.Files[0]);
        }
      UicApi.Owner.ShowCustomListDlg(captions, -1, null, (index) =>
      {
        // Season header rows have no file, so choosing one does nothing.
        if (files[index] == null) return;
        if (forDownload)
        {
          g_VodUiPageManager.DoDownloadFile(film, files[index]);
          return;
        }
        g_VodUiPageManager.OpenFilm2(film, files[index]);
      }, false);
    }

    public void IVodUI_BeforeNewRequest()
    {
      BeforeNewRequest();
    }

    public void IVodUI_AfterStarted(string err, List<VodBaseItem> list)
    {
      if (string.IsNullOrEmpty(err))
      {
        // An empty start list without an error makes the manager set up parameters, then shows
        // Waiting and sends a real request.
        if (list.Count == 0)
        {
          g_VodUiPageManager.SetupParamsAfterStart();
          BeforeNewRequest();
          g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
          return;
        }
        _VodCollectionModel.ApplyList(EListSate.IsFilmList, list);
        AfterUpdateLine();
        return;
      }
      // On error the message stays in the status line and the list is emptied.
      ShowErrorResult(err);
      _VodCollectionModel.ApplyList(EListSate.IsFilmList, new List<VodBaseItem>());
    }

    public void IVodUI_FilesReceived(EListSate listState, string err)
    {
      // Checked once before posting and again on the UI thread, because the page may stop working
      // in between.
      if (!_bIsWorking) return;
      Sync.AsyncUIRun(() =>
      {
        if (!_bIsWorking) return;
        // The caption is refreshed even when an error follows.
        UIManager.MainUIManager.LeftMenuPanelManager.SetMenuCaption(g_VodUiPageManager.GetCurrentFolderCaption());
        if (!string.IsNullOrEmpty(err))
        {
          ShowErrorResult(err);
          _VodCollectionModel.ApplyList(listState, new List<VodBaseItem>());
          return;
        }
        UpdateList(listState);
      }
      );
    }

    public void IVodUI_FileDetailsReceived(VodBaseItem film, string err)
    {
      if (!string.IsNullOrEmpty(err))
      {
        ShowErrorResult(err);
        return;
      }
      // In this mode the details lead straight to playback instead of the details page.
      if (g_VodUiPageManager.bRequestDetailsForSerChannelMode)
      {
        g_VodUiPageManager.OpenFilm(film, VodUiPageManager.EOpenMode.Simple);
        return;
      }
      IVodUI_OnFilmDetails(film);
    }

    public void IVodUI_BeforeOpenFilm()
    {
      // Hides the left panel and clears the dialog history before playback starts.
      UIManager.MainUIManager._m.IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.None,
      CPC.UI.EVideoPanelMode.NoneNone, new CPC.UI.MenuPanelInitParams());
      UIManager.MainUIManager._m.IUIMainApi_ClearDialogHistory();
    }
    #endregion


    #endregion

    #region Search
    /// <summary>
    /// Works only when the search source is a VOD folder. It filters the loaded items locally and
    /// sends no request.
    /// </summary>
    internal void OnSeachTextChanged(string txt)
    {
      if (!ChannelSearchManager.IsVodFilderSource) return;
      g_VodUiPageManager.RequestParams.SearchLine = ChannelSearchManager.GetCurrentText();
      var list = g_VodUiPageManager.OnSearchTextOnly(g_VodUiPageManager.RequestParams.SearchLine);
      _VodCollectionModel.ApplyList(EListSate.IsFilmList, list);
      AfterUpdateLine();
    }

    /// <summary>
    /// Unlike a text change, the search button sends a full request with the current text.
    /// </summary>
    internal void OnSeachButton()
    {
      g_VodUiPageManager.RequestParams.SearchLine = ChannelSearchManager.GetCurrentText();
      BeforeNewRequest();
      g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
    }
 
    #endregion

    #region IVODControlOwner
    /// <summary>
    /// Entries are added only when they apply: OpenChannel needs an item, and Genres and Sort By
    /// need non-empty lists. The selected row is therefore matched by comparing its caption with
    /// the localized strings, not by its index.
    /// </summary>
    private void ShowLongPressMenu(VodBaseItem item)
    {
      List<string> captions = new List<string>();
      if (item != null)
        captions.Add(Loc.g.GetString("OpenChannel"));
      if (g_VodUiPageManager.VodManager.GetGenresInList().Count > 0)
        captions.Add(Loc.g.GetString("Genres"));
      var sortTypes = g_VodUiPageManager.VodManager.GetSortTypes();
      if (sortTypes != null && sortTypes.Count > 0)
        captions.Add(Loc.g.GetString("Sort By"));
      captions.Add(Loc.g.GetString("Teletext_Home"));
      captions.Add(Loc.g.GetString("Main menu"));
      UicApi.Owner.ShowCustomListDlg(captions, -1, "", (index) =>
      {
        var s = captions[index];
        if (s == Loc.g.GetString("OpenChannel"))
        {
          g_VodUiPageManager.OnItemClick(item, true, false);
          return;
        }
        if (s == Loc.g.GetString("Genres"))
        {
          ShowGenres();
          return;
        }
        if (s == Loc.g.GetString("Sort By"))
        {
          ShowSort();
          return;
        }
        if (s == Loc.g.GetString("Teletext_Home"))
        {
          GoHome();
          return;
        }
        if (s == Loc.g.GetString("Main menu"))
        {
          GoMainMenu();
          return;
        }
      }, true);
    }

    /// <summary>
    /// Clearing the path and the search line requests the root listing.
    /// </summary>
    private void GoHome()
    {
      g_VodUiPageManager.RequestParams.Path2.Clear();
      g_VodUiPageManager.RequestParams.SearchLine = "";
      g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
    }

    private void GoMainMenu()
    {
      // Opens the main menu and leaves the video panel unchanged.
      UIManager.MainUIManager._m.IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.Menu, CPC.UI.EVideoPanelMode.NoChange,
  new CPC.UI.MenuPanelInitParams(CPC.UI.EMenuMode.MainMenu));
    }



    public void ShowGenres()
    {
      // Waits 300 ms on a background thread, then builds the dialog on the UI thread.
      Task.Run(() =>
      {
        System.Threading.Thread.Sleep(300);
        Sync.AsyncUIRun(() =>
        {
          List<string> captions = new List<string>();
          var grs = g_VodUiPageManager.VodManager.GetGenresInList();
          foreach (var gr in grs)
            captions.Add(gr.Caption);
          UicApi.Owner.ShowCustomListDlg(captions, -1, "", (index) =>
            {
              VodGenreFolder genre = new VodGenreFolder(grs[index]);
              // The chosen genre replaces only the first path element, or becomes it when the path
              // is empty. For example, a path of [A, B] becomes [G, B].
              if (g_VodUiPageManager.RequestParams.Path2.Count == 0)
                g_VodUiPageManager.RequestParams.Path2.Add(genre);
              else
                g_VodUiPageManager.RequestParams.Path2[0] = genre;
              g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
            }, true);

        });
      });
    }

    public void ShowSort()
    {
      Task.Run(() =>
      {
        System.Threading.Thread.Sleep(300);
        Sync.AsyncUIRun(() =>
        {
          List<string> captions = new List<string>();
          var grs = g_VodUiPageManager.VodManager.GetSortTypes();
          // Index of the current sort type, passed as the preselected row; it stays -1 when
          // nothing matches.
          int m = -1;
          foreach (var gr in grs)
          {
            if (gr.Type == g_VodUiPageManager.RequestParams.SortType.Type)
              m = captions.Count;
            captions.Add(gr.Caption);
          }
          UicApi.Owner.ShowCustomListDlg(captions, m, "", (index) =>
          {
            g_VodUiPageManager.RequestParams.SortType = grs[index];
            g_VodUiPageManager.VodManager.ReuqestFilmsOrFromBase(g_VodUiPageManager.RequestParams, false);
          }, true);

        });
      });
    }


    #endregion IVODControlOwner


    private void ShowInfo(VodBaseItem item)
    {
      CPC.UI.MenuPanelInitParams mpis = new CPC.UI.MenuPanelInitParams();
      mpis.ObjectParam = item;
      // Stops any running download before switching to the VODInfo panel with the item.
      g_VodUiPageManager.StopCurrentDownloadProcess();
      UIManager.MainUIManager._m.IUIMainApi_SwitchMode(
CPC.UI.ELeftPanelMode.VODInfo,
CPC.UI.EVideoPanelMode.NoneNone, mpis);

    }


  }
}
