/*
 * Builds the row of indicator buttons for a channel info bar and decides which of them fit. Init
 * creates indicators and dividers in display order, based on the requested button groups, the
 * input type and the platform. It also subscribes to timeshift, playback status and media property
 * events. Each of those events, and OnSetChannel, calls UpdateVisibleOfButtons. That method hands
 * out width along a priority list and then shows a divider only where the group before it has a
 * visible button.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC;
using CPC.Engines;
using CPC.Customization;
using UIC.AppWindows;
using UIC.Managers;
using UIC.RightSide;
using UIC.OSD.ChannelInfo.Indicators;

namespace UIC.OSD.ChannelInfo {

    public class UICIndicatorsManager {
        /// <summary>
        /// All equals Playback | Options, and Init compares against each value with equality rather
        /// than testing bits.
        /// </summary>
        [Flags]
        public enum EButtons {
            Playback = 1,
            Options = 2,
            All = 3
        }
        /// <summary>
        /// Stays true until the graph reports Playback after a channel change, so the buttons
        /// refresh once per channel when playback starts.
        /// </summary>
        bool m_bWaitingPlayback = true;
        object _Parent;

        MediaPropertiesState _MediaPropertiesState;

        /// <summary>
        /// Holds buttons and dividers in on-screen order. GetDivWidth relies on this order to tell
        /// which divider follows a group of visible buttons.
        /// </summary>
        protected List<IBaseForButtonAndDiv> _AllButtons = new List<IBaseForButtonAndDiv>();

        IndicatorOpenFiles _IndicatorOpenFiles;
        IndicatorVideoPlus _IndicatorVideoPlus;
        IndicatorAudioPlus _IndicatorAudioPlus;
        IndicatorSubtitles _IndicatorSubtitles;
        IndicatorTeletext _IndicatorTeletext;
        IndicatorEqualizer _IndicatorEqualizer;
        IndicatorToggleSpectr _IndicatorToggleSpectr;
        IndicatorPause _IndicatorPause;
        IndicatorFavorites _IndicatorFavorites;
        IndicatorDislike _IndicatorDislike;
        IndicatorAdult _IndicatorAdult;
        IndicatorCrypted _IndicatorCrypted;
        Indicators.PlayPrevItem _PlayPrevItem;
        Indicators.PlayNextItem _PlayNextItem;
        Indicators.PlayPlus30SecondsItem _PlayPlus30SecondsItem;
        Indicators.PlayMinus30SecondsItem _PlayMinus30SecondsItem;
        /// <summary>
        /// Declared as the base type because Init picks either the video or the radio timeshift
        /// indicator.
        /// </summary>
        IndicatorBase _IndicatorTimeShift;
        IndicatorArchive _IndicatorArchive;
        IndicatorGuideButton _IndicatorGuideButton;
        IndicatorToLive _IndicatorToLive;
        IndicatorStartStopRecord _IndicatorStartStopRecord;
        protected bool _SmallButtonsMode;
        double _ParentSpacing;
        /// <summary>
        /// Last playback status seen, so that repeated notifications of the same status are
        /// ignored.
        /// </summary>
        BaseEngine.ENetworkConnectionStatus _PrevStatus;
        protected void Init(IIndicatorButtonFactory factory, object parent, IIndicatorPause_OSDChannelInfo_Timeshift ts, UICChannelInfoModel chinfoModel, bool inOsdChannelInfo, bool smallButtons, double parentSpacing, EButtons eButtons) {
            _ParentSpacing = parentSpacing;
            _MediaPropertiesState = chinfoModel.MediaPropertiesState;
            _Parent = parent;
            _SmallButtonsMode = smallButtons;
            // Android is treated as touch even when no touch input was detected.
            bool bTouchPressent = (InputTypeManager.bTouchPressent || GlobalCPC.CpcPlatform == ECpcPlatform.CHANNEL_PLUS_ANDROID_ARM);
            RightSideManager rightSideManager = factory.GetOwnerUicWindow().RightSideManager;
            // Without a right side manager the mode is Unknow, which later selects the radio
            // timeshift indicator.
            ERightSideMode rightSideMode = rightSideManager == null ? ERightSideMode.Unknow : rightSideManager.RightSideMode;
            bool bOptions = (eButtons == EButtons.Options || eButtons == EButtons.All);
            if (bOptions) {
                if (bTouchPressent) {
                    // With only Options requested, pause goes in this group. With All it is added
                    // among the playback controls below instead, so it is created at most once.
                    if (eButtons == EButtons.Options) {
                        _AllButtons.Add(_IndicatorPause = new IndicatorPause(_Parent, factory, ts, inOsdChannelInfo));
                    }
                    _AllButtons.Add(_IndicatorOpenFiles = new IndicatorOpenFiles(_Parent, factory));
                    _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
                    _AllButtons.Add(_IndicatorFavorites = new IndicatorFavorites(_Parent, factory));
                    if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Dislike)) {
                        _AllButtons.Add(_IndicatorDislike = new IndicatorDislike(_Parent, factory));
                    }
                }
                _AllButtons.Add(_IndicatorAdult = new IndicatorAdult(_Parent, factory));
                _AllButtons.Add(_IndicatorCrypted = new IndicatorCrypted(_Parent, factory));
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
            }
            // Playback controls appear only on touch devices other than Android.
            if (bTouchPressent && GlobalCPC.CpcPlatform != ECpcPlatform.CHANNEL_PLUS_ANDROID_ARM) {
                if (eButtons == (EButtons.Playback) || eButtons == EButtons.All) {
                    _AllButtons.Add(_PlayPrevItem = new Indicators.PlayPrevItem(_Parent, factory));
                    _AllButtons.Add(_PlayMinus30SecondsItem = new Indicators.PlayMinus30SecondsItem(_Parent, factory));
                    if (eButtons == EButtons.All) {
                        _AllButtons.Add(_IndicatorPause = new IndicatorPause(_Parent, factory, ts, inOsdChannelInfo));
                    }
                    _AllButtons.Add(_PlayPlus30SecondsItem = new Indicators.PlayPlus30SecondsItem(_Parent, factory));
                    _AllButtons.Add(_PlayNextItem = new Indicators.PlayNextItem(_Parent, factory));
                }
            }
            if (bOptions) {
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
                _AllButtons.Add(_IndicatorVideoPlus = new IndicatorVideoPlus(_Parent, factory));
                _AllButtons.Add(_IndicatorAudioPlus = new IndicatorAudioPlus(_Parent, factory));
                _AllButtons.Add(_IndicatorSubtitles = new IndicatorSubtitles(_Parent, factory));
                _AllButtons.Add(_IndicatorTeletext = new IndicatorTeletext(_Parent, factory));
                _AllButtons.Add(_IndicatorArchive = new IndicatorArchive(_Parent, factory));
                _AllButtons.Add(_IndicatorGuideButton = new IndicatorGuideButton(_Parent, factory));
                _AllButtons.Add(factory.CreateButtonsDiv(_Parent));
                if (bTouchPressent) {
                    _AllButtons.Add(_IndicatorStartStopRecord = new IndicatorStartStopRecord(_Parent, factory));
                }
                // Video mode gets the timeshift indicator linked to the archive indicator; every
                // other mode, Unknow included, gets the radio variant.
                _AllButtons.Add(_IndicatorTimeShift = rightSideMode == ERightSideMode.Video2 ? (IndicatorBase)new IndicatorTimeShift(_Parent, factory, _IndicatorArchive) : new IndicatorRadioTimeShift(_Parent, factory));
                // Equalizer and spectrum toggle are created only outside the OSD channel info.
                if (!inOsdChannelInfo) {
                    _AllButtons.Add(_IndicatorEqualizer = new IndicatorEqualizer(_Parent, factory));
                    _AllButtons.Add(_IndicatorToggleSpectr = new IndicatorToggleSpectr(_Parent, factory));
                }
                _AllButtons.Add(_IndicatorToLive = new IndicatorToLive(_Parent, factory));
            }
            // These handlers are removed in OnDestroy. Because the events live on static objects,
            // the manager stays referenced until then.
            HybridTimeShift._m.PauseStateChanged += new HybridTimeShift.OnPauseStateHandler(_m_PauseStateChanged);
            HybridTimeShift._m.OnLimitedDurationChanged += new HybridTimeShift.OnLimitedDurationChangedHandler(_m_OnLimitedDurationChanged);

            GraphStatus.OnPlaybackStatusChanged += OnPlaybackStatusChanged;

            if (_MediaPropertiesState != null) {
                _MediaPropertiesState.MediaPropertiesChanged += OnMediaPropertiesChanged;
            }
        }
        public static bool IsNeedSplitMode(AppWindow wnd) {
            return false;
        }

        /// <summary>
        /// Builds the order in which buttons receive width, highest priority first. Fields for
        /// buttons Init did not create are added as null, and the caller skips them. For files, the
        /// 30-second seeks rank high and channel buttons such as favorites and archive rank near
        /// the end. For live channels, those channel buttons follow record directly and the seeks
        /// drop lower.
        /// </summary>
        List<IndicatorBase> UpdatePriorityList(bool isFile) {
            List<IndicatorBase> list_prioryty = new List<IndicatorBase>();

            list_prioryty.Add(_IndicatorPause);
            list_prioryty.Add(_PlayNextItem);
            list_prioryty.Add(_PlayPrevItem);


            if (isFile) {
                list_prioryty.Add(_PlayPlus30SecondsItem);
                list_prioryty.Add(_PlayMinus30SecondsItem);
            }
            list_prioryty.Add(_IndicatorStartStopRecord);

            if (!isFile) {
                list_prioryty.Add(_IndicatorOpenFiles);
                list_prioryty.Add(_IndicatorFavorites);
                list_prioryty.Add(_IndicatorAdult);
                list_prioryty.Add(_IndicatorArchive);             
                list_prioryty.Add(_IndicatorCrypted);
                list_prioryty.Add(_IndicatorGuideButton);
            }

            list_prioryty.Add(_IndicatorEqualizer);
            list_prioryty.Add(_IndicatorVideoPlus);
            list_prioryty.Add(_IndicatorAudioPlus);
            list_prioryty.Add(_IndicatorSubtitles);
            list_prioryty.Add(_IndicatorTeletext);
            list_prioryty.Add(_IndicatorTimeShift);
            if (!isFile) {
                list_prioryty.Add(_PlayPlus30SecondsItem);
                list_prioryty.Add(_PlayMinus30SecondsItem);
            }
            if (isFile) 
            {
                list_prioryty.Add(_IndicatorOpenFiles);
                list_prioryty.Add(_IndicatorFavorites);
            }
            list_prioryty.Add(_IndicatorDislike);
            list_prioryty.Add(_IndicatorToggleSpectr);
            if (isFile) 
            {
                list_prioryty.Add(_IndicatorAdult);
                list_prioryty.Add(_IndicatorArchive);
                list_prioryty.Add(_IndicatorGuideButton);
                list_prioryty.Add(_IndicatorCrypted);
                list_prioryty.Add(_IndicatorToLive);
            }
            else 
            {
                list_prioryty.Add(_IndicatorToLive);
            }

            return list_prioryty;
        }

        /// <summary>
        /// Re-arms the wait so the next Playback status triggers one more refresh; -1 reuses the
        /// last known width.
        /// </summary>
        public void OnSetChannel() {
            m_bWaitingPlayback = true;
            UpdateVisibleOfButtons(-1);
        }

        void _m_OnLimitedDurationChanged(bool limited) {
            UpdateVisibleOfButtons(-1);
        }

        /// <summary>
        /// The refresh is posted through UIRunAsync, and only the first Playback status after
        /// OnSetChannel triggers it.
        /// </summary>
        private void OnPlaybackStatusChanged(BaseEngine.ENetworkConnectionStatus status) {
            if (status == _PrevStatus) {
                return;
            }
            _PrevStatus = status;

            CPC.PlatformDepended.Sync.UIRunAsync(() => {
                if (m_bWaitingPlayback && status == BaseEngine.ENetworkConnectionStatus.Playback) {
                    m_bWaitingPlayback = false;
                    UpdateVisibleOfButtons(-1);
                }
            });
        }

        private void OnMediaPropertiesChanged(BaseEngine.MediaProperties mp) {
            UpdateVisibleOfButtons(-1);
        }

        /// <summary>
        /// Skips the update when pausing is impossible or the pause button already shows this
        /// state; otherwise the image is updated through UIRunAsync.
        /// </summary>
        void _m_PauseStateChanged(bool pause) {
            if (_IndicatorPause != null) {
                if (!HybridTimeShift._m.IsPausePossible || pause == _IndicatorPause._bPause) {
                    return;
                }

                CPC.PlatformDepended.Sync.UIRunAsync(() => {
                    _IndicatorPause.UpdateImage(pause);
                });
            }
        }

        /// <summary>
        /// Clearing _bInited first makes any later UpdateVisibleOfButtons return without touching
        /// destroyed buttons.
        /// </summary>
        public void OnDestroy() {
            _bInited = false;
            foreach (var btn in _AllButtons) {
                if (btn is IndicatorBase) {
                    ((IndicatorBase)btn).OnDestroy();
                }
            }
            if (_MediaPropertiesState != null) {
                _MediaPropertiesState.MediaPropertiesChanged -= OnMediaPropertiesChanged;
            }

            HybridTimeShift._m.PauseStateChanged -= new HybridTimeShift.OnPauseStateHandler(_m_PauseStateChanged);
            HybridTimeShift._m.OnLimitedDurationChanged -= new HybridTimeShift.OnLimitedDurationChangedHandler(_m_OnLimitedDurationChanged);
            GraphStatus.OnPlaybackStatusChanged -= OnPlaybackStatusChanged;
        }

        /// <summary>
        /// Cached after the first non-null result; a null graph leaves it null, so the next call
        /// queries again.
        /// </summary>
        BaseEngine.RecordPossibility _LastRecordPossibility;

        public BaseEngine.RecordPossibility GetRecordPossibility() {
            if (_LastRecordPossibility == null) {
                var g = Main.GetCurrentGraph();
                _LastRecordPossibility = g == null ? null : g.GetRecordPossibility();
            }
            return _LastRecordPossibility;
        }

        /// <summary>
        /// Width from the last call, reused when a caller passes zero or a negative value such as
        /// -1.
        /// </summary>
        double _LastWidth = 0;

        /// <summary>
        /// Works in two passes. First, every listed button is denied visibility, so divider widths
        /// count only buttons granted so far. Then, in priority order, each button is tentatively
        /// allowed, measured, and kept only if its width plus spacing fits within what remains
        /// after the current divider widths. Example: width 300, spacing 4, dividers totalling 2. A
        /// button 40 wide needs 44 &lt;= 298, so it fits and leaves 256. A button that fits but
        /// whose own rule hides it takes no width.
        /// </summary>
        public void UpdateVisibleOfButtons(double width) {
            if (width <= 0) {
                width = _LastWidth;
            }
            _LastWidth = width;
            try {
				// The lock keeps concurrent calls from interleaving the two passes over the shared
				// button flags.
				lock (this) {
					if (!_bInited || _MediaPropertiesState == null) {
						return;
					}

					IndicatorBase.UpdateVisibleParams p = new IndicatorBase.UpdateVisibleParams {
						MP = _MediaPropertiesState == null ? null : _MediaPropertiesState.GetMediaInfo(),
						RP = GetRecordPossibility(),
						Channel = CurrentChannelStore.UI_GetCurrent_Channel(),
						bSmallButtonLayout = _SmallButtonsMode
					};
					bool isFile = p.Channel != null && p.Channel.m_TunerType == ETunerType.TYPE_FILE;

					List<IndicatorBase> list_prioryty = UpdatePriorityList(isFile);

					foreach (IndicatorBase button in list_prioryty) {
						if (button == null) {
							continue;
						}
						button.bAllowForVisible = false;
					}

					foreach (IndicatorBase button in list_prioryty) {
						if (button == null) {
							continue;
						}
						button.bAllowForVisible = true;
						// IsVisible2 is set true before measuring, so GetDivWidth counts the
						// divider this button would bring in.
						button.IsVisible2 = true;

						double Div_width = GetDivWidth(false);

						double button_with_without_div = button.GetWidth() + _ParentSpacing;

						// When this is false, UpdateVisible2 still runs and hides the button.
						button.bAllowForVisible = button_with_without_div <= width - Div_width;

						button.UpdateVisible2(p);

						if (button.IsVisible2) {
							width -= button_with_without_div;
						}
					}

					// Final pass: shows only dividers that follow at least one visible button
					// since the previous divider.
					GetDivWidth(true);
				}
            }
            catch (Exception e) {
                // Errors are logged and not rethrown, so event handlers calling this do not throw.
                UILog.Log("UpdateVisibleOfButtons " + e.ToString());
            }
        }

        /// <summary>
        /// Walks buttons in on-screen order. A divider adds its width, and becomes visible, only
        /// when some button between it and the previous divider is both allowed and visible.
        /// Example: [A visible, Div1, B hidden, Div2] sums only Div1's width and hides Div2.
        /// </summary>
        double GetDivWidth(bool needSetVisible) {
            double sum = 0;
            bool hasButtons = false;
            foreach (var b in _AllButtons) {
                if (b is IndicatorBase) {
                    IndicatorBase sb = (IndicatorBase)b;
                    if (sb.bAllowForVisible && sb.IsVisible2) {
                        hasButtons = true;
                    }
                } else if (b is IButtonsDiv) {
                    IButtonsDiv dv = (IButtonsDiv)b;
                    if (hasButtons) {
                        sum += dv.GetWidth();
                    }
                    if (needSetVisible) {
                        dv.SetVisible(hasButtons);
                    }
                    hasButtons = false;
                }
            }
            return sum;
        }

        /// <summary>
        /// Starts true; OnDestroy is the only place that clears it.
        /// </summary>
        bool _bInited = true;
    }
}
