/*
 * Shows one VOD item's details: a cover image, a side block of extra fields, an optional caption
 * and the main description, laid out differently in portrait and landscape. The item arrives as a
 * VodNode in the init params, and OnSelect can swap it later. Details that are not ready yet are
 * requested from UicVodManager's processor, and FileDetailsReceived then refreshes every field
 * through SetAllFields. Each refresh also asks VodLogos for the cover again. BeforeDestroy removes
 * the two event subscriptions added by the constructor and clears the description-mode flag and
 * the static reference.
 */
using System;
using System.Collections.Generic;
using NoPCL;

using CPC.Engines;
using static CPC.Loc;

using UIC.AppWindows;
using UIC.PlatformDepended;
using BaseTypes;

using UIC.UIElementModels;
using UIC.DialogPanels;
using UIC.LeftSide;
using static CPC.PlatformDepended;
using static UIC.PlatformDepended.API;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using VOD;

namespace UIC.RightSide.UicVOD
{
    public class UicVodFilmInfoPage : BaseDlgPanel, IVodeBaseItemImageReceiver
    {
        VodNode _FilmBase;
        FilmInfo _FilmInfo;
        LabelModel _Description;
        LabelModel _RightDescription;
        CoverImageModel _CoverImage;
        LabelModel _RightSideCaption;

        /// <summary>
        /// Points to the most recently constructed page, set as the constructor's last step and
        /// cleared in BeforeDestroy.
        /// </summary>
        internal static UicVodFilmInfoPage g_DirectAccess;

        public UicVodFilmInfoPage(ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            // ObjectParam must be a VodNode, because the next line uses it right away.
            _FilmBase = imps.ObjectParam as VodNode;
            _FilmInfo = _FilmBase.FilmInfo_Get();

            if (UicVodManager._m != null)
            {
                // Stays true for the page's lifetime and is reset to false in BeforeDestroy.
                UicVodManager._m.bDescriptionMode = true;
                UicVodManager._m.VodProcessor.FileDetailsReceived += VodProcessor_FileDetailsReceived;
            }

            if (OwnerAppWindow.DisplayState.IsPortrait)
            {
                UIC.UIElementModels.MyGroupModel g = new UIC.UIElementModels.MyGroupModel(this);
                _CoverImage = new CoverImageModel(this, g.GetGroup(), OnImageCLick);
                _RightDescription = new LabelModel(this, g.GetGroup(), "", false, true, false);
            }
            else
            {
                UIC.UIElementModels.MyHorisontalGridModel g = new UIC.UIElementModels.MyHorisontalGridModel(this);
                _CoverImage = new CoverImageModel(this, g.IGroup_GetLeftParent(), OnImageCLick);
                // The caption label exists only in landscape right-options mode. Elsewhere
                // _RightSideCaption stays null, which is why OnSelect checks it.
                if (_ContextParams.bRightOptionsMode)
                {
                    _RightSideCaption = new LabelModel(this, g.IGroup_GeRightParent(), _FilmBase.GetCaption(), true, false, false);
                    _RightSideCaption.SetMargin(0, 0, 0, Dimentions.VerticalDivForElements);
                }
                _RightDescription = new LabelModel(this, g.IGroup_GeRightParent(), "", false, true, false);
                _CoverImage.EnableLeftMargin(true);
            }

            _Description = new LabelModel(this, Creator.RootGroup, "", false, true, false);

            _Description.SetMargin(0, Dimentions.VerticalGroupsDiv, 0, 0);

            _FilmBase.SmallLogoLoaded += FilmBase_SmallLogoLoaded;

            SetAllFields();

            g_DirectAccess = this;
        }

        /// <summary>
        /// In error mode the main label shows msg in the error color in place of the description.
        /// The side block still comes from film info, or is blank without it. Each call ends by
        /// asking for the big cover.
        /// </summary>
        void SetAllFields(bool isError = false, string msg = null)
        {
            _Description.SetErrorColor(isError);
            if (_FilmInfo != null)
            {
                _RightDescription.SetText(_FilmInfo.CollectAdditionDescriptionText(new List<int>(), false, false));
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
        /// A serial folder opens the menu of its sub-items, and any other item is opened directly.
        /// </summary>
        void OnImageCLick()
        {
            if (_FilmBase.Item is VodSerialFolder)
            {
                UicVodManager._m.OnMenuForFilmSubItems(_FilmBase, false);
            }
            else
            {
                UicVodManager._m.OnItemClick(_FilmBase, UicVodManager.EOpenMode.Open);
            }
        }

        public override void BeforeDestroy()
        {
            g_DirectAccess = null;
            if (_FilmBase != null)
                _FilmBase.SmallLogoLoaded -= FilmBase_SmallLogoLoaded;

            if (UicVodManager._m != null)
            {
                UicVodManager._m.VodProcessor.FileDetailsReceived -= VodProcessor_FileDetailsReceived;
                UicVodManager._m.bDescriptionMode = false;
            }

            base.BeforeDestroy();
        }
        private void FilmBase_SmallLogoLoaded(bool err, string fname, bool async, byte[] imageFromUrl)
        {
            _CoverImage.SetImage(fname, imageFromUrl);
        }

        public void OnAsyncImageUpdate(string fname, bool err)
        {
            _CoverImage.SetImage(fname, null);
        }

        /// <summary>
        /// Prefers the big cover and falls back to the small one when the big URL is empty or
        /// equals the small URL. RESULT_ERROR disables the cover, RESULT_WAITING sets nothing now,
        /// and any other result is used as the file name.
        /// </summary>
        void RequestImage(bool small)
        {
            string bigfname = "";
            string smallfname = _FilmBase.Item.GetSmallCoverUrl();

            if (!small)
            {
                bigfname = _FilmBase.Item.GetBigCoverUrl();
                if (String.IsNullOrEmpty(bigfname) || bigfname == smallfname)
                    small = true;
            }

            string fname = VodLogos.GetOrRequestImage2(small ? smallfname : bigfname, small, _FilmBase, this);

            if (fname == VodLogos.RESULT_ERROR)
            {
                _CoverImage.SetEnabled(false);
                fname = null;
            }
            else
            {
                if (fname == VodLogos.RESULT_WAITING)
                {
                    return;
                }

                SetLargeImage(fname);
            }
        }

        /// <summary>
        /// An empty name is ignored. If SetImage throws, the cover is disabled and the exception is
        /// not passed on.
        /// </summary>
        void SetLargeImage(string fname)
        {
            if (String.IsNullOrEmpty(fname))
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


        public override void AfterCreateLeftPanel()
        {
            // Details are requested with no delay only when the description is not ready yet. The
            // answer arrives through VodProcessor_FileDetailsReceived.
            if (!_FilmBase.IsReadyDescription)
            {
                UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.Description, TimeSpan.Zero);
            }
        }

        public override string GetCaption()
        {
            // In right-options mode the title goes in _RightSideCaption, so no panel caption is
            // returned.
            return _ContextParams.bRightOptionsMode ? null : _FilmBase.GetCaption();
        }

        public override bool IsNeedButtons()
        {
            return !bRightOptionsMode;
        }

        /// <summary>
        /// OK acts like clicking the cover, posted to the UI thread, and never closes the panel.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            if (!bRightOptionsMode)
            {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    OnImageCLick();
                });
            }
            return EResult.NoClose;
        }

        /// <summary>
        /// Moves the SmallLogoLoaded subscription from the old item to the new one before
        /// refreshing the fields. It then asks for details if the new item's description is not
        /// ready.
        /// </summary>
        public void OnSelect(VodNode item)
        {
            if (_FilmBase != null)
                _FilmBase.SmallLogoLoaded -= FilmBase_SmallLogoLoaded;

            _FilmBase = item;

            if(_RightSideCaption!=null)
            _RightSideCaption.SetText(_FilmBase.GetCaption());

            if (_FilmBase != null)
            {
                _FilmInfo = _FilmBase.FilmInfo_Get();
                _FilmBase.SmallLogoLoaded += FilmBase_SmallLogoLoaded;
            }

            SetAllFields();

            if (!item.IsReadyDescription)
            {
                UicVodManager._m.VodProcessor.RequestDetails(_FilmBase, ERequestDetailsTag.Description, TimeSpan.Zero);
            }
        }

        private void VodProcessor_FileDetailsReceived(VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            // FileDetailsReceived fires for any item, so answers for other films are ignored.
            if (film != _FilmBase)
                return;
            _FilmInfo = _FilmBase.FilmInfo_Get();
            // A CANCELED result is treated like success, so the normal description is shown and
            // not an error message.
            bool iserr = args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.NoError && args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.CANCELED;
            SetAllFields(iserr, args.GetSomeText());
        }

        /// <summary>
        /// Right-side display needs landscape and a SizeMode of Medium or larger, using the enum's
        /// order.
        /// </summary>
        public static bool IsPossibleInRightSize(DisplayState ds)
        {

            if (ds.IsPortrait)
                return false;

            return ds.SizeMode >= DisplayState.ESizeMode.Medium;
        }
    }



}
