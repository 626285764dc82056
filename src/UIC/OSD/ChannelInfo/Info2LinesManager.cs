/*
 * Decides whether the channel info panel shows channel-format text and network-state text on one
 * shared line or on two separate lines, and sends each text to the matching view field. The owner
 * model calls OnSetChannel on a channel switch and UpdateLinesMode when size or EPG presence
 * changes. It also feeds in network state, error state and media properties. The last format text,
 * tooltip and network state are cached so they can be redrawn when the layout flips. In one-line
 * mode, a non-empty network state takes the shared format/error field ahead of the format text,
 * and an error flag keeps format text from overwriting an error message.
 */
using System;
using CPC.Engines;
using CPC.Helpers;
using static CPC.PlatformDepended;
using EpgInstance = EPG.EpgInstance;
using RightSide = UIC.RightSide;
using Customization = CPC.Customization;
using BaseCustom = CPC.Customization.BaseCustom;
using IUICChannelInfoView = UIC.OSD.ChannelInfo.IUICChannelInfoView;
using UICChannelGuideInfoModel = UIC.OSD.GuideInfo.UICChannelGuideInfoModel;
using EChannelInfoSizeMode = UIC.OSD.GuideInfo.ChannelInfoSizeMode.EChannelInfoSizeMode;

namespace UIC.OSD.ChannelInfo
{
    class Info2LinesManager
    {
        /// <summary>
        /// Set by EnableErrorMode and OnError, and cleared by OnSetChannel and
        /// SetNotErrorNetStatusText. While it is set, SetChannelFormatText does nothing, and
        /// ApplyMediaProperties neither builds a tooltip nor updates the view.
        /// </summary>
        bool bErrorMode = false;
        const bool bForceSecondLineForError = false;
        IUICChannelInfoView _Views;
        UICChannelInfoModel _Owner;
        
        enum E2LinesMode
        {
            Unknow,
            OneLine,
            TwoLines
        }
        
        /// <summary>
        /// Starts as Unknow, so the first UpdateLinesMode call always sees a change and applies a
        /// layout. OnSetChannel does not reset it.
        /// </summary>
        E2LinesMode _2LinesMode = E2LinesMode.Unknow;
        /// <summary>
        /// These cached texts let UpdateLinesMode, OnError and SetNotErrorNetStatusText redraw the
        /// fields without the caller passing the texts again.
        /// </summary>
        string _LastChannelFormatText = "";
        string _LastChannelFormatToolTip = "";
        string _LastNetworkStateText = "";

        public Info2LinesManager(IUICChannelInfoView views, UICChannelInfoModel owner)
        {
            _Views = views;
            _Owner = owner;
        }

        /// <summary>
        /// Clears the error flag and caches at once, on the calling thread, while blanking the view
        /// fields is posted to the UI thread.
        /// </summary>
        public void OnSetChannel()
        {
            bErrorMode = false;
            _LastChannelFormatText = "";
            _LastChannelFormatToolTip = "";
            _LastNetworkStateText = "";
            Sync.UIRunAsync(() =>
            {
                _Views.SetNetworkStateOrHintText("");
                _Views.SetChFormatOrErrorText("", "");
                _Views.SetChFormatOrErrorColor(false);
            });
        }

        /// <summary>
        /// Two lines are chosen for the RadioRight and RadioTop2 sizes, for Normal size without
        /// EPG, or when the owner's flag is set; file playback always forces one line. Example:
        /// Normal, epg false, isFile false gives TwoLines, and the same with isFile true gives
        /// OneLine. isRadio is not part of the decision. The method returns false without touching
        /// the view when the mode is unchanged.
        /// </summary>
        public bool UpdateLinesMode(EChannelInfoSizeMode sizeMode, bool epg, bool isRadio, bool isFile)
        {
            bool bTwoLinesForSptInfo1 = ( sizeMode == EChannelInfoSizeMode.RadioRight || sizeMode == EChannelInfoSizeMode.RadioTop2 || (!epg && sizeMode == EChannelInfoSizeMode.Normal));

            bTwoLinesForSptInfo1 |= _Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize;

            if (isFile) bTwoLinesForSptInfo1 = false;

            E2LinesMode m2LinesMode = (bTwoLinesForSptInfo1 ? E2LinesMode.TwoLines : E2LinesMode.OneLine);

            if (m2LinesMode == _2LinesMode) return false;

            _2LinesMode = m2LinesMode;


            // In error mode both fields are blanked rather than redrawn from the caches.
            if (bErrorMode)
            {
                _Views.SetChFormatOrErrorText("", "");
                _Views.SetNetworkStateOrHintText("");
            }
            else
            {
                // Network state is applied first. SetChannelFormatText then checks the cached
                // network state to decide whether format text may take the shared field in
                // one-line mode.
                SetNetworkStateText(_LastNetworkStateText);
                SetChannelFormatText(_LastChannelFormatText, _LastChannelFormatToolTip);
            }

            UpdateChFormatOrErrorTextVisible(bErrorMode);
            UpdateNetworkStateOrHintTextVisible();
            return true;
        }

        /// <summary>
        /// Runs on the calling thread: sets the flag, switches the field to error colouring, forces
        /// it visible and shows s with an empty tooltip.
        /// </summary>
        public void EnableErrorMode(string s)
        {
            bErrorMode = true;
            {
                {
                    _Views.SetChFormatOrErrorColor(true);
                    UpdateChFormatOrErrorTextVisible(true);
                    _Views.SetChFormatOrErrorText(s, "");
                }
            }
        }

        /// <summary>
        /// In one-line mode, format text is written only while no network state is cached. Empty
        /// text clears the field but does not force it visible.
        /// </summary>
        public void SetChannelFormatText(string s, string tooltip)
        {
            if (!bErrorMode)
            {
                _Views.SetChFormatOrErrorColor(false);
                UpdateChFormatOrErrorTextVisible(false);
                if (String.IsNullOrEmpty(_LastNetworkStateText) || _2LinesMode == E2LinesMode.TwoLines)
                {
                  if (!String.IsNullOrEmpty(s))
                  {
                    _Views.SetChFormatOrErrorVisible(true);
                  }
                  _Views.SetChFormatOrErrorText(s, tooltip);
                }
            }
        }

        void UpdateChFormatOrErrorTextVisible(bool isError)
        {
            // The field is visible when the owner's flag is set or an error is shown.
            _Views.SetChFormatOrErrorVisible(_Owner.bVideoChInfoAndTransponderInfoForMoreThenSmallSize | isError);
        }

        /// <summary>
        /// In two-line mode an empty value is sent as a single space. In one-line mode the state
        /// replaces whatever is in the shared format/error field, with no tooltip.
        /// </summary>
        public void SetNetworkStateText(string s)
        {
            if (_2LinesMode == E2LinesMode.TwoLines)
            {
                _Views.SetNetworkStateOrHintTextOrHideIfEmpty((String.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
            }
            else
            {
                _Views.SetChFormatOrErrorText(s, "");
            }
        }

        /// <summary>
        /// The hint is shown only in error mode with two lines; in one-line mode it is dropped.
        /// </summary>
        public void SetErrorHintText(string s)
        {
            if (bErrorMode)
            {
                if (_2LinesMode == E2LinesMode.TwoLines)
                {
                    _Views.SetNetworkStateOrHintTextOrHideIfEmpty((String.IsNullOrEmpty(s) && _2LinesMode == E2LinesMode.TwoLines) ? " " : s);
                }
            }
        }

        private void UpdateNetworkStateOrHintTextVisible()
        {
            _Views.SetNetworkStateOrHintVisible(_2LinesMode == E2LinesMode.TwoLines);
        }

        /// <summary>
        /// The flag and cache change immediately, and the view update is posted and skipped unless
        /// the owner is working. When the state becomes empty in one-line mode, the cached format
        /// text is put back into the shared field. Exceptions inside the posted callback are caught
        /// and ignored.
        /// </summary>
        public void SetNotErrorNetStatusText(string netState)
        {
            {
                bErrorMode = false;
                _LastNetworkStateText = netState;
                Sync.UIRunAsync(() =>
                {
                    if (_Owner._bWorking)
                    {
                        try
                        {
                            SetNetworkStateText(netState);
                            if (!bErrorMode && (String.IsNullOrEmpty(netState)) && _2LinesMode == E2LinesMode.OneLine)
                            {
                                SetChannelFormatText(_LastChannelFormatText, _LastChannelFormatToolTip);
                            }
                        }
                        catch
                        {
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The hint string is fetched on the calling thread and shown on the UI thread. Clearing
        /// the error redraws the cached network state.
        /// </summary>
        public void OnError(bool errorState)
        {
            bErrorMode = errorState;

            if (errorState)
            {
                string hint = ChannelInfoFunctions.GetErrorHintStr();
                Sync.UIRunAsync(() =>
                {
                    try
                    {
                        SetErrorHintText(hint);
                    }
                    catch
                    {
                    }
                });
            }
            else
            {
                Sync.UIRunAsync(() =>
                {
                    try
                    {
                        SetNetworkStateText(_LastNetworkStateText);
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// The format text is built at Long or Short detail depending on
        /// Options.bMoreFormatInformation. A Detailed tooltip is built only outside error mode, and
        /// the view update is posted and skipped unless the owner is working. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public void ApplyMediaProperties(BaseEngine.MediaProperties emi)
        {
            string inf = "";
            BaseTypes.Channel currentChannel = CurrentChannelStore.UI_GetCurrent_Channel();
            try {
                inf = _Owner.MediaPropertiesState.GetInfoText(
                  currentChannel,
                  emi,
                  _Owner.IsFileMode,
                  Options.bMoreFormatInformation ? GetChannelDescription.EAmountOrInformation.Long : GetChannelDescription.EAmountOrInformation.Short
                );
                // An empty result is cached and shown as a single space.
                if (inf == "")
                {
                    inf = " ";
                }
                _LastChannelFormatText = inf;
                {
                    _LastChannelFormatToolTip = "";
                    if (!bErrorMode)
                    {
                        _LastChannelFormatToolTip = _Owner.MediaPropertiesState.GetInfoText(
                          currentChannel,
                          emi,
                          _Owner.IsFileMode,
                          GetChannelDescription.EAmountOrInformation.Detailed);
                        Sync.UIRunAsync(() =>
                        {
                            if (_Owner._bWorking)
                            {
                                SetChannelFormatText(inf, _LastChannelFormatToolTip);
                            }
                        });
                    }
                }
            }
            catch (Exception e)
            {
                CPC.UILog.Log("Exception in UpdateFormatInfo " + e.Message);
            }

        }
    }
}
