/*
 * Fills the overlay fields for the current event, its duration, the next and after-next events and
 * the transponder. The owner model calls it when a channel is set or timeshift changes the current
 * event. UpdateGuide2 gets texts from ChannelInfoFunctions.PrepareGuide and pushes them to the
 * views. It also caches the next events, so UpdateNextEpgFrame can decide visibility again after a
 * resize. OnDestroy clears a flag under a lock, and the queued size-mode update checks that flag
 * under the same lock.
 */
using System;
using BaseTypes;
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Scheduler;
using EPG;
using EPG.Data;
using Tools;
using UIC.AppWindows;
using UIC.MultiChannel;
using UIC.Actions.Items;
using IUICChannelInfoView = UIC.OSD.ChannelInfo.IUICChannelInfoView;

namespace UIC.OSD.GuideInfo
{
	public class UICGuideModelGuideAndTransponderFields
	{
		public interface IGuideFieldsOwner
		{
			bool IsRadio();

			bool IsFile();
			
			
			void SetNextEpgFrameVisible(bool v);
			
			/// <summary>
			/// true if you need to resize fields
			/// </summary>
			bool UpdateLinesMode(bool epg, out bool errorState);
		}
		
		protected IUICChannelInfoView _Views;
		
		private AppWindow OwnerAppWindow;
		private IGuideFieldsOwner Owner;

		private EPG.Data.UICurrentEventEx _LastUpdateNextEpgFrameNext;
		private EPG.Data.UICurrentEventEx _LastUpdateNextEpgFrameAfterNext;
		protected bool _bNeedNextEpgFrame;
		private bool _bIsWorking = true;
		private bool _bCurrentEpgPresent = false;
		
		public bool bVideoChInfoAndTransponderInfoForMoreThenSmallSize = false;
		
		public UICGuideModelGuideAndTransponderFields(AppWindow w, IUICChannelInfoView views, IGuideFieldsOwner o)
		{
			OwnerAppWindow = w;
			_Views = views;
			Owner = o;
		}
		
		public void OnDestroy()
		{
			lock(this)
			{
				_bIsWorking = false;
			}
		}

		public void UIOnSetChannel(Channel channel, bool isCurrentChannel)
		{
			// For the current channel, a null channel is passed, so PrepareGuide uses the
			// storage's current EPG channel and events.
			UpdateGuide2(isCurrentChannel ? null : channel, DateTime.MinValue, null, isCurrentChannel);

			string s = ChannelInfo.ChannelInfoFunctions.PrepareChannelCaption(channel);
			UpdateTransponder(channel);
		}
		
		public void OnChangedCurrentEpgEventByTimeshift(DateTime utcTime, EpgEvent ev)
		{
			if (ev == null)
			{
				UpdateGuide2(null, utcTime, null, true);
			}
			else
			{
				UpdateGuide2(null, utcTime, ev, true);
			}
		}
		
		private void SetCurrentEpgCaptionText(string s)
		{
			if(String.IsNullOrEmpty(s))
			{
				// For radio, an empty caption becomes a single space, so the field still has a
				// value. The second argument carries the full text only when it has at least 25
				// characters.
				if (Owner.IsRadio())
					s = " ";
			}
		    _Views.SetCurrentEpgCaptionTextAndHideIfEmpty(s, !string.IsNullOrEmpty(s) && s.Length >= 25 ? s : "");
		}

		
		public void ShowEpgClick()
		{
			ChannelID chid = CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
			// The guide opens only when the current channel has an ID and that ID has an EPG
			// channel.
			if (chid.IsEmpty())
				return;

			EpgChannel epgChannel = EpgInstance.MainStorage.FindGlobal(chid);
			if (epgChannel == null)
				return;

			SwitchToGuide.ShowGuide(false);
		}
		
		
		internal bool bCurrentEpgPresent { get { return _bCurrentEpgPresent; } }

		internal void UpdateGuide2(Channel chOrNull, 
			DateTime utcNow, // Must DateTime.MinValue if it need last evetn
			EpgEvent ev,
			bool isCurrentChannel)
		{
			_bCurrentEpgPresent = false;
			bool cuttedEpg = true;
			bool timeShiftMode = Owner.IsFile();
			Console.WriteLine("UpdateGuide "+timeShiftMode);
		    EPG.Data.UICurrentEventEx cur, next, afternext;
			bool noCurrent;
			string curString, descriptionString;
			
			// When the call is neither for the current channel nor for a given channel, every
			// field is cleared without an EPG lookup.
			if (isCurrentChannel || chOrNull != null)
			{
				ChannelInfo.ChannelInfoFunctions.PrepareGuide(chOrNull,
					utcNow, ev, timeShiftMode, 
					out cur, out next, out afternext, 
					out noCurrent, out curString, out descriptionString);
			}
			else
			{
				curString = descriptionString = "";
				noCurrent = true;
				cur = afternext = next = null;
			}
			SetCurrentEpgCaptionText(curString);
			
			// The description's full text is passed only at 35 characters or more, otherwise "".
			_Views.SetCurrentEpgDescriptionTextAndHideIfEmpty(descriptionString, !string.IsNullOrEmpty(descriptionString) && descriptionString.Length >= 35 ? descriptionString : "");
			_bCurrentEpgPresent = (cur != null && !cur.IsTotalEmpty);
			bool errorMode;
			// The owner gets whether a current event exists. Its error flag then suppresses the
			// duration line.
			Owner.UpdateLinesMode(_bCurrentEpgPresent, out errorMode);

			// длительность
			string strDur;
			int durPercent;
			bool showDurEvent = ChannelInfo.ChannelInfoFunctions.GetEventDuration(cur, noCurrent, errorMode, out strDur, out durPercent);
			if (showDurEvent)
			{
				// Duration is hidden for radio and in the minimum OSD layout, even when an event
				// has time left.
				showDurEvent = showDurEvent && !Owner.IsRadio() && !OwnerAppWindow.DisplayState.bMinimumOsdInfo;
			}
			
			_Views.SetEpgDurationFrameVisible(showDurEvent);

			if (showDurEvent)
			{
				_Views.SetEpgDurationOrHide(strDur, durPercent);
			}

			// next frame
			UpdateNextEpgFrame(next, afternext);
			string pt1 = "", pt1_short = "", pt2 = "", pt2_short = "";
			if (next != null && !next.IsTotalEmpty)
			{
				// The long text is time plus caption. The short variant adds the description on a
				// new line and is blanked when it is under 25 characters; "20:00 News" with no
				// description gives an empty short text.
				pt1_short = pt1 = next.TimeString + " " + next.Caption;
				if (!string.IsNullOrEmpty(next.Description))
					pt1_short = pt1_short + "\r\n" + next.Description;
				if (pt1_short.Length < 25) pt1_short = "";
			}
			if (afternext != null && !afternext.IsTotalEmpty)
			{
				pt2_short = pt2 = afternext.TimeString + " " + afternext.Caption;
				if (!string.IsNullOrEmpty(afternext.Description))
					pt2_short = pt2_short + "\r\n" + afternext.Description;
				if (pt2_short.Length < 25) pt2_short = "";
			}

			_Views.SetEpgNextTextsOrHide(pt1, pt1_short, pt2, pt2_short);
		}

		public bool bNeedNextEpgFrame { get { return _bNeedNextEpgFrame; } }

		internal void UpdateNextEpgFrame(EPG.Data.UICurrentEventEx next, EPG.Data.UICurrentEventEx afternext)
		{
			_LastUpdateNextEpgFrameNext = next;
			_LastUpdateNextEpgFrameAfterNext = afternext;
			UpdateNextEpgFrame();
		}
		
		public void UpdateNextEpgFrame()
		{
			double currew = _Views.GetRootLayoutWidth();
			// A negative width means the layout has no size yet, so visibility is left unchanged.
			if(currew<0) return;
			
			bool showNextFrame = ChannelInfoSizeMode.IsPossibleNextEpgRightPanel(OwnerAppWindow, currew);
			
			if (showNextFrame)
			{
				// Even with enough width, the frame is shown only if the next or after-next event
				// has content.
				showNextFrame = (_LastUpdateNextEpgFrameAfterNext != null && !_LastUpdateNextEpgFrameAfterNext.IsTotalEmpty) ||
				                (_LastUpdateNextEpgFrameNext != null && !_LastUpdateNextEpgFrameNext.IsTotalEmpty);
			}

			_bNeedNextEpgFrame = showNextFrame;
			Owner.SetNextEpgFrameVisible(showNextFrame);
		}
		
		internal virtual void UpdateSizeMode(Channel channel, bool isError, ChannelInfoSizeMode.EChannelInfoSizeMode sizeMode)
		{
			DisplayState display = OwnerAppWindow.DisplayState;
			// The default is four description lines; error and radio modes keep it. Screen height
			// then caps it: at 400 DIP the cap is 2, and at 300 DIP it is 1.
			int maxlines = 4 ;
			bool radioMode = Owner.IsRadio();			
			if (!isError && !radioMode)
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

				if (display.ScreenHeightDip < 450)
					maxlines = Math.Min(2, maxlines);

				if (display.ScreenHeightDip < 350)
					maxlines = Math.Min(1, maxlines);
			}
			
			_Views.SetCurrentEpgDescriptionMaxLines(maxlines, isError || display.bMinimumOsdInfo);

			// The non-short-circuit "|" yields true for radio, or whenever the minimum OSD layout
			// is off.
			bool wantshowTransponderInfo = !display.bMinimumOsdInfo | radioMode;

			// The transponder view is redrawn only when this wanted state changes, and the new
			// value is stored at once.
			bool trChanged = bVideoChInfoAndTransponderInfoForMoreThenSmallSize != wantshowTransponderInfo;
			bVideoChInfoAndTransponderInfoForMoreThenSmallSize = wantshowTransponderInfo;

			Sync.UIRunAsync(delegate
            {
				lock (this)
				{
					if (_bIsWorking)
					{
						// Any exception from these view calls is discarded inside the UI callback.
						try
						{
							if (trChanged)
							{
								_Views.SetTransponderInfoVisible(bVideoChInfoAndTransponderInfoForMoreThenSmallSize);
							}
							// Description lines map to next-event lines: 4 becomes 3, 1 stays 1,
							// and any other value becomes 2.
							if (maxlines == 4) maxlines = 3; else if (maxlines == 1) maxlines = 1; else  maxlines = 2;
							_Views.SetEpgNextMaxLines(maxlines);
						}
						catch
						{
						}
					}
				}
            });
		}

		private void UpdateTransponder(Channel channel)
		{
			string s = string.Empty;
			if(channel!=null)
			{
				// Transponder text is built only for tuner types other than MPEG2 and OnlineTV,
				// and only in landscape. Otherwise the empty text hides the view.
				if (channel.m_TunerType != ETunerTypes.MPEG2 && channel.m_TunerType != ETunerTypes.OnlineTV)
				{
					if (!OwnerAppWindow.DisplayState.IsPortrait)
					{
						s = ChannelsInfoExt.GetTransponderCaption(channel);
					}
				}
			}
			_Views.SetTransponderInfoText(s);
			_Views.SetTransponderInfoVisible(!string.IsNullOrEmpty(s));
		}

	}
}
