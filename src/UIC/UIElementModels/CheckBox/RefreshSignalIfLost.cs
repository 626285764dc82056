using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Check box for refreshing a network channel after signal loss; the change is stored in the
  /// engine settings without an explicit save.
  /// </summary>
  class RefreshSignalIfLost : BaseModel
  {
    public RefreshSignalIfLost(BaseDlgPanel context)
      : base(context)
    {
    }

    public override EApplyDialogResult OnOK()
    {
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel;
    }

    protected override string GetValueName()
    {
      return "Debug_RefCh";
    }

    protected override string GetCaption()
    {
      return g.GetString("Refresh channel if lost signal");
    }
  }
}
