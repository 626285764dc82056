/*
 * Builds a side page showing one video-on-demand item: a cover image, a short text beside it and a
 * longer description below. The constructor lays these out, fills them from any film info already
 * at hand and starts the cover request. AfterCreateLeftPanel asks the VOD processor for details
 * when they are not ready, and IVodProcessorOwner_FileDetailsReceived refills the texts and cover
 * when details arrive. Pressing OK or tapping the cover opens the item, or the sub-item menu for a
 * serial folder.
 */
using System;
using System.Collections.Generic;
using LeftSideBasePage = UIC.LeftSide.LeftSideBasePage;
using LeftSideInitParams = UIC.LeftSide.LeftSideInitParams;
using MyGroupModel = UIC.UIElementModels.MyGroupModel;
using MyHorisontalGridModel = UIC.UIElementModels.MyHorisontalGridModel;
using CoverImageModel = UIC.UIElementModels.CoverImageModel;
using VodProcessor = VOD.VodProcessor;
using LabelModel = UIC.UIElementModels.LabelModel;
using CPC.PlatformDepended;
using IVodProcessorUIOwner = VOD.VodProcessor.IVodProcessorUIOwner;
using ERequestDetailsTag = VOD.ERequestDetailsTag;
using System.Collections.Generic;
using ExchangeHub;

namespace UIC.RightSide.UicVOD
{
    public class VODFilmdInfoLeftMenuModel : LeftSideBasePage, IVodProcessorUIOwner, VOD.IVodeBaseItemImageReceiver
    {
	    VOD.VodNode _FilmBase;
	    VOD.FilmInfo _FilmInfo;

	    LabelModel _Desctiption;
        LabelModel _RightDesctiption;
	    CoverImageModel _CoverImage;

        public VODFilmdInfoLeftMenuModel(object parentView,ContextParams cp, LeftSideInitParams imps)
		    : base(cp)
	    {
		    // ObjectParam must hold a VOD.VodNode, because the next line and later calls use
		    // _FilmBase directly.
		    _FilmBase = imps.ObjectParam as VOD.VodNode;
		    _FilmInfo = _FilmBase.FilmInfo_Get();
		    // Without film info the labels start empty and are filled when the details arrive.
		    string sideText = _FilmInfo != null ? _FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false) : "";

		    // Portrait stacks the cover and the side text in one group. Landscape puts them in two
		    // grid columns, with the cover on the left (with a left margin) and the text on the
		    // right.
		    if (OwnerAppWindow.DisplayState.IsPortrait)
		    {
				MyGroupModel group = new MyGroupModel(this);

                _CoverImage = new CoverImageModel(this, group.GetGroup(), this.OnImageCLick);
			    _RightDesctiption = new LabelModel(this, group.GetGroup(), sideText, false, true, false);
            } else
            {
                MyHorisontalGridModel grid = new MyHorisontalGridModel(this);
                _CoverImage = new CoverImageModel(this, grid.IGroup_GetLeftParent(), this.OnImageCLick);
                _RightDesctiption = new LabelModel(this, grid.IGroup_GeRightParent(), sideText, false, true, false);

			    _CoverImage.EnableLeftMardin(true);
            }

		    _Desctiption = new LabelModel(this, Creator.RootGroup, _FilmInfo != null ? _FilmInfo.GetMaxDescription() : "", false, true, false);

		    // The handler is removed again in BeforeDestroy.
		    _FilmBase.SmallLogoLoaded += LogoLoadedHandler;

		    RequestImage(false);

        }


	    private void OnImageCLick()
	    {
		    if (_FilmBase.Item is VOD.VodSerialFolder)
		    {
			    UicVodManager._m.OnMenuForFilmSubItems(_FilmBase, false);
			    return;
		    }

		    UicVodManager._m.OnItemClick(_FilmBase, UicVodManager.EOpenMode.Open);
	    }

        public override void BeforeDestroy()
        {
	        if (_FilmBase != null)
	        {
		        _FilmBase.SmallLogoLoaded -= LogoLoadedHandler;
	        }
	        base.BeforeDestroy ();
        }


        void LogoLoadedHandler(bool err, string fname, bool async, byte[] imageFromUrl)
        {
	        _CoverImage.SetImage(fname, imageFromUrl);
        }


	    public void OnAsyncImageUpdate(string fname, bool err)
	    {
		    _CoverImage.SetImage(fname);
	    }

	    void RequestImage(bool small)
	    {
		    string fname;
		    if (small)
		    {
			    fname = VOD.VodLogos.GetOrRequestImage2(_FilmBase.Item.GetSmallCoverUrl(), true, _FilmBase, this);
		    }
		    else
		    {
			    // A missing big cover URL falls back to the small one. The second argument of
			    // GetOrRequestImage2 is true for a small cover and false for the big one.
			    string url = _FilmBase.Item.GetBigCoverUrl();
			    if (string.IsNullOrEmpty(url)) {
				    url = _FilmBase.Item.GetSmallCoverUrl();
				    fname = VOD.VodLogos.GetOrRequestImage2(url, true, _FilmBase, this);
			    } else
			    {
				    fname = VOD.VodLogos.GetOrRequestImage2(url, false, _FilmBase, this);
			    }
		    }
		    // RESULT_ERROR disables the cover. RESULT_WAITING leaves the image to a later
		    // callback. Any other value is a file name that is shown at once.
		    if (fname == VOD.VodLogos.RESULT_ERROR)
		    {
			    _CoverImage.SetEnabled(false);
			    fname = null;
		    }
		    else if (fname != VOD.VodLogos.RESULT_WAITING)
		    {
			    SetLargeImage(fname);
		    }
	    }

	    void SetLargeImage(string fname)
	    {
		    // An empty name is ignored. If SetImage throws, the cover is disabled instead.
		    if (string.IsNullOrEmpty(fname))	return;
		    try
		    {
			    _CoverImage.SetImage(fname);
			    return;
		    } catch
		    {
		    }
		    _CoverImage.SetEnabled(false);
	    }


        public override void AfterCreateLeftPanel()
	    {
		    // The page registers with the VOD manager first. Details are then forced with zero
		    // delay, but only when the node's data is not ready.
		    UicVodManager.StartUsing(this);
		    if (!_FilmBase.IsDataReady())
		    {
			    UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.Forced, TimeSpan.Zero);
		    }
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
		    // OK runs the same action as tapping the cover, posted to the UI thread, and NoClose
		    // keeps this page open.
		    CPC.PlatformDepended.Sync.UIRunAsync(() => OnImageCLick());
		    return EResult.NoClose;
	    }


        public void IVodProcessorOwner_AfterStarted(string err)
	    {
	    }

	    public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
	    {
	    }

	    public void IVodProcessorOwner_Progress(string progress)
	    {
	    }

	    public void IVodProcessorOwner_FilesReceived(VOD.FilmsReceiverParams p, bool IsFirst)
	    {
	    }

	    public void IVodProcessorOwner_FileDetailsReceived(VOD.VodNode film, ApiCommandErrorArgs args, ERequestDetailsTag tag)
	    {
		    RequestImage(false);
		    VOD.IGetFilmInfo fi = film as VOD.IGetFilmInfo;
		    if (fi==null)	return;
		    VOD.FilmInfo filmInfo = fi.FilmInfo_Get();
		    string desc = filmInfo.CollectAdditionDescriptionText(new List<int>(), false, false);
			// Only NoError and NoParsingError count as success. Any other type replaces the
			// description with the text from args and colours it as an error.
			bool isError = args.Type != ApiCommandErrorArgs.EType.NoError && args.Type != ApiCommandErrorArgs.EType.NoParsingError;
		    // With no additional text, the side label carries the description or error. Otherwise
		    // the side label gets the additional text and the lower label gets the description or
		    // error.
		    if (string.IsNullOrEmpty(desc))
		    {
				_RightDesctiption.SetText(!isError ? filmInfo.GetMaxDescription() : args.GetSomeText());
			    _RightDesctiption.SetErrorColor(isError);
		    } else
		    {
				_RightDesctiption.SetText(desc);
				_Desctiption.SetText(!isError ? filmInfo.GetMaxDescription() : args.GetSomeText());
			    _Desctiption.SetErrorColor(isError);
		    }
	    }
    }
}
