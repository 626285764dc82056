/*
 * Builds a per-channel drop-down of playback methods and writes the chosen one back to the
 * channel. The constructor fills `_Modes` once through `CollectPossibleModesForChannel`, which
 * adds a `ChannelTagItem` for each method the current platform and build allow. The visible text
 * of each item is its `Caption`, so `GetValue`, `OpenPopupMenuHelper` and `OnOK` all move between
 * the UI and the item list by comparing captions. On OK the matching item's `Tag` is compared with
 * the channel's stored tag, and the engine manager is called only when they differ.
 */
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.Helpers;

namespace UIC.UIElementModels.ComboBox
{
  internal class ChannelContextPlaybackWayCombobox : UIC.UIElementModels.BaseModel
  {
    /// <summary>
    /// Filled once in the constructor and never changed afterwards; its order is the order shown in
    /// the popup, and caption lookups take the first match.
    /// </summary>
    private List<ChannelContextPlaybackWayCombobox.ChannelTagItem> _Modes = new List<ChannelContextPlaybackWayCombobox.ChannelTagItem>();
    private string _Caption;
    private string _ToolTip;
    private Channel _Channel;

    public ChannelContextPlaybackWayCombobox(BaseDlgPanel context, Channel channel, string caption, string tooltip = "")
      : base(context)
    {
      this._Caption = caption;
      this._ToolTip = tooltip;
      this._Channel = channel;
      // An exception while collecting is swallowed, so the list keeps whatever items were added
      // before the throw and the view is still created.
      try
      {
        // Always called with isTS true and the All codec class, so this combobox gets a single
        // generic Codec entry rather than one entry per device codec.
        ChannelContextPlaybackWayCombobox.CollectPossibleModesForChannel(this._Modes, true, this._Channel, EChannelCodecClass.All);
      }
      catch
      {
      }
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(UIC.UIElementModels.BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    /// <summary>
    /// Appends to tagList without clearing it, so the caller supplies an empty list. Auto is always
    /// added first and LibVLC, when possible, is added last; items in between depend on isTS, the
    /// channel's device kind and the platform capability flags.
    /// </summary>
    public static void CollectPossibleModesForChannel(List<ChannelContextPlaybackWayCombobox.ChannelTagItem> tagList, bool isTS, Channel channel, EChannelCodecClass codecType)
    {
      tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.Auto));
      if (isTS)
      {
        // A null channel is treated like a network-device channel, so MediaPlayer and Exoplayer
        // can be offered when no channel is given.
        if (channel == null || channel.m_ID.m_DevID.IsNetDevice)
        {
          if (GlobalCPC.IsMediaPlayerPossible)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.MediaPlayer));
          if (GlobalCPC.IsExoplayerPossible)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.Exoplayer));
        }
        if (GlobalCPC.IsOpenMAXPossible && isTS)
          tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.OpenMax));
        if (GlobalCPC.IsFFMpegPossible)
        {
          // Apple platforms get VideoToolbox and plain FFMpeg; every other platform gets the
          // FFMpegWin entry plus FFMpegHardware when hardware decoding is possible.
          if (GlobalCPC.IsAnyIOSPlatform || GlobalCPC.CpcPlatform == CPC.Customization.EPlatform.cMac)
          {
            if (GlobalCPC.IsVideoToolboxPossible)
              tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.VideoToolbox));
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpeg));
          }
          else
          {
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpegWin));
            if (GlobalCPC.IsFFMpegHardwarePossible)
              tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpegHardware));
          }
        }
        if (isTS)
        {
          if (GlobalCPC.IsMPPlusPossible)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.MPPlusLib));
          if (GlobalCPC.IsMPPlusHLSPossible)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.MPPlusHLS));
        }
        if (PlatformDeviceInfo.IsMediaCodecsPossible())
        {
          // A specific codec class expands into one entry per device codec name, each with Tag
          // Codec and the codec name as caption; the All class yields a single generic Codec
          // entry.
          if (codecType != EChannelCodecClass.All)
          {
            List<string> codecList = PlatformDeviceInfo.GetCodecList(codecType, true);
            if (codecList != null)
            {
              foreach (string mediacodec in codecList)
                tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(codecType, mediacodec));
            }
          }
          else
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.Codec));
        }
        // The engine capability query sits in its own try, so a failure there drops only the
        // ExternalEngine entry and leaves the rest of the list intact.
        try
        {
          // Bit test: ExternalEngine is offered only when the RadioChannel flag is set in the
          // engine's codec capability mask.
          if ((ShortFunctions.GetEngineCodecsCaps() & EEngineCodecCaps.RadioChannel) == EEngineCodecCaps.RadioChannel)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.ExternalEngine));
        }
        catch
        {
        }
      }
      else
      {
        // Non-TS list: MediaPlayer is added unconditionally here, unlike the TS branch where it
        // depends on the device kind and a capability flag.
        if (GlobalCPC.IsFFMpegPossible)
          tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpegWin));
        if (PlatformDeviceInfo.IsMediaCodecsPossible())
        {
          if (GlobalCPC.IsFFMpegPossible)
            tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpegHardware));
          tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.Codec));
        }
        tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.MediaPlayer));
        if (GlobalCPC.IsExoplayerPossible)
          tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.Exoplayer));
      }
      // The ExternalPlayer, FFMpeg (Win32 engine build) and LibVLC entries are appended in both
      // branches, after the branch-specific items.
      if (GlobalCPC.IsExternalPossible)
        tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.ExternalPlayer));
      if (GlobalCPC.IsProgDVBEnginePossible && GlobalCPC.IsWin32WindowsCpcPlatform)
        tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.FFMpeg));
      if (!GlobalCPC.IsLibVlcPossible)
        return;
      tagList.Add(new ChannelContextPlaybackWayCombobox.ChannelTagItem(EPlayerWay.LibVLC));
    }

    /// <summary>
    /// Finds the first item whose caption equals the text in the UI. If no caption matches, or the
    /// matching tag equals the one already stored on the channel, the result is NoChanged.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      foreach (ChannelContextPlaybackWayCombobox.ChannelTagItem mode in this._Modes)
      {
        if (mode.Caption == ui)
        {
          // The enum is narrowed to byte for the comparison because the channel stores its
          // playback tag in a byte-sized field.
          if ((int) (byte) mode.Tag == (int) this._Channel.m_PlaybackTag)
            break;
          // Hands the change to the engine manager, which both stores the tag and re-sets the
          // channel; the result tells the dialog to refresh the channel.
          PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(new SetChannelParams(this._Channel), mode.Tag, true, false);
          return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    /// <summary>
    /// Shows the caption of the first item whose tag matches the channel's current playback tag
    /// (Auto used as the default); an empty string is returned when none matches.
    /// </summary>
    protected override string GetValue()
    {
      foreach (ChannelContextPlaybackWayCombobox.ChannelTagItem mode in this._Modes)
      {
        if (mode.IsCurrent(this._Channel))
          return mode.Caption;
      }
      return "";
    }

    protected override string GetValueName()
    {
      return "Options_Codecs";
    }

    protected override string GetCaption()
    {
      return this._Caption;
    }

    protected override string GetToolTip()
    {
      return this._ToolTip;
    }

    /// <summary>
    /// The highlighted index comes from the UI text, not from currentValue; because the index is
    /// taken after each Add, it is correct even if the list already had entries.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      string ui = this.GetValueFromUI();
      foreach (ChannelContextPlaybackWayCombobox.ChannelTagItem mode in this._Modes)
      {
        list.Add(mode.Caption);
        if (ui == mode.Caption)
          current = list.Count - 1;
      }
    }

    /// <summary>
    /// A playback method paired with its display caption; `Tag` is what gets stored on the channel
    /// and `Caption` is what the UI compares against.
    /// </summary>
    public class ChannelTagItem
    {
      internal EPlayerWay Tag;
      internal string Caption;
      private EChannelCodecClass _WayID;

      internal ChannelTagItem(EPlayerWay tag)
      {
        this.Tag = tag;
        this.Caption = PlaybackModesConsts.GetPlaybackModeCaption(tag, EChannelCodecClass.All, false);
      }

      /// <summary>
      /// Per-codec entry: the caption is the raw codec name rather than a localized mode caption,
      /// and the tag is always Codec.
      /// </summary>
      internal ChannelTagItem(EChannelCodecClass wayID, string mediacodec)
      {
        this.Tag = EPlayerWay.Codec;
        this._WayID = wayID;
        this.Caption = mediacodec;
      }

      /// <summary>
      /// Compares only the tag, so when several per-codec entries share the Codec tag, the first of
      /// them counts as current.
      /// </summary>
      internal bool IsCurrent(Channel ch)
      {
        return this.Tag == PlaybackEnginesManager.GetChannelPlaybackTag(ch, EPlayerWay.Auto);
      }
    }
  }
}
