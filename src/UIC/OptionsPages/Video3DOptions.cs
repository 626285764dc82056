/*
 * Shows the 3D video options (method, parallax, swap) as ProgDVB elements with a status line, and
 * enables them only when the current video renderer reports 3D support. SwitchToThisPage performs
 * that check, and the constructor calls it once so the enable state is set when the page is built.
 */
using CPC.Customization;
using UIC.LeftSide;
using UIC.OptionsPages.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.OptionsPages
{
  public class Video3DOptions : UIC.LeftSide.LeftSideBasePage
  {
    private UIC.UIElementModels.UIElementBaseModel _D3Method;
    private UIC.UIElementModels.UIElementBaseModel _D3Parallax;
    private UIC.UIElementModels.UIElementBaseModel _D3Swap;

    public Video3DOptions(object parentView, UIC.LeftSide.LeftSideBasePage.ContextParams cp)
      : base(cp)
    {
      _D3Method = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.D3Method);
      _D3Parallax = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.D3Parallax);
      _D3Swap = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.D3Swap);

      StatusLineModel statusLineModel = new StatusLineModel(this, Creator.RootGroup);
      statusLineModel.SetNormalText(CPC.Loc.g.GetString("3D function request"));

      SwitchToThisPage();
    }

    public override string GetCaption()
    {
      return CPC.Loc.g.GetString("3D");
    }

    private bool _bSimpleMode;

    /// <summary>
    /// Only records the mode and triggers the owner update; no control on this page changes
    /// visibility.
    /// </summary>
    public override void SwitchSimpleMode(bool simple)
    {
      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;

      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
    {
    }

    public override void SwitchToThisPage()
    {
      if (_D3Method != null)
      {
        System.Boolean bEnabled = false;

        // Without a registered renderer ID source the three controls are disabled. Otherwise the
        // renderer's capability flags are queried by its ID, and bEnabled is true only if every
        // bit of Flag_3D is set.
        if (Helpers.VideoRendererIDSource.g_IGetVideoRendererID != null)
        {
          string sID = Helpers.VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
          CPC.Output.CapabilitiesFlags flags = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(sID);
          bEnabled = (flags & CPC.Output.CapabilitiesFlags.Flag_3D) == CPC.Output.CapabilitiesFlags.Flag_3D;
        }

        _D3Method.SetEnabled(bEnabled);
        _D3Parallax.SetEnabled(bEnabled);
        _D3Swap.SetEnabled(bEnabled);
      }
    }
  }
}
