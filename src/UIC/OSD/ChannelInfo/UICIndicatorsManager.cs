/*
 * Builds and lays out the row of indicator buttons and separators in a channel-info panel. Init
 * creates every element once, in display order, into _AllButtons and subscribes to time-shift,
 * playback-status and media-property events; OnDestroy must remove those handlers again. Each
 * event ends in UpdateVisibleOfButtons. That method walks the indicators in priority order, keeps
 * each one only if it fits the width that remains, and then shows a separator only where a visible
 * indicator comes before it. A width of zero or less reuses the last width that was given.
 */
using CPC;
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Customization;
using System;
using System.Collections.Generic;
using System.Linq;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo.Indicators;
using UIC.RightSide;
using UIC.PlatformDepended;
using UIC.Actions;

namespace UIC.OSD.ChannelInfo
{
    public class UICIndicatorsManager
    {
        /// <summary>
        /// Chooses which groups Init builds; Init compares with ==, so only Playback, Options and
        /// All are handled.
        /// </summary>
        [Flags]
        public enum EButtons { Playback = 1, Options = 2, All = Playback | Options };

        /// <summary>
        /// True after a channel change until the first Playing status, which triggers one
        /// visibility refresh.
        /// </summary>
        private bool m_bWaitingPlayback = true;

        #region Indicators

        private IndicatorOpenFiles _IndicatorOpenFiles = null;
        private IndicatorVideoPlus _IndicatorVideoPlus = null;
        private IndicatorAudioPlus _IndicatorAudioPlus = null;
        private IndicatorSubtitles _IndicatorSubtitles = null;
        private IndicatorTeletext _IndicatorTeletext = null;
        private IndicatorEqualizer _IndicatorEqualizer = null;
        private IndicatorToggleSpectr _IndicatorToggleSpectr = null;
        private IndicatorPause _IndicatorPause = null;
        private IndicatorFavorites _IndicatorFavorites = null;
        private IndicatorDislike _IndicatorDislike = null;
        private IndicatorAdult _IndicatorAdult = null;
        private IndicatorCrypted _IndicatorCrypted = null;
        private PlayPrevItem _PlayPrevItem = null;
        private PlayNextItem _PlayNextItem = null;
        private PlayPlus30SecondsItem _PlayPlus30SecondsItem = null;
        private PlayMinus30SecondsItem _PlayMinus30SecondsItem = null;
        /// <summary>
        /// Typed as the base class because Init stores either the video or the radio time-shift
        /// indicator here.
        /// </summary>
        private IndicatorBase _IndicatorTimeShift = null;
        private IndicatorArchive _IndicatorArchive = null;
        private IndicatorGuideButton _IndicatorGuideButton = null;
        private IndicatorToLive _IndicatorToLive = null;
        private IndicatorStartStopRecord _IndicatorStartStopRecord = null;

        protected List<IBaseForButtonAndDiv> _AllButtons = new List<IBaseForButtonAndDiv>(); // Заполняется в Init только однократно.

        private object _Parent;
        private MediaPropertiesState _MediaPropertiesState;
        #endregion Indicators

        /// <summary>
        /// Last status received; a repeat of the same status is dropped before anything is posted
        /// to the UI thread.
        /// </summary>
        BaseEngine.ENetworkConnectionStatus _PrevStatus = BaseEngine.ENetworkConnectionStatus.Offline;

        protected bool _SmallButtonsMode = false;

        /// <summary>
        /// Gap added to each indicator's width when fitting indicators into the row.
        /// </summary>
        double _ParentSpacing;

        /// <summary>
        /// Starts true and is cleared by OnDestroy; after that every layout pass returns early.
        /// </summary>
        private bool _bInited = true;

        /// <summary>
        /// Filled by GetRecordPossibility; a null result is retried on the next call, and a
        /// non-null one is kept.
        /// </summary>
        BaseEngine.RecordPossibility _LastRecordPossibility = null;

        /// <summary>
        /// Width from the last call that passed a positive value; it stays 0 until such a call
        /// arrives.
        /// </summary>
        double _LastWidth = 0;

        /// <summary>
        /// Must run once per instance: it only appends to _AllButtons, and that list order is the
        /// visual order that GetDivWidth uses to place separators.
        /// </summary>
        protected void Init(IIndicatorButtonFactory factory, 
            object parent,
            IIndicatorPause_OSDChannelInfo_Timeshift ts, UICChannelInfoModel chinfoModel, bool inOsdChannelInfo, bool smallButtons, double parentSpacing, EButtons eButtons)
        {
            _ParentSpacing = parentSpacing;

            _MediaPropertiesState = chinfoModel.MediaPropertiesState;

            _Parent = parent;
            _SmallButtonsMode = smallButtons;

            // needDivs gates pause, open files, favorites, dislike, the first separator, the
            // playback controls and the record button; the other separators are added regardless
            // of it.
            bool needDivs = UIC.Managers.InputTypeManager.bTouchPresent || GlobalCPC.CpcPlatform == ECpcPlatform.cpcCputerSparkPlus;

            // ---

            var rsm = factory.GetOwnerUicWindow().RightSideManager;
            // Without a right-side manager the mode falls back to LeftVideoList_RightsIcons, which
            // later selects the radio time-shift indicator.
            var rightSideMode = rsm == null ? ERightSideMode.LeftVideoList_RightsIcons : rsm.RightSideMode;

            bool doOptionsButtons = eButtons == EButtons.Options || eButtons == EButtons.All;
            if (doOptionsButtons)
            {
                if (needDivs)
                {
                    // Pause leads only in an options-only row; with All it sits between the seek
                    // buttons of the playback group.
                    if (eButtons == EButtons.Options)
                    {
                        _AllButtons.Add(_IndicatorPause = new IndicatorPause(_Parent, factory, ts, inOsdChannelInfo));
                    }

                    _AllButtons.Add(_IndicatorOpenFiles = new IndicatorOpenFiles(_Parent, factory));
                    _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
                    _AllButtons.Add(_IndicatorFavorites = new IndicatorFavorites(_Parent, factory));

                    if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Dislike))
                    {
                        _AllButtons.Add(_IndicatorDislike = new IndicatorDislike(_Parent, factory));
                    }
                }

                 _AllButtons.Add(_IndicatorAdult = new IndicatorAdult(_Parent, factory));

                _AllButtons.Add(_IndicatorCrypted = new IndicatorCrypted(_Parent, factory));                
               
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
            }

            if (needDivs)
            {
                // The playback group is skipped on cpcCputerSparkPlus even though needDivs is true
                // there.
                if (GlobalCPC.CpcPlatform != ECpcPlatform.cpcCputerSparkPlus)
                {
                    if (eButtons == EButtons.Playback || eButtons == EButtons.All)
                    {                        
                            _AllButtons.Add(_PlayPrevItem = new PlayPrevItem(_Parent, factory));
                            _AllButtons.Add(_PlayMinus30SecondsItem = new PlayMinus30SecondsItem(_Parent, factory));

                        if (eButtons == EButtons.All)
                        {
                            _AllButtons.Add(_IndicatorPause = new IndicatorPause(_Parent, factory, ts, inOsdChannelInfo));
                        }

                        _AllButtons.Add(_PlayPlus30SecondsItem = new PlayPlus30SecondsItem(_Parent, factory));
                        _AllButtons.Add(_PlayNextItem = new PlayNextItem(_Parent, factory));
                    }
                }
            }


            if (doOptionsButtons)
            {
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
                _AllButtons.Add(_IndicatorVideoPlus = new IndicatorVideoPlus(_Parent, factory));
                _AllButtons.Add(_IndicatorAudioPlus = new IndicatorAudioPlus(_Parent, factory));
                _AllButtons.Add(_IndicatorSubtitles = new IndicatorSubtitles(_Parent, factory));
                _AllButtons.Add(_IndicatorTeletext = new IndicatorTeletext(_Parent, factory));
                _AllButtons.Add(_IndicatorArchive = new IndicatorArchive(_Parent, factory));
                _AllButtons.Add(_IndicatorGuideButton = new IndicatorGuideButton(_Parent, factory));
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));

                if (needDivs) _AllButtons.Add(_IndicatorStartStopRecord = new IndicatorStartStopRecord(_Parent, factory));

                // Video2 gets the video time-shift indicator, which receives the archive
                // indicator; every other mode gets the radio one.
                if (rightSideMode == ERightSideMode.Video2) _AllButtons.Add(_IndicatorTimeShift = new IndicatorTimeShift(_Parent, factory, _IndicatorArchive));
                else _AllButtons.Add(_IndicatorTimeShift = new IndicatorRadioTimeShift(_Parent, factory));

                // The equalizer and spectrum toggle exist only outside the OSD channel info.
                if (!inOsdChannelInfo)
                {
                    _AllButtons.Add(_IndicatorEqualizer = new IndicatorEqualizer(_Parent, factory));
                    _AllButtons.Add(_IndicatorToggleSpectr = new IndicatorToggleSpectr(_Parent, factory));
                }

                _AllButtons.Add(_IndicatorToLive = new IndicatorToLive(_Parent, factory));
            }

            // ---

            {
                // These static events hold references to this manager until OnDestroy removes the
                // handlers.
                HybridTimeShift._m.PauseStateChanged += _m_PauseStateChanged;
                HybridTimeShift._m.OnLimitedDurationChanged += _m_OnLimitedDurationChanged;
            }

            GraphStatus.OnPlaybackStatusChanged += OnPlaybackStatusChanged;

            // Without a media-properties state no handler is attached, and UpdateVisibleOfButtons
            // always returns early.
            if (_MediaPropertiesState != null) _MediaPropertiesState.MediaPropertiesChanged += OnMediaPropertiesChanged;
        }

        public static bool IsNeedSplitMode(AppWindow wnd)
        {
            // Always false; the window argument is not read.
            return false;
        }

        /// <summary>
        /// Returns indicators in the order they receive width, most important first. Unlike
        /// _AllButtons it holds no separators and may contain nulls for indicators Init did not
        /// create. For files, the seek buttons come right after previous/next, and open files,
        /// favorites, adult, archive, guide and crypted move toward the end; other channels reverse
        /// that.
        /// </summary>
        private List<IndicatorBase> UpdatePriorityList(bool isFile)
        {
            List<IndicatorBase> iniButtonsSource = new List<IndicatorBase>();

            iniButtonsSource.Add(_IndicatorPause); // Всегда должен быть первым, т.к. кнопка ради которой затеяно это урезание.
            iniButtonsSource.Add(_PlayNextItem);
            iniButtonsSource.Add(_PlayPrevItem);
            if (isFile)
            {
                iniButtonsSource.Add(_PlayPlus30SecondsItem);
                iniButtonsSource.Add(_PlayMinus30SecondsItem);
            }
            iniButtonsSource.Add(_IndicatorStartStopRecord);
            if (!isFile)
            {
                iniButtonsSource.Add(_IndicatorOpenFiles);
                iniButtonsSource.Add(_IndicatorFavorites);
                iniButtonsSource.Add(_IndicatorAdult);
                iniButtonsSource.Add(_IndicatorArchive);
                iniButtonsSource.Add(_IndicatorCrypted);
                iniButtonsSource.Add(_IndicatorGuideButton);
            }
            iniButtonsSource.Add(_IndicatorEqualizer);
            iniButtonsSource.Add(_IndicatorVideoPlus);
            iniButtonsSource.Add(_IndicatorAudioPlus);
            iniButtonsSource.Add(_IndicatorSubtitles);
            iniButtonsSource.Add(_IndicatorTeletext);
            iniButtonsSource.Add(_IndicatorTimeShift);
            if (!isFile)
            {
                iniButtonsSource.Add(_PlayPlus30SecondsItem);
                iniButtonsSource.Add(_PlayMinus30SecondsItem);
            }
            if (isFile)
            {
                iniButtonsSource.Add(_IndicatorOpenFiles);
                iniButtonsSource.Add(_IndicatorFavorites);
            }
            iniButtonsSource.Add(_IndicatorDislike);
            iniButtonsSource.Add(_IndicatorToggleSpectr);
            if (isFile)
            {
                iniButtonsSource.Add(_IndicatorAdult);
                iniButtonsSource.Add(_IndicatorArchive);
                iniButtonsSource.Add(_IndicatorGuideButton);
                iniButtonsSource.Add(_IndicatorCrypted);
                iniButtonsSource.Add(_IndicatorToLive);
            }
            else
            {
                iniButtonsSource.Add(_IndicatorToLive);
            }
            return iniButtonsSource;
        }

        // ---

        public void OnSetChannel()
        {
            // Re-arms the wait so that the first Playing status after this channel change
            // refreshes the row again.
            m_bWaitingPlayback = true;
            UpdateVisibleOfButtons(-1);
        }

        // ---

        private void _m_OnLimitedDurationChanged(bool limited)
        {
            UpdateVisibleOfButtons(-1);
        }

        private void OnPlaybackStatusChanged(BaseEngine.ENetworkConnectionStatus status)
        {
            // The comparison runs on the event's thread before posting, so repeated identical
            // statuses cost no UI work.
            if (status == _PrevStatus) return;
            _PrevStatus = status;

            // The waiting flag is read and cleared on the UI thread, in the same place the row is
            // laid out.
            Sync.UIRunAsync(() =>
            {
                if (m_bWaitingPlayback && status == BaseEngine.ENetworkConnectionStatus.Playing)
                {
                    m_bWaitingPlayback = false;
                    UpdateVisibleOfButtons(-1);
                }
            });
        }

        private void OnMediaPropertiesChanged(BaseEngine.MediaProperties mp)
        {
            UpdateVisibleOfButtons(-1);
        }

        // ---

        private void _m_PauseStateChanged(bool pause)
        {
            if (_IndicatorPause != null)
            {
                // Skips the post when pause is unavailable or when the indicator's _bPause already
                // equals the new state.
                if (!HybridTimeShift._m.IsPausePossible || pause == _IndicatorPause._bPause) return;
                Sync.UIRunAsync(() =>
                {
                    _IndicatorPause.UpdateImage(pause);
                });
            }
        }

        public void OnDestroy()
        {
            // Cleared first so that an update already posted to the UI thread finds the flag under
            // the lock and returns early.
            _bInited = false;

            foreach (var b in _AllButtons)
            {
                // Separators are not IndicatorBase, so they receive no OnDestroy call.
                var ib = b as IndicatorBase;
                if (ib != null) ib.OnDestroy();
            }

            if (_MediaPropertiesState != null) _MediaPropertiesState.MediaPropertiesChanged -= OnMediaPropertiesChanged;

            {
                HybridTimeShift._m.PauseStateChanged -= _m_PauseStateChanged;
                HybridTimeShift._m.OnLimitedDurationChanged -= _m_OnLimitedDurationChanged;
            }

            GraphStatus.OnPlaybackStatusChanged -= OnPlaybackStatusChanged;
        }

        public BaseEngine.RecordPossibility GetRecordPossibility()
        {
            // A null graph leaves the cache empty, so the next call asks again.
            if (_LastRecordPossibility == null)
            {
                var g = Main.GetCurrentGraph();
                _LastRecordPossibility = g == null ? null : g.GetRecordPossibility();
            }
            return _LastRecordPossibility;
        }

        /// <summary>
        /// Greedy fit: each indicator in priority order claims its width plus spacing, as long as
        /// that still leaves room for every separator needed so far; indicators that are not needed
        /// claim nothing.
        /// </summary>
        public void UpdateVisibleOfButtons(double width)
        {
            // Every event handler passes -1 here. Until a positive width has been seen, the limit
            // is 0, so any indicator with a positive width plus spacing cannot fit.
            if (width <= 0) width = _LastWidth;
            _LastWidth = width;
            try
            {
                // Serializes layout passes, because both the flags and the width are changed while
                // they are read.
                lock (this)
                {
                    if (!_bInited || _MediaPropertiesState == null) return;

                    var p = new IndicatorBase.UpdateVisibleParams();
                    p.MP = _MediaPropertiesState == null ? null : _MediaPropertiesState.GetMediaInfo();
                    p.RP = GetRecordPossibility();
                    p.Channel = CurrentChannelStore.UI_GetCurrent_Channel();
                    p.bSmallButtonLayout = _SmallButtonsMode;
                    // The MPEG2 tuner type marks file playback and selects the file priority
                    // order.
                    var isFile = p.Channel != null && p.Channel.m_TunerType == BaseTypes.ETunerTypes.MPEG2;

                    var iniButtonsSource = UpdatePriorityList(isFile);
                    // Clearing every flag first means GetDivWidth counts only indicators already
                    // placed in this pass, not those further down the priority list.
                    foreach (var b in iniButtonsSource)
                    {
                        if (b != null) b.bAllowForVisible = false;
                    }

                    // --- Отображение кнопок
                    foreach (var b in iniButtonsSource)
                    {
                        if (b == null) continue;
                        b.bAllowForVisible = true;
                        // Marking this indicator visible for a moment makes the measurement
                        // include the separator its group would need if it stayed.
                        b.IsVisible2 = true;

                        var divWidth = GetDivWidth(false);
                        var baseWidth = b.GetWidth() + _ParentSpacing;
                        // Example: with 300 left, separators needing 20, and an indicator of 40
                        // plus spacing 8, 48 fits within 280; if it then shows, 252 is left for
                        // the next indicator.
                        b.bAllowForVisible = baseWidth <= width - divWidth;
                        // UpdateVisible2 combines the fit result with the indicator's own rule,
                        // and only an indicator that ends up visible uses width.
                        b.UpdateVisible2(p);
                        if (b.IsVisible2) width -= baseWidth;
                    } // foreach

                    // A final pass applies separator visibility to match the indicators now shown.
                    GetDivWidth(true);
                } // lock
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and any flags set before the failure remain as
                // they are.
                UILog.Log("UpdateVisibleOfButtons " + ex.ToString());
            }
        }

        /// <summary>
        /// Walks _AllButtons in creation order and sums the widths of the separators that have an
        /// allowed, visible indicator somewhere after the previous separator. Example: with [A
        /// hidden, separator 1, B visible, separator 2], only separator 2 counts. With
        /// needSetVisible, it also shows or hides each separator by the same rule.
        /// </summary>
        private double GetDivWidth(bool needSetVisible)
        {
            double r = 0;
            bool buttonIsVisible = false;
            
            foreach (var b in _AllButtons)
            {
                IndicatorBase ib = b as IndicatorBase;
                if (ib != null)
                {
                    if (ib.bAllowForVisible && ib.IsVisible2) buttonIsVisible = true;
                    continue;
                }
                IButtonsDiv bd = b as IButtonsDiv;
                if (bd != null)
                {
                    if (buttonIsVisible) r += bd.GetWidth();
                    if (needSetVisible) bd.SetVisible(buttonIsVisible);
                    // Each separator starts a new group, so the next separator needs its own
                    // visible indicator.
                    buttonIsVisible = false;
                    continue;
                }
                continue;
            }
            return r;
        }


    } // class UICIndicatorsManager

}
