using BaseTypes;
using static CPC.Loc;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.PlatformDepended;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Shows a channel caption and picks the channel through a platform dialog instead of a list.
  /// </summary>
  public class ChannelSelectorComboxModel : BaseModel
  {
    private BaseTypes.Channel _Channel;
    private string _Caption;

    public Channel Channel { get { return _Channel; } }

    public ChannelSelectorComboxModel(BaseDlgPanel context, ChannelID chID, string caption)
      : base(context)
    {
      // A channel that cannot be found leaves the value empty.
      _Channel = ChList.ChannelList._m.FindChannel(chID);
      _Caption = caption;
      CreateView(context);
      SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
    }

    protected override string GetValue()
    {
      return _Channel == null ? "" : _Channel.m_Caption;
    }

    protected override string GetValueName()
    {
      return "Video_Channel";
    }

    protected override string GetCaption()
    {
      return _Caption;
    }

    public override EApplyDialogResult OnOK()
    {
      // The pick is exposed through Channel, so applying the dialog writes nothing.
      return EApplyDialogResult.NoChanged; 
    }

    public override void OnShowPopupDialog()
    {
      // With no channel, the dialog starts from an empty ChannelID.
      API.PlatformDialogs.ShowChannelSelectionDlg(_Channel == null ? new ChannelID() : _Channel.m_ID, (ChannelID id) =>
            { 
              _Channel = ChList.ChannelList._m.FindChannel(id);
              SetValue(GetValue());
            });
    }

    public override List<string> GetItemsList(out int selected)
    {
      // The desktop has no channel dialog: its drop-down lists the channels.
      List<string> list = ChList.ChannelList._m.GetAll().ConvertAll(c => c.m_Caption);
      selected = _Channel == null ? -1 : list.IndexOf(_Channel.m_Caption);
      return list;
    }

    public override void OnChanged(string v)
    {
      _Channel = ChList.ChannelList._m.FindBy(0, v);
      base.OnChanged(v);
    }
  }
}
