using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Hardware decoding check box; a change is saved at once and needs the channel reloaded.
  /// </summary>
  public class LibVlcHardware : BaseModel
  {
    public LibVlcHardware(BaseDlgPanel context)
      : base(context)
    {
    }

    public override EApplyDialogResult OnOK()
    {
      if (CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware = GetValueFromUI();
      // Saved before returning so the reloaded channel reads the new setting.
      CPC.Engines.Settings.EnginesSettings.LibVlc.Save();
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.LibVlc.bUseHardware;
    }

    protected override string GetValueName()
    {
      return "vlcHW";
    }

    protected override string GetCaption()
    {
      return g.GetString("Hardware decoding");
    }
  }
}
