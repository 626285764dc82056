using UIC.DialogPanels;
using UIC.UIElementModels;
using static CPC.Loc;
using CPC.Customization;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.NumberUpDownPanel;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;

using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;

using Providers;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  /// <summary>
  /// Channel list page: click and tooltip options, channel history, skipping encrypted channels and
  /// logos.
  /// </summary>
  class MeldaTraChannelListOptions : BaseDlgPanel
  {
    private ChannelsHistory _ChannelsHistory;
    private SkipCryptedChannels _SkipCryptedChannels;

    private EnterLogosPath _EnterLogosPathPanel;
    private UserLogosMostPriority _UserLogosMostPriority;

    private bool _bSimpleMode;



    public MeldaTraChannelListOptions(ContextParams cp)
      : base(cp)
    {

      UIElementModelsViewCreator c = cp.Creator;

      UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.SingleClick);
      UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.TooltipsGuide);
      UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);

      // The history option is offered only when the customization does not already sort history by
      // default.
      if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue((ECpcBool.GetSortedChannelsHistory)))
      {
        _ChannelsHistory = new ChannelsHistory(this);
      }

      if (GlobalCPC.IsMeldaTraEnginePossible)
      {
        _SkipCryptedChannels = new SkipCryptedChannels(this);
      }

      UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      _EnterLogosPathPanel = new EnterLogosPath(this);
      _UserLogosMostPriority = new UserLogosMostPriority(this);

    }




    public override string GetCaption()
    {
      return g.GetString("Channel List");
    }


    public override void SwitchSimpleMode(bool simple)
    {
      // Visibility of the encrypted-channel option is recomputed on every call, before the early
      // return, because it also depends on the providers offering EpgAllNext.
      AvailableFunctions af = ProvidersManager._m.GetAllAvailableFunctions();

      if (_SkipCryptedChannels != null)
        _SkipCryptedChannels.SetVisible( !simple && (af & AvailableFunctions.EpgAllNext) ==  AvailableFunctions.EpgAllNext);

      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;

      _UserLogosMostPriority.SetVisible(!_bSimpleMode);
      // Runs only on a mode change and shows the option whenever not simple, ignoring the
      // EpgAllNext check made above.
      if (_SkipCryptedChannels != null)
        _SkipCryptedChannels.SetVisible( !simple);

      // The left menu must re-lay itself out after visibility changes.
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }


    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
    {
    }

    public override EApplyDialogResult ApplyOptions()
    {
      return base.ApplyOptions();
    }
  }
}
