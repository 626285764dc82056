/*
 * Shows teletext on the right side. It takes the teletext API from the current engine, enables its
 * parser with the channel's code page when the panel is created, and disables the parser before
 * the view is destroyed. A 250 ms timer enables the page-number input on its first tick, polls the
 * decoder at most every 500 ms, and posts UI updates for the last-received-page label and for
 * re-rendering. Page changes from the number input, touch, the Home command, the sub-page button
 * and next/previous all go through SetPage, which keeps the sub-page manager, the renderer and the
 * number input in step. Code page choices are saved per channel.
 */
using BaseEngine.Binaries;
using BaseEngine.Binaries.AndroidHal;
using BaseEngine.Interface;
using BaseTypes.Record;
using CPC.MyDrawing;
using CPC.PlatformDepended;
using CPC.SideMenu;
using DataStore;
using DataStore.Base;
using DataStore.UserDefinedLists;
using ExchangeHub;
using NoPCL;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.AppWindows;
using UIC.DateTimeInterface;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Nez2d;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.NumberUpDownPanel.TeletextPageNumber;
using UIC.Utils;
using VOD;

namespace UIC.Teletext
{
    public class TeletextVideoPanel : UicRightSideUiFragment, ITeletextPageNumberOwner
    {
        /// <summary>
        /// Stays null when no engine is current; each call on it is guarded, and polling then goes
        /// on with empty lists.
        /// </summary>
        protected BaseEngine.TeletextApi    _API;
        internal TeletextCodepages          _Codepages = new TeletextCodepages();
        internal TeletextSubPageManager     _SubPages;
        Timer                               _Timer;

        internal UIElementModels.NumberUpDownPanel.TeletextPageNumber   _TeletextPageNumber;
        
        /// <summary>
        /// Cleared on the first timer tick, which enables the page-number input on the UI thread.
        /// </summary>
        bool _TeletextPageNumberDisabled = true;

        internal LabelModel             _Details; 

        private ITeletextRenderView     _TeletextRenderView;
        private ITeletextRenderView TeletextRenderView { get { return _TeletextRenderView; } }
        protected virtual ITeletextRenderView GetTeletextRenderView() { return null; }

        public BaseEngine.TeletextApi.ECodePage CurrentCodePage;

        /// <summary>
        /// Sequence number passed to GetTeletextState. After each successful poll it becomes the
        /// returned number plus one, so the next poll asks only for what arrived since.
        /// </summary>
        private uint        _LastNumberUfUpdate;
        /// <summary>
        /// _UpdateString is written by polling, and _LastUpdateString is set on the UI thread once
        /// the label shows it; a difference between the two triggers a label update.
        /// </summary>
        private string      _LastUpdateString = "";
        private string      _UpdateString = "";
        /// <summary>
        /// The first label update also moves focus to the page-number input, once.
        /// </summary>
        private bool        _First = true;

        internal string     _SubPageCaption = CPC.Loc.g.GetString("Teletext_Subpage") + " ";

        public delegate void OnTouchNumberHandler(int num);

        public TeletextVideoPanel(AppWindow wnd) : base(wnd)
        {
            _API = null;
            var eng = CPC.Engines.Main.Engines.Current;
            if (eng != null)
                _API = eng.Engine_GetTeletextAPI();

            _SubPages = new TeletextSubPageManager();
            _SubPages.Init(_API);

            TeletextCommandPage.g_TeletextVideoPanel = this;
            OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_InitMenuAfterVideoPanel);
        }

        /// <summary>
        /// This functions is called after create panel. After this DestroyView wil be called. On platforms which creates views once - on every compivle window.Load 
        /// </summary>
        public override void AfterCreatePanel()
        {
            // This method and the rest of the class use the render view without a null check, so a
            // derived class must return one from GetTeletextRenderView.
            _TeletextRenderView = GetTeletextRenderView();

            _TeletextPageNumber.AfterCreate();

            var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

            CurrentCodePage = TeletextFunctions.GetCodePageByChannel(ch);
            if (_API != null)
                _API.EnableParser(true, CurrentCodePage);

            _Codepages.OnChannel(ch);

            var renderer = TeletextRenderView.ITeletextRenderView_GetRenderer();
            if (renderer != null)
            {
                // Starts on page 100, sub-page 0, before any data has arrived.
                renderer.SetPageNumber(100, 0);
                renderer.UpdateLastPage(1000);
            }

            TeletextRenderView.ITeletextRenderView_Invalidate();

            base.AfterCreatePanel();


            // The timer is started last. A null _Timer is how posted UI actions and the timer body
            // tell that OnBeforeDestroyView has run.
            _Timer = API.Owner.Timer_Create(250, OnTimer, 0);
        }

        void OnTimer()
        {
            if (_TeletextPageNumberDisabled)
            {
                _TeletextPageNumberDisabled = false;

                Sync.UIRunAsync(() =>
                {
                    _TeletextPageNumber.Enable(true);
                });
            }

            var tnow = DateTime.UtcNow;
            // _LastGetStateTime starts at MinValue, so the first tick polls; after that, with 250
            // ms ticks, every second tick polls.
            if ((tnow - _LastGetStateTime) >= TimeSpan.FromMilliseconds(500))
            {
                _LastGetStateTime = tnow;
                DoGetTeletextState();
            }

            if (_UpdateString != _LastUpdateString)
            {
                // Shares a lock with OnBeforeDestroyView, so no update is posted after the timer
                // is destroyed. The posted action checks _Timer again because destruction may
                // happen before it runs.
                lock (this)
                {
                    if (_Timer != null)
                    {
                        Sync.UIRunAsync(() =>
                        {
                            if (_First)
                            { 
                                _First = false;
                                _TeletextPageNumber.BackFocusable();
                                _TeletextPageNumber.RequestFocus();
                            }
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

        /// <summary>
        /// This functions is called every time before touch panel is destoyed. On platforms which creates views once it can be called after every compile window
        /// </summary>
        public override void OnBeforeDestroyView()
        {
            lock(this)
            {
                if (_Timer != null)
                {
                    API.Owner.Timer_Destroy(_Timer);
                    _Timer = null;
                }
            }

            if (_API != null)
                _API.EnableParser(false, 0);

            base.OnBeforeDestroyView();

            // The static link is cleared only after the timer and parser are stopped.
            TeletextCommandPage.g_TeletextVideoPanel = null;
        }
        
        public void SelectPageByTouch(int num)
        {
            // Page numbers of zero or less are ignored; the sub-page is chosen by SetPage with
            // try_subpage.
            if(num > 0)
                SetPage(num, 0, true);
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            if(cmd == EUICSimpleCommands.Teletext_Home)
            {
                SetPage(100, 0, true);
                return true;
            }

            return false;
        }

        internal void SubpageClick()
        {
            int curSubPage = _SubPages.GetValue();

            // Steps forward one sub-page from the current one; when the manager returns the same
            // value, nothing changes.
            int nextSubpage = _SubPages.GetNextSubPage(1, curSubPage);
            if (curSubPage != nextSubpage)
                SetPage(_SubPages.GetPageValue(), nextSubpage, false);
        }

        internal void Codepage_Click()
        {
            int selIdx;
            var captions = _Codepages.GetCaptionsList(out selIdx);

            PlatformDialogs.ShowCustomListDlg(captions, selIdx, CPC.Loc.g.GetString("M3u Codepage"), (int sel) =>
            {
                // The chosen caption is mapped back to a code page, which is applied to the
                // decoder, stored for the current channel, and followed by a re-render so the page
                // shows in the new character set.
                var newSel = _Codepages.SetByCaption(captions[sel]);
                if (_API != null)
                    _API.SetCodePage(newSel);
                TeletextFunctions.SetCodePageByChannel(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), newSel);

                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_UpdateCodepageButton);
                TeletextRenderView.ITeletextRenderView_GetRenderer().UpdatePage();
                TeletextRenderView.ITeletextRenderView_Invalidate();
            }, false);
        }

        internal void SetPage(int page, int subpage, bool try_subpage)
        {
            // The number input's events stay off for the whole method while its value is set here,
            // and they are switched on again at the end.
            _TeletextPageNumber.bDisableEvents = true;
            _SubPages.SetPage(page, subpage);

            // If the sub-page manager accepted the page, the renderer moves to it; otherwise only
            // the number input shows the typed number. With try_subpage, an unavailable sub-page
            // is replaced by the next one after 0. For example, a request for 150/0 where sub-page
            // 0 is missing and GetNextSubPage(1, 0) gives 1 shows 150/1.
            if (page == _SubPages.GetPageValue())
            {
                // enter to page number event
                if (!_SubPages.IsEnabled(subpage))
                {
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

                _TeletextPageNumber.SetValue(TeletextRenderView.ITeletextRenderView_GetRenderer().GetCurrentPageNumber());
                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Teletext_UpdateSubPages);
            }
            else
                _TeletextPageNumber.SetValue(page);

            _TeletextPageNumber.bDisableEvents = false;
        }

        DateTime _LastGetStateTime = DateTime.MinValue;

        /// <summary>
        /// Does nothing if the API reports failure. Otherwise it feeds the received pages to the
        /// sub-page manager and sets the label from the last entry, as "123" when its sub-page is 0
        /// or "123/2" otherwise.
        /// </summary>
        void DoGetTeletextState()
        {
            uint new_number = 0;
            int page_count = 0;

            List<int> numbers = new List<int>();
            List<int> subpages = new List<int>();

            if (_API != null)
            {
                if (!_API.GetTeletextState(_LastNumberUfUpdate, out new_number, numbers, subpages, out page_count))
                    return;
            }

            _LastNumberUfUpdate = new_number + 1;
            _SubPages.SubPageUpdate(numbers, subpages);
            if (numbers.Count > 0)
            {
                int idx = numbers.Count - 1;
                if(subpages[idx] == 0)
                    _UpdateString = numbers[idx].ToString();
                else
                    _UpdateString = String.Format("{0}/{1}", numbers[idx], subpages[idx]);
            }

            var renderer = TeletextRenderView.ITeletextRenderView_GetRenderer();
            if (renderer != null)
            {
                int renderedPage = -1;
                int renderedSubPage = -1;

                // Only the first entry for the page on screen counts; a different sub-page of that
                // page is skipped and the search goes on.
                for (int i = 0; i < numbers.Count; i++)
                {
                    var page = numbers[i];
                    var subpage = subpages[i];

                    if (renderer.GetCurrentPageNumber() == page)
                    {
                        if(renderer.GetCurrentSubPageNumber() != subpage)
                        {
                            continue;
                        }

                        renderedPage = page;
                        renderedSubPage = subpage;

                        break;
                    }
                }

                // set first loaded page                
                if (renderer != null)
                {
                    // Until something is rendered, or while the current page is missing, the first
                    // received entry that matches the current page number is applied on the UI
                    // thread.
                    if (!TeletextRenderView.IsFirstRendered() || !renderer.IsCurrentPagePresent())
                    {
                        for (int i = 0; i < numbers.Count; i++)
                        {
                            var page = numbers[i];
                            var subpage = subpages[i];

                            if (renderer.GetCurrentPageNumber() == page)
                            {
                                Sync.UIRunAsync(() =>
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
                

                // rerender updaterd page
                if (renderedPage > 0 && renderer.UpdatePage())
                {
                    Sync.UIRunAsync(() =>  {
                        if (_Timer != null) {
                            TeletextRenderView.ITeletextRenderView_GetRenderer().UpdateLastPage(1);
                            TeletextRenderView.ITeletextRenderView_Invalidate();
                        }
                    });
                }
            }
        }

        #region ITeletextPageNumberOwner Members

        public void TeletextPageNumberOwner_OnChangePage(int page)
        {
            // Typed page numbers start at sub-page 0 and fall back to the first available
            // sub-page.
            SetPage(page, 0, true);
        }

        public int TeletextPageNumberOwner_GetPageNumber()
        {
            var renderer = TeletextRenderView.ITeletextRenderView_GetRenderer();
            // Without a renderer the number input is told page 100, matching the start page.
            if (renderer == null)
                return 100;

            return renderer.GetCurrentPageNumber();
        }

        public void TeletextPageNumberOwner_DoNextPage(int direction)
        {
            // An unchanged value from the sub-page manager means there is no page to move to.
            int newPage = _SubPages.GetNextPage(direction);
            if (newPage != _SubPages.GetPageValue())
                SetPage(newPage, 0, true);
        }

        #endregion
    }
}
