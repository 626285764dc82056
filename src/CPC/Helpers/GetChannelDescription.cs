/*
 * Builds display text for a channel's video and audio format at three levels of detail.
 * MakeVideoDescription and MakeAudioDescription append fragments to a caller's StringBuilder,
 * joining items with PARAMS_DIV through a local bNeedDiv flag or AddParam's ref flag.
 * MakeChannelFormatDescription picks the channel's format pack, or the selected sub-stream's
 * format string, and MakeChannelFormatDescription2 builds text from MediaProperties when given,
 * otherwise from single-letter keyed values in that string.
 */
using System;
using System.Text;
using BaseEngine;
using BaseTypes;
using static CPC.Loc;
using Tools;

namespace CPC.Helpers
{
  public class GetChannelDescription
  {
    #region Длинная и короткая информация о канале
    private const string PARAMS_DIV = "/";

    /// <summary>
    /// Comparisons such as aoi &gt;= Long depend on this declaration order; reordering the members
    /// changes which items each level prints.
    /// </summary>
    public enum EAmountOrInformation { Short, Long, Detailed }

    #region Аудио/Видео получить формат/размер/битрейт
    static string g_KbitString;

    static string KbitString
    {
      get
      {
        if (g_KbitString == null)
          g_KbitString = g.GetString("Kbit");
        return g_KbitString;
      }
    }

    /// <summary>
    /// Only 1 and 2 channels get localized names; 3 to 8 map to fixed layout labels, such as 6 to
    /// "5.1Ch", and any other count, including 0 or a negative one, comes back as its number.
    /// </summary>
    public static string GetAudioTypeByChannels(int nch)
    {
      switch (nch)
      {
        case 1: return g.GetString("Mono");
        case 2: return g.GetString("Stereo");
        case 3: return "3Ch";
        case 4: return "4Ch";
        case 5: return "5.0Ch";
        case 6: return "5.1Ch";
        case 7: return "6.1Ch";
        case 8: return "7.1Ch";
        default: return nch.ToString();
      }
    }

    /// <summary>
    /// Appends to sb without clearing it and does nothing when emi is null. Items follow a fixed
    /// order: frame size, aspect, frame rate, format, profile, then bitrate, each level adding its
    /// own subset.
    /// </summary>
    public static void MakeVideoDescription(StringBuilder sb, MediaProperties emi, EAmountOrInformation aoi)
    {
      //Видео - формат и битрейт то же самое. {Длина}/{Ratio}/{Кадров в секунду}[/{H.264/AVC}][/{4.1}]

      if (emi != null)
      {
        // The PID prefix, such as "#256 - ", appears only at Detailed and only for a
        // transport-stream source with a positive video PID.
        if (emi.m_bTSModeTransport && emi.m_VideoPid > 0 && aoi >= EAmountOrInformation.Detailed)
        {
          sb.AppendFormat("#{0} - ", emi.m_VideoPid);
        }

        // Set after the first item is written, so PARAMS_DIV goes only between items and never
        // before the first one.
        bool bNeedDiv = false; //т.е. разделяем для некоторых элементов, которые могут не быть.

        if (emi.m_Width > 0)
        {
          switch (aoi)
          {
            case EAmountOrInformation.Long:
              sb.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);
              break;
            case EAmountOrInformation.Detailed:
              sb.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);

              // The cut size follows only when a nonzero cut width or height differs from the full
              // one; 1920x1088 cut to 1920x1080 prints "1920x1088(1920x1080)".
              if (aoi == EAmountOrInformation.Detailed
                && ((emi.m_WidthAfterCut != emi.m_Width && emi.m_WidthAfterCut != 0)
                    || (emi.m_HeightAfterCut != emi.m_Height && emi.m_HeightAfterCut != 0)))
              {
                sb.AppendFormat("({0}x{1})", emi.m_WidthAfterCut, emi.m_HeightAfterCut);
              }


              break;
            case EAmountOrInformation.Short:

              #region Наименование разрешения видео

              // Short prints a class label instead of a size: height up to 400 is LQ, up to 900
              // SD, 1080 to 1088 with width 1440 to 2560 HD, width 3656 to 4096 with height 1716
              // to 3072 4K. So 1280x720 gives "SD", 3840x2160 "4K", and 1920x1200 matches no rule
              // and prints nothing.
              if (emi.m_Height <= 400)
              {
                sb.Append("LQ");
              }
              else
              {
                if (emi.m_Height <= 900) //900 а не 720, т.к. что-то странное из драйвера и если написано 720 - то обманывае
                {
                  sb.Append("SD");
                }
                else
                {
                  //Большой размер по высоте, но надо проверить и ширину - это на случай нестандартного разрешения.
                  if (emi.m_Height >= 1080 && emi.m_Height <= 1088)
                  {
                    //Если больше 1440 по ширине - значит нестандартное, и это НЕ Full HD
                    if (emi.m_Width >= 1440 && emi.m_Width <= 2560)
                      sb.Append("HD");
                  }
                  else
                  {
                    if (emi.m_Width >= 3656 && emi.m_Width <= 4096)
                    {
                      if (emi.m_Height >= 1716 && emi.m_Height <= 3072)
                        sb.Append("4K");
                    }
                  }
                }
              }

              #endregion

              break;
          }
          bNeedDiv = true;
        }

        if (aoi >= EAmountOrInformation.Detailed)
        {
          if (emi.m_AspectRatio.Value > 0)
          {
            if (bNeedDiv)
              sb.Append(PARAMS_DIV);
            bNeedDiv = true;
            sb.Append(emi.m_AspectRatio.ToLocSting());
          }
        }

        if (aoi >= EAmountOrInformation.Long)
        {
          if (!string.IsNullOrEmpty(emi.m_FrameRate))
          {
            if (bNeedDiv)
              sb.Append(PARAMS_DIV);
            bNeedDiv = true;
            sb.Append(emi.m_FrameRate);
          }

          if (!string.IsNullOrEmpty(emi.m_VideoFormat))
          {
            // The shortened name is written back into emi, so later readers of m_VideoFormat also
            // see "H.264".
            emi.m_VideoFormat = emi.m_VideoFormat.Replace("H.264/AVC", "H.264");

            if (bNeedDiv)
              sb.Append(PARAMS_DIV);
            bNeedDiv = true;
            sb.Append(emi.m_VideoFormat);
          }

          if (aoi >= EAmountOrInformation.Detailed)
          {
            if (emi.m_VideoProfile != 0)
            {
              if (bNeedDiv)
                sb.Append(PARAMS_DIV);
              bNeedDiv = true;
              
              // Printed as "profile.level", followed by the pixel format in parentheses when one
              // is known; a zero profile skips the whole item.
              sb.AppendFormat("{0}.{1}", emi.m_VideoProfile, emi.m_VideoLevel);

              if (!string.IsNullOrEmpty(emi.m_VideoPixelFormat))
              {
                sb.AppendFormat("({0})", emi.m_VideoPixelFormat);
              }
            }
          }
        }

        if (aoi >= EAmountOrInformation.Detailed)
        {
          if (emi.m_VideoBitrate > 0)
          {
            // Tests sb.Length rather than bNeedDiv, so text the caller already put in sb, such as
            // "V: ", also brings the " - " separator. Division by 1000 truncates: 4599999 prints
            // 4599.
            if (sb.Length > 0)
              sb.Append(" - ");
            sb.Append((emi.m_VideoBitrate / 1000).ToString() + " " + KbitString);
          }
        }
      }
    }

    

    /// <summary>
    /// firstAudioParam is shared by reference across all calls for one description, so PARAMS_DIV
    /// precedes every parameter except the first.
    /// </summary>
    static void AddParam(StringBuilder sb, string param, ref bool firstAudioParam)
    {
      if (!firstAudioParam)
      {
        sb.Append(GetChannelDescription.PARAMS_DIV);
      }
      sb.Append(param);

      firstAudioParam = false;
    }

    /// <summary>
    /// Radio streams and Detailed requests get channel layout, sample rate and bits per sample;
    /// other requests get only the channel layout. Format and bitrate follow under their own
    /// conditions, and a null emi adds nothing.
    /// </summary>
    public static void MakeAudioDescription(StringBuilder sb, MediaProperties emi, bool isRadio, EAmountOrInformation aoi)
    {
      //Аудио - только формат и битрейт. {Кол-во каналов}/{H.222}/{Частота}/{Длина}/{Битрейт меньшим шрифтом}
      if (emi != null)
      {
        bool firstAudioParam = true;

        if (isRadio || aoi >= EAmountOrInformation.Detailed)
        {
          if (emi.m_bTSModeTransport)
            sb.AppendFormat("#{0} - ", emi.m_AudioPid);

          //Короче, сомнительно, что я знаю, про какой звук надо показывать, 
          //если есть несколько треков. Наверное, про активный.
          //В общем, как есть - так и показываю...

          if (emi.m_AudioChannels > 0)
          {
            AddParam(sb, GetAudioTypeByChannels(emi.m_AudioChannels), ref firstAudioParam);
          }

          if (emi.m_AudioSampleRate > 0)
          {
            if (aoi >= EAmountOrInformation.Detailed)
            {
              AddParam(sb, emi.m_AudioSampleRate.ToString(), ref firstAudioParam);
            }
            else
            {
              // Below Detailed the rate is shown in thousands with one truncated decimal when not
              // whole: 48000 gives "48", 44100 "44.1", 22050 "22.0".
              if (emi.m_AudioSampleRate%1000 == 0)
                AddParam(sb, (emi.m_AudioSampleRate/1000).ToString(), ref firstAudioParam);
              else
                AddParam(sb, string.Format("{0}.{1}", emi.m_AudioSampleRate/1000, (emi.m_AudioSampleRate/100)%10),
                  ref firstAudioParam);
            }
          }
          if (emi.m_AudioBitsPerSample > 0)
            AddParam(sb, emi.m_AudioBitsPerSample.ToString(), ref firstAudioParam);

        }
        else
        {
          if (emi.m_AudioChannels > 0)
          {
            AddParam(sb, GetAudioTypeByChannels(emi.m_AudioChannels), ref firstAudioParam);
          }
        }

        // The format is shown at Long and above, for radio, or for any format other than "AAC"; so
        // at Short a non-radio AAC stream omits it.
        if (!string.IsNullOrEmpty(emi.m_AudioFormat))
        {
          //В обычном режиме про формат не говорим
          if (aoi >= EAmountOrInformation.Long || 
            (isRadio || emi.m_AudioFormat != "AAC"))
          {
            AddParam(sb, emi.m_AudioFormat, ref firstAudioParam);
          }
        }

        // Needs Detailed or radio; the " - " depends on firstAudioParam, so a PID prefix alone
        // does not bring one.
        if ((aoi >= EAmountOrInformation.Detailed || isRadio) && emi.m_AudioBitrate > 0)
        {
          if (!firstAudioParam)
            sb.Append(" - ");
          sb.Append((emi.m_AudioBitrate / 1000).ToString());
          sb.Append(" ");
          sb.Append(KbitString);
        }
      }
    }
    #endregion

    /// <summary>
    /// A stream counts as radio when it has no positive video PID and a non-negative channel count;
    /// a null emi is not radio.
    /// </summary>
    static bool IsRadio(MediaProperties emi)
    {
      if (emi == null) return false;

      return emi.m_VideoPid <= 0 && emi.m_AudioChannels >= 0;
    }

    public static string GetAudioMaxFormatInfo(MediaProperties emi)
    {
      var sb = new StringBuilder();
      MakeAudioDescription(sb, emi, IsRadio(emi), EAmountOrInformation.Detailed);
      return sb.ToString();
    }

    public static string GetVideoMaxFormatInfo(MediaProperties emi)
    {
      var sb = new StringBuilder();
      MakeVideoDescription(sb, emi, EAmountOrInformation.Detailed);
      return sb.ToString();
    }

    /// <summary>
    /// When infoString is empty and descr is non-empty, descr is returned alone and emi is ignored.
    /// Otherwise a non-null emi builds the text from MediaProperties, and a null emi falls back to
    /// parsing infoString.
    /// </summary>
    static string MakeChannelFormatDescription2(string infoString, string descr, MediaProperties emi, EAmountOrInformation aoi)
    {
      if (infoString == "") //т.е. нет infoString
      {
        if (!string.IsNullOrEmpty(descr))
          return descr;
      }
      

      var sb = new StringBuilder();
      bool isRadio = IsRadio(emi);
      
      if (emi != null)
      {
        if (aoi >= EAmountOrInformation.Detailed)
        {
          if (!string.IsNullOrEmpty(emi.m_Transport))
          {
            if (sb.Length > 0)
              sb.AppendLine();

            sb.AppendLine(emi.m_Transport);
          }
        }
        if (aoi >= EAmountOrInformation.Detailed)
        {
          // Detailed gives separate "V: ..." and "A: ..." lines, each ended by a newline, after
          // the optional transport line.
          sb.Append("V: ");
          MakeVideoDescription(sb, emi, aoi);
          sb.AppendLine();
          sb.Append("A: ");

          MakeAudioDescription(sb, emi, isRadio, aoi);
          sb.AppendLine();
        }
        else
        {
          MakeVideoDescription(sb, emi, aoi);
          // Audio goes to its own builder so ", " is added only when both video and audio produced
          // text.
          var sbSecondPart = new StringBuilder();
          MakeAudioDescription(sbSecondPart, emi, isRadio, aoi);

          if (sb.Length > 0 && sbSecondPart.Length > 0)
            sb.Append(", ");
          sb.Append(sbSecondPart);
        }

        return sb.ToString();
      }
      else
      {
        // Reads values from infoString by single-letter key: b bitrate, s frame size, r aspect
        // code, a and v extra audio and video fields, with descr appended last.
        string tmp;

        //Битрейт
        tmp = Tools.MediaInfoString.GetValue('b', infoString);
        if (tmp != null)
        {
          sb.Append(tmp);
          sb.Append(" ");
          sb.Append(g.GetString("Kbit"));
        }

        if (isRadio)
        {
          //Количество каналов
          string strChannels = Tools.MediaInfoString.GetValue('c', infoString);
          if (strChannels != null)
          {
            // Only a channel count of 1 or 2 is printed.
            int channels = strChannels.SafeToInt();
            if (channels == 1 || channels == 2)
            {
              if (sb.Length > 0)
                sb.Append(", ");
              sb.Append(GetAudioTypeByChannels(channels));
            }
          }
        }
        else
        {
          //Размер кадра
          if (emi != null && emi.m_Width > 0)
          {
            if (sb.Length > 0)
              sb.Append(", ");
            sb.AppendFormat("{0}x{1}", emi.m_Width, emi.m_Height);
          }
          else
          {
            tmp = Tools.MediaInfoString.GetValue('s', infoString);
            if (tmp != null)
            {
              if (sb.Length > 0)
                sb.Append(", ");
              sb.Append(tmp);
            }
          }
          //4:3
          tmp = Tools.MediaInfoString.GetValue('r', infoString);
          if (tmp != null)
          {
            if (sb.Length > 0)
              sb.Append(", ");
            // Only the first character of the r value is checked: '3' gives 4:3, '9' 16:9, '0'
            // 16:10, '5' 11:5; any other character leaves just the ", " already added.
            switch (tmp[0])
            {
              case '3': sb.Append("4:3"); break;
              case '9': sb.Append("16:9"); break;
              //Эти варианты никогда не произойдут т.к. устанавливаются через m_Ratio
              case '0': sb.Append("16:10"); break;
              case '5': sb.Append("11:5"); break;
            }
          }
        }

        //Звук
        tmp = Tools.MediaInfoString.GetValue('a', infoString);
        if (tmp != null)
        {
          sb.Append("/a");
          sb.Append(tmp);
        }
        //Видео
        tmp = Tools.MediaInfoString.GetValue('v', infoString);
        if (tmp != null)
        {
          sb.Append("/v");
          sb.Append(tmp);
        }

        // descr goes last, after ". - " when text precedes it; b=3000 with an r value starting '9'
        // and descr "News" gives "3000 Kbit, 16:9. - News".
        if (sb.Length > 0 && descr != "")
          sb.Append(". - ");

        sb.Append(descr);

        return sb.ToString();
      }
    }

    /// <summary>
    /// A null channel leaves infoString empty, so a non-empty descr is returned as is. When a
    /// sub-channel is selected, its own format string replaces the channel's format pack.
    /// </summary>
    public static string MakeChannelFormatDescription(Channel ch, string descr, MediaProperties emi, EAmountOrInformation aoi)
    {
      string infoString = "";
      if (ch != null)
      {
        infoString = ch.m_FormatPack;

        if (ch.SubStreams != null && ch.SubStreams.m_SubChannelID != 0)
        {
          infoString = GetCurrentFormatString2(ch);
        }
      }

      return MakeChannelFormatDescription2(infoString, descr, emi, aoi);
    }


    /// <summary>
    /// Searches m_AdditionLinks linearly for the link whose m_ID equals m_SubChannelID and returns
    /// its format string; with no match it returns m_FormatPack, and "" for a null channel or
    /// SubStreams.
    /// </summary>
    static string GetCurrentFormatString2(Channel ch)
    {
      if (ch == null || ch.SubStreams == null)
        return "";

      if (ch.SubStreams.m_SubChannelID != 0
      && ch.SubStreams != null
      && ch.SubStreams.m_SubChannelID != 0)
      {
        for (int j = 0; j < ch.SubStreams.m_AdditionLinks.Count; j++)
        {
          if (ch.SubStreams.m_AdditionLinks[j].m_ID == ch.SubStreams.m_SubChannelID)
          {
            return ch.SubStreams.m_AdditionLinks[j].m_FormatString;
          }
        }
      }

      return ch.m_FormatPack;
    }

    #endregion

    public GetChannelDescription() { }
  }
}
