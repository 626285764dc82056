/*
 * Combobox for one `PlaybackWay` setting. It offers that way's possible playback methods followed
 * by the device's codec names for the way's ID. The chosen text is checked first against the codec
 * names; a match sets the way to Codec with that name. Otherwise the text is matched against the
 * localized method captions and stored as the way's method. Edits go directly into the
 * `PlaybackWay` object passed in.
 */
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using System;
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  internal class PlaybackWayCombobox : UIC.UIElementModels.BaseModel
  {
    protected EPlayerWay[] _Modes;
    /// <summary>
    /// May be null, in which case only the method entries are offered.
    /// </summary>
    protected List<string> _CodecList;
    private string _Caption;
    private string _ToolTip;
    private PlaybackWay _Way;

    public PlaybackWayCombobox(BaseDlgPanel context, PlaybackWay way, string caption, string tooltip = "")
      : base(context)
    {
      this._Caption = caption;
      this._ToolTip = tooltip;
      // If fetching the list throws, _Modes is left empty. IsMoreOne then returns false, so callers
      // can hide the control.
      try
      {
        this._Way = way;
        this._Modes = this._Way.GetPossibilityList().ToArray();
      }
      catch
      {
        this._Modes = new EPlayerWay[0];
      }
      this._CodecList = PlatformDeviceInfo.GetCodecList(this._Way.ID, true);
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(UIC.UIElementModels.BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    /// <summary>
    /// Returns true only when there is a real choice, that is, two or more methods; codec names are
    /// not counted.
    /// </summary>
    public bool IsMoreOne()
    {
      if (this._Modes != null)
        return this._Modes.Length > 1;
      return false;
    }

    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      // Codec names are checked first, so a codec name that happens to equal a method caption is
      // treated as a codec.
      if (this._CodecList != null && this._CodecList.IndexOf(ui) >= 0)
      {
        // Returns NoChanged when the same codec is chosen again; a change of codec name alone is
        // enough to report a change.
        if (this._Way.Way != EPlayerWay.Codec || this._Way.CodecName != ui)
        {
          this._Way.Way = EPlayerWay.Codec;
          this._Way.CodecName = ui;
          return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
      }
      else
      {
        foreach (EPlayerWay mode in this._Modes)
        {
          if (PlaybackModesConsts.GetPlaybackModeCaption(mode, this._Way.ID, false) == ui)
          {
            if (this._Way.Way != mode)
            {
              this._Way.Way = mode;
              return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            break;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    protected override string GetValue()
    {
      // In Codec mode the raw codec name is shown, which is what OnOK and the popup compare
      // against.
      if (this._Way.Way == EPlayerWay.Codec)
        return this._Way.CodecName;
      return PlaybackModesConsts.GetPlaybackModeCaption(this._Way.Way, this._Way.ID, false);
    }

    protected override string GetValueName()
    {
      // The value name depends on the way's ID, so different way instances on one panel get
      // different names.
      return "Options_" + this._Way.ID.ToString();
    }

    protected override string GetCaption()
    {
      return this._Caption;
    }

    protected override string GetToolTip()
    {
      return this._ToolTip;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (EPlayerWay mode in this._Modes)
      {
        string playbackModeCaption = PlaybackModesConsts.GetPlaybackModeCaption(mode, this._Way.ID, false);
        if (playbackModeCaption == currentValue)
          current = list.Count;
        list.Add(playbackModeCaption);
      }
      if (this._CodecList == null)
        return;
      foreach (string codec in this._CodecList)
      {
        // Codec entries are highlighted from the stored codec, not from currentValue.
        if (this._Way.Way == EPlayerWay.Codec && codec == this._Way.CodecName)
          current = list.Count;
        list.Add(codec);
      }
    }
  }
}
