using BaseTypes;
using CPC;
using CPC.Engines;
using static CPC.Loc;
using CPC.Engines.Settings;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using CPC.Customization;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  /// <summary>
  /// On-screen display page: skin, colour scheme, transparency, channel info behaviour and time
  /// display.
  /// </summary>
  public class MeldaTraOsdOptions : BaseDlgPanel
  {
    private ShowChannelInfoAfterSelectFromList _ShowChannelInfoAfterSelectFromList;
    private SkinComboBox _Skin;
    private ColorScheme _ColorScheme;

    private OsdTransparency _OsdTransparency;
    private ChannelInfoAutoHideDelay _ChannelInfoAutoHideDelay;

    private AlwaysToShowTime _AlwaysToShowTime;

    private bool _bSimpleMode;


    public MeldaTraOsdOptions(ContextParams cp)
      : base(cp)
    {
      UIElementModelsViewCreator c = cp.Creator;

      _Skin = new SkinComboBox(this);
      _ColorScheme = new ColorScheme(this, false);
      _OsdTransparency = new OsdTransparency(this, Creator.RootGroup);

      // The skin combo drives the colour scheme and transparency controls; null is passed for the
      // middle control.
      _Skin.SetControls(_ColorScheme, null, _OsdTransparency);
      UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);


      _ShowChannelInfoAfterSelectFromList = new ShowChannelInfoAfterSelectFromList(this);

      _AlwaysToShowTime = new AlwaysToShowTime(this);

      _ChannelInfoAutoHideDelay = new ChannelInfoAutoHideDelay(this, Creator.RootGroup);

      UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);


      UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.OsdProgTVHint);

    }



    public override string GetCaption()
    {
      return "OSD";
    }


    public override void BeforeDestroy()
    {
      // The colour scheme is released before the base teardown.
      _ColorScheme.OnDestroy();
      base.BeforeDestroy();
    }

    public override void SwitchSimpleMode(bool simple)
    {
      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;

      // Simple mode hides only these two; skin, transparency and delay stay visible.
      _ShowChannelInfoAfterSelectFromList.SetVisible(!_bSimpleMode);
      _AlwaysToShowTime.SetVisible(!_bSimpleMode);

      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }




    public override void UpdateSettingsOnUI(AllSettings s)
    {
    }


    public override EApplyDialogResult ApplyOptions()
    {

      EApplyDialogResult res = base.ApplyOptions();

      // AV settings are saved and the current engine reapplied on every apply, whether or not
      // anything changed.
      EnginesSettings.AV.Save();

      BaseEngine.IBaseEngine e = CPC.Engines.Main.Engines.Current;
      if (e != null)
        e.Engine_ApplySettings();

      return res;
    }

  }
}
