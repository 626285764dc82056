/*
 * Shows a VOD film list whose content is driven by a shared VOD manager and its processor, which
 * report back through the owner callbacks on this page. The constructor builds the list model, a
 * divider and a status label, and AfterCreateLeftPanel starts the manager; BeforeDestroy stops it,
 * so the calls must come in that order. Each list the processor reports is filtered by the current
 * search text before it is given to the list model. The status line shows the filtered count, a
 * waiting text with progress, or an error. The _bIsWorking flag and a null list model both mark a
 * page that is not or no longer active, and most handlers return early in either case.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ChList;
using BaseTypes;
using CPC.Loc;

using ExchangeHub;
using CPC.Engines;
using VOD;
using VOD.VodSources;

using NoPCL;

using UIC.UIElementModels;
using UIC.LeftSide;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Layouts;
using UIC.PlatformDepended;
using UIC.PlatformDepended.API;
using UIC.RightSide.UicEpg;

namespace UIC.RightSide.UicVOD
{
    /// <summary>
    /// VOD list screen: shows the processor's films, the search filter and a status line with the
    /// item count or an error.
    /// </summary>
    public class UicVodPage : BaseDlgPanel
        , UIElementModels.VodCollectionModel.IVodFilmsCollectionViewOwner
        , VOD.VodProcessor.IVodProcessorUIOwner
        
    {
        /// <summary>
        /// Filled only through ApplyList. It is set to null in BeforeDestroy, and that null is what
        /// most handlers test to skip work after teardown.
        /// </summary>
        private VodCollectionModel _VodCollectionModel;
        private LabelModel _StatusLine;
        /// <summary>
        /// True from AfterCreateLeftPanel until BeforeDestroy. It is also read off the UI thread in
        /// IVodProcessorOwner_FilesReceived.
        /// </summary>
        private bool _bIsWorking = false;
        private VodSearchingImplementation _VodSearchingImplementation;
        /// <summary>
        /// Cast with "as", so it is null when the object parameter is not an IVodSource. It is
        /// handed to UicVodManager.StartUsing as it stands.
        /// </summary>
        private IVodSource _ParameterItem;
        /// <summary>
        /// Written by SendSimpleCommand while the page is not yet working.
        /// </summary>
        private EUICSimpleCommands _DelayedCommand;
        /// <summary>
        /// The last state sent to SetWaitingCursor, so repeated requests for the same state do not
        /// reach the mouse manager. IVodProcessorOwner_Progress also reads it to tell whether a
        /// wait is currently shown.
        /// </summary>
        private bool _OldWaitState = false;
        /// <summary>
        /// Creation time, used by the one-second grace period in SetMouseWait.
        /// </summary>
        private DateTime _UtcPanelTime = DateTime.UtcNow;
        /// <summary>
        /// When true, the focus commands first ask the list to take focus and then move the focused
        /// item.
        /// </summary>
        private bool _bNotSearchMode = true;

        internal static UicVodPage g_UicVodPageForSearch;

        public UicVodPage(ContextParams cp, DlgPanelInitParams p)
            : base(cp)
        {
            // Registered so the search and the info button can reach the current page; cleared in
            // BeforeDestroy.
            g_UicVodPageForSearch = this;
            this._ParameterItem = p.ObjectParam as IVodSource;
            // Uses the search text panel controller that the window's search manager has already
            // created. BeforeDestroy hands this implementation back to the search manager.
            this._VodSearchingImplementation = new VodSearchingImplementation(OwnerAppWindow.AppWindowSearchManager.TakeCreatedButNotUsedSearchTextPanelController(), this.OwnerAppWindow, this);
            CreateViews();
        }

        private void CreateViews()
        {
            // The page is passed both as the panel and as the owner that receives click,
            // long-press and select callbacks.
            _VodCollectionModel = new VodCollectionModel(this, this.Creator.RootGroup, this);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
            // Starts empty and later shows the count, the waiting text or an error. Its margins
            // keep it inside the rounded edges, with half the side border below it.
            _StatusLine = new LabelModel(this, Creator.RootGroup, "", false, true);
            _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder / 2);
        }

        #region implementation DialogPanel
        public override void AfterCreateLeftPanel()
        {
            _VodCollectionModel.AfterInitPanel();
            _bIsWorking = true;
            // The processor is connected only after the list model is initialised, because its
            // callbacks fill that model.
            UicVodManager.StartUsing(this, _ParameterItem);
        }

        public override void BeforeDestroy()
        {            
            // Cleared first, so any queued UI callbacks and detail replies return early before the
            // list model is set to null.
            _bIsWorking = false;
            g_UicVodPageForSearch = null;
            OwnerAppWindow.AppWindowSearchManager.OnBeforeDestroySearchTextPanelModel(this._VodSearchingImplementation);
            
            _VodCollectionModel.BeforeDestroy();
            _VodCollectionModel = null;
            // The manager is stopped only after the list model has been torn down.
            UicVodManager.StopUsing();
            base.BeforeDestroy();
        }

        public override string GetCaption()
        {
            // While a manager is active, the caption follows the processor's current folder.
            // Otherwise the localized "VOD" string is shown.
            if (UicVodManager._m != null)
                return UicVodManager._m.VodProcessor.GetCurrentFolderCaption();
            return g.GetString("VOD");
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
            if (UicVodManager._m == null)
                return false;
            // The manager decides whether Back was consumed. Without an active manager, false is
            // returned.
            return UicVodManager._m.DoBack();
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            // Locks on the page instance, so concurrent commands are handled one at a time.
            lock (this)
            {
                if (this._VodCollectionModel == null)
                    return false;

                // Before the panel works, only the latest command is kept; earlier ones are
                // overwritten.
                if (!_bIsWorking)
                {
                    _DelayedCommand = cmd;
                    return true;
                }

                switch (cmd)
                {
                    case EUICSimpleCommands.FocusToLastItem:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // With an empty list this asks for focus index -1.
                        this._VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
                        return true;
                    case EUICSimpleCommands.FocusToFirstItem:
                        if (_bNotSearchMode) this._VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        this._VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
                        return true;
                    case EUICSimpleCommands.BackFocusToMenuPanel:
                        if (_bNotSearchMode) _VodCollectionModel.IVodCollectionModelView_RequestFucus();
                        // Reapplies the current focus index, which returns focus to the item that
                        // was already focused.
                        this._VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
                        return true;
                    default:
                        break;
                }                
                
            }
            // Commands that are not listed, and calls reached after the switch, report that they
            // were not handled.
            return false;
        }

        public override bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            if (this._VodCollectionModel == null)
                return false;
            int index = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            // The menu mode is VOD for any focus position. It is returned through the ref result.
            result.MenuMode = LeftSide.EMenuMode.VodMenu;            
            return true;
        }
        #endregion

        #region VOD procesor

        void ShowErrorResult(string err)
        {
            if (this._VodCollectionModel == null)
                return;
            // The list is still refilled with the current search filter, so an error leaves the
            // last received films visible.
            List<VodNode> Nodes = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(_VodSearchingImplementation.CurrentText);
            // The filtered list is applied as a Source step that is not a first load.
            _VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Source, false, Nodes);
            SetMouseWait(false);
            _StatusLine.SetText(err);
            _StatusLine.SetErrorColor(true);
        }

        void UpdateList(FilmsReceiverParams.EListStep step, bool IsFirst)
        {
            if (this._VodCollectionModel == null)
                return;
            // Filtering with the current search text keeps an active filter in place when new data
            // arrives.
            List<VodNode> Nodes = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(_VodSearchingImplementation.CurrentText);
            _VodCollectionModel.ApplyList(step, IsFirst, Nodes);
            AfterUpdateLine();
        }
        void AfterUpdateLine()
        {
            if (this._VodCollectionModel == null)
                return;
            // Shows the count after filtering. For example, if 12 of 40 received films match the
            // search text, the status reads "12".
            _StatusLine.SetText(_VodCollectionModel.IVodCollectionModelView_GetCount().ToString());
            _StatusLine.SetErrorColor(false);
        }
        #region implementation IVodProcessorUIOwner
        public void IVodFilmsCollectionViewOwner_OnClick(VodNode item, bool isSame)
        {
            // OnItemClick returns false when it cannot act on the item, and the error sound then
            // plays.
            if (UicVodManager._m.OnItemClick(item))
                return;
            UiSounds.PlayError();
        }
        public void IVodFilmsCollectionViewOwner_OnLockPress(VodNode item)
        {
            // Details are requested with no delay when they are missing. The menu still opens at
            // once, and the later reply tagged ForMenu refreshes the status line.
            if (!item.IsReadyDescription())
                UicVodManager._m.VodProcessor.RequestDetails(item, ERequestDetailsTag.ForMenu, TimeSpan.Zero);
            VodMenu.ShowLongPressMenu(OwnerAppWindow, item);
        }

        public void IVodFilmsCollectionViewOwner_OnSelect(VodNode item)
        {
            // The selection is forwarded only while a film info page is registered.
            if (UicVodFilmInfoPage.g_DirectAccess != null)
            {
                UicVodFilmInfoPage.g_DirectAccess.OnSelect(item);                
            }
        }

        public void IVodProcessorOwner_AfterStarted(string err)
        {
            // On a start without error, the status shows the item count.
            if (string.IsNullOrEmpty(err))
            {
                AfterUpdateLine();
                return;
            }
            ShowErrorResult(err);
        }
        void SetMouseWait(bool waitMode)
        {
            // The wait cursor is not shown during the first second after the page is created, to
            // avoid a flash on quick loads; clearing it is never held back.
            if (waitMode && (DateTime.UtcNow - _UtcPanelTime) < TimeSpan.FromSeconds(1))
                return;
            // Skipping an unchanged state also stops the grace-period check from undoing a cursor
            // that is already shown.
            if (_OldWaitState == waitMode)
                return;
            _OldWaitState = waitMode;
            this.OwnerAppWindow.MouseManager.SetWaitingCursor(waitMode);
        }        
        public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
        {
            if(this._VodCollectionModel == null)
                return;
            _VodCollectionModel.IVodCollectionModelView_BeforeRequest(beforeNewChannels);
            SetMouseWait(true);
            _StatusLine.SetText(g.GetString("Waiting"));
            _StatusLine.SetErrorColor(false);
        }

        /// <summary>
        /// Called off the UI thread; the working flag is checked again on the UI thread because the
        /// page may have gone meanwhile.
        /// </summary>
        public void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst)
        {
            if (!_bIsWorking)
                return;
            // Marshals the update onto the UI thread asynchronously.
            CPC.PlatformDepended.Sync.UIRunAsync(new Action(
                delegate ()
                {
                    if (!_bIsWorking)
                        return;
                    // The menu caption is updated before the error check, so it shows the current
                    // folder even when an error is reported.
                    OwnerAppWindow.LeftSideManager.SetMenuCaption(UicVodManager._m.VodProcessor.GetCurrentFolderCaption());
                    if (!string.IsNullOrEmpty(p.Error))
                    {
                        ShowErrorResult(p.Error);
                        return;
                    }

                    UpdateList(p.Step, IsFirst);                    
                    // The wait cursor is cleared only after the list has been applied.
                    SetMouseWait(false);
                }
                )
                );
        }

        public void IVodProcessorOwner_Progress(string progress)
        {
            // Progress appears only while the wait cursor is on. During the first second, when the
            // wait is suppressed, progress text is not shown.
            if (_OldWaitState == true)
                _StatusLine.SetText(g.GetString("Waiting") + " " + progress);
        }

        public void IVodProcessorOwner_FileDetailsReceived(VodNode film, ExchangeHub.ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            if (!_bIsWorking || this._VodCollectionModel == null)
                return;
            // The wait is cleared before any branch, including the error branch.
            SetMouseWait(false);
            // Cached details count as success just like OK.
            if (args.Type != ApiCommandErrorArgs.EType.OK && args.Type != ApiCommandErrorArgs.EType.Cached)
            {
                ShowErrorResult(args.GetSomeText());
                return;
            }
            switch (tag)
            {
                // Replies with any tag not listed here change nothing further.
                default:
                    return;
                case ERequestDetailsTag.ForOpenWithDownload:
                    // No AfterUpdateLine call here, so the status text stays as it was.
                    UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);                    
                    return;
                case ERequestDetailsTag.ForInfoView:
                    AfterUpdateLine();                    
                    UicVodManager._m.OpenVodInfo(film);
                    return;
                // Once details arrive the item is ready, so this second OnItemClick plays or opens
                // it instead of requesting again.
                case ERequestDetailsTag.ForOpenCheckChildsWithDownload:
                    AfterUpdateLine();
                    UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);                    
                    return;
                case ERequestDetailsTag.ForMenu:
                    AfterUpdateLine();
                    return;
            }

        }
        #endregion implementation IVodProcessorUIOwner
        #endregion VOD procesor

        internal void OnSearchTextChanged(string txt)
        {
            // IsFirst is true here, unlike in ShowErrorResult, because a search change replaces
            // the list rather than continuing it.
            List<VodNode> Nodes = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(txt);
            _VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Source, true, Nodes);
            AfterUpdateLine();
        }

        /// <summary>
        /// Возможно результат пустой, только один из 2х запросов.
        /// </summary>
        public VOD.VodNode GetCurrentOfFirst()
        {
            // With no focused item but a non-empty list, the first item is returned. For example,
            // count 5 and index -1 returns item 0, while count 0 and index -1 returns null.
            int index = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
            if (index < 0 && _VodCollectionModel.IVodCollectionModelView_GetCount() > 0)
                index = 0;
            if (index < 0)
                return null;
            return _VodCollectionModel.IVodCollectionModelView_GetItem(index);
        }
    }
}
