/*
 * Drives the left panel's search text box. It picks a search mode (channel numbers, letters typed
 * with remote digits, normal characters or voice) from the input type and the key that started the
 * search. It configures the panel and _RcNumberTextBoxHelper for that mode and sends typed text
 * either to the channel list state or to the VOD search page. Every mode change goes through
 * SwitchSearchModeView, while the panel's key, focus, menu and text callbacks arrive through
 * ISearchTextPanelOwner. TimerForDelayOpenFirstChannel is restarted as text changes, so a pause in
 * typing opens the first match. The view must call OnDestroy to dispose the timer and unhook from
 * the channel list state.
 */
namespace UIC.Managers.Search
{
    using CPC.Helpers;
    using CPC.PlatformDepended;
    using CPC.UI.UIChList;
    using System;
    using UIC.Actions;
    using UIC.AppWindows;
    using UIC.Helpers;
    using UIC.UIElementModels;

    internal class SearchTextPanelModelOwner : ISearchTextPanelOwner
    {
        /// <summary>
        /// Null after OnDestroy; SwitchSearchModeView, GetText, Resetore, OnSearchButton and
        /// OnTextChanged return early in that case.
        /// </summary>
        protected SearchTextPanelModel _SearchTextPanel = null;
        private RcNumberTextBoxHelper _RcNumberTextBoxHelper;
        private TimerForDelayOpenFirstChannel _TimerForDelayOpenFirstChannel = null;

        /// <summary>
        /// Written only by SwitchSearchModeView and OnDestroy.
        /// </summary>
        protected ESearchMode _SearchMode = ESearchMode.Disabled;


        public enum ESearchMode
        {
            Disabled,

            RcChannelNumbers,
            RcCharsByNumbers,
            NormalChars,
            Voice,
        }

        public AppWindows.AppWindow OwnerAppWindow
        {
            get
            {
                return this._SearchTextPanel.OwnerAppWindow;
            }
        }

        public ESearchMode SearchMode
        {
            get
            {
                return _SearchMode;
            }
        }

        public enum ESearchSource
        {
            Channels,
            VodFilter,
            VodOnlineRequest,
        }

        /// <summary>
        /// A VOD page registered for search takes priority over channels. The result is VodFilter
        /// when the source flags lack OnlyFilters, and VodOnlineRequest when they include it.
        /// </summary>
        public ESearchSource SourceMode
        {
            get
            {
                if (VOD.UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
                {
                    if ((VOD.UicVodManager._m.VodProcessor.GetSourceFlags() & VOD.EGetSourceFlags.OnlyFilters) != VOD.EGetSourceFlags.OnlyFilters)
                    {
                        return ESearchSource.VodFilter;
                    }
                    else
                    {
                        return ESearchSource.VodOnlineRequest;
                    }
                }
                else
                {
                    return ESearchSource.Channels;
                }
            }
        }

        public SearchTextPanelModelOwner(SearchTextPanelModel searchtextpanel)
        {
            _SearchTextPanel = searchtextpanel;
            _SearchTextPanel.SetOwner(this);
            // _SearchMode already starts as Disabled, so this call takes the same-mode branch and
            // does nothing more. That branch does not touch _RcNumberTextBoxHelper, which is only
            // created on the next line.
            this.SwitchSearchModeView(ESearchMode.Disabled, MyKeycode.Unknown);
            _RcNumberTextBoxHelper = new RcNumberTextBoxHelper();
            OwnerAppWindow.UIChListState.OnStopSearchMode += State_OnStopSearchMode;
            _TimerForDelayOpenFirstChannel = new TimerForDelayOpenFirstChannel(this);
            
        }

        public bool IsForceRequestSearchButton()
        {
            return SourceMode == ESearchSource.VodOnlineRequest;
        }


        /// <summary>
        /// Need manual call from View interface. Because it comes from virtual method in view interface ez. control.
        /// </summary>
        public virtual void OnDestroy()
        {
            // After this, _SearchTextPanel is null, so only members that check it stay usable.
            if (_TimerForDelayOpenFirstChannel != null)
                _TimerForDelayOpenFirstChannel.Dispose();
            _TimerForDelayOpenFirstChannel = null;
            OwnerAppWindow.UIChListState.OnStopSearchMode -= State_OnStopSearchMode;
            _SearchMode = ESearchMode.Disabled;
            _SearchTextPanel = null;
            _RcNumberTextBoxHelper.OnDestroy();

        }

        internal bool bSearchFinished = false;
        /// <summary>
        /// Raised when the channel list state ends search: marks the search finished and resets to
        /// Disabled, which clears the text and hides the keyboard.
        /// </summary>
        private void State_OnStopSearchMode()
        {
            bSearchFinished = true;
            SwitchSearchModeView(ESearchMode.Disabled, MyKeycode.Unknown);
        }


        /// <summary>
        /// Switch virtual keyboard type, and requst focus if need !! 
        /// </summary>
        virtual public void SwitchSearchModeView(ESearchMode mode, MyKeycode key)
        {
            if (_SearchTextPanel == null)
                return;

            bool b;
            // Full reconfiguration happens only on a real mode change. Re-entering the current
            // mode only seeds the typed character and refocuses.
            if (_SearchMode != mode)
            {
                _SearchMode = mode;

                if (InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode())
                    _SearchTextPanel.SetNotShowVirtualKeyboard(true);

                _RcNumberTextBoxHelper.EnableCharByNumberMode(_SearchMode == ESearchMode.RcCharsByNumbers);

                _SearchTextPanel.EnableSearchMode(_SearchMode != ESearchMode.Disabled);

                if (_SearchMode == ESearchMode.Voice)
                    VoiceManager.RequestVoiceToText(this._SearchTextPanel);

                if (_SearchTextPanel != null)
                {
                    // The text is cleared first. On Windows platforms it is then seeded with the
                    // opening key's character, so that key becomes the first search character.
                    // RcCharsByNumbers is excluded because that digit goes through
                    // _RcNumberTextBoxHelper instead.
                    _SearchTextPanel.Text = "";
                }

                if (_SearchMode != ESearchMode.Disabled)
                {
                    if (CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform && _SearchTextPanel != null && _SearchMode != ESearchMode.RcCharsByNumbers)
                    {
                        string s = key.KeyCode2Char();
                        if (_SearchTextPanel.Text != s)
                        {
                            _SearchTextPanel.Text = s;
                            // Checked again after assigning Text, since the panel may have been
                            // released during that assignment.
                            if (_SearchTextPanel == null)
                                return;
                            _SearchTextPanel.ResetSelectionAndCursorToEnd();
                        }
                    }

                }
                else
                {
                    if (_SearchTextPanel != null)
                    {
                        _SearchTextPanel.HideKeyboard();
                    }
                }


                // Letters-by-digits input stays off in the RadioOnRight and RadioOnTop2 video
                // layouts, even in RcCharsByNumbers mode.
                b = _SearchMode == ESearchMode.RcCharsByNumbers;
                if (b)
                {
                    EVideoPanelMode p = _SearchTextPanel.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                    if (p == EVideoPanelMode.RadioOnRight || p == EVideoPanelMode.RadioOnTop2)
                        b = false;
                }
                _RcNumberTextBoxHelper.EnableSearchMode(b, _SearchTextPanel, key);


                if (_SearchMode != ESearchMode.Disabled)
                    _SearchTextPanel.DoRequestFocus();

                bool b_IsEmptyTextResult;
                // Passing null when Disabled clears the channel search; the flag says whether
                // digits are channel numbers. When the state reports an empty-text result, the
                // auto-open timer starts (Start itself ignores Disabled and RcCharsByNumbers).
                OwnerAppWindow.UIChListState.OnSearchOrNull(_SearchMode != ESearchMode.Disabled ? _SearchTextPanel.Text : null, _SearchMode == ESearchMode.RcChannelNumbers, out b_IsEmptyTextResult);
                if (b_IsEmptyTextResult && _TimerForDelayOpenFirstChannel != null)
                    _TimerForDelayOpenFirstChannel.Start();


                if (_SearchTextPanel.OwnerAppWindow.LeftMenuPanelCaptionModel != null)
                    _SearchTextPanel.OwnerAppWindow.LeftMenuPanelCaptionModel.UpdateState3();

            }
            else
            {
                if (_SearchMode != ESearchMode.Disabled)
                {
                    // Same active mode again: a digit, or a key from Q to Slesh, replaces the
                    // whole text with that key's character instead of appending.
                    if ((key >= MyKeycode.Num0 && key <= MyKeycode.Num9) ||
                        (key >= MyKeycode.Q && key <= MyKeycode.Slesh))
                    {
                        string s = key.KeyCode2Char();
                        _SearchTextPanel.Text = s;
                        if (_SearchTextPanel == null)
                            return;
                        _SearchTextPanel.ResetSelectionAndCursorToEnd();
                    }

                    _SearchTextPanel.DoRequestFocus();
                }
            }
        }


        public string GetText()
        {
            if (_SearchTextPanel == null)
                return "";
             return _SearchTextPanel.Text;
        }

        /// <summary>
        /// Restores saved search text. A non-empty string first switches to mode m; an empty one
        /// leaves the mode as it is. The timer is stopped afterwards so the restored text does not
        /// trigger an automatic open.
        /// </summary>
        public void Resetore(string s, ESearchMode m)
        {
            if (_SearchTextPanel != null)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    this.SwitchSearchModeView(m, MyKeycode.Unknown);
                }
                _SearchTextPanel.Text = s;

                if (_TimerForDelayOpenFirstChannel != null)
                    _TimerForDelayOpenFirstChannel.Stop();
            }
        }

        public bool BackPressed()
        {
            // True tells the caller the back press was used to leave search.
            if (_SearchTextPanel.bSearchMode)
            {
                SwitchSearchModeView(ESearchMode.Disabled, MyKeycode.Unknown);
                return true;
            }
            return false;
        }

        public void OnAnyKey()
        {
            // While searching, every key pushes the auto-open deadline back.
            if (_SearchMode == ESearchMode.Disabled)
                return;

            if (_TimerForDelayOpenFirstChannel != null)
                _TimerForDelayOpenFirstChannel.OnAnyKey();

        }

        public void OnSearchButton(UIC.Helpers.UICKeyEventArgs args)
        {
            if (_SearchTextPanel == null)
                return;

            var bNumber = args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9;
            // A non-digit key ends the OnlyNumbers keyboard mode before the search mode is chosen.
            if (!bNumber && InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.OnlyNumbers)
            {
                InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.HardwareKeyboard;
            }

            var bFromVirtKeyboard = PlatformDepended.API.VirtKeyboard.IsEventFromVirtualKeyboard(args.NativeEventArgs);

            // Default mapping from RcKeyboardMode: Voice gives Voice, TextByRcNumbers gives
            // RcCharsByNumbers, anything else gives NormalChars. The Search key on a touch device
            // with a virtual keyboard and no remote forces NormalChars. A digit gives
            // RcChannelNumbers when the current tree has channel numbers, but a virtual-keyboard
            // event still ends in NormalChars.
            ESearchMode mode = InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice ? ESearchMode.Voice :
                             (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers ?
                              ESearchMode.RcCharsByNumbers : ESearchMode.NormalChars);
            if (args.Key == MyKeycode.Search)
            {
                if (PlatformDepended.API.VirtKeyboard.IsPresent() && !InputTypeManager.bRcPressent && InputTypeManager.bTouchPressent)
                {
                    mode = ESearchMode.NormalChars;
                }
            }
            else
            {
                if (bNumber)
                {
                    var tree = ChList.ChannelList._m.GetCurrentTree();
                    if (tree != null && tree.Info_IsChannelNumbersPresent())
                    {
                        mode = ESearchMode.RcChannelNumbers;
                    }
                }

                // detect virtual keyboard
                if (bFromVirtKeyboard)
                {
                    mode = ESearchMode.NormalChars;
                }
                
            }

            this._SearchTextPanel.SetNotShowVirtualKeyboard(bFromVirtKeyboard || UIC.InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode());
            this.SwitchSearchModeView(mode, args.Key);

            // The key that opened search is then fed to the number helper so it is not lost; the
            // Search key and Unknown are skipped.
            if (args.Key != MyKeycode.Unknown && MyKeycode.Search != args.Key)
                _RcNumberTextBoxHelper.KeyProcessor(args, false);
        }


        #region ISearchTextPanelOwner
        virtual public void ISearchTextPanelOwner_OnEnterKey(string t)
        {
            // Enter in a channel search goes to the channel list state, and for VodOnlineRequest
            // it runs the VOD page's search. VodFilter does nothing here because filtering follows
            // text changes.
            if (SourceMode == ESearchSource.Channels)
            {
                OwnerAppWindow.UIChListState.OnKeyEnter();
            }
            else
            {
                if (SourceMode == ESearchSource.VodOnlineRequest)
                {
                    if (VOD.UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
                    {
                        VOD.UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSearchButton();
                    }
                }
            }
        }

        virtual public void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled)
        {
            // Any key counts as activity against sleep, even when search is disabled.
            this._SearchTextPanel.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
            if (_SearchMode == ESearchMode.Disabled)
                return;

            // voice request...
            if (_SearchMode == ESearchMode.Voice && UicArgs.UpdatedKey.IsOKKey())
            {
                // In Voice mode, OK restarts recognition on key-down and is consumed on key-up;
                // handled is left as passed in.
                if (UicArgs.bIsDown)
                    VoiceManager.RequestVoiceToText(this._SearchTextPanel);
                return;
            }

            // In the two digit modes, virtual-keyboard input or a key strictly between Q and NoKey
            // first switches to NormalChars.
            if (_SearchMode != ESearchMode.NormalChars && _SearchMode != ESearchMode.Voice)
            {
                if (UicArgs.SourceType == UICKeyEventArgs.ESourceType.VirtualKeyboard)
                {
                    this.SwitchSearchModeView(ESearchMode.NormalChars, MyKeycode.Unknown);
                }


                if (UicArgs.Key > MyKeycode.Q && UicArgs.Key < MyKeycode.NoKey)
                {
                    this.SwitchSearchModeView(ESearchMode.NormalChars, MyKeycode.Unknown);
                }
            }

            // A long press of 0 toggles between RcChannelNumbers and RcCharsByNumbers and updates
            // RcKeyboardMode to match. Both the down and up events are marked handled, so the
            // digit is never typed.
            if (UicArgs.Key == MyKeycode.Num0 && UicArgs.bIslongPress)
            {
                if (UicArgs.bIsDown)
                {
                    // delayed !! For prevent redraw sync conflict
                    Sync.UIRunAsync(() =>
                    {
                        if (_SearchTextPanel != null)
                        {
                            if (this._SearchMode == ESearchMode.RcChannelNumbers)
                            {
                                UIC.InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.TextByRcNumbers;
                                this.SwitchSearchModeView(ESearchMode.RcCharsByNumbers, MyKeycode.Unknown);
                            }
                            else if (this._SearchMode == ESearchMode.RcCharsByNumbers)
                            {
                                UIC.InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.VirtualKeyboard;
                                this.SwitchSearchModeView(ESearchMode.RcChannelNumbers, MyKeycode.Unknown);
                            }
                        }
                    });
                }
                handled = true;
                return;
            }


            // All other keys go to the number helper; the flag tells it whether digits map to
            // letters.
            handled = _RcNumberTextBoxHelper.KeyProcessor(UicArgs, _SearchMode == ESearchMode.RcCharsByNumbers);
        }

        public void ISearchTextPanelOwner_OnMenu()
        {
            this._SearchTextPanel.ShowPopupKeyboardTypeDialog(OnShowPopupKeyboardTypeDialogResult);
        }

        protected void OnShowPopupKeyboardTypeDialogResult(object sender, EventArgs ar)
        {
            // Rebuilds the mode from the keyboard type chosen in the popup, using the same mapping
            // as OnSearchButton.
            ESearchMode mode = (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice ? ESearchMode.Voice :
                                    (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers ?
                                    ESearchMode.RcCharsByNumbers : ESearchMode.NormalChars));
            this.SwitchSearchModeView(mode, MyKeycode.Unknown);
        }

        virtual public void ISearchTextPanelOwner_OnTextBoxPanelFocus()
        {
            // On focus, NormalChars with virtual keyboard input shows the on-screen keyboard,
            // while RcCharsByNumbers sends the SearchMode command to the window.
            if (_SearchMode == ESearchMode.NormalChars && InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.VirtualKeyboard)
            {
                if (InputTypeManager.bTouchPressent || _SearchMode != ESearchMode.RcChannelNumbers)
                {
                    _SearchTextPanel.ShowKeyboard();
                }
            }

            if (_SearchMode == ESearchMode.RcCharsByNumbers)
            {
                this._SearchTextPanel.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
            }
        }

        public void ISearchTextPanelOwner_OnTextChanged(string txt)
        {
            if (_SearchTextPanel != null)
            {
                try
                {

                    // Stays false for VOD sources, so there the timer is always started or stopped
                    // by the text; for channels the state's result can skip that step.
                    bool bSetEmptyText = false;
                    this._SearchTextPanel.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();

                    if (SourceMode == ESearchSource.Channels)
                    {
                        OwnerAppWindow.UIChListState.OnSearchOrNull(txt, _SearchMode == ESearchMode.RcChannelNumbers, out bSetEmptyText);
                    }
                    else
                    {
                        VOD.UICVodFilterListFreeTextPageModel g = VOD.UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch;
                        if (g != null)
                        {
                            g.OnSeachTextChanged(txt);
                        }
                    }
                        // Non-empty text restarts the auto-open delay and empty text cancels it;
                        // Start itself ignores Disabled and RcCharsByNumbers.
                        if (!bSetEmptyText && _TimerForDelayOpenFirstChannel != null)
                        {
                            if (string.IsNullOrEmpty(txt))
                                _TimerForDelayOpenFirstChannel.Stop();
                            else
                                _TimerForDelayOpenFirstChannel.Start();
                        }
                }
                catch (System.Exception err)
                {
                    // Errors from search handling are logged and not rethrown to the text box
                    // event.
                    CPC.UILog.Log("ISearchTextPanelOwner_OnTextChanged Error " + err.ToString());
                }
            }
        }

        public bool ISearchTextPanelOwner_IsNeedSearchButton()
        {
            // The button shows only in the channel or VOD left panel, outside EPG and channel
            // relations views, when channel search is not hidden and the list is not in edit mode.
            // Even then it needs search to be inactive, or an online VOD request source.
            ELeftPanelMode lpm = this._SearchTextPanel.OwnerAppWindow.IUIMainApi_GetMenuMode();
            EVideoPanelMode vpm = this._SearchTextPanel.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            if (lpm == ELeftPanelMode.ChannelList_TvRadio || lpm == ELeftPanelMode.VOD)
            {
                if (!VideoPanelMode.IsEpgPanel(vpm) &&
                    vpm != EVideoPanelMode.ChannelsRelations &&
                     !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchChannels) &&
                    _SearchTextPanel.OwnerAppWindow.UIChListState.bEditMode == false)
                {
                    if (!_SearchTextPanel.bSearchMode || IsForceRequestSearchButton())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }

}
