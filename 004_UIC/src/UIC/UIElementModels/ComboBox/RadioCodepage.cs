/*
 * Combobox for the codepage of one channel's network data. `Encodings.GetEngineCodePages` fills
 * two index-aligned lists of captions and numeric values and returns the current index, based on
 * the channel's stored codepage (0 when the channel has no network block). OnOK finds the chosen
 * caption, creates the network block if it is missing, and stores the matching value.
 */
using BaseTypes;
using CPC.Loc;
using System.Collections.Generic;
using Tools;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  internal class RadioCodepage : UIC.UIElementModels.BaseModel
  {
    private Channel _Channel;
    private List<string> _CodepagesCaptions = new List<string>();
    private List<int> _CodepagesValues = new List<int>();
    /// <summary>
    /// Stays -1 when no entry matches, and GetValue then shows an empty string.
    /// </summary>
    private int _CurrentIndex = -1;

    public RadioCodepage(BaseDlgPanel context, Channel channel)
      : base(context)
    {
      this._Channel = channel;
      // A channel without a network block is looked up as codepage 0.
      Encodings.GetEngineCodePages(channel.Network != null ? (int) channel.Network.m_ItvCodePage : 0, out this._CurrentIndex, this._CodepagesCaptions, this._CodepagesValues);
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    protected override string GetValue()
    {
      if (this._CurrentIndex < 0)
        return "";
      return this._CodepagesCaptions[this._CurrentIndex];
    }

    protected override string GetValueName()
    {
      return "Codepage";
    }

    protected override string GetCaption()
    {
      return g.GetString("M3u Codepage");
    }

    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      // The chosen caption's position in the caption list also selects the codepage value.
      int index = this._CodepagesCaptions.IndexOf(ui);
      if (index >= 0)
      {
        ushort num = (ushort) this._CodepagesValues[index];
        // The ushort test cannot fail, so a missing network block is always created once a caption
        // matches.
        if (num >= (ushort) 0 && this._Channel.Network == null)
          this._Channel.Network = new Channel.NetworkChannelBlock();
        if (this._Channel.Network != null)
          this._Channel.Network.m_ItvCodePage = num;
        // Any matching caption reports ChangedNeedRefreshChannel, even when the value equals the
        // stored one.
        return EApplyDialogResult.ChangedNeedRefreshChannel;
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange((IEnumerable<string>) this._CodepagesCaptions);
      // IndexOf gives the position within the captions, or -1 when currentValue is not one of
      // them.
      current = this._CodepagesCaptions.IndexOf(currentValue);
    }
  }
}
