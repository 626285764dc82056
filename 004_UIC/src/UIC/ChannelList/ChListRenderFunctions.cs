/*
 * Produces the text shown for a channel row: a second line with a description or the current EPG
 * entry, and a caption with an optional prefix. GetChannelDescriptionOrEpg and
 * IsChannelDescriptionOrEpg use similar sources in a similar order. Audio files use their file
 * metadata; other channels query the EPG main storage and then fall back to the text description
 * through GetStatusText. This lets the presence check used for layout largely agree with what is
 * rendered. PrepareChannelCaption picks at most one prefix from the number-mode flags, in a fixed
 * priority.
 */
using BaseTypes;
using ChList.Tree;
using CPC;
using CPC.Customization;
using EPG;
using ExchangeHub;
using System.Text;
using Tools;
using Tools.ChLogos;

namespace UIC.ChannelList
{
	public class ChListRenderFunctions
	{
		public static string GetChannelDescriptionOrEpg(Channel channel, out int epgState, bool includeGuideDescription, out bool waitReqeust)
		{
			waitReqeust = false;
			// Audio files never query the EPG; an epgState of -1 goes with their text.
			if (channel.m_TunerType == ETunerType.AudioFile)
			{
				epgState = -1;
				// In this screenshot mode a fixed sample text is returned in place of real
				// metadata.
				if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.DVBViewer)
				{
					return "Performer...\nRock, Alternative Rock, Grunge";
				}
				Channel.FileMetaDataBlock fileMetaData = channel.FileMetaData;
				if (fileMetaData != null)
				{
					StringBuilder stringBuilder = new StringBuilder();
					// num counts the lines added so far, and genres are added only while it is
					// below two. Example: album "A" and performers "A" skips the performers as a
					// duplicate, leaves num at 1, and so adds genres, giving "A", a line break,
					// then the genres.
					int num = 0;
					if (!string.IsNullOrEmpty(fileMetaData.m_Album))
					{
						stringBuilder.Append(fileMetaData.m_Album);
						num++;
					}
					if (!string.IsNullOrEmpty(fileMetaData.m_Performers) && fileMetaData.m_Performers != fileMetaData.m_Album)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.AppendLine();
						}
						stringBuilder.Append(fileMetaData.m_Performers);
						num++;
					}
					if (num < 2 && !string.IsNullOrEmpty(fileMetaData.m_Genres))
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.AppendLine();
						}
						stringBuilder.Append(fileMetaData.m_Genres);
						num++;
					}
					if (channel.m_SkipCounter > 0)
					{
						// The skip counter goes after a tab on the last line, for example "\t[-3]"
						// when the counter is 3.
						stringBuilder.AppendFormat("\t[-{0}]", channel.m_SkipCounter);
					}
					return stringBuilder.ToString();
				}
				return channel.m_Description;
			}
			if (channel.IsFlag(EChFlags.GuideIsPresent))
			{
				// Only guide-flagged channels trigger a fetch; waitReqeust tells the caller
				// whether that request is pending.
				waitReqeust = EpgInfoDymancDownloader._m.Request(channel);
			}
			string text;
			// When the storage has no current state, plugin guide sources use the status text.
			// Other channels return a non-empty text description, and otherwise return the
			// storage's text output as it stands.
			if (!EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out text, out epgState, allowHtml: false, includeGuideDescription))
			{
				if (channel.m_TunerType == ETunerType.PluginGuideSource)
				{
					text = GetStatusText(channel);
				}
				else
				{
					ChannelDescription textDescription = channel.m_TextDescription;
					if (textDescription != null && !string.IsNullOrEmpty(textDescription.m_Description))
					{
						return textDescription.m_Description;
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Order of fallbacks: description first; then, except on iOS, an empty string for HD
		/// video; then the web site; then the folder name for audio files. A null channel gives an
		/// empty string.
		/// </summary>
		public static string GetStatusText(Channel ch)
		{
			if (ch == null)
			{
				return "";
			}
			ChannelDescription textDescription = ch.m_TextDescription;
			if (textDescription != null && !string.IsNullOrEmpty(textDescription.m_Description))
			{
				return textDescription.m_Description;
			}
			if (GlobalCPC.CpcPlatform != GlobalCPC.EPlatform.IOS && ch.ChannelType == EChannelType.HDVideo)
			{
				return "";
			}
			if (textDescription != null && !string.IsNullOrEmpty(textDescription.m_WebSite))
			{
				return textDescription.m_WebSite;
			}
			if (ch.m_TunerType == ETunerType.AudioFile && !string.IsNullOrEmpty(ch.m_FolderName))
			{
				return ch.m_FolderName;
			}
			return "";
		}

		public static bool IsChannelDescriptionOrEpg(Channel channel, bool includeGuideDescription, ref bool progressNeed)
		{
			// The guide flag alone counts as present, without querying the storage and without
			// touching progressNeed.
			if (channel.IsFlag(EChFlags.GuideIsPresent))
			{
				return true;
			}
			if (channel.m_TunerType == ETunerType.AudioFile)
			{
				return channel.FileMetaData != null;
			}
			EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out string text, out var totalProgress, allowHtml: false, includeGuideDescription);
			// A non-negative progress value sets progressNeed, even when no text comes back.
			if (totalProgress >= 0)
			{
				progressNeed = true;
			}
			if (!string.IsNullOrEmpty(text))
			{
				return true;
			}
			if (!string.IsNullOrEmpty(GetStatusText(channel)))
			{
				return true;
			}
			return false;
		}

		public static string PrepareChannelCaption(Channel channel, EChannelNumberMode ns)
		{
			// Positions above 1800 are shown as west, mirrored from 3600, and the result is
			// rounded and divided by ten. Example: 3300 gives 300, (300+5)/10 is 30, so the result
			// is "30W:" plus the caption; 192 gives (197)/10 = 19, so "19E:".
			if ((ns & EChannelNumberMode.FrequencyInMhz) != 0 && channel.m_TunerType == ETunerType.Satellite)
			{
				int num = channel.m_ID.Position;
				bool west = num > 1800;
				num = ((num > 1800) ? (3600 - num) : num);
				return $"{(num + 5) / 10}{(west ? "W" : "E")}:" + channel.m_Caption;
			}
			// A number prefix needs a positive channel number; otherwise the bitrate and chapter
			// checks still run.
			if ((ns & EChannelNumberMode.ChannelNumber) != 0 && channel.m_ChannelNumber > 0)
			{
				return channel.m_ChannelNumber.ToString() + ". " + channel.m_Caption;
			}
			if ((ns & EChannelNumberMode.NetDeviceBitrate) != 0 && channel.m_ID.m_DevID.IsNetDevice)
			{
				int bitrate = StreamMediaFormatUnpack.GetBitrate(channel.m_FormatPack);
				if (bitrate > 0)
				{
					return bitrate.ToString() + ": " + channel.m_Caption;
				}
			}
			if (channel.FileMetaData != null)
			{
				Channel.FileMetaDataBlock fileMetaData = channel.FileMetaData;
				if (((fileMetaData != null) ? fileMetaData.m_ChapterInfo : null) != null)
				{
					ushort chapterIndex = channel.FileMetaData.m_ChapterInfo.m_ChapterIndex;
					// The chapter index is zero-based but shown one-based, so index 0 gives "#1.
					// ".
					return $"#{chapterIndex + 1}. " + channel.m_Caption;
				}
			}
			return channel.m_Caption;
		}
	}
}
