/*
 * Codecs options page whose controls and settings logic live in a VideoCodecsHelper; the page
 * forwards UpdateSettingsOnUI and the renderer ID query to it. On IPTV_E2 it also adds a video
 * renderer hint element.
 */
using CPC.Customization;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

namespace UIC.OptionsPages
{
  class VideoCodecsOptions : UIC.LeftSide.LeftSideBasePage, UIC.OptionsPages.Helpers.IGetVideoRendererID
  {
    private UIC.OptionsPages.Helpers.VideoCodecsHelper _Helper;

    public VideoCodecsOptions(object parentView, UIC.LeftSide.LeftSideBasePage.ContextParams cp)
      : base(cp)
    {
      _Helper = new Helpers.VideoCodecsHelper(this, cp.Creator);
      if (GlobalCPC.CpcPlatform == CPC.Typ.EPlatformType.IPTV_E2)
      {
        UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIC.UIElementModels.EProgDVBElements.VideoRenderHint);
      }
    }

    public override string GetCaption()
    {
      return CPC.Loc.g.GetString("Codecs");
    }

    public override void SwitchSimpleMode(bool simple)
    {
    }

    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
    {
      _Helper.UpdateSettingsOnUI(s);
    }

    public override LeftSide.EApplyDialogResult ApplyOptions()
    {
      LeftSide.EApplyDialogResult eDResult = base.ApplyOptions();
      // Relies on the enum ordering: any result greater than NoChanged counts as a change, so the
      // codec settings are saved and then applied to the ProgDVB engine settings. NoChanged skips
      // both steps.
      if (eDResult > LeftSide.EApplyDialogResult.NoChanged)
      {
        WinCodec.Save();
        ProgDvbEngineSettings.ApplyCodecSettings();
      }


      return eDResult;
    }

    public string IGetVideoRendererID_Get()
    {
      return _Helper.IGetVideoRendererID_Get();
    }
  }
}
