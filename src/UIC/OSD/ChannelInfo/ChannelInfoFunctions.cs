/*
 * Builds the display strings for the channel-info overlay: the channel caption, the current, next
 * and after-next guide events, elapsed and remaining time, the error hint and the recording size
 * or duration. The methods are static and keep no state of their own; they read global engine, EPG
 * and channel stores instead. PrepareGuide gets the events and uses GetEpgText to format the
 * current line. Callers then pass its current event and its noCurrent flag to GetEventDuration.
 * Album screenshot modes replace live data with sample names and events.
 */
using System;
using System.IO;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using static CPC.Loc;
using static CPC.PlatformDepended;
using EPG;
using EPG.Data;
using Providers;
using Providers.LocalFiles;
using Tools;
using UIC.ChannelList;

namespace UIC.OSD.ChannelInfo
{
	public class ChannelInfoFunctions
	{
		
		public static string PrepareChannelCaption(Channel channel)
		{
			// In either album screenshot mode a sample name is returned before any real channel
			// data is read, so the caption does not depend on the channel.
			if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.AlbumFull ||
			    GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.AlbumSmall)
			{
				return ScreenShotSamples.GetChannelName(-1, channel);
			}

			// A caption is taken here only while the timeshift file is not old. When it is old, a
			// URI from URI mode wins over the caption, and the caption is only a later fallback.
			if (channel != null && channel.m_Caption != null  && !HybridTimeShift._m.IsFileOld)
			{
				return  ChListRenderFunctions.PrepareChannelCaption(channel, ChList.Tree.EChannelNumberMode.Floating);
			}
			string uri = CurrentChannelStore.GetUriIfUriMode();
			
			if (!string.IsNullOrEmpty(uri))
			{
				// Only the last path segment is shown, so "folder/clip.ts" is displayed as
				// "clip.ts".
				return Path.GetFileName(uri);
			}
			
			// This second check needs a non-empty caption, while the first check only needed a
			// non-null one. An empty caption therefore falls through to "".
			if (channel != null && !string.IsNullOrEmpty(channel.m_Caption))
			{
				return  ChListRenderFunctions.PrepareChannelCaption( channel, ChList.Tree.EChannelNumberMode.Floating);
			}

			return "";
		}
		
		public static void PrepareGuide(Channel channel, DateTime utcNow, EpgEvent ev, bool timeshiftMode, 
			out UICurrentEventEx cur, out UICurrentEventEx next, out UICurrentEventEx afternext, 
			out bool noCurrent, out string curString, out string descriptionString)
		{
			// All three event outputs start as null so that timeshift mode, which skips the
			// lookup, still assigns every out parameter.
			UICurrentEventEx next2 = null;
			afternext = null;
			next = next2;
			cur = next2;
			EpgChannel epgChannel = channel == null ? EpgInstance.MainStorage.CurrentEpgChannel : 
				EpgInstance.MainStorage.FindGlobal(channel.m_ID);

			if (!timeshiftMode) // в режиме таймшифта, epg всегда корректируется в момент переключения каналов
			{
				// With neither an event nor a channel, the storage's own current, next and
				// after-next objects are used as they are. Otherwise new UI event objects are
				// built from a lookup at the event's time, or at the present time when there is no
				// event.
				if (ev == null && channel == null)
				{
					// текущая передача может меняться
					cur = EpgInstance.MainStorage.CurrentEpgEvent;
					next = EpgInstance.MainStorage.NextEpgEvent;
					afternext = EpgInstance.MainStorage.NextAfterNextEpgEvent;
				}
				else
				{
					EpgEvent curev = null;
					EpgEvent nextev = null;
					EpgEvent afterev = null;
					EpgInstance.MainStorage.GetCurrentAndNextEvents(epgChannel, ev != null ? ev.UtcTimeAsDT : DateTime.UtcNow, 
						out curev, out nextev, out afterev);
					if (curev != null)
					{
						cur = new UICurrentEventEx();
						cur.Set(curev, EpgInstance.MainStorage.MainBaseDefaultLanguage);
					}
					if (nextev != null)
					{
						next = new UICurrentEventEx();
						next.Set(nextev, EpgInstance.MainStorage.MainBaseDefaultLanguage);
					}
					if (afterev != null)
					{
						afternext = new UICurrentEventEx();
						afternext.Set(afterev, EpgInstance.MainStorage.MainBaseDefaultLanguage);
					}
				}
			}
			if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.AlbumFull ||
			    GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.AlbumSmall)
			{
				Channel curChannel = CurrentChannelStore.Engine_GetCurrentChannel();
				// Sample events replace the real ones only for radio channels in album screenshot
				// modes.
				if (curChannel != null && curChannel.ChannelType == EChannelType.Radio)
				{
					ScreenShotSamples.GetCurrentEvents(out cur, out next, out afternext);
				}

			}
			bool emptyNextAndAfter = ((afternext == null || afternext.IsTotalEmpty) &&
			                          (next == null || next.IsTotalEmpty));
			// A current event that exists but is totally empty counts as no current event.
			noCurrent = (cur == null || cur.IsTotalEmpty);
			bool sameDay = false;
			curString = "";
			descriptionString = "";
			// If the current event has no underlying EPG event, the present UTC time is used as
			// its start. This still yields a non-MinValue time, so the caption line is built.
			DateTime curTime = noCurrent ? DateTime.MinValue : (cur.Event == null ? DateTime.UtcNow : cur.Event.UtcTimeAsDT);
			if (curTime != DateTime.MinValue) 
				curString = GetEpgText(utcNow, curTime, cur == null ? "" : cur.Caption, ref sameDay);
			descriptionString = cur == null ? "" : cur.Description;
			// Without a current event, the text comes from the channel itself. File metadata
			// supplies the album as the caption, and genres (else performers) as the description.
			// The channel description then fills whichever of the two is still empty. Example:
			// album "X" with no genres or performers gives curString "X" and the channel
			// description as the description.
			if(noCurrent)
			{
				Channel ch = channel != null ? channel : CurrentChannelStore.UI_GetCurrent_Channel();
				if (ch != null)
				{
					if (ch.FileMetaData != null)
					{
						if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.AlbumSmall)
						{
							// In the small-album screenshot mode, fixed placeholder texts replace
							// the metadata.
							curString = "Name of album ...";
							descriptionString = "Performers ...";
						}
						else
						{
							if (!string.IsNullOrEmpty(ch.FileMetaData.m_Album))
								curString = ch.FileMetaData.m_Album;
							if (!string.IsNullOrEmpty(ch.FileMetaData.m_Genres))
								descriptionString = ch.FileMetaData.m_Genres;
							else if (!string.IsNullOrEmpty(ch.FileMetaData.m_Performers))
								descriptionString = ch.FileMetaData.m_Performers;
						}
					}
					if (string.IsNullOrEmpty(curString))
					{
						curString = ch.m_Description == null ? "" : ch.m_Description;
					}
					else if (string.IsNullOrEmpty(descriptionString))
					{
						descriptionString = ch.m_Description == null ? "" : ch.m_Description;
					}
				}
			}
		}
		
		public static string GetEpgText(DateTime utcTime, DateTime evUtcTime, string caption, ref bool sameDay)
		{
			// The sameDay flag is sticky through ref. It also becomes true when utcTime is
			// MinValue or falls on today's date.
			sameDay = sameDay || utcTime == DateTime.MinValue || DateTime.Today == utcTime.Date;
			// Without an event time, only the reference time is shown, with the long local date
			// added when it is not the same day. If both times are MinValue, the result is "".
			if (evUtcTime == DateTime.MinValue)
			{
				if (DateTime.MinValue != utcTime)
				{
					if (sameDay)
					{
						return TimeFormat.ShortTimeStringUtc3(utcTime);
					}
					else
					{
						return TimeFormat.ShortTimeStringUtc3(utcTime) + ", " + utcTime.ToLocalTime().ToLongDateString();
					}
				}
			}
			else
			{
				// When the event starts more than one second after utcTime, or utcTime is
				// MinValue, only start time and caption are shown. Otherwise the time elapsed
				// since the start is added in brackets; for example, an event at 10:00 viewed at
				// 10:15 shows its start, then "+" and 15 minutes, then the caption.
				if (DateTime.MinValue == utcTime || evUtcTime - utcTime > TimeSpan.FromSeconds(1))
				{
					return TimeFormat.ShortTimeStringUtc(evUtcTime) + " " + caption;
				}
				else
				{
					return string.Format("{0} [+{1}] {2}", TimeFormat.ShortTimeStringUtc(evUtcTime), TimeFormat.LongTimeStringLocal(utcTime - evUtcTime), caption);
				}
			}
			return "";
		}
		
		public static bool GetEventDuration(UICurrentEventEx cur, bool noCurrent, bool isErrorState, out string durationStr, out int durationPercent)
		{
			TimeSpan timeLeft = noCurrent || cur == null ? TimeSpan.Zero : cur.GetDurationLeft();
			// The condition short-circuits, so the event's DurationSec is read only when there is
			// a current event with time left. Meta-text events, marked by a special duration, show
			// no duration line.
			bool needEmptyLine = noCurrent || timeLeft == TimeSpan.Zero || 
			                     cur.Event.DurationSec == EpgDataStorage.MetaTextEventDurationSec; 
			if (needEmptyLine || isErrorState)
			{
				durationPercent = 0;
				durationStr = "";
				return false;
			}
			else
			{
				durationStr = TimeFormat.Duration2String(timeLeft);
				// The percentage from the event is truncated toward zero by the int cast.
				durationPercent = (int) cur.GetDurationPercent();
				return true;
			}
		}
		
		
		public static string GetErrorHintStr()
		{
			GraphStatus gs = GraphStatus.g_CurrentStatus;
			// With no graph status the result is null rather than "". Every other path returns a
			// string.
			if(gs == null) return null;
			
			GraphStatus.EErrorHint hint = gs.GetErrorHint();
			switch (hint)
			{
				case GraphStatus.EErrorHint.ConnectionOrUrl:
					return g.GetString("ErrorHint.ConnectionOrUrl");
					
				case GraphStatus.EErrorHint.Url:
					return Manager.Current.GetUrlErrorHint();
					
				case GraphStatus.EErrorHint.FileNameFromDeviceID:
					Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
					if (ch == null) return "";
					// A local-files provider can rebuild the file name from the channel. Without
					// one, the channel URL is shown only when Channel.IsReadableUrl accepts it.
					LocalFilesProviderBase lfp = ProvidersManager._m.StrictFindProviderForDeviceID(ch.m_ID.m_DevID) as LocalFilesProviderBase;
					if(lfp==null)
					{
						return (ch.m_Url!=null && Channel.IsReadableUrl(ch.m_Url)) ? ch.m_Url : "";
					}
					
					return lfp.RestoreFileName(ch);
					
				case GraphStatus.EErrorHint.None:
					return "";
				
				case GraphStatus.EErrorHint.NotEnableProfile:
					return "";
			}
			return "";
		}
		
		public static string GetRecordDurationOrSizeStr(BaseEngine.RecordStatus rs)
		{
			if (Options.bRecordSizeinBytes)
			{
				return Tools.MyStrings.MyInt64SizeToStringSize(rs.m_FileSize);
			}
			else
			{
				TimeSpan ts = DateTime.UtcNow - rs.m_UtcStartTime;
				// Rebuilding the span from whole seconds drops the fractional part, so 125.7 s
				// becomes 125 s.
				ts = TimeSpan.FromSeconds((int) ts.TotalSeconds);
				return ts.ToString("T");
			}
		}
	}
}
