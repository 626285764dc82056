/*
 * Fills the EPG and transponder parts of the channel info view for an owner that supplies radio,
 * file-mode and lines-mode hooks. UpdateGuide2 is the main path: it gets events and texts from
 * ChannelInfoFunctions.PrepareGuide, sets the current caption and description, asks the owner for
 * the lines mode, shows the duration, and stores next and after-next for the next-EPG frame.
 * UpdateNextEpgFrame shows that frame only when the width allows and there is data. UpdateSizeMode
 * sets line limits and posts transponder visibility and next-EPG line counts to the UI thread
 * under a lock; the posted work is skipped after OnDestroy.
 */
using System;
using System.Linq;
using BaseTypes;
using CPC.Engines;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using Tools;
using UIC.Actions;
using UIC.Actions.Items;
using EPG.Data;
using System.IO;
using CPC.Customization;
using Providers;

namespace UIC.OSD.GuideInfo
{
    public class UICGuideModelGuideAndTransponderFields
    {
        /// <summary>
        /// UpdateGuide2 passes the out flag of UpdateLinesMode to GetEventDuration as the error
        /// state, so a true value hides the duration.
        /// </summary>
        public interface IGuideFieldsOwner
        {
            bool IsRadio();
            bool IsFile();
            void SetNextEpgFrameVisible(bool v);
            bool UpdateLinesMode(bool epg, out bool errorState);
        }


        protected IUICChannelInfoView _Views;
        AppWindow OwnerAppWindow;
        IGuideFieldsOwner Owner;

        /// <summary>
        /// True unless the minimum OSD is active, and always true for radio.
        /// </summary>
        public bool bVideoChInfoAndTransponderInfoForMoreThenSmallSize;
        bool _bCurrentEpgPresent;

        /// <summary>
        /// The last events given are kept so that UpdateNextEpgFrame() can run again on resize
        /// without new EPG data.
        /// </summary>
        EPG.Data.UICurrentEventEx _LastUpdateNextEpgFrameNext = null;
        EPG.Data.UICurrentEventEx _LastUpdateNextEpgFrameAfterNext = null;

        /// <summary>
        /// Cleared under lock by OnDestroy and checked under the same lock by the work posted from
        /// UpdateSizeMode.
        /// </summary>
        private bool _bIsWorking = true;

        public UICGuideModelGuideAndTransponderFields(AppWindow w, IUICChannelInfoView views, IGuideFieldsOwner o)
        {
            OwnerAppWindow = w;
            _Views = views;
            Owner = o;
        }

        public void OnDestroy()
        {
            lock (this)
            {
                _bIsWorking = false;
            }
        }

        public void UIOnSetChannel(Channel channel, bool isCurrentChannel)
        {
            // For the current channel, null is passed so that PrepareGuide reads the storage's
            // current events; MinValue gives the plain start-time text.
            UpdateGuide2((isCurrentChannel) ? null : channel, DateTime.MinValue, null, isCurrentChannel);

            string chNameLong = ChannelInfoFunctions.PrepareChannelCaption(channel);
            UpdateTransponder(channel);

        }

        /// <summary>
        /// utcTime is passed on so that the current line shows elapsed time relative to the
        /// time-shift position.
        /// </summary>
        public void OnChangedCurrentEpgEventByTimeshift(DateTime utcTime, EPG.Data.EpgEvent ev)
        {
            if (ev == null)
            {
                UpdateGuide2(null, utcTime, null, true);
                return;
            }

            UpdateGuide2(null, utcTime, ev, true);

        }

        private void SetCurrentEpgCaptionText(String s)
        {
            // Radio keeps a single space so that the caption passed is not empty. The second
            // argument carries the full text only from 25 characters up.
            if (string.IsNullOrEmpty(s) && Owner.IsRadio())
                s = " ";

            _Views.SetCurrentEpgCaptionTextAndHideIfEmpty(s, (string.IsNullOrEmpty(s)) || (s.Length < 25) ? "" : s);
            
        }

        public void ShowEpgClick()
        {
            // The guide opens only when the current channel has an ID and an entry in global EPG
            // storage.
            ChannelID chId = CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
            if (chId.IsEmpty())
                return;

            var chPackOrNull = EPG.EpgInstance.MainStorage.FindGlobal(chId);
            if (chPackOrNull == null)
                return;

            SwitchToGuide.ShowGuide(false);
        }

        internal bool bCurrentEpgPresent { get { return _bCurrentEpgPresent; } }

        internal void UpdateGuide2(Channel chOrNull, DateTime utcNow, EpgEvent ev, bool isCurrentChannel)
        {
            // Cleared first so that readers see false until the new current event is known.
            _bCurrentEpgPresent = false;

            bool isTimeShiftMode = Owner.IsFile();
            Console.WriteLine("UpdateGuide " + isTimeShiftMode.ToString());

            UICCurrentEventEx cur, next, afterNext;
            bool isNoCurrentEpg;
            string currentEpgText, curDesc;

            // With neither a current channel nor a given channel, all fields are blanked without a
            // lookup.
            if (isCurrentChannel || chOrNull != null)
            {
                ChannelInfoFunctions.PrepareGuide(chOrNull, utcNow, ev, isTimeShiftMode, out cur, out next, out afterNext, out isNoCurrentEpg, out currentEpgText, out curDesc);
            }
            else {

                currentEpgText = curDesc = "";
                isNoCurrentEpg = true;
                cur = afterNext = next = null;
            }

            SetCurrentEpgCaptionText(currentEpgText);

            // The full description is passed only when it has at least 35 characters.
            _Views.SetCurrentEpgDescriptionTextAndHideIfEmpty(
                            curDesc, (string.IsNullOrEmpty(curDesc)) || (curDesc.Length < 35) ? "" : curDesc);


            _bCurrentEpgPresent = cur != null && !cur.IsTotalEmpty;
            bool linesModeChanged;

            Owner.UpdateLinesMode(_bCurrentEpgPresent, out linesModeChanged);


            string durationStr;
            int durationProcents;
            bool durationVisible = ChannelInfoFunctions.GetEventDuration(cur, isNoCurrentEpg, linesModeChanged, out durationStr, out durationProcents);
            // Also hidden for radio and when the minimum OSD is active.
            if (durationVisible)
                durationVisible = durationVisible && (!Owner.IsRadio()) && (!OwnerAppWindow.DisplayState.bMinimumOsdInfo);

            _Views.SetEpgDurationFrameVisible(durationVisible);
            if (durationVisible)
            {
                _Views.SetEpgDurationOrHide(durationStr, durationProcents);  
            }


            // The events are stored before the frame is checked, so a later resize uses the same
            // data.
            UpdateNextEpgFrame(next, afterNext);


            string nextTextA = "";
            string nextfullText = "";
            string nextTextB = "";
            string nextAfterFullText = "";

            if ((next != null) && !next.IsTotalEmpty)
            {
                // The short text is "time caption"; the full text adds the description on a new
                // line and is dropped under 25 characters. For example, "20:00 News" has 10
                // characters and keeps a full text only when a description pushes it past that.
                nextfullText = nextTextA = next.TimeString + " " + next.Caption;
                if (!string.IsNullOrEmpty(next.Description)) nextfullText = nextfullText + "\r\n" + next.Description;
                if (nextfullText.Length < 25)
                    nextfullText = "";

            }

            if ((afterNext != null) && !afterNext.IsTotalEmpty)
            {
                nextAfterFullText = nextTextB = afterNext.TimeString + " " + afterNext.Caption;
                if (!string.IsNullOrEmpty(afterNext.Description)) nextAfterFullText = nextAfterFullText + "\r\n" + afterNext.Description;
                if (nextAfterFullText.Length < 25)
                    nextAfterFullText = "";
            }
            _Views.SetEpgNextTextsOrHide(nextTextA, nextfullText, nextTextB, nextAfterFullText);

        }

        public bool bNeedNextEpgFrame { get { return _bNeedNextEpgFrame; } }

        internal void UpdateNextEpgFrame(UICurrentEventEx next, UICurrentEventEx afternext)
        {
            _LastUpdateNextEpgFrameNext = next;
            _LastUpdateNextEpgFrameAfterNext = afternext;
            UpdateNextEpgFrame();
        }

        protected bool _bNeedNextEpgFrame;

        public void UpdateNextEpgFrame()
        {
            // A negative width means the layout has not been measured, so the previous visibility
            // stays.
            double width = _Views.GetRootLayoutWidth();
            if (width < 0)
                return; // failed

            bool bNeedNextEpgFrame = ChannelInfoSizeMode.IsPossibleNextEpgRightPanel(OwnerAppWindow, width);
            // The frame needs the width and at least one non-empty next or after-next event.
            if (bNeedNextEpgFrame)
                bNeedNextEpgFrame = (_LastUpdateNextEpgFrameAfterNext != null && !_LastUpdateNextEpgFrameAfterNext.IsTotalEmpty) ||
                                    (_LastUpdateNextEpgFrameNext != null && !_LastUpdateNextEpgFrameNext.IsTotalEmpty);

            this._bNeedNextEpgFrame = bNeedNextEpgFrame;
            Owner.SetNextEpgFrameVisible(bNeedNextEpgFrame);
        }

        internal virtual void UpdateSizeMode(Channel channel, bool isError, ChannelInfoSizeMode.EChannelInfoSizeMode sizeMode)
        {
            DisplayState ds = OwnerAppWindow.DisplayState;
            // Non-radio views without an error start at 4 lines, 1 for RadioTop2 and 2 for
            // SmallTv. Screens under 450 dip cap this at 2, and under 350 at 1; for example,
            // Normal at 400 dip gives 2. Radio and error states keep 4.
            int maxlines = 4;

            bool isRadio = Owner.IsRadio();

            if (!isError)
            {
                if (!isRadio)
                {

                    switch (sizeMode)
                    {
                        case ChannelInfoSizeMode.EChannelInfoSizeMode.RadioTop2:
                            maxlines = 1;
                            break;
                        case ChannelInfoSizeMode.EChannelInfoSizeMode.SmallTv:
                            maxlines = 2;
                            break;
                    }

                    if (ds.ScreenHeightDip < 450)
                        maxlines = Math.Min(2, maxlines);

                    if (ds.ScreenHeightDip < 350)
                        maxlines = Math.Min(1, maxlines);

                }
            }


            _Views.SetCurrentEpgDescriptionMaxLines(maxlines, isError || (ds.bMinimumOsdInfo));

            bool new_bVideoChInfoAndTransponderInfoForMoreThenSmallSize = (!ds.bMinimumOsdInfo) || isRadio;
            // Compared before the assignment so that transponder visibility is sent only when it
            // changes.
            bool trChanged = this.bVideoChInfoAndTransponderInfoForMoreThenSmallSize != new_bVideoChInfoAndTransponderInfoForMoreThenSmallSize;
            this.bVideoChInfoAndTransponderInfoForMoreThenSmallSize = new_bVideoChInfoAndTransponderInfoForMoreThenSmallSize;
            Sync.UIRunAsync(() =>
            {
                lock (this)
                    if (_bIsWorking)
                        try
                        {

                            if (trChanged)
                            {
                                _Views.SetTransponderInfoVisible(this.bVideoChInfoAndTransponderInfoForMoreThenSmallSize);
                            }

                            // Maps description lines to next-EPG lines: 4 becomes 3, 1 stays 1,
                            // and anything else becomes 2.
                            if (maxlines == 4) maxlines = 3;
                            else
                                if (maxlines == 1) maxlines = 1;
                            else maxlines = 2;

                            _Views.SetEpgNextMaxLines(maxlines);

                        }
                        catch { }
            });

        }


        /// <summary>
        /// Transponder text is shown only for tuners other than File and Async in landscape;
        /// visibility follows whether there is text.
        /// </summary>
        private void UpdateTransponder(Channel channel)
        {
            string txt = String.Empty;
            if (channel != null)
            {
                if ((channel.m_TunerType != ETunerType.File)
                    && (channel.m_TunerType != ETunerType.Async))
                {
                    if (!OwnerAppWindow.DisplayState.IsPortrait)
                        txt = Tools.ChannelsInfoExt.GetTransponderCaption(channel);
                }
            }
            _Views.SetTransponderInfoText(txt);

            _Views.SetTransponderInfoVisible(!string.IsNullOrEmpty(txt));
        }
    }
}
