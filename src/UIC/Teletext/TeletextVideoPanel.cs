/*
 * Shows teletext in the right-side area, using the current engine's TeletextApi together with a
 * subpage manager, a page-number control and a renderer from the subclass's render view.
 * AfterCreatePanel must run first: it fetches the render view, sets the channel's code page on the
 * parser, shows page 100 and starts a 250 ms timer. Each tick can enable the page-number control,
 * polls the engine for teletext state about every 500 ms, and pushes the newest status text to the
 * details label. Navigation from touch, the number control, the Home command and the subpage and
 * code-page buttons all comes down to SetPage. Work posted to the UI thread checks _Timer first,
 * so callbacks still queued after OnBeforeDestroyView clears it do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using UIC;
using UIC.LeftSide;
using UIC.RightSide.UicVOD;
using UIC.AppWindows;
using CPC.Engines;
using BaseTypes;

using UIC.UIElementModels.NumberUpDownPanel;
using UIC.DialogPanels;
using UIC.UIElementModels;

using CPC.Customization;
using NoPCL;
using BaseEngine;
using CPC;
using UIC.RightSide;
using static UIC.PlatformDepended.API;
using static CPC.Loc;
using ChList;


namespace UIC.Teletext
{
    public class TeletextVideoPanel : UicRightSideUiFragment, TeletextPageNumber.ITeletextPageNumberOwner
    {
        protected BaseEngine.TeletextApi _API;
        /// <summary>
        /// Subclasses supply the render view, and this base returns null. Every rendering call goes
        /// through the value stored in AfterCreatePanel.
        /// </summary>
        protected virtual ITeletextRenderView GetTeletextRenderView() => null;

        NoPCL.Timer _Timer;
        private ITeletextRenderView TeletextRenderView => _TeletextRenderView;
        private ITeletextRenderView _TeletextRenderView = null;

        public TeletextApi.ECodePage CurrentCodePage = TeletextApi.ECodePage.Unknow;
        internal TeletextCodepages _Codepages = new TeletextCodepages();

        internal TeletextSubPageManager _SubPages;

        /// <summary>
        /// Starts true so that the first timer tick enables the page-number control, and does so
        /// only once.
        /// </summary>
        bool _TeletextPageNumberDisabled = true;
        /// <summary>
        /// Must be assigned before AfterCreatePanel, which calls AfterCreate on it without a null
        /// check.
        /// </summary>
        internal TeletextPageNumber _TeletextPageNumber = null;

        internal LabelModel _Details = null;
        /// <summary>
        /// _UpdateString is written by the poll, and _LastUpdateString catches up once the UI
        /// thread has set the label. Any difference between them means a label update is still
        /// pending.
        /// </summary>
        string _LastUpdateString = "";
        string _UpdateString = "";
        /// <summary>
        /// Passed to GetTeletextState as the starting counter, and set to one past the last value
        /// the engine returned.
        /// </summary>
        uint _LastNumberUfUpdate;
        bool _First = true;
        internal string _SubPageCaption = CPC.Loc.g.GetString("Teletext_Subpage") + " ";
        /// <summary>
        /// MinValue makes the first tick poll at once.
        /// </summary>
        DateTime _LastGetStateTime = DateTime.MinValue;

        public TeletextVideoPanel(AppWindow wnd)
            : base(wnd)
        {

            // Without an engine _API stays null. The subpage manager is then given null, and the
            // API calls below are skipped.
            _API = null;
            BaseEngine.IBaseEngine eng = CPC.Engines.Main.Engines.Current;
            if (eng != null)
            {
                _API = eng.Engine_GetTeletextAPI();
            }
            _SubPages = new TeletextSubPageManager();
            _SubPages.Init(_API);

            // Makes this instance reachable from TeletextCommandPage until OnBeforeDestroyView
            // clears it.
            TeletextCommandPage.g_TeletextVideoPanel = this;

            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_InitMenuAfterVideoPanel);
        }

        public override void AfterCreatePanel()
        {
            _TeletextRenderView = GetTeletextRenderView();

            _TeletextPageNumber.AfterCreate();

            Channel chProg = CurrentChannelStore.UI_GetCurrent_Channel();

            // The code page is remembered per channel and handed to the parser when parsing is
            // turned on.
            CurrentCodePage = TeletextFunctions.GetCodePageByChannel(chProg);
            if (_API != null)
                _API.EnableParser(true, CurrentCodePage);

            _Codepages.OnChannel(chProg);

            TeletextRenderBase render = TeletextRenderView.ITeletextRenderView_GetRenderer();
            if (render != null)
            {
                render.SetPageNumber(100, 0);
                render.UpdateLastPage(1000);
            }

            TeletextRenderView.ITeletextRenderView_Invalidate();

            base.AfterCreatePanel();

            // Started last, after the render view and the page-number control are ready, because
            // OnTimer uses both.
            _Timer = NoPCL.API.Owner.Timer_Create(250, OnTimer, 0);
        }

        public override void OnBeforeDestroyView()
        {
            // Destroyed under the same lock OnTimer takes before posting UI work. A null _Timer
            // tells pending callbacks that the view is gone.
            lock (this)
            {
                if (_Timer != null)
                {
                    NoPCL.API.Owner.Timer_Destroy(_Timer);
                    _Timer = null;
                }
            }
            if (_API != null)
                _API.EnableParser(false, TeletextApi.ECodePage.Unknow);

            base.OnBeforeDestroyView();

            TeletextCommandPage.g_TeletextVideoPanel = null;
        }

        public void SelectPageByTouch(int num)
        {
            // Zero or negative numbers from a touch are ignored.
            if (num > 0)
                SetPage(num, 0, true);
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.Teletext_Home:
                    SetPage(100, 0, true);
                    return true;
            }
            return false;
        }

        internal void SubpageClick()
        {

            // Moves forward one subpage from the current one. If GetNextSubPage returns the same
            // number (for example, only one subpage exists), nothing changes.
            int subpage1 = _SubPages.GetValue();
            int subpage2 = _SubPages.GetNextSubPage(1, subpage1);
            if (subpage1 != subpage2)
            {
                SetPage(_SubPages.GetPageValue(), subpage2, false);
            }
        }

        internal void Codepage_Click()
        {
            int index;
            var strings = _Codepages.GetCaptionsList(out index);
            // The chosen code page goes to the API, is saved for the current channel, and updates
            // the button, and the page is then rebuilt and redrawn.
            PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(strings, index, CPC.Loc.g.GetString("M3u Codepage"), (int sel) =>
            {
                TeletextApi.ECodePage n = _Codepages.SetByCaption(strings[sel]);

                if (_API != null)
                    _API.SetCodePage(n);

                TeletextFunctions.SetCodePageByChannel(CurrentChannelStore.UI_GetCurrent_Channel(), n);

                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_UpdateCodepageButton);
                TeletextRenderView.ITeletextRenderView_GetRenderer().UpdatePage();
                TeletextRenderView.ITeletextRenderView_Invalidate();
            }, false);
        }

        internal void SetPage(int page, int subpage, bool try_subpage)
        {

            // Held true for the whole call and cleared at the end, around the SetValue calls on
            // the control.
            _TeletextPageNumber.bDisableEvents = true;

            _SubPages.SetPage(page, subpage);
            // If the subpage manager did not accept the requested page, only the number control
            // shows it and the renderer keeps its old page.
            if (page == _SubPages.GetPageValue())
            {
                if (!_SubPages.IsEnabled(subpage))
                {
                    // When the requested subpage is not available and try_subpage is set, the
                    // manager is reset to subpage 0 and the next subpage forward from 0 is taken.
                    if (try_subpage)
                    {
                        _SubPages.SetPage(page, 0);
                        subpage = _SubPages.GetNextSubPage(1, 0);
                        _SubPages.SetPage(page, subpage);
                    }
                }
                TeletextRenderView.ITeletextRenderView_GetRenderer().SetPageNumber(page, subpage);
                TeletextRenderView.ITeletextRenderView_GetRenderer().UpdateLastPage(1);
                TeletextRenderView.ITeletextRenderView_Invalidate();
                // The control shows the renderer's current page number, not the page argument.
                _TeletextPageNumber.SetValue(TeletextRenderView.ITeletextRenderView_GetRenderer().GetCurrentPageNumber());

                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_UpdateSubPages);
            }
            else
            {
                _TeletextPageNumber.SetValue(page);
            }
            _TeletextPageNumber.bDisableEvents = false;
        }

        void OnTimer()
        {

            if (_TeletextPageNumberDisabled)
            {
                _TeletextPageNumberDisabled = false;
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    _TeletextPageNumber.Enable(true);
                });
            }

            DateTime now = DateTime.UtcNow;
            // At 250 ms ticks this polls about every second tick, for example at 0 and 500 ms but
            // not at 250.
            if (now - _LastGetStateTime >= TimeSpan.FromMilliseconds(500))
            {
                _LastGetStateTime = now;
                DoGetTeletextState();
            }

            if (_UpdateString != _LastUpdateString)
            {
                lock (this)
                {
                    if (_Timer != null)
                    {
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            // The first label update also makes the number control focusable and
                            // gives it focus, once.
                            if (_First)
                            {
                                _First = false;
                                _TeletextPageNumber.BackFocusable();
                                _TeletextPageNumber.RequestFocus();
                            }
                            // Checked again on the UI thread, because the view may have been
                            // destroyed between posting and running.
                            if (_Timer != null)
                            {
                                if (_Details != null)
                                    _Details.SetText(_UpdateString);
                                _LastUpdateString = _UpdateString;
                            }
                        });
                    }
                }
            }
        }

        private void DoGetTeletextState()
        {

            // If the API is missing, the poll continues with empty lists and a counter of 0, so
            // _LastNumberUfUpdate becomes 1.
            uint lastNumberUfUpdate = 0;
            int transportStreamID = 0;
            List<int> activePageNumbers = new List<int>();
            List<int> activeSubPageNumbers = new List<int>();

            if (_API != null)
            {
                // A false result leaves the counter, subpages, status text and rendering unchanged
                // for this poll.
                if (!_API.GetTeletextState(_LastNumberUfUpdate, ref lastNumberUfUpdate, activePageNumbers, activeSubPageNumbers, ref transportStreamID))
                    return;
            }

            _LastNumberUfUpdate = lastNumberUfUpdate + 1;
            _SubPages.SubPageUpdate(activePageNumbers, activeSubPageNumbers);

            if (activePageNumbers.Count > 0)
            {
                // The status text comes from the last entry: page 100 with subpage 0 gives "100",
                // and page 100 with subpage 3 gives "100/3".
                int i = activePageNumbers.Count - 1;
                _UpdateString = activeSubPageNumbers[i] == 0 ?
                    (activePageNumbers[i].ToString()) :
                    (String.Format("{0}/{1}", activePageNumbers[i], activeSubPageNumbers[i]));
            }


            TeletextRenderBase renderer = TeletextRenderView.ITeletextRenderView_GetRenderer();
            if (renderer != null)
            {
                int renderedPage = -1;
                int renderedSubPage = -1;

                // The page is repainted when an entry matches both the current page and subpage;
                // entries for other subpages of the page are skipped.
                for (int n = 0; n < activePageNumbers.Count; n++)
                {
                    int page = activePageNumbers[n];
                    int subpage = activeSubPageNumbers[n];
                    if (renderer.GetCurrentPageNumber() == page)
                    {
                        if (renderer.GetCurrentSubPageNumber() == subpage)
                        {
                            renderedPage = page;
                            renderedSubPage = subpage;
                            break;
                        }
                    }
                }

                if (renderer != null)
                {
                    // Before the first render, or when the renderer lacks its current page, the
                    // first received entry for the current page number switches to that entry's
                    // subpage on the UI thread, whatever subpage was shown.
                    if (!TeletextRenderView.IsFirstRendered() || !renderer.IsCurrentPagePresent())
                    {
                        for (int i = 0; i < activePageNumbers.Count; i++)
                        {
                            int page = activePageNumbers[i];
                            int subpage = activeSubPageNumbers[i];
                            if (renderer.GetCurrentPageNumber() == page)
                            {
                                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                                {
                                    if (_Timer != null)
                                    {
                                        renderer.SetPageNumber(page, subpage);
                                        SetPage(page, subpage, false);
                                        renderedPage = page;
                                        renderedSubPage = subpage;
                                    }
                                });
                                break;
                            }
                        }
                    }
                }

                // A repaint is asked for only when the first loop found an exact page and subpage
                // match and UpdatePage reports a change. The invalidate is then posted to the UI
                // thread.
                if (renderedPage > 0)
                {
                    if (renderer.UpdatePage())
                    {
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            if (_Timer != null)
                            {
                                TeletextRenderView.ITeletextRenderView_GetRenderer().UpdateLastPage(1);
                                TeletextRenderView.ITeletextRenderView_Invalidate();
                            }
                        });
                    }
                }
            }

        }

        public delegate void OnTouchNumberHandler(int num);

        #region ITeletextPageNumberOwner 

        public void TeletextPageNumberOwner_OnChangePage(int page)
        {
            // A number typed into the control opens subpage 0, falling back to the next available
            // subpage.
            SetPage(page, 0, true);
        }

        public int TeletextPageNumberOwner_GetPageNumber()
        {
            // Falls back to 100 while no renderer is available.
            return TeletextRenderView.ITeletextRenderView_GetRenderer() != null ? TeletextRenderView.ITeletextRenderView_GetRenderer().GetCurrentPageNumber() : 100;
        }

        public void TeletextPageNumberOwner_DoNextPage(int direction)
        {
            // The subpage manager picks the neighbouring page for the direction. Getting the same
            // page back means there is no move.
            int n = _SubPages.GetNextPage(direction);
            if (n != _SubPages.GetPageValue())
            {
                SetPage(n, 0, true);
            }
        }

        #endregion ITeletextPageNumberOwner 

    }
}
