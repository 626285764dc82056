/*
 * A left-side page that shows VOD films in a collection view with a status line underneath, and
 * serves as owner of both that view and the VOD processor. The constructor publishes the instance
 * in a static field and builds the views. AfterCreateLeftPanel switches the page to working and
 * starts the shared VOD manager, and BeforeDestroy undoes these steps in reverse. Processor
 * callbacks rebuild the list from the processor's received nodes, filtered by the current search
 * text, then show either the item count or an error in the status line. File results are moved
 * onto the UI thread before they are applied.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.AppWindows;
using UIC.Controls.LongList;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIReceiver;
using VOD;
using ExchangeHub;


namespace UIC.RightSide.UicVOD
{
    public class UICVodLeftMenuPageModel : LeftSideBasePage, VodCollectionModel.IVodFilmsCollectionViewOwner, VodProcessor.IVodProcessorUIOwner
    {
		/// <summary>
		/// Reads the shared manager and is false whenever no manager instance exists.
		/// </summary>
		private bool bOnlineSearchMode { get { return UicVodManager._m!=null && UicVodManager._m.bOnlineSearchMode; } }

		/// <summary>
		/// Nothing here assigns this field after start, so the focus commands always ask the
		/// collection for focus before moving the focused item.
		/// </summary>
		private Boolean _bNotSearchMode = true;

        private VodCollectionModel _VodCollectionModel; 
        private UIElementModels.LabelModel _StatusLine;

        /// <summary>
        /// Set in AfterCreateLeftPanel and cleared in BeforeDestroy. It gates commands and
        /// processor callbacks so that nothing reaches a collection that is not ready or is being
        /// torn down.
        /// </summary>
        private bool _bIsWorking = false;
        /// <summary>
        /// Holds the last command that arrived before the page was working. A later early command
        /// overwrites an earlier one.
        /// </summary>
        private EUICSimpleCommands _DelayedCommand;

		/// <summary>
		/// Creation time of the page, used by SetMouseWait to hold back the waiting cursor during
		/// the first second.
		/// </summary>
		private DateTime _UtcPanelTime = DateTime.UtcNow;
		/// <summary>
		/// The last cursor state sent to the mouse manager. Progress also uses it to tell whether a
		/// wait is on screen.
		/// </summary>
		private bool _OldWaitState=false;

		/// <summary>
		/// Points at the live page so search code can reach OnSearchTextChanged and OnSearchButton.
		/// BeforeDestroy sets it back to null.
		/// </summary>
		internal static UICVodLeftMenuPageModel g_VodLeftMenuPageModelForSearch;

        public UICVodLeftMenuPageModel(object parentView, ContextParams cp)
            : base(cp)
        {
			g_VodLeftMenuPageModelForSearch = this;
			CreateViews();
        }

        private void CreateViews()
        {
            _VodCollectionModel = new VodCollectionModel(this, Creator.RootGroup, this);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _StatusLine = new LabelModel(this, Creator.RootGroup, "", false, true, false);
            _StatusLine.SetMargin(Dimentions.RoundEdgesIndentation, 0, Dimentions.RoundEdgesIndentation, Dimentions.LeftRightBorder / 2);
        }

		public override void AfterCreateLeftPanel()
		{
			_VodCollectionModel.AfterInitPanel();
			// The collection is initialised before the page is marked working, so any command or
			// callback that passes the working check finds it ready. The manager is started last.
			_bIsWorking = true;
			UicVodManager.StartUsing(this);
		}

        public override void BeforeDestroy()
        {
			// Cleared first so that UI callbacks still queued see a stopped page and return before
			// the collection is destroyed.
			_bIsWorking = false;
			g_VodLeftMenuPageModelForSearch = null;
			_VodCollectionModel.BeforeDestroy();
			UicVodManager.StopUsing();
			base.BeforeDestroy();
        }

        public override string GetCaption()
        {
			// With no manager the caption falls back to the localised "VOD" string.
			if (UicVodManager._m!=null)
				return UicVodManager._m.VodProcessor.GetCurrentFolderCaption();
			return CPC.Loc.g.GetString("VOD");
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
			// Back navigation is left to the manager. Its result tells the caller whether the
			// cancel was used up.
			return UicVodManager._m.DoBack();
		}

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
			// Locks on the page instance. Before the page is working, the command is only stored,
			// yet true is returned as if it had been handled.
			lock (this) {
				if (_VodCollectionModel == null)
					return false;

				if (!_bIsWorking)
				{
					_DelayedCommand = cmd;
					return true;
				}

				switch (cmd)
				{
					case EUICSimpleCommands.FocusToLastItem:
						if (_bNotSearchMode)
							_VodCollectionModel.IVodCollectionModelView_RequestFucus();
						// Focuses the last index, count minus one: with 10 items that is index 9.
						_VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetCount() - 1);
						return true;
					case EUICSimpleCommands.FocusToFirstItem:
						if (_bNotSearchMode)
							_VodCollectionModel.IVodCollectionModelView_RequestFucus();
						_VodCollectionModel.IVodCollectionModelView_SetFocusItem(0);
						return true;
					case EUICSimpleCommands.BackFocusToMenuPanel:
						if (_bNotSearchMode)
							_VodCollectionModel.IVodCollectionModelView_RequestFucus();
						// Re-applies the current focus index, which brings focus back to the list
						// without moving the selection.
						_VodCollectionModel.IVodCollectionModelView_SetFocusItem(_VodCollectionModel.IVodCollectionModelView_GetFocusIndex());
						return true;
				}
			}
            return false;
        }

        public override bool OnMenuButton()
        {
			if (_VodCollectionModel == null)
				return false;
			// The long-press menu opens for whichever item has focus.
			int index = _VodCollectionModel.IVodCollectionModelView_GetFocusIndex();
			VodNode filmNode = _VodCollectionModel.IVodCollectionModelView_GetItem(index);
            VodMenu.ShowLongPressMenu(OwnerAppWindow, filmNode);
            return true;
        }

        private void ShowErrorResult(string err)
        {
			if (_VodCollectionModel == null)
				return;
			// Even on error the list is rebuilt from locally received nodes with step Void, so
			// earlier results stay visible. After that the wait cursor is cleared and the message
			// is shown in error colour.
			List<VodNode> list = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(OwnerAppWindow.ChannelSearchManager.GetCurrentText());
			_VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Void, false, list);
			SetMouseWait(false);
            _StatusLine.SetText(err);
            _StatusLine.SetErrorColor(true);
        }

        private void UpdateList(FilmsReceiverParams.EListStep step, bool IsFirst)
        {
			if (_VodCollectionModel == null)
				return;
            // Takes the processor's received nodes filtered by the search text, or all of them
            // when there is no text.
            List<VodNode> list = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(OwnerAppWindow.ChannelSearchManager.GetCurrentText());
			_VodCollectionModel.ApplyList(step, IsFirst, list);
			AfterUpdateLine();
        }

		private void AfterUpdateLine()
		{
			if (_VodCollectionModel == null)
				return;
			// Once an update succeeds, the status line shows the item count in normal colour.
			_StatusLine.SetText(_VodCollectionModel.IVodCollectionModelView_GetCount().ToString());
			_StatusLine.SetErrorColor(false);
		}

		public void IVodFilmsCollectionViewOwner_OnClick(VodNode item, Boolean isSame)
		{
			 // An error sound plays when the manager refuses to open the item.
			 if (!UicVodManager._m.OnItemClick(item, UicVodManager.EOpenMode.Open))
                 UiSounds.PlayError();
		}

		public void IVodFilmsCollectionViewOwner_OnLockPress(VodNode item)
		{
			// Missing details are requested, but the menu opens right away either way.
			if (!item.IsDataReady())
			{
				UicVodManager._m.VodProcessor.RequestDetails(item);
			}
            VodMenu.ShowLongPressMenu(OwnerAppWindow, item);
		}

		public void IVodProcessorOwner_AfterStarted(string err)
		{
			if (String.IsNullOrEmpty(err))
			{
				AfterUpdateLine();
			}
			else
			{
				ShowErrorResult(err);
			}
		}


		private void SetMouseWait(bool waitMode)
		{
			// Requests to show the wait are ignored within one second of creation. For example, a
			// request at 0.4 s after creation does nothing and one at 1.2 s goes through. Clearing
			// is never delayed, and repeated states are dropped by the check below.
			if (waitMode && (DateTime.UtcNow - _UtcPanelTime).TotalSeconds < 1.0)
				return;

			if (_OldWaitState == waitMode)
				return;
			_OldWaitState = waitMode;
			OwnerAppWindow.MouseManager.SetWaitingCursor(waitMode);
		}

		public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
		{
			if (_VodCollectionModel == null)
				return;
			// The collection is told before the request starts and the status switches to the
			// localised "Waiting".
			_VodCollectionModel.IVodCollectionModelView_BeforeRequest(beforeNewChannels);
			SetMouseWait(true);
			_StatusLine.SetText(CPC.Loc.g.GetString("Waiting"));
			_StatusLine.SetErrorColor(false);
		}


		public void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst)
		{
			if (!_bIsWorking)
				return;
			// Runs on the UI thread. The working check is repeated because the page may be
			// destroyed between queueing the call and running it.
			CPC.PlatformDepended.Sync.UIRunAsync(()=> {
				if (!_bIsWorking)
					return;
				OwnerAppWindow.LeftSideManager.SetMenuCaption(UicVodManager._m.VodProcessor.GetCurrentFolderCaption());
				// Error path: the message is shown first, then the collection is given an empty
				// list for this step.
				if (!String.IsNullOrEmpty(p.Error))
				{
					ShowErrorResult(p.Error);
					_VodCollectionModel.ApplyList(p.Step, IsFirst, new List<VodNode>());	// such as item not found
				} else
				{
					UpdateList(p.Step, IsFirst);
					SetMouseWait(false);
				}
			});
		}

		public void IVodProcessorOwner_Progress(string progress)
		{
			// Progress text is added only while the wait cursor is shown. Otherwise the status
			// line stays as it is.
			if (_OldWaitState)
			{
				_StatusLine.SetText(CPC.Loc.g.GetString("Waiting") + " " + progress);
			}	// else proccess triead but waiting still not required
		}

		public void IVodProcessorOwner_FileDetailsReceived(VodNode film, ApiCommandErrorArgs args, ERequestDetailsTag tag)
		{
			SetMouseWait(false);
			// Both Good and Cancel go on to the tag dispatch. Any other result shows its text as
			// an error.
			if (args.Type != ApiCommandErrorArgs.EType.Good && args.Type != ApiCommandErrorArgs.EType.Cancel)
			{
				ShowErrorResult(args.GetSomeText());
				return;
			}

			// Any tag other than these two stops here once the wait cursor has been cleared.
			switch (tag)
			{
				case ERequestDetailsTag.TryPlayBy:
					UicVodManager._m.OnItemClick(film, UicVodManager.EOpenMode.Open);
					break;
				case ERequestDetailsTag.RequestInfo:
					UicVodManager._m.OpenVodInfo(film);
					break;
			}
		}


		internal void OnSearchTextChanged(string txt)
		{
			// Acts only when the search manager's source is the VOD filter. The received list is
			// filtered locally with IsFirst set to true.
			if (OwnerAppWindow.ChannelSearchManager.IsVodFilterSource)
			{
				// OnLocalSearchChanged
				List<VodNode> list = UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(OwnerAppWindow.ChannelSearchManager.GetCurrentText());
				_VodCollectionModel.ApplyList(FilmsReceiverParams.EListStep.Void, true, list);
				AfterUpdateLine();
			}
		}

		internal void OnSearchButton()
		{
			// Starts a processor search using the current text. Results come back through
			// IVodProcessorOwner_FilesReceived.
			UicVodManager._m.VodProcessor.SearchRequest(new VodFilterParams
			{
				Name = OwnerAppWindow.ChannelSearchManager.GetCurrentText()
			});
		}
    }
}
