/*
 * Builds the texts of a channel row: the secondary line from EPG, description or file metadata,
 * and the caption with an optional prefix. IsChannelDescriptionOrEpg only checks that such text
 * exists, while GetChannelDescriptionOrEpg builds it; both query the main EPG storage and fall
 * back to GetStatusText.
 */
using System;
using System.Linq;
using System.Text;
using BaseTypes;

using UIC.DialogPanels;
using CPC.Customization;
using CPC;
using ChList.Tree;




namespace UIC.ChannelList
{
  public class ChListRenderFunctions
  {
    public static string GetChannelDescriptionOrEpg(BaseTypes.Channel channel, out int epgState, bool includeGuideDescription, out bool waitRequest)
    {
      waitRequest = false;

      #region MP3
      // MPEG2 channels skip the EPG and report epgState -1; their text comes from file metadata
      // or, without it, the channel description.
      if (channel.m_TunerType == BaseTypes.ETunerTypes.MPEG2)
      {
        epgState = -1;

        if (CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.FullScreen)
        {
          return "Performer...\nRock, Alternative Rock, Grunge";
        }


        Channel.FileMetaDataBlock fileMeta = channel.FileMetaData;
        if (fileMeta != null)
        {
          StringBuilder sb = new StringBuilder();

          // At most two of album, performers and genres are joined by line breaks, and performers
          // equal to the album are dropped. Example: album A, performers P, genres G give A, a
          // line break, then P, with genres left out because parts is already 2; a skip counter of
          // 3 then appends a tab and [-3].
          int parts = 0;
          if (!string.IsNullOrEmpty(fileMeta.m_Album))
          {
            sb.Append(fileMeta.m_Album);
            parts++;
          }

          if (!string.IsNullOrEmpty(fileMeta.m_Performers) && fileMeta.m_Performers != fileMeta.m_Album)
          {
            if (sb.Length > 0)
              sb.AppendLine();

            sb.Append(fileMeta.m_Performers);
            parts++;
          }

          if (parts < 2)
            if (!string.IsNullOrEmpty(fileMeta.m_Genres))
            {
              if (sb.Length > 0)
                sb.AppendLine();

              sb.Append(fileMeta.m_Genres);
              parts++;
            }


          if (channel.m_SkipCounter > 0)
            sb.AppendFormat("\t[-{0}]", channel.m_SkipCounter);
          return sb.ToString();

        }
        else
          return channel.m_Description;
      }
      #endregion

      // waitRequest reports the result of the dynamic download request; the storage lookup still
      // runs afterwards.
      if (channel.IsFlag(EChFlags.IsDynamicEpg))
        waitRequest = ExchangeHub.EpgInfoDymancDownloader._m.Request(channel);

      string st;
      if (!EPG.EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out st, out epgState, false, includeGuideDescription))
      {
        // On a failed lookup IPTV channels use the status text and others a non-empty text
        // description; otherwise st from the failed lookup is returned unchanged.
        if (channel.m_TunerType == ETunerTypes.IPTV)
        {
          st = GetStatusText(channel);

        }
        else
        {
          ChannelDescription T = channel.m_TextDescription;
          if (T != null)
          {
            if (!string.IsNullOrEmpty(T.m_Description))
            {
              return T.m_Description;
            }
          }
        }

      }

      return st;
    }

    //----------------------------------
    public static string GetStatusText(BaseTypes.Channel ch)
    {
      if (ch == null)
        return "";

      ChannelDescription td = ch.m_TextDescription;
      if (td != null)
      {
        if (!string.IsNullOrEmpty(td.m_Description))
        {
          return td.m_Description;
        }
      }

      // On platforms other than ZentevikTv, OSD channels without a description get no status text;
      // the website and folder fallbacks are not used for them.
      if ( GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ZentevikTv )
      if (ch.ChannelType == EChannelType.Other)
        return "";

      if (td != null)
      {
        if (!string.IsNullOrEmpty(td.m_WebSite))
        {
          return td.m_WebSite;
        }
      }

      if (ch.m_TunerType == ETunerTypes.MPEG2)
        if (!string.IsNullOrEmpty(ch.m_FolderName))
          return ch.m_FolderName;
        else
          return "";

      return "";
    }

    //-----------------------------------------
    public static bool IsChannelDescriptionOrEpg(BaseTypes.Channel channel, bool includeGuideDescription,  ref bool progressNeed)
    {
      // Dynamic EPG and MPEG2 channels are decided without the storage lookup and leave
      // progressNeed untouched.
      if (channel.IsFlag(EChFlags.IsDynamicEpg))
      {
        return true;
      }

      if (channel.m_TunerType == ETunerTypes.MPEG2)
      {
        return channel.FileMetaData != null;
      }

      string epg; int state = 0;
      EPG.EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out epg, out state, false, includeGuideDescription);

      // progressNeed is only ever set to true, so across a loop over channels it stays set once
      // any channel reports a non-negative state.
      if (state >= 0)
        progressNeed = true;
      if (!string.IsNullOrEmpty(epg))
      {
        return true;
      }

      epg = GetStatusText(channel);

      return !string.IsNullOrEmpty(epg);
    }



    //--------------------------
    public static string PrepareChannelCaption(BaseTypes.Channel channel, EChannelNumberMode ns)
    {
      // Prefixes are tried as satellite position, channel number, bitrate, then chapter, and the
      // first that applies wins. Example: position 3455 exceeds 1800, so it becomes 3600 - 3455 =
      // 145 with side W, and (145 + 5) / 10 = 15 gives 15W: before the caption.
      if (((ns & EChannelNumberMode.SatellitePosition) != 0) && channel.m_TunerType == ETunerTypes.DVB_S)
      {
        int pos = channel.m_ID.Position;
        string side = pos > 1800 ? "W" : "E";
        pos = pos > 1800 ? 3600 - pos : pos;

        String s = string.Format("{0}{1}:", (pos + 5) / 10, side);
        return s + channel.m_Caption;
      }


      if (((ns & EChannelNumberMode.ChannelNumber) != 0) && channel.m_ChannelNumber > 0)
      {
        return channel.m_ChannelNumber.ToString() + ". " + channel.m_Caption;

      }

      if (((ns & EChannelNumberMode.BitrateNumber) != 0) && channel.m_ID.m_DevID.IsNetDevice)
      {
        int br = Tools.StreamMediaFormatUnpack.GetBitrate(channel.m_FormatPack);
        if (br > 0)
        {

          return br.ToString() + ": " + channel.m_Caption;

        }
      }

      
      if (channel.FileMetaData != null)
      {
        if (channel.FileMetaData.m_ChapterInfo != null)
        {
          ushort id = channel.FileMetaData.m_ChapterInfo.m_ChapterIndex;
          // Chapter indexes are shown one-based: index 0 becomes #1.
          return "#" + (id + 1) + ". " + channel.m_Caption;
        }
      }



      return channel.m_Caption;
    }
  }
}
