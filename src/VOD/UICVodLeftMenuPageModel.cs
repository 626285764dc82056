/*
 * Shows the VOD film list as a left-menu page and keeps a status line under it. The constructor
 * builds the collection view and the status label. AfterCreateLeftPanel marks the page as working
 * and connects it to the shared UicVodManager. From then on the processor calls the
 * IVodProcessorOwner_* methods. These refill the collection with the received list, filtered by
 * the current search text. They also set the status line to an item count, a "Waiting" text or a
 * red error, and switch the waiting cursor. Clicks and long presses go to UicVodManager and
 * VodMenu. BeforeDestroy undoes the connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Loc;
using UIC;
using UIC.LeftMenuPages;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.UIElementModels;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace VOD
{
    /// <summary>
    /// Acts as the owner of its own collection view and as the UI owner that the VOD processor
    /// reports to.
    /// </summary>
    public class UICVodLeftMenuPageModel : LeftMenuPageModelContext, VodCollectionModel.IVodFilmsCollectionViewOwner, VodProcessor.IVodProcessorUIOwner
    {
        VodCollectionModel _VodCollectionModel;
        LabelModel _StatusLine;
        /// <summary>
        /// False until AfterCreateLeftPanel runs and false again from BeforeDestroy on.
        /// SendSimpleCommand and FilesReceived use it to decide whether the page may act.
        /// </summary>
        bool _bIsWorking = false;
        /// <summary>
        /// Holds the last command that arrived while the page was not working. SendSimpleCommand
        /// reports such a command as handled instead of acting on it.
        /// </summary>
        UIC.AppWindows.EUICSimpleCommands _DelayedCommand;
        /// <summary>
        /// Last cursor state passed to MouseManager, so SetMouseWait skips repeated calls. Progress
        /// also reads it to show progress text only while a wait is in effect.
        /// </summary>
        bool _OldWaitState;
        /// <summary>
        /// Points at the live page between construction and BeforeDestroy, and is null otherwise.
        /// </summary>
        internal static UICVodLeftMenuPageModel g_VodLeftMenuPageModelForSearch;

        /// <summary>
        /// False whenever no manager exists, so it can be read before StartUsing.
        /// </summary>
        bool bOnlineSearchMode { get { return UicVodManager._m != null && UicVodManager._m.bOnlineSearchMode; } }

        //////////////////////////////////////////////////////////////////////
        public UICVodLeftMenuPageModel(object parentView, LeftMenuPageModelContext.ContextParams cp)
            : base(cp)
        {
            // Registered before the views are built, so the static reference exists as soon as the
            // constructor starts.
            g_VodLeftMenuPageModelForSearch = this;
            CreateViews();
        }

        //////////////////////////////////////////////////////////////////////
        void CreateViews()
        {
            // Passes this page both as the model context and as the owner that receives clicks and
            // long presses.
            _VodCollectionModel = new VodCollectionModel(this, Creator.RootGroup, this);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _StatusLine = new LabelModel(this, Creator.RootGroup, "", false, true, false);
            _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder / 2);
        }

        //////////////////////////////////////////////////////////////////////
        bool _bNotSearchMode = true;
        /// <summary>
        /// Creation time of the page. SetMouseWait refuses to turn the wait cursor on during the
        /// first second after it, so quick early requests don't flash the cursor.
        /// </summary>
        DateTime _UtcPanelTime = DateTime.UtcNow;
        /// <summary>
        /// Order matters: the collection is initialised and the working flag is set before
        /// StartUsing. Processor callbacks that StartUsing may trigger therefore find the page
        /// ready.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            _VodCollectionModel.AfterInitPanel();
            _bIsWorking = true;
            UicVodManager.StartUsing(this);
        }

        //////////////////////////////////////////////////////////////////////
        public override void BeforeDestroy()
        {
            // The working flag drops before the manager is disconnected, so UI-thread work already
            // queued by FilesReceived sees it and returns without touching the view.
            g_VodLeftMenuPageModelForSearch = null;
            _bIsWorking = false;
            _VodCollectionModel.BeforeDestroy();
            UicVodManager.StopUsing();
            base.BeforeDestroy();
        }

        //////////////////////////////////////////////////////////////////////
        public override string GetCaption()
        {
            // With a running manager the caption follows the processor's current folder; otherwise
            // the page shows the localized "VOD".
            if (UicVodManager._m != null) return UicVodManager._m.VodProcessor.GetCurrentFolderCaption();
            return CPC.Loc.g.GetString("VOD");
        }

        //////////////////////////////////////////////////////////////////////
        public override bool IsNeedButtons()
        {
            return false;
        }

        //////////////////////////////////////////////////////////////////////
        public override bool IsCancelBackButton()
        {
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        public override bool OnCancel()
        {
            // Back navigation is decided by the processor; a false result lets the caller handle
            // Cancel itself.
            return UicVodManager._m.DoBack();
        }

        //////////////////////////////////////////////////////////////////////
        public override bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd)
        {
            // Serialises commands against each other on this instance.
            lock (this)
            {
                if (_VodCollectionModel == null)
                    return false;
                if (!_bIsWorking)
                {
                    _DelayedCommand = cmd;
                    return true;
                }
                switch (cmd)
                {
                    case UIC.AppWindows.EUICSimpleCommands.FocusToLastItem:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // Focuses the last row. With an empty list the index passed is 0 - 1 = -1.
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
                        return true;
                    case UIC.AppWindows.EUICSimpleCommands.FocusToFirstItem:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
                        return true;
                    case UIC.AppWindows.EUICSimpleCommands.BackFocusToMenuPanel:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // Re-applies the current focus index, so focus returns to the same row
                        // after the list regains focus.
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
                        return true;
                }
            }
            // Commands not listed above return false so the caller can process them.
            return false;
        }

        //////////////////////////////////////////////////////////////////////
        public override bool OnMenuButton()
        {
            if (_VodCollectionModel == null) return false;
            int iFocus = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            VodNode item = _VodCollectionModel.IVodCollectionModelView_GetItem(iFocus);
            // Shows the same menu as a long press on the focused row, but without first requesting
            // missing details.
            VodMenu.ShowLongPressMenu(this.OwnerAppWindow, item);
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        void ShowErrorResult(string err)
        {
            if (_VodCollectionModel == null) return;

            // Even on error, the page still shows whatever part of the received list matches the
            // search text. It then clears the wait cursor and puts the error in red.
            List<VodNode> whatToShow = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(this.OwnerAppWindow.ChannelSearchManager.GetCurrentText());
            _VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Getting, false, whatToShow);
            SetMouseWait(false);

            _StatusLine.SetText(err);
            _StatusLine.SetErrorColor(true);
        }

        //////////////////////////////////////////////////////////////////////
        void UpdateList(FilmsReceiverParams.EListStep step, bool IsFirst)
        {
            if (_VodCollectionModel == null) return;

            List<VodNode> whatToShow = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(this.OwnerAppWindow.ChannelSearchManager.GetCurrentText());
            _VodCollectionModel.ApplyList(step, IsFirst, whatToShow);
            AfterUpdateLine();
        }

        //////////////////////////////////////////////////////////////////////
        void AfterUpdateLine()
        {
            if (_VodCollectionModel == null) return;
            // The status line shows only the number of rows, for example "42".
            _StatusLine.SetText("" + _VodCollectionModel.IVodCollectionModelView_GetCount());
            _StatusLine.SetErrorColor(false);
        }

        //////////////////////////////////////////////////////////////////////
        #region IVodFilmsCollectionViewOwner

        ////////////////////////////////////////////////////////////////////////
        public void IVodFilmsCollectionViewOwner_OnClick(VodNode item, bool isSame)
        {
            // OnItemClick returns false when it could not act on the item, and the user then hears
            // the error sound.
            if (!UicVodManager._m.OnItemClick(item, UicVodManager.EOpenMode.Open))
                UiSounds.PlayError();
        }

        ////////////////////////////////////////////////////////////////////////
        public void IVodFilmsCollectionViewOwner_OnLockPress(VodNode item)
        {
            // Missing details are requested with the None tag, so their arrival triggers no
            // follow-up action. The menu opens at once and does not wait for them.
            if (!item.IsDataReady())
            {
                UicVodManager._m.VodProcessor.RequestDetails(item, ERequestDetailsTag.None);
            }
            VodMenu.ShowLongPressMenu(this.OwnerAppWindow, item);
        }
        #endregion

        //////////////////////////////////////////////////////////////////////
        #region IVodProcessorOwner

        ////////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_AfterStarted(string err)
        {
            if (String.IsNullOrEmpty(err))
                AfterUpdateLine();
            else
                ShowErrorResult(err);
        }

        ////////////////////////////////////////////////////////////////////////
        void SetMouseWait(bool waitMode)
        {
            // Only turning the wait cursor on is delayed. A request 0.4 s after creation gets no
            // cursor, while one at 1.5 s does. Turning it off is never delayed.
            if (waitMode)
            {
                if (DateTime.UtcNow - _UtcPanelTime < TimeSpan.FromSeconds(1))
                    return;
            }
            if (_OldWaitState == waitMode)
                return;

            _OldWaitState = waitMode;
            this.OwnerAppWindow.MouseManager.SetWaitingCursor(waitMode);
        }

        ////////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
        {
            if (_VodCollectionModel == null) return;

            // The collection is told about the request first, then the cursor and the localized
            // "Waiting" text follow.
            _VodCollectionModel.IVodCollectionModelView_BeforeRequest(beforeNewChannels);
            SetMouseWait(true);
            _StatusLine.SetText("" + CPC.Loc.g.GetString("Waiting"));
            _StatusLine.SetErrorColor(false);
        }

        ////////////////////////////////////////////////////////////////////////
        public void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst)
        {
            // The result is handled on the UI thread. The working flag is checked again inside,
            // because the page may be destroyed before the queued work runs.
            if (!_bIsWorking)
                return;

            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (!_bIsWorking)
                    return;
                // Updates the menu caption on each result, since the request may have moved to
                // another folder.
                this.OwnerAppWindow.LeftMenuPanelManager.SetMenuCaption(UicVodManager._m.VodProcessor.GetCurrentFolderCaption());

                if (!String.IsNullOrEmpty(p.Error))
                {
                    ShowErrorResult(p.Error);
                    // On error, the filtered list shown by ShowErrorResult is replaced right away
                    // by an empty list for the same step.
                    _VodCollectionModel.ApplyList(p.Step, IsFirst, new List<VodNode>());
                }
                else
                {
                    UpdateList(p.Step, IsFirst);
                    // The cursor is cleared only after the list and status line are refreshed.
                    SetMouseWait(false);
                }
            });
        }

        public void IVodProcessorOwner_Progress(string progress)
        {
            if (this._OldWaitState)
            {
                // Appends the progress text to "Waiting"; the text is ignored if no wait is in
                // effect.
                _StatusLine.SetText("" + CPC.Loc.g.GetString("Waiting") + " " + progress);
            }
        }

        public void IVodProcessorOwner_FileDetailsReceived(VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            SetMouseWait(false);

            // Warning counts as success here; any other non-NoError type ends with the error text.
            if (args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.NoError && args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.Warning)
            {
                ShowErrorResult(args.GetSomeText());
                return;
            }

            switch (tag)
            {
                // The tag routes the details back to the action that requested them: OpenIndo
                // reopens the info page, and FilmDoItem repeats the click that was waiting for
                // data.
                case ERequestDetailsTag.OpenIndo:
                    UicVodManager._m.OpenVodInfo(film);
                    break;
                case ERequestDetailsTag.FilmDoItem:
                    {
                        UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);
                    }
                    break;
            }
        }
        #endregion

        internal void OnSeachTextChanged(string txt)
        {
            // Filters locally as the user types, and only while the search box is bound to the VOD
            // source.
            if (this.OwnerAppWindow.ChannelSearchManager.IsVodFilderSource)
            {
                List<VodNode> whatToShow = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(this.OwnerAppWindow.ChannelSearchManager.GetCurrentText());
                _VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Getting, true, whatToShow);
                AfterUpdateLine();
            }
        }

        internal void OnSearchButton()
        {
            // Sends the search text to the processor as a name filter; results come back through
            // FilesReceived.
            UicVodManager._m.VodProcessor.SearchRequest(new VodFilterParams() { Name = this.OwnerAppWindow.ChannelSearchManager.GetCurrentText() });
        }
    }
}
