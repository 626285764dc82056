/*
 * Shows the details of one VOD item: a cover image, a block of extra caption properties and a long
 * description below them. The constructor takes the VodNode from the init params and lays out the
 * image and side text, stacked in portrait or side by side in landscape. It also subscribes to the
 * VOD processor's detail results and to the node's logo-loaded event, and BeforeDestroy removes
 * both. AfterCreateLeftPanel and OnSelect request details when the description is not ready, and
 * FileDetailsReceived then refreshes every field, showing the request's error text in the error
 * colour. A static field points to the live page between construction and BeforeDestroy.
 */
using BaseEngine.Interface;
using BaseTypes.Record2;
using CPC;
using CPC.FontsManager;
using CPC.Loc;
using CPC.MyDrawing;
using CPC.PlatformDepended;
using CPC.SideMenu;
using ExchangeHub;
using NoPCL;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Lists.ListInterface;
using UIC.PlatformDepended.API;
using UIC.RightSide.Storages;
using UIC.UIElementModels;
using UIC.Utils;
using UIC.Utils.MyBussyBox;
using VOD;

namespace UIC.RightSide.UicVOD
{
    public class UicVodFilmInfoPage : BaseDlgPanel, IVodeBaseItemImageReceiver
    {
        VodNode             _FilmBase;      
        FilmInfo            _FilmInfo;

        LabelModel          _Description;        
        LabelModel          _RightDescription;
        CoverImageModel     _CoverImage;
        LabelModel          _RightSideCaption;

        internal static UicVodFilmInfoPage g_DirectAccess;

        public UicVodFilmInfoPage(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
        {
            // imps.ObjectParam must be a VodNode. Otherwise the `as` cast yields null and the next
            // line throws.
            _FilmBase = imps.ObjectParam as VodNode;
            _FilmInfo = _FilmBase.FilmInfo_Get();

            if (UicVodManager._m != null)
            {
                // bDescriptionMode on the shared manager stays true while this page exists and is
                // cleared again in BeforeDestroy.
                UicVodManager._m.bDescriptionMode = true;
                UicVodManager._m.VodProcessor.FileDetailsReceived += FileDetailsReceived;
            }

            if (OwnerAppWindow.DisplayState.IsPortrait)
            {
                MyGroupModel groupV = new MyGroupModel(this);
                _CoverImage = new CoverImageModel(this, groupV.GetGroup(), OnImageCLick);
                _RightDescription = new LabelModel(this, groupV.GetGroup());
            }
            else
            {
                MyHorisontalGridModel group = new MyHorisontalGridModel(this);
                
                _CoverImage = new CoverImageModel(this, group.IGroup_GetLeftParent(), OnImageCLick);

                // In right-options mode the caption is placed in the page above the side text, and
                // GetCaption returns null so that it is not shown twice.
                if (_ContextParams.bRightOptionsMode)
                {
                    _RightSideCaption = new LabelModel(this, group.IGroup_GeRightParent(), _FilmBase.GetCaption(), true, false, false);
                    _RightSideCaption.SetMargin(0, 0, 0, Dimentions.VerticalDivForElements);
                }
                _RightDescription = new LabelModel(this, group.IGroup_GeRightParent());

                _CoverImage.EnableLeftMargin(true);
            }

            _Description        = new LabelModel(this, Creator.RootGroup);
            _Description.SetMargin(0, Dimentions.VerticalGroupsDiv, 0, 0);

            _FilmBase.SmallLogoLoaded += LogoLoadedHandler;
            
            SetAllFields();

            g_DirectAccess = this;
        }

        /// <summary>
        /// Rebuilds all text from _FilmInfo; with isError the description area shows msg instead of
        /// the description, and with no film info both areas are emptied. It also asks for the
        /// cover again each time it runs.
        /// </summary>
        void SetAllFields(bool isError = false, string msg = null)
        {
            _Description.SetErrorColor(isError);

            if (_FilmInfo != null)
            {
                _RightDescription.SetText(_FilmInfo.CollectAdditionDescriptionText(new List<VodAdvancedCaptionProperty>(), false, false));
                _Description.SetText(isError ? msg : _FilmInfo.GetMaxDescription());
            }
            else
            {
                _RightDescription.SetText("");
                _Description.SetText(isError ? msg : "");
            }

            RequestImage(false);
        }

        /// <summary>
        /// A serial folder opens a menu of its sub-items; any other item is opened directly.
        /// </summary>
        void OnImageCLick()
        {
            if (_FilmBase.Item is VodSerialFolder)
            {
                UicVodManager._m.OnMenuForFilmSubItems(_FilmBase, false);                
                return;
            }

            UicVodManager._m.OnItemClick(_FilmBase, UicVodManager.EOpenMode.Open);
        }

        public override void BeforeDestroy()
        {
            g_DirectAccess = null;

            if(_FilmBase != null)
                _FilmBase.SmallLogoLoaded -= LogoLoadedHandler;
            if (UicVodManager._m != null)
            {
                UicVodManager._m.VodProcessor.FileDetailsReceived -= FileDetailsReceived;
                UicVodManager._m.bDescriptionMode = false;
            }

            base.BeforeDestroy();
        }
        
        /// <summary>
        /// Both this handler and OnAsyncImageUpdate only hand the file name, plus the bytes when
        /// given, to the cover model.
        /// </summary>
        void LogoLoadedHandler(bool err, string fname, bool async, byte[] imageFromUrl)
        {
            _CoverImage.SetImage(fname, imageFromUrl);
        }

        public void OnAsyncImageUpdate(string fname, bool err)
        {
            _CoverImage.SetImage(fname, null);
        }

        /// <summary>
        /// Prefers the big cover and falls back to the small one when the big URL is empty or
        /// equals the small URL. The result is handled in three ways: RESULT_ERROR disables the
        /// cover, and RESULT_WAITING leaves it for a later logo or async callback. Any other value
        /// is a file name and is shown at once.
        /// </summary>
        void RequestImage(bool small)
        {
            string bigUrl = "";
            var smallUrl = _FilmBase.Item.GetSmallCoverUrl();

            if (!small)
            {
                bigUrl = _FilmBase.Item.GetBigCoverUrl();
                if (string.IsNullOrEmpty(bigUrl) || bigUrl == smallUrl)
                    small = true;
            }

            var result = VodLogos.GetOrRequestImage2(small ? smallUrl : bigUrl, small, _FilmBase, this);
            if (result == VodLogos.RESULT_ERROR)
            {
                _CoverImage.SetEnabled(false);
                result = null;
            }
            else if (result != VodLogos.RESULT_WAITING)
                SetLargeImage(result);
        }

        /// <summary>
        /// An empty name is ignored; if setting the image throws, the cover is disabled instead of
        /// passing the exception on.
        /// </summary>
        void SetLargeImage(string fname)
        {
            if (string.IsNullOrEmpty(fname))
                return;
            try
            {
                _CoverImage.SetImage(fname);
            }
            catch
            {
                _CoverImage.SetEnabled(false);
                return;
            }
        }

        public override void AfterCreateLeftPanel()
        {
            if (!_FilmBase.IsReadyDescription())
            {
                UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.CurrentItem);
            }
        }

        public override string GetCaption()
        {
            if (_ContextParams.bRightOptionsMode)
                return null;
            else
                return _FilmBase.GetCaption();
        }

        public override bool IsNeedButtons()
        {
            return !bRightOptionsMode;
        }


        /// <summary>
        /// Outside right-options mode, OK acts like a click on the image and is posted to the UI
        /// thread; NoClose keeps the panel open in both cases.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            if (!bRightOptionsMode)
            {
                Sync.UIRunAsync(() =>
                {
                    OnImageCLick();
                });
            }

            return EResult.NoClose;
        }

        /// <summary>
        /// Moves the logo subscription from the old node to the new one, so only the shown item's
        /// logo updates the cover. item is used without a check at the end, so it must not be null.
        /// </summary>
        public void OnSelect(VodNode item)
        {
            if (_FilmBase != null)
                _FilmBase.SmallLogoLoaded -= LogoLoadedHandler;

            _FilmBase = item;
            if (_RightSideCaption != null)
            {
                _RightSideCaption.SetText(_FilmBase.GetCaption());
            }

            if (_FilmBase != null)
            {
                _FilmInfo = _FilmBase.FilmInfo_Get();
                _FilmBase.SmallLogoLoaded += LogoLoadedHandler;
            }

            SetAllFields();

            if (!item.IsReadyDescription())
            {
                UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.CurrentItem);
            }
            
        }

        void FileDetailsReceived(VodNode film, ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            // Replies for other nodes or other request tags are ignored, so a late reply for an
            // earlier selection does not overwrite the page.
            if (film != _FilmBase || tag != ERequestDetailsTag.CurrentItem)
                return;
            _FilmInfo = _FilmBase.FilmInfo_Get();
            // Both NoError and Empty count as success; every other type shows args.GetSomeText()
            // as an error.
            bool isErr = args.Type != ApiCommandErrorArgs.EType.NoError && args.Type != ApiCommandErrorArgs.EType.Empty;
            SetAllFields(isErr, args.GetSomeText());
        }

        /// <summary>
        /// The page fits the right side only in landscape with a size mode of at least MedLarge.
        /// </summary>
        public static bool IsPossibleInRightSize(ExchangeHub.DisplayState ds)
        {
            return !ds.IsPortrait && ds.SizeMode >= EWindowSizeMode.MedLarge;
        }
    }
}
