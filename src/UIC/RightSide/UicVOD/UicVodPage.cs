/*
 * Builds a film list model and a status label, then, once the left panel exists, marks itself
 * working and registers with UicVodManager, whose processor reports back through the owner
 * callbacks. Every list the page applies comes from SearchInReceivedListOrTakeAll with the current
 * search text, so a search filter stays in force when new results or errors arrive. The status
 * line shows the item count, a waiting text with progress, or an error in error color. Two guards
 * protect late callbacks: _bIsWorking, which is true only between AfterCreateLeftPanel and
 * BeforeDestroy, and _VodCollectionModel, which becomes null on destroy.
 */
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;

using UIC.ChannelList.Search;
using CPC.Customization;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;

namespace UIC.RightSide.UicVOD
{
    /// <summary>
    /// Catalogue page: shows the list of films and the status line and receives the callbacks of
    /// the VOD processor, some of which come from other threads.
    /// </summary>
    public class UicVodPage : UIC.DialogPanels.BaseDlgPanel, VodCollectionModel.IVodFilmsCollectionViewOwner, VOD.VodProcessor.IVodProcessorUIOwner
    {
        /// <summary>
        /// Created in CreateViews and set to null in BeforeDestroy; most methods return early when
        /// it is null.
        /// </summary>
        VodCollectionModel _VodCollectionModel;
        /// <summary>
        /// Shows the item count, "Waiting" plus any progress text, or an error text in error color.
        /// </summary>
        LabelModel _StatusLine;

        /// <summary>
        /// Its CurrentText filters every list that the processor callbacks apply.
        /// </summary>
        VodSearchingImplementation _VodSearchingImplementation;

        /// <summary>
        /// Null when ObjectParam is not an IVodSource, because of the "as" cast; it is handed to
        /// StartUsing once the panel exists.
        /// </summary>
        VOD.IVodSource _ParameterItem;

        #region Для поиска
        /// <summary>
        /// Static link used by the search and by the toolbar buttons; it is set in the constructor
        /// and cleared in BeforeDestroy.
        /// </summary>
        internal static UicVodPage g_UicVodPageForSearch;
        #endregion

        /// <summary>
        /// Read both before and inside the UI-thread callback in FilesReceived, so a callback that
        /// was queued before destroy does nothing.
        /// </summary>
        bool _bIsWorking = false;

        bool _bNotSearchMode = true;

        AppWindows.EUICSimpleCommands _DelayedCommand = AppWindows.EUICSimpleCommands.None;

        public UicVodPage(ContextParams cp, UIC.DialogPanels.DlgPanelInitParams p)
            : base(cp)
        {
            g_UicVodPageForSearch = this;
            _ParameterItem = p.ObjectParam as VOD.IVodSource;
            // Takes the search text panel controller the window's search manager has already
            // created; BeforeDestroy returns the implementation to the same manager.
            _VodSearchingImplementation = new VodSearchingImplementation(OwnerAppWindow.AppWindowSearchManager.TakeCreatedButNotUsedSearchTextPanelController(), OwnerAppWindow, this);
            CreateViews();
        }

        void CreateViews()
        {
            // Children are added to the root group in this order: list, divider, status line.
            _VodCollectionModel = new VodCollectionModel(this, Creator.RootGroup, this);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _StatusLine = new LabelModel(this, Creator.RootGroup, "", false, true, false);
            _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder / 2);
        }

        /// <summary>
        /// The processor is connected only after the list model is ready; commands that arrive
        /// earlier are kept in _DelayedCommand.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
            // The model finishes its setup before _bIsWorking becomes true, so SendSimpleCommand
            // never drives a view that is not ready.
            _VodCollectionModel.AfterInitPanel();
            _bIsWorking = true;
            // Registration comes after the flag is set, so callbacks fired while starting are not
            // dropped by the _bIsWorking checks.
            UicVodManager.StartUsing(this, _ParameterItem);
        }

        public override void BeforeDestroy()
        {
            // Cleared first, so queued UI callbacks return before they can reach the model that is
            // nulled below.
            _bIsWorking = false;
            g_UicVodPageForSearch = null;
            OwnerAppWindow.AppWindowSearchManager.OnBeforeDestroySearchTextPanelModel(_VodSearchingImplementation);
            _VodCollectionModel.BeforeDestroy();
            _VodCollectionModel = null;
            UicVodManager.StopUsing();
            base.BeforeDestroy();
        }

        #region IPlatformMenu Members
        public override string GetCaption()
        {
            // A null manager instance means it is not running, and the localized "VOD" caption is
            // used.
            return UicVodManager._m == null ? CPC.Loc.g.GetString("VOD") : UicVodManager._m.VodProcessor.GetCurrentFolderCaption();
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
            // With no manager instance the back key is not handled here.
            if (UicVodManager._m == null)
                return false;
            return UicVodManager._m.DoBack();
        }

        /// <summary>
        /// Focus commands that come before the page is working are stored and true is returned, so
        /// the caller does not handle them again somewhere else.
        /// </summary>
        public override bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd, AppWindows.UICSimpleCommandsArgs args)
        {
            // No other method in this class takes this lock.
            lock (this)
            {
                // After BeforeDestroy every command returns false.
                if (_VodCollectionModel == null) return false;
                if (!_bIsWorking)
                {
                    _DelayedCommand = cmd;
                    return true;
                }

                switch (cmd)
                {
                    case AppWindows.EUICSimpleCommands.FocusToLastItem:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // When the list is empty this asks for index -1.
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
                        return true;
                    case AppWindows.EUICSimpleCommands.FocusToFirstItem:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
                        return true;
                    case AppWindows.EUICSimpleCommands.BackFocusToMenuPanel:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // Sets the focus again on the index that already has it, so focus goes
                        // back to the same item.
                        _VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
                        return true;
                }
            }
            // Commands not listed above are left unhandled.
            return false;
        }
        
        public override bool OnMenuButton(LeftSide.MenuEventParams menuEventParams, ref LeftSide.MenuListResult result)
        {
            if (_VodCollectionModel == null) return false;
            int indexToFocus = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            // Tells the caller to show the VOD menu; the method always reports that it handled the
            // button while the model exists.
            result.MenuMode = LeftSide.EMenuMode.VodMenu;
            return true;
        }
        #endregion
        #region IVodCollectionModelPanelOwner
        void ShowErrorResult(string err)
        {
            if (_VodCollectionModel == null) return;
            // On error the list is still rebuilt from what was already received, filtered by the
            // current search text, with step HideNew and IsFirst false.
            System.Collections.Generic.List<VOD.VodNode> items = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(_VodSearchingImplementation.CurrentText);
            _VodCollectionModel.ApplyList(VOD.FilmsReceiverParams.EListStep.HideNew, false,  items);
            // An error ends the wait, so the cursor is released before the message is shown.
            SetMouseWait(false);

            _StatusLine.SetText(err);
            _StatusLine.SetErrorColor(true);
        }

        void UpdateList(VOD.FilmsReceiverParams.EListStep step, bool IsFirst)
        {
            if (_VodCollectionModel == null) return;
            // Uses the same filter as OnSearchTextChanged, so new pages respect the active search.
            System.Collections.Generic.List<VOD.VodNode> items = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(_VodSearchingImplementation.CurrentText);
            _VodCollectionModel.ApplyList(step, IsFirst, items);

            AfterUpdateLine();
        }

        void AfterUpdateLine()
        {
            if (_VodCollectionModel == null) return;
            // The count is of filtered items in the model: with 120 films received and 7 matching
            // the search, the line shows "7".
            _StatusLine.SetText(_VodCollectionModel.IVodCollectionModelView_GetCount().ToString());
            _StatusLine.SetErrorColor(false);
        }
        #endregion
        #region IVodCollectionModelOwner
        public void IVodFilmsCollectionViewOwner_OnClick(VOD.VodNode item, bool isSame)
        {
            // OnItemClick returning false only plays the error sound.
            if (!UicVodManager._m.OnItemClick(item, UicVodManager.EOpenMode.Open))
            {
                UIC.PlatformDepended.API.UiSounds.PlayError();
            }
        }
        public void IVodFilmsCollectionViewOwner_OnLockPress(VOD.VodNode item)
        {
            if (!item.IsReadyDescription)
            {
                // Details are requested at once, but the menu below opens without waiting for
                // them; when they arrive, the OpenLongPress tag only refreshes the status line.
                UicVodManager._m.VodProcessor.RequestDetails(item, VOD.ERequestDetailsTag.OpenLongPress, System.TimeSpan.Zero);
            }

            VodMenu.ShowLongPressMenu(OwnerAppWindow, item);
        }
        public void IVodFilmsCollectionViewOwner_OnSelect(VOD.VodNode item)
        {
            // The selection is forwarded only while an info page is open.
            if (UicVodFilmInfoPage.g_DirectAccess != null)
            {
                UicVodFilmInfoPage.g_DirectAccess.OnSelect(item);
            }
        }
        #endregion
        #region IVodProcessorUIOwner
        public void IVodProcessorOwner_AfterStarted(string err)
        {
            if (string.IsNullOrEmpty(err))
            {
                AfterUpdateLine();
            }
            else
            {
                ShowErrorResult(err);
            }
        }

        /// <summary>
        /// Set when the page is constructed; SetMouseWait measures the one-second grace period from
        /// here.
        /// </summary>
        System.DateTime _UtcPanelTime = System.DateTime.UtcNow;
        /// <summary>
        /// The last state sent to the cursor manager.
        /// </summary>
        bool _OldWaitState = false;

        /// <summary>
        /// Showing the wait cursor is skipped during the first second of the page's life, so quick
        /// loads do not flash it. Hiding it always goes through, and repeated equal states are
        /// ignored.
        /// </summary>
        void SetMouseWait(bool waitMode)
        {
            // Example: a request at 0.4 s shows no cursor, and when it ends at 0.9 s
            // SetMouseWait(false) finds _OldWaitState already false and returns. A request at 1.5
            // s turns the cursor on.
            if (waitMode && System.DateTime.UtcNow - _UtcPanelTime < System.TimeSpan.FromSeconds(1))
            { }
            else
            {
                if (_OldWaitState == waitMode)
                    return;
                _OldWaitState = waitMode;
                OwnerAppWindow.MouseManager.SetWaitingCursor(waitMode);
            }
        }

        public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
        {
            if (_VodCollectionModel == null) return;
            // The model is prepared for the request before the status line switches to "Waiting".
            _VodCollectionModel.IVodCollectionModelView_BeforeRequest(beforeNewChannels);
            SetMouseWait(true);
            _StatusLine.SetText(CPC.Loc.g.GetString("Waiting"));
            _StatusLine.SetErrorColor(false);
        }
        /// <summary>
        /// Called off the UI thread. _bIsWorking is checked again inside the UI call because the
        /// page may have been destroyed in between.
        /// </summary>
        public void IVodProcessorOwner_FilesReceived(VOD.FilmsReceiverParams p, bool IsFirst)
        {
            if (!_bIsWorking) return;
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (!_bIsWorking)
                {
                    return;
                }

                var owctrl = OwnerAppWindow.LeftSideManager;
                // The caption follows the processor's current folder on every receive, the error
                // path included.
                owctrl.SetMenuCaption(UicVodManager._m.VodProcessor.GetCurrentFolderCaption());

                if (!string.IsNullOrEmpty(p.Error))
                {
                    ShowErrorResult(p.Error);
                }
                else
                {
                    UpdateList(p.Step, IsFirst);
                    SetMouseWait(false);
                }
            });
        }

        public void IVodProcessorOwner_Progress(string progress)
        {
            // Progress is shown only while the wait cursor is on, so it is ignored during the
            // first second and after the wait ends.
            if (_OldWaitState)
            {
                _StatusLine.SetText(CPC.Loc.g.GetString("Waiting") + " " + progress);
            }
        }
        /// <summary>
        /// On success the tag says which action waited for the details: clicks and descriptions run
        /// again, and a long press only refreshes the status line.
        /// </summary>
        public void IVodProcessorOwner_FileDetailsReceived(VOD.VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, VOD.ERequestDetailsTag tag)
        {
            // Unlike FilesReceived, this runs on the caller's thread with no UIRunAsync.
            if (!_bIsWorking || _VodCollectionModel == null)
                return;
            SetMouseWait(false);
            // Warning counts as success here, together with NoError.
            if (args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.NoError && args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.Warning)
            {
                ShowErrorResult(args.GetSomeText());
            }
            else
            {
                switch (tag)
                {
                    case  VOD.ERequestDetailsTag.DoItemChannelWhenFirstVodList:
                        AfterUpdateLine();
                        // The result of OnItemClick is ignored here, so a failed open plays no
                        // error sound, unlike a direct click.
                        UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);
                        break;
                    case VOD.ERequestDetailsTag.OpenVodInfo:
                        AfterUpdateLine();
                        UicVodManager._m.OpenVodInfo(film);
                        break;
                    case VOD.ERequestDetailsTag.DoItemChannel:
                        // This tag leaves the status line unchanged.
                        UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);
                        break;
                    case VOD.ERequestDetailsTag.OpenLongPress:
                        AfterUpdateLine();
                        break;
                }
                
            }
        }
        #endregion
        #region internal functions 
        internal void OnSearchTextChanged(string txt)
        {
            // Filters the received list with the new text; IsFirst is passed as true here, unlike
            // the error path.
            System.Collections.Generic.List<VOD.VodNode> items = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(txt);
            _VodCollectionModel.ApplyList(VOD.FilmsReceiverParams.EListStep.HideNew, true, items);
            AfterUpdateLine();
        }
        #endregion
        #region Для BarButtons
        /// <summary>
        /// Returns the focused item, or the first item when nothing has focus, or null for an empty
        /// list.
        /// </summary>
        public VOD.VodNode GetCurrentOfFirst()
        {
            // Example: focus index -1 with 5 items gives index 0 and the first item; -1 with an
            // empty list stays -1 and returns null.
            int index = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            if (index < 0 && _VodCollectionModel.IVodCollectionModelView_GetCount() > 0)
                index = 0;
            return index >= 0 ? _VodCollectionModel.IVodCollectionModelView_GetItem(index) : null;
        } 
        #endregion
    }
}
