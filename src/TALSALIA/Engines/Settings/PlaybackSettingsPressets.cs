/*
 * Parses lines of the form name: spec into named playback presets, then tells the caller which
 * player way and codec name to use for a codec class on this device. AddLine keeps each parsed
 * Presset in a dictionary sorted by name, and a later line with the same name replaces the earlier
 * one. The first GetDefaultWay call runs Load and picks the preset whose name matches the device
 * model ID. That choice is cached, so lines added afterwards do not change it. If no preset
 * matches, the caller's default is returned unchanged.
 */
using static CPC.PlatformDepended;
using System.Collections.Generic;
using System;
using CPC.Engines.Settings;

namespace TALSALIA.Engines.Settings
{
  public class PlaybackSettingsPressets
  {
    private Presset _CurrentPresset;
    private SortedDictionary<string, Presset> _Pressets = new SortedDictionary<string, Presset>();
    private bool _bInited;

    public void Load()
    {
    }

    public bool AddLine(string line)
    {
      if (string.IsNullOrEmpty(line))
      {
        return false;
      }

      // Lines starting with ';' or '#' are treated as comments and rejected.
      if (line[0] == ';' || line[0] == '#')
      {
        return false;
      }

      var i = line.IndexOf(':');
      // A colon at index 0 would give an empty name, so it is rejected the same way as a missing
      // colon.
      if (i <= 0)
      {
        return false;
      }

      var name = line.Substring(0, i).Trim();
      var presset = new Presset();
      // The Presset is stored only if the whole spec parses, so a spec that fails on a later item
      // stores nothing, even though its earlier items parsed.
      if (presset.Apply(line.Substring(i + 1)))
      {
        _Pressets[name] = presset;
        return true;
      }
      return false;
    }

    public BaseTypes.EPlayerWay GetDefaultWay(EChannelCodecClass codecClass, BaseTypes.EPlayerWay def, ref string codecName)
    {
      if (!_bInited)
      {
        _bInited = true;
        Load();
        _Pressets.TryGetValue(PlatformDeviceInfo.GetDeviceModelID(), out _CurrentPresset);
      }
      if (_CurrentPresset != null)
      {
        return _CurrentPresset.GetDefaultWay(codecClass, def, ref codecName);
      }
      return def;
    }

    private class Presset
    {
      public class Item
      {
        public EChannelCodecClass CodecClass;
        public string CodecName = string.Empty;
        public BaseTypes.EPlayerWay Way;

        public Item()
        {
        }

        public Item(EChannelCodecClass codecClass, BaseTypes.EPlayerWay w)
        {
          this.CodecClass = codecClass;
          this.Way = w;
        }
      }

      public EnginesSettings.EEngine EngineMode = EnginesSettings.EEngine.ProgDVBEngine;
      public List<Item> Items = new List<Item>();

      public BaseTypes.EPlayerWay GetDefaultWay(EChannelCodecClass codecClass, BaseTypes.EPlayerWay def, ref string codecName)
      {
        // H264_1080 is folded into H264_Low because Apply only ever produces H264_Low, for the 264
        // key.
        if (codecClass == EChannelCodecClass.H264_1080)
        {
          codecClass = EChannelCodecClass.H264_Low;
        }

        // The first matching item wins, and codecName is written only on a match, so on a miss it
        // keeps the caller's value.
        foreach (var item in this.Items)
        {
          if (item.CodecClass == codecClass)
          {
            codecName = item.CodecName;
            return item.Way;
          }
        }
        return def;
      }

      public bool Apply(string line)
      {
        // Engine keywords are matched after trimming, ignoring case, and they add no items, so
        // such a preset always returns the default way.
        var test = line.Trim().ToLower();
        if (test == "exo")
        {
          this.EngineMode = EnginesSettings.EEngine.ExoPlayer;
        }
        else if (test == "mp")
        {
          this.EngineMode = EnginesSettings.EEngine.MediaPlayer;
        }
        else if (test == "ext")
        {
          this.EngineMode = EnginesSettings.EEngine.ExternalPlayer;
        }
        else
        {
          // Otherwise the spec is a list of items separated by '|', such as 264=mc:decoderA, which
          // yields CodecClass H264_Low, Way MediaCodec and CodecName decoderA. Any malformed item
          // fails the whole spec.
          var cc = line.Split('|');
          foreach (var c in cc)
          {
            var i = c.IndexOf('=');
            if (i < 0)
            {
              return false;
            }

            var item = new Item();
            var value = c.Substring(0, i).Trim().ToLower();
            switch (value)
            {
              case "mpg":
                item.CodecClass = EChannelCodecClass.Mpeg2;
                break;
              case "264":
                item.CodecClass = EChannelCodecClass.H264_Low;
                break;
              case "265":
                item.CodecClass = EChannelCodecClass.H265;
                break;
              default:
                return false;
            }

            value = c.Substring(i + 1);
            i = value.IndexOf(":");
            // Only the text before the first colon selects the way, and the codec name keeps its
            // case. A leading colon leaves the whole text to the way switch, which rejects it.
            if (i > 0)
            {
              item.CodecName = value.Substring(i + 1).Trim();
              value = value.Substring(0, i).Trim().ToLower();
            }
            else
            {
              value = value.Trim().ToLower();
            }
            switch (value)
            {
              case "mc":
                item.Way = BaseTypes.EPlayerWay.MediaCodec;
                break;
              case "mp":
                item.Way = BaseTypes.EPlayerWay.MediaPlayer;
                break;
              case "mpp":
                item.Way = BaseTypes.EPlayerWay.MediaPlayerPlusTS;
                break;
              case "mpph":
                item.Way = BaseTypes.EPlayerWay.MediaPlayerPlusHls;
                break;
              case "omx":
                item.Way = BaseTypes.EPlayerWay.OpenMAX;
                break;
              case "ffmpeg":
                item.Way = BaseTypes.EPlayerWay.FFmpegTvSoftware;
                break;
              case "ffmpegh":
                item.Way = BaseTypes.EPlayerWay.FFmpegTvHardware;
                break;
              default:
                return false;
            }
            this.Items.Add(item);
          }
        }
        return true;
      }
    }
  }
}
