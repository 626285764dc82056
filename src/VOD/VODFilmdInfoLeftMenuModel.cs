/*
 * Shows the info page for one VodNode, passed in as the panel's ObjectParam. The constructor
 * places the cover and the additional text side by side in landscape, or stacked in portrait, with
 * the full description below. It also subscribes to the node's logo event and requests the large
 * cover. AfterCreateLeftPanel connects the page as the processor's UI owner and asks for missing
 * details. FileDetailsReceived then requests the cover again and fills the labels, or shows the
 * error. Tapping the cover or pressing OK opens the film, or a sub-item menu for serial folders.
 */
using System.Collections.Generic;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using UIC.UIElementModels;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace VOD
{
    public class VODFilmdInfoLeftMenuModel : LeftMenuPageModelContext, VodProcessor.IVodProcessorUIOwner, IVodeBaseItemImageReceiver
    {
        VodNode _FilmBase;
        FilmInfo _FilmInfo;
        LabelModel _Desctiption;
        LabelModel _RightDesctiption;

        CoverImageModel _CoverImage;

        //////////////////////////////////////////////////////////////////////
        public VODFilmdInfoLeftMenuModel(object parentView, ContextParams cp, MenuPanelInitParams imps)
            : base(cp)
        {
            // Expects ObjectParam to be a VodNode; without film info the widgets start with empty
            // texts, which the details handler fills later.
            _FilmBase = imps.ObjectParam as VodNode;
            _FilmInfo = _FilmBase.FilmInfo_Get();
            string additionText = _FilmInfo != null ? _FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false) : string.Empty;
            string maxDescription = _FilmInfo != null ? _FilmInfo.GetMaxDescription() : string.Empty;
            {
                // In portrait the cover and the additional text share one vertical group; in
                // landscape they sit in the two columns of a grid.
                if (OwnerAppWindow.DisplayState.IsPortrait)
                {
                    MyGroupModel buf = new MyGroupModel(this);
                    _CoverImage = new CoverImageModel(this, buf.GetGroup(), () => { OnImageCLick(); });
                    _RightDesctiption = new LabelModel(this, buf.GetGroup(), additionText, false, true, false);
                }
                else
                {
                    MyHorisontalGridModel buf = new MyHorisontalGridModel(this);
                    _CoverImage = new CoverImageModel(this, buf.IGroup_GetLeftParent(), () => { OnImageCLick(); });
                    _RightDesctiption = new LabelModel(this, buf.IGroup_GeRightParent(), additionText, false, true, false);
                    _CoverImage.EnableLeftMardin(true);
                }

                _Desctiption = new LabelModel(this, Creator.RootGroup, maxDescription, false, true, false);
                // The handler is removed again in BeforeDestroy, so the node does not keep calling
                // a closed page.
                _FilmBase.SmallLogoLoaded += new VodNode.LogoLoadedHandler(LogoLoadedHandler);
                RequestImage(false);

            }
        }
        void OnImageCLick()
        {
            // Serial folders open a menu of their parts for playback; other items follow the
            // normal click logic with Open mode.
            if (_FilmBase.Item is VodSerialFolder)
                UicVodManager._m.OnMenuForFilmSubItems(_FilmBase, false);
            else UicVodManager._m.OnItemClick(_FilmBase);
        }
        public override void BeforeDestroy()
        {
            if (_FilmBase != null)
                _FilmBase.SmallLogoLoaded -= new VodNode.LogoLoadedHandler(LogoLoadedHandler);
            base.BeforeDestroy();
        }
        void LogoLoadedHandler(bool err, string fname, bool async, byte[] imageFromUrl)
        {
            _CoverImage.SetImage(fname, imageFromUrl);
        }
        //////////////////////////////////////////////////////////////////////
        public void OnAsyncImageUpdate(string fname, bool err)
        {
            _CoverImage.SetImage(fname, null);
        }
        //////////////////////////////////////////////////////////////////////
        void RequestImage(bool small)
        {
            string result;
            // When the big cover URL is empty, the small URL is used instead, with the same second
            // argument as a small request. RESULT_ERROR disables the cover. RESULT_WAITING leaves
            // it for a later logo callback. Any other result is treated as a ready file name.
            if (small)
            {                
                result = VodLogos.GetOrRequestImage2(_FilmBase.Item.GetSmallCoverUrl(), true, _FilmBase, this);
            }
            else
            {
                string bigCover = _FilmBase.Item.GetBigCoverUrl();
                if (string.IsNullOrEmpty(bigCover))
                {
                    bigCover = _FilmBase.Item.GetSmallCoverUrl();
                    result = VodLogos.GetOrRequestImage2(bigCover, true, _FilmBase, this);
                }
                else
                {
                    result = VodLogos.GetOrRequestImage2(bigCover, false, _FilmBase, this);
                }
            }

            if (result == VodLogos.RESULT_ERROR)
            {
                _CoverImage.SetEnabled(false);
                result = null;
            }
            else
            {
                if (result != VodLogos.RESULT_WAITING)
                    SetLargeImage(result);
            }
        }

        ////////////////////////////////////////////////////////////////////////
        void SetLargeImage(string fname)
        {
            if (string.IsNullOrEmpty(fname))
                return;
            // A failure while loading the image disables the cover instead of breaking the page.
            try
            {
                _CoverImage.SetImage(fname, null);
            }
            catch
            {
                _CoverImage.SetEnabled(false);
            }
        }
        //////////////////////////////////////////////////////////////////////
        #region LeftMenuPageModelContext

        public override void AfterCreateLeftPanel()
        {
            // Makes this page the processor's UI owner, so replies to its details request reach
            // FileDetailsReceived below.
            UicVodManager.StartUsing(this);

            if (!_FilmBase.IsDataReady())
                UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.OpenIndo);
        }

        public override string GetCaption()
        {
            return _FilmBase.GetCaption();
        }

        public override bool IsCancelBackButton()
        {
            return true;
        }

        public override LeftMenuPageModelContext.EResult DoSelfOK(bool isHardwareKey)
        {
            // Runs the action later on the UI thread and returns NoClose, so the info page stays
            // open while playback or the sub-item menu starts.
            CPC.PlatformDepended.Sync.UIRunAsync(
                () =>
                {
                    OnImageCLick();
                });
            return EResult.NoClose;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region IVodProcessorUIOwner
        public void IVodProcessorOwner_AfterStarted(string err)
        {

        }

        //////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
        {

        }


        //////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_Progress(string progress)
        {
        }

        //////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst)
        {
        }
        //////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_FileDetailsReceived(VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            // Requests the cover again after details arrive, whatever their outcome.
            RequestImage(false);
            IGetFilmInfo myFilm = film as IGetFilmInfo;
            if (myFilm != null)
            {
                FilmInfo myInfo = myFilm.FilmInfo_Get();
                string desc = myInfo.CollectAdditionDescriptionText(new List<int>(), false, false);
                // Warning counts as success here, as on the list page.
                bool bErr = args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.NoError && args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.Warning;
                // Without additional text the right label shows the description or the error.
                // Otherwise the right label takes the additional text, and the bottom label shows
                // the description or the error in red.
                if (string.IsNullOrEmpty(desc))
                {
                    _RightDesctiption.SetText(bErr ? args.GetSomeText() : myInfo.GetMaxDescription());
                    _RightDesctiption.SetErrorColor(bErr);
                }
                else
                {
                    _RightDesctiption.SetText(desc);
                    _Desctiption.SetText(bErr ? args.GetSomeText() : myInfo.GetMaxDescription());
                    _Desctiption.SetErrorColor(bErr);
                }
            }
        }
        #endregion
    }
}
