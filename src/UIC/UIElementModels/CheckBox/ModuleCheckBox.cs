using CPC.Engines.ProgEngine;
using System;
using UIC.DialogPanels;
namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// One check box per module; the Options button beside it is enabled only while the module is on.
  /// </summary>
  class ModuleCheckBox : BaseModel
  {
    public BaseEngine.ModuleInfo Info;
    private ButtonModel _Options;

    public ModuleCheckBox(BaseDlgPanel context, BaseEngine.ModuleInfo info)
      : base(context)
    {
      Info = info;
      UpdateCaption();
      UpdateValue();
      _Options = new ButtonModel(context, context.Creator.RootGroup, CPC.Loc.g.GetString("UI Options"), "", OpenOptionsClick, false, false);
      // The button starts out matching the stored state, not any saved dialog state.
      _Options.SetEnabled(Info.bEnabled);
    }

    private void OpenOptionsClick(object sender, EventArgs args)
    {
      EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_ShowDialog(IntPtr.Zero, BaseEngine.EModuleListType.Plugins, Info.ID, BaseEngine.GraphID.Current());
    }

    public override void OnChanged2(bool v)
    {
      base.OnChanged2(v);
      if (_Options != null) _Options.SetEnabled(v);
    }

    public override EApplyDialogResult OnOK()
    {
      if (Info.bEnabled == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      Info.bEnabled = GetValueFromUI();
      // Toggling a module asks for a channel reload rather than a plain change.
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    protected override bool GetValue()
    {
      // A null Info reads as unticked, and name and caption fall back to a single space.
      return Info != null && Info.bEnabled;
    }

    protected override string GetValueName()
    {
      return Info == null ? " " : Info.ID;
    }

    protected override string GetCaption()
    {
      return Info == null ? " " : Info.Name;
    }
  }
}
