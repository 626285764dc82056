/*
 * Shows a reminder popup with the channel caption, the reminder text prefixed by its start time,
 * and a live countdown label. InitElements builds the labels, plays a click sound and starts a
 * thread-pool timer. Each tick hands the work to the UI thread, which either refreshes the
 * countdown or closes the popup and switches to the reminder's channel through DoSelfOK.
 * BeforeDestroy and the tick body both lock _csTimer and check _bWorking, so a tick already queued
 * on the UI thread does nothing once the dialog is torn down.
 */
using System;
using System.Threading;
using BaseTypes;
using UIC.UIElementModels;

namespace UIC.PopupDialogs
{
    internal class PopupDoReminderDlg : PopupLeftSideBasePage
    {
        CPC.Scheduler.SReminderParams m_Params;
        public PopupDoReminderDlg(UIC.DialogParams p)
            : base(p.OwnerAppWindow)
        {
            // The dialog's Tag must hold an SReminderParams, otherwise the cast throws here.
            m_Params = (CPC.Scheduler.SReminderParams)p.Tag;
        }
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Reminder");
        }
        Timer _Timer;
        DateTime _UtcEndTime;
        UIC.UIElementModels.LabelModel _TimerText;


        object _csTimer = 1;
        /// <summary>
        /// Cleared only in BeforeDestroy under _csTimer; it is read both outside the lock as a
        /// cheap early exit and inside it as the real guard.
        /// </summary>
        bool _bWorking = true;

        static object _cs = 1;

        public override void InitElements(MyBundle state, UIC.UIElementModels.UIElementModelsViewCreator cr,
            IPopupLeftSideBasePageOwner owner)
        {
            base.InitElements(state, cr, owner);

            // The countdown runs for ten seconds from the moment the elements are built, not from
            // the reminder's start time.
            _UtcEndTime = DateTime.UtcNow + TimeSpan.FromSeconds(10);

            // Windows line breaks are flattened to spaces so the reminder text stays on one line;
            // a lone "\n" is left as it is.
            var sText = m_Params.m_Text.Replace("\r\n", " ");
            var sTextWithTime = TextWithTime(m_Params.m_UtcStartTime, sText);

            // This label is created even when the channel is not found, in which case its text is
            // empty.
            new UIC.UIElementModels.LabelModel(this, Creator.RootGroup,
                GetChannelCaptionIfPossible(m_Params.m_ChannelID), true, true);


            // TextWithTime returns empty when the reminder has no start time, so no text label is
            // added then.
            if (!string.IsNullOrEmpty(sTextWithTime))
            {
                new UIC.UIElementModels.LabelModel
                    (this, Creator.RootGroup, sTextWithTime, false
                     , true
                     , false);
            }


            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // Starts empty and is filled by the first timer tick, which fires after 100 ms and
            // then every 500 ms.
            _TimerText = new LabelModel(this, Creator.RootGroup, "", false);


            PlatformDepended.API.UiSounds.PlayClick();

            // The null check keeps a second InitElements call from starting another timer.
            if (_Timer == null)
            {
                _Timer = new Timer(OnTimer, this, 100, 500);
            }

        }
        void SetTimerText(int seconds)
        {
            string text = CPC.Loc.g.GetString("Reminder_TimerText");
            text = text.Replace("{0}", seconds.ToString());
            _TimerText.SetText(text);
        }
        void OnTimer(object v)
        {
            if (!_bWorking)
            {
                return;
            }
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                lock (_csTimer)
                {
                    if (!_bWorking)
                    {
                        return;
                    }
                    // The remaining time is truncated, e.g. 9.7 s left shows 9 and 0.4 s left
                    // gives 0, which closes the popup on that tick.
                    var sec = (int)(_UtcEndTime - DateTime.UtcNow).TotalSeconds;
                    if (sec > 0)
                    {
                        SetTimerText(sec);
                        return;
                    }
                    // The popup is closed first, then DoSelfOK(false) switches to the reminder's
                    // channel if it still exists.
                    _PopupOwner.IPopupLeftSideBasePageOwner_Close();
                    DoSelfOK(false);

                }
            });
        }
        /// <summary>
        /// Returns an empty string when the channel list has no channel with this ID.
        /// </summary>
        public static string GetChannelCaptionIfPossible(ChannelID it_id)
        {
            if (ChList.ChannelList._m.FindChannel(it_id)
              is Channel it)
            {
                return (CPC.Loc.g.GetString("Channel") + ": " + it.m_Caption);
            }
            return "";
        }
        /// <summary>
        /// A 250-character text is cut to its first 200 characters plus "..." and then prefixed
        /// with the short local form of the start time and a space.
        /// </summary>
        public string TextWithTime(DateTime UtcStart, string text)
        {
            if (UtcStart == DateTime.MinValue)
            {
                return "";
            }
            if (text.Length > 200)
            {
                text = text.Substring(0, 200) + "...";
            }
            return UIC.Tools.TimeFormat.ShortTimeStringUtc(UtcStart) + " " + text;

        }
        public override LeftSide.LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
        {
            if (ChList.ChannelList._m.FindChannel(m_Params.m_ChannelID)
                is Channel it)
            {
                CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(it, true));
            }
            return LeftSide.LeftSideBasePage.EResult.Normal;
        }

        /// <summary>
        /// Stopping and disposing under _csTimer means any tick callback that runs afterwards sees
        /// _bWorking false; exceptions here are swallowed so base teardown always runs.
        /// </summary>
        public override void BeforeDestroy()
        {
            try
            {
                lock (_csTimer)
                {
                    _bWorking = false;

                    //dispose
                    if (_Timer != null)
                    {
                        _Timer.Dispose();
                    }
                    _Timer = null;
                }
            }
            catch { }

            base.BeforeDestroy();
        }
    }
}
