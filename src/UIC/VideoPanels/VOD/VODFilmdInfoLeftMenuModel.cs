/*
 * Shows the details of one film in a left-menu page: a cover image, an extra-info label and a
 * description label. It takes the item from ObjectParam, as passed by the list page's ShowInfo,
 * and builds controls only for films. AfterCreateLeftPanel rebinds the shared VodUiPageManager to
 * this page and asks for details, which come back through IVodUI_FileDetailsReceived to refresh
 * the cover and texts. OK or a click on the cover starts playback through the same manager.
 */
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using VOD;

namespace UIC.VideoPanels.VOD
{
    public class VODFilmdInfoLeftMenuModel : LeftMenuPageModelContext, IVodUI
    {
        private VodFilmBase _FilmBase;
        private VodFilm _Film;
        private CoverImageModel _CoverImage;
        private LabelModel _Desctiption;
        private LabelModel _RightDesctiption;

        public VODFilmdInfoLeftMenuModel(object parentView, ContextParams cp,MenuPanelInitParams imps) : base(cp)
        {
            // _FilmBase is null when the parameter is not a VodFilmBase, and _Film is null unless
            // it is a VodFilm.
            _FilmBase = imps.ObjectParam as VodFilmBase;
            _Film = _FilmBase as VodFilm;
            // For items that are not VodFilm, no controls are created. Later calls such as
            // IVodUI_FileDetailsReceived then return without touching the null fields.
            if (_Film != null)
            {
                // Portrait stacks cover and extra info in one group; landscape puts them side by
                // side and gives the cover a left margin. The description label follows under the
                // root group in both layouts.
                if (DisplayState.IsPortret)
                {
                    MyGroupModel mgroup = new MyGroupModel(this);
                    _CoverImage = new CoverImageModel(this, mgroup.GetGroup(), OnImageCLick);
                    _RightDesctiption = new LabelModel(this, mgroup.GetGroup(), _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(),false,false));
                }
                else
                {
                    MyHorisontalGridModel mgroup = new MyHorisontalGridModel(this);
                    _CoverImage = new CoverImageModel(this, mgroup.IGroup_GetLeftParent(), OnImageCLick);
                    _RightDesctiption = new LabelModel(this, mgroup.IGroup_GeRightParent(), _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false));
                    _CoverImage.EnableLeftMardin(true);
                }
                
                _Desctiption = new LabelModel(this, Creater.RootGroup, _Film._FilmInfo.GetMaxDescription());
                // Unsubscribed in BeforeDestroy; the first image request asks for the big cover.
                _Film.SmallLogoLoaded+= LogoLoadedHandler;
                RequestImage(false);

            }
        }

        void OnImageCLick()
        {
            UICVodLeftMenuPageModel.g_VodUiPageManager.OpenFilm(_Film);

        }
        public override void BeforeDestroy()
        {
            // Without this the film keeps a reference to the page and would still push images into
            // its cover after destroy.
            if (_Film != null)
                _Film.SmallLogoLoaded -= LogoLoadedHandler;
            base.BeforeDestroy();
        }

        private void LogoLoadedHandler(bool err, string fname, bool async, byte[] imageFromUrl)
        {
            // The error and async flags are ignored; the cover gets both the file name and the
            // downloaded bytes.
            _CoverImage.SetImage(fname, imageFromUrl);
        }

        private void RequestImage(bool small)
        {
            string sfaved;
            if (small)
                sfaved = VodLogos.GetOrRequestImage2((_Film.GetSmallCoverUrl()), true, _Film, this);
            else
                sfaved = VodLogos.GetOrRequestImage2((_Film.GetBigCoverUrl()), false, _Film, this);
            // RESULT_ERROR disables the cover, RESULT_WAITING leaves it as it is for a later load,
            // and any other value is taken as an image file name.
            if (sfaved == VodLogos.RESULT_ERROR)
            {
                _CoverImage.SetEnabled(false);
                sfaved = null;
                return;
            }
            if (sfaved != VodLogos.RESULT_WAITING)
                SetLargeImage(sfaved);
        }
        private void SetLargeImage(string fname)
        {
            // Empty names are ignored, and a failing SetImage disables the cover instead of
            // throwing.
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

        static VodUiPageManager g_VodUiPageManager => UICVodLeftMenuPageModel.g_VodUiPageManager;
        public override void AfterCreateLeftPanel()
        {
            // Rebinding makes the shared manager send its callbacks to this page, so the details
            // requested next arrive in IVodUI_FileDetailsReceived here.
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
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                UICVodLeftMenuPageModel.g_VodUiPageManager.OpenFilm(_Film);
            });
            // Playback starts later on the UI thread; NoClose keeps this page open.
            return EResult.NoClose;
        }


        /// <summary>
        /// List callbacks do nothing on this page; of the IVodUI methods here only
        /// IVodUI_FileDetailsReceived does work.
        /// </summary>
        public void IVodUI_OnFilmDetails(VodBaseItem film)
        {
        }

        public void IVodUI_OnMenuForFilmSubItems(VodFilm film, bool forDownload)
        {
        }

        public void IVodUI_BeforeNewRequest()
        {
        }

        public void IVodUI_AfterStarted(string err, List<VodBaseItem> list)
        {
        }

        public void IVodUI_FilesReceived(EListSate listState, string err)
        {
        }

        public void IVodUI_FileDetailsReceived(VodBaseItem film, string err)
        {
            if (_Film == null)
                return;
            // Details are applied each time they arrive: the big cover is requested again and the
            // texts rebuilt.
            RequestImage(false);
            string txt = _Film._FilmInfo.CollectAdditionDescriptionText(new List<int>(),false, false);
            // With no extra-info text the right label takes the description or the error and the
            // description label is left unchanged; otherwise the right label gets the extra info
            // and the description label the description or error, in error colour only on error.
            if (string.IsNullOrEmpty(txt))
            {
                _RightDesctiption.SetText(string.IsNullOrEmpty(err) ? _Film._FilmInfo.GetMaxDescription() : err);
                _RightDesctiption.SetErrorColor(!string.IsNullOrEmpty(err));
                return;
            }
            _RightDesctiption.SetText(txt);
            _Desctiption.SetText(string.IsNullOrEmpty(err) ? _Film._FilmInfo.GetMaxDescription() : err);
            _Desctiption.SetErrorColor(!string.IsNullOrEmpty(err));
        }

        public void IVodUI_BeforeOpenFilm()
        {
        }

        public void IVodUI_SerialUpdateReceiver(VodFilm film)
        {
        }

        public void IVodUI_FilesReceivedAfterEmptySubGenres()
        {
        }
    }
}
