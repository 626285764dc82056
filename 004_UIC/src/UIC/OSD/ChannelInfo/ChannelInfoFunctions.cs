/*
 * Builds the display strings for the channel info overlay from a channel, the global EPG storage
 * and the engine's graph status. PrepareGuide finds the current, next and after-next events and
 * uses GetEpgText to build the current-event line. Callers then pass its current event and
 * noCurrent flag to GetEventDuration for the time-left bar. The screenshot modes ScrShotTv1 and
 * ScrShotRadio1 replace live data with ScreenShotSamples values in both the caption and the guide.
 */
using System;
using System.Text;
using Tools;
using CPC.Engines;
using EPG.Data;
using BaseTypes;
using UIC.ChannelList;
using CPC.PlatformDepended;
using Tools.PlaylistHistory;
using CPC.Customization;

namespace UIC.OSD.ChannelInfo
{
	public class ChannelInfoFunctions
	{
		/// <summary>
		/// Tries caption sources in order: the screenshot sample, then the numbered provider
		/// caption when the channel has a caption and the time-shift file is not old, then the file
		/// name of the URI in URI mode, then the caption again if it is non-empty, and otherwise
		/// "".
		/// </summary>
		public static string PrepareChannelCaption(Channel channel)
		{
            if (CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.ScrShotTv1 ||
                CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.ScrShotRadio1)
                return ScreenShotSamples.GetChannelName(-1, channel);

			// The inner if belongs to this one, so a null channel goes straight to the URI check.
			if (channel != null)
				if ((channel.m_Caption != null) &&
					(!HybridTimeShift._m.IsFileOld))
				{
#pragma warning disable CS0618 // Type or member is obsolete
				    return ChListRenderFunctions.PrepareChannelCaption(channel, ChList.Tree.EChannelNumberMode.NumberNameProvider);
#pragma warning restore CS0618 // Type or member is obsolete
				}

            // Reached when the channel is null, its caption is null, or IsFileOld is set. For
            // example, a URI of "media/clip.ts" shows as "clip.ts".
            string uri = CurrentChannelStore.GetUriIfUriMode();
            if (!string.IsNullOrEmpty(uri))
                return System.IO.Path.GetFileName(uri);

            // When IsFileOld is set, this is reached only after the URI check fails, so in URI
            // mode the file name wins over the caption.
            if ((channel != null) && (!string.IsNullOrEmpty(channel.m_Caption)))
#pragma warning disable CS0618 // Type or member is obsolete
                return ChListRenderFunctions.PrepareChannelCaption(channel, ChList.Tree.EChannelNumberMode.NumberNameProvider);
#pragma warning restore CS0618 // Type or member is obsolete
            return "";
		}

		/// <summary>
		/// All out values are assigned on every path. In timeshift mode no event lookup happens, so
		/// unless screenshot samples fill them, cur, next and afternext stay null, noCurrent is
		/// true, and the file-metadata fallback below supplies the texts.
		/// </summary>
		public static void PrepareGuide(
            Channel channel,
            DateTime utcNow,
            EpgEvent ev,
            bool timeshiftMode, 
            out UICCurrentEventEx cur, out UICCurrentEventEx next, out UICCurrentEventEx afternext, out bool noCurrent, out string curString, out string descriptionString) {
            

			EpgChannel epgch;

            cur = next = afternext = null;

            
            // A null channel means the current EPG channel, otherwise the channel is looked up
            // globally by its ID.
            epgch = (channel == null) ? EPG.EpgInstance.MainStorage.CurrentEpgChannel : EPG.EpgInstance.MainStorage.FindGlobal(channel.m_ID);

            // если не файл режим!
            if (!timeshiftMode)
            {
                // With neither an event nor a channel, the storage's precomputed current, next and
                // after-next events are used as they are.
                if ((ev == null) && (channel == null))
                {
                    cur = EPG.EpgInstance.MainStorage.CurrentEpgEvent;
                    next = EPG.EpgInstance.MainStorage.NextEpgEvent;
                    afternext = EPG.EpgInstance.MainStorage.NextAfterNextEpgEvent;
                }
                else
                {
                    EpgEvent evc, evn, evan;
                    // The lookup time is the given event's start, otherwise the system UTC clock;
                    // the utcNow argument is used only for the text below.
                    EPG.EpgInstance.MainStorage.GetCurrentAndNextEvents(epgch,
                        (ev != null) ? ev.UtcTimeAsDT : DateTime.UtcNow,
                        out evc, out evn, out evan);

                    if (evc != null)
                    {
                        cur = new UICCurrentEventEx();
                        cur.Set(evc, EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                    }
                    if (evn != null)
                    {
                        next = new UICCurrentEventEx();
                        next.Set(evn, EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                    }
                    if (evan != null)
                    {
                        afternext = new UICCurrentEventEx();
                        afternext.Set(evan, EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                    }

                }
            }

            // Sample events replace live ones only when the engine's current channel is DVB.
            if (CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.ScrShotTv1 ||
                CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.ScrShotRadio1)
            {
                var currentChannel = CurrentChannelStore.Engine_GetCurrentChannel();
                if ((currentChannel != null) && (currentChannel.ChannelType == EChannelType.DVB))
                {
                    ScreenShotSamples.GetCurrentEvents(out cur, out next, out afternext);
                }
            }
            


            bool isNoNextEpg = (afternext == null || afternext.IsTotalEmpty) && (next == null || next.IsTotalEmpty);

            // A missing event and a totally empty event are treated the same.
            noCurrent = (cur == null || cur.IsTotalEmpty);

            bool sameDay = false;

            curString = "";
            descriptionString = "";


            // MinValue means no current line. A current entry without an Event uses the present
            // time, otherwise the event's start, which GetEpgText compares with utcNow.
            DateTime epgTime = noCurrent ? DateTime.MinValue : (cur.Event == null) ? DateTime.UtcNow : cur.Event.UtcTimeAsDT;
            if (epgTime != DateTime.MinValue)
            {
                curString = GetEpgText(utcNow, epgTime, ((cur == null) ? "" : cur.Caption), ref sameDay);
            }
            descriptionString = (cur == null) ? "" : cur.Description;


            // Without a current event, the texts come from the file metadata of the given or
            // current channel, then from the channel description.
            if (noCurrent) {
                var m_channel = channel ?? CurrentChannelStore.UI_GetCurrent_Channel();
                if (m_channel != null) {
                    if (m_channel.FileMetaData != null)
                    {
                        if (CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.ScrShotRadio1)
                        {
                            curString = "Name of album ...";
                            descriptionString = "Performers ...";
                        }
                        else
                        {
                            // The album becomes the headline; genres are preferred over performers
                            // for the description.
                            if (!string.IsNullOrEmpty(m_channel.FileMetaData.m_Album))
                                curString = m_channel.FileMetaData.m_Album;
                            if (!string.IsNullOrEmpty(m_channel.FileMetaData.m_Genres))
                                descriptionString = m_channel.FileMetaData.m_Genres;
                            else
                            if (!string.IsNullOrEmpty(m_channel.FileMetaData.m_Performers))
                                descriptionString = m_channel.FileMetaData.m_Performers;
                        }
                    }

                    // If no headline was found, the channel description becomes the headline and
                    // the method returns. Any genres or performers already placed in
                    // descriptionString are kept; for example, no album and genres "Jazz" give the
                    // description as the headline and "Jazz" below it.
                    if (string.IsNullOrEmpty(curString)) {
                        curString = (m_channel.m_Description == null) ? "" : m_channel.m_Description;
                        return;
                    }

                    if (string.IsNullOrEmpty(descriptionString))
                        descriptionString = (m_channel.m_Description == null) ? "" : m_channel.m_Description;

                }
            }
        }

		/// <summary>
		/// sameDay is only ever turned on. It is set when utcTime is MinValue or utcTime.Date
		/// equals DateTime.Today.
		/// </summary>
		public static string GetEpgText(DateTime utcTime, DateTime evUtcTime, string caption, ref bool sameDay)
		{
			sameDay = sameDay || (utcTime == DateTime.MinValue) || DateTime.Today == utcTime.Date;

			// With no event time, the text is the clock time of utcTime, plus the long local date
			// when not on the same day; if both times are MinValue the result is "".
			if (evUtcTime == DateTime.MinValue)
			{
				if (DateTime.MinValue != utcTime)
				{
					if (sameDay)
                        return TimeFormat.ShortTimeStringUtc3(utcTime);
					else
                        return TimeFormat.ShortTimeStringUtc3(utcTime) + ", " + utcTime.ToLocalTime().ToLongDateString();
				}
			}
			else
			{
				// Shows "start caption" when utcTime is unknown or the event starts more than one
				// second later. Otherwise it adds the elapsed time: an event at 20:00 with utcTime
				// 20:15 gives the start, "[+" and the 15 minutes formatted, "]", then the caption.
				// UIOnSetChannel passes MinValue, so it always gets the plain form.
				if ((DateTime.MinValue == utcTime) || ((evUtcTime - utcTime) > TimeSpan.FromSeconds(1)))
                    return TimeFormat.ShortTimeStringUtc(evUtcTime) + " " + caption;
				else
                    return String.Format("{0} [+{1}] {2}", TimeFormat.ShortTimeStringUtc(evUtcTime), TimeFormat.LongTimeStringLocal(utcTime - evUtcTime), caption);
			}

			return "";
		}

		/// <summary>
		/// Returns false with "" and 0 when there is no current event, no time is left, the event
		/// carries the meta-text duration marker, or isErrorState is set. A null cur gives zero
		/// time left, so the condition stops before cur.Event is read.
		/// </summary>
		public static bool GetEventDuration(UICCurrentEventEx cur, bool noCurrent, bool isErrorState, out string durationStr, out int durationPercent)
		{

			TimeSpan durationLeft = (noCurrent || (cur == null)) ? TimeSpan.Zero : cur.GetDurationLeft();

			if ((noCurrent || (durationLeft == TimeSpan.Zero) ||
				(cur.Event.DurationSec == EpgDataStorage.MetaTextEventDurationSec)) ||
				isErrorState)
			{
				durationPercent = 0;
				durationStr = "";
				return false;
			}
            durationStr = TimeFormat.Duration2String(durationLeft);
            // The percentage is truncated to a whole number.
            durationPercent = (int)cur.GetDurationPercent();
            return true;
		}

	

		public static string GetErrorHintStr()
		{

            var gs = CPC.Engines.GraphStatus.g_CurrentStatus;
            // A null return means there is no graph status, which differs from "" meaning there is
            // no hint.
            if (gs == null) return null;
            var eh = gs.GetErrorHint();
		
			switch (eh)
			{
				case GraphStatus.EErrorHint.Url:
                    return CPC.Loc.g.GetString("ErrorHint.ConnectionOrUrl");
					
				case GraphStatus.EErrorHint.UrlSecial:
					return CPC.Customization.Manager.Current.GetUrlErrorHint();

                // A local-files provider rebuilds the name itself. Other channels show their URL
                // only when it counts as readable, otherwise "".
                case GraphStatus.EErrorHint.File:
                    var currentChannel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                    if (currentChannel == null) return "";
                    var providerVerbose = Providers.ProvidersManager._m.StrictFindProviderForDeviceID(currentChannel.m_ID.m_DevID);

                    if (providerVerbose is Providers.LocalFiles.LocalFilesProviderBase localFilesProvider)
                        return localFilesProvider.RestoreFileName(currentChannel); // путь очищается тут

					if ((currentChannel.m_Url != null) && BaseTypes.Channel.IsReadableUrl(currentChannel.m_Url)) return currentChannel.m_Url;
					return "";


		
				// External, OK and any hint not listed here all give an empty string.
				case GraphStatus.EErrorHint.External:
					return "";
			
				case GraphStatus.EErrorHint.OK:
					return "";
            }
			return "";
		}

		public static string GetRecordDurationOrSizeStr(BaseEngine.RecordStatus rs)
		{
			// An option chooses between the file size and the elapsed time since recording
			// started.
			if (Options.bRecordSizeinBytes)
			{
				return MyStrings.MyInt64SizeToStringSize(rs.m_FileSize);
			}
			else
			{
                var t = System.DateTime.UtcNow - rs.m_UtcStartTime;
                // ПОТОМУ, что другие TimeSpan парсинги выдают не сокращённый (2 часа) результат, а полный.
                t = TimeSpan.FromSeconds((int)t.TotalSeconds);
                string recTime = t.ToString("T");
                return recTime;

			}
		}
	}
}
