/*
 * Left-panel page showing details of one VOD film: a cover image, additional text beside or below
 * it, and the full description. The film comes from the ObjectParam of the init parameters, and
 * the widgets are built only when that object is a VodFilm. AfterCreateLeftPanel rebinds the
 * shared page manager to this page and asks for details. IVodUI_FileDetailsReceived then refreshes
 * the image and texts, and the other IVodUI callbacks do nothing. Clicking the cover or pressing
 * OK opens the film.
 */
using System;
using System.Collections.Generic;
using UIC.UIElemetModels;

namespace UIC.VODUi
{
  public class VODFilmdInfoLeftMenuModel : LeftMenuPages.LeftMenuPageModelContext, VOD.IVodUI
  {
    VOD.VodFilmBase _FilmBase;
    VOD.VodFilm _Film;
    LabelModel _Desctiption;
    LabelModel _RightDesctiption;
    CoverImageModel _CoverImage;

    public VODFilmdInfoLeftMenuModel(Object parentView, UIElemetModels.MyBundle state, UIElemetModels.UIElemetModelsViewCreator cr,
      CPC.UI.MenuPanelInitParams imps) :  base(state, cr)
    {
      // If ObjectParam is not a VodFilmBase, or is a base that is not a VodFilm, the labels and
      // cover remain null.
      _FilmBase = imps.ObjectParam as VOD.VodFilmBase;
      _Film = _FilmBase as VOD.VodFilm;
      if (_Film != null)
      {
        // In portrait the cover and text are stacked in one group; otherwise they sit in the left
        // and right cells of a grid.
        if (DisplayState.IsPortret)
        {
          MyGroupModel holder = new MyGroupModel(this);
          _CoverImage = new CoverImageModel(this, holder.GetGroup(), OnImageCLick);
          _RightDesctiption = new LabelModel(this, holder.GetGroup(), _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false));
        }
        else
        {
          var holder = new MyHorisontalGridModel(this);
          _CoverImage = new CoverImageModel(this, holder.IGroup_GetLeftParent(), OnImageCLick);
          _RightDesctiption = new LabelModel(this, holder.IGroup_GeRightParent(), _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false));
          _CoverImage.EnableLeftMardin(true);
        }
        _Desctiption = new LabelModel(this, cr.RootGroup, _Film._FilmInfo.GetMaxDescription());
        // This subscription is removed in BeforeDestroy.
        _Film.SmallLogoLoaded += LogoLoadedHandler;
        // Asks for the big cover; false selects the big cover URL.
        RequestImage(false);
      }
    }

    private void OnImageCLick()
    {
      UICVodLeftMenuPageModel.g_VodUiPageManager.OpenFilm(_Film, VOD.VodUiPageManager.EOpenMode.Simple);
    }

    public override void BeforeDestroy()
    {
      if (_Film != null)
      {
        _Film.SmallLogoLoaded -= LogoLoadedHandler;
      }
      base.BeforeDestroy();
    }
    private void LogoLoadedHandler(bool err, string fname, bool async, byte[] imageFromUrl)
    {
      _CoverImage.SetImage(fname, imageFromUrl);

    }

    /// <summary>
    /// VodLogos returns an error marker, a waiting marker or a file name. On error the cover is
    /// disabled. While waiting, the image arrives later through LogoLoadedHandler. A file name is
    /// shown at once.
    /// </summary>
    private void RequestImage(bool small)
    {
      string r;
      if (small)
        r = VOD.VodLogos.GetOrRequestImage2(_Film.GetSmallCoverUrl(), true, _Film, this);
      else
        r = VOD.VodLogos.GetOrRequestImage2(_Film.GetBigCoverUrl(), false, _Film, this);
      if (r == VOD.VodLogos.RESULT_ERROR)
      {
        _CoverImage.SetEnabled(false);
        r = null;
        return;
      }

      if (r == VOD.VodLogos.RESULT_WAITING)
        return;
      SetLargeImage(r);
    }

    /// <summary>
    /// An empty name is skipped, and any exception while setting the image disables the cover.
    /// </summary>
    private void SetLargeImage(string fname)
    {
      if (string.IsNullOrEmpty(fname))
        return;
      try
      {
        _CoverImage.SetImage(fname, null);
      }
      catch
      {
        _CoverImage.SetEnabled(false);
      }
    }

    /// <summary>
    /// Shortcut to the manager shared with UICVodLeftMenuPageModel.
    /// </summary>
    static VOD.VodUiPageManager g_VodUiPageManager => UICVodLeftMenuPageModel.g_VodUiPageManager;
    public override void AfterCreateLeftPanel()
    {
      // Rebinding first makes the details reply arrive at this page's IVodUI_FileDetailsReceived.
      UICVodLeftMenuPageModel.InitVodUiPageManager(this);
      g_VodUiPageManager.CurrentSource.IVodSource_RequestDetails(_Film);
      g_VodUiPageManager.UpdateSerialsIfNeed(_Film);
    }

    public override string GetCaption()
    {
      return _FilmBase.GetCaption();
    }

 

    public override bool IsCancelBackButton()
    {
      return true;
    }

    public override EResult DoSelfOK(bool isHardwareKey)
    {
      // Opens the film later on the UI thread. NoClose keeps this page open.
      CPC.PlatformDepended.Sync.AlwaysAsyncUIRun(() =>
      {
        UICVodLeftMenuPageModel.g_VodUiPageManager.OpenFilm(_Film, VOD.VodUiPageManager.EOpenMode.Simple);
      });
      return EResult.NoClose;
    }

    #region IVODUI

    public void IVodUI_OnFilmDetails(VOD.VodBaseItem film)
    {

    }
    public void IVodUI_OnMenuForFilmSubItems(VOD.VodFilm film, bool forDownload)
    {
    }
    public void IVodUI_BeforeNewRequest()
    {

    }
    public void IVodUI_BeforeOpenFilm()
    {

    }
    public void IVodUI_AfterStarted(string err, List<VOD.VodBaseItem> list)
    {

    }

    public void IVodUI_FilesReceived(VOD.EListSate listState, string err)
    {

    }
    public void IVodUI_FileDetailsReceived(VOD.VodBaseItem film, string err)
    {
      // Requests the big cover again, since the details may now supply its URL.
      RequestImage(false);
      var txt = _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false);
      // Without additional text, the right label shows the description or the error, and the main
      // label is left as it was.
      if (string.IsNullOrEmpty(txt))
      {
        _RightDesctiption.SetText(string.IsNullOrEmpty(err) ? _Film._FilmInfo.GetMaxDescription() : err);
        _RightDesctiption.SetErrorColor(!string.IsNullOrEmpty(err));
        return;
      }
      _RightDesctiption.SetText(txt);
      // An error replaces the description and is shown in error colour.
      _Desctiption.SetText(string.IsNullOrEmpty(err) ? _Film._FilmInfo.GetMaxDescription() : err);
      _Desctiption.SetErrorColor(!string.IsNullOrEmpty(err));

    }

    public void IVodUI_SerialUpdateReceiver(VOD.VodFilm film)
    {
    }

    public void IVodUI_FilesReceivedAfterEmptySubGenres()
    {
    }
    #endregion IVODUI
  }
}
