/*
 * Builds the guide options panel: a global guide links helper with an Update button, a divider and
 * a two-weeks archive checkbox. Simple mode hides the checkbox and divider. ApplyOptions adds
 * Changed when the helper reports changed parameters. The Update button pushes the helper's
 * parameters and starts a link update through its status line. Updater_OnFinish then shows a
 * completed text and enables the button.
 */
using System;
using CPC;
using CPC.Engines;
using CPC.LogosUpdater;
using CPC.Loc;
using CPC.Paths;
using CPC.TcpClientsPoolManager;
using BaseTypes;
using UIC.DialogPanels.Panels;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.UIElementModels;
using CPC.Engines.Settings;
using UIC.UIElementModels.CheckBox;
using BaseEngine;
using UIC.UIElementModels.Folder;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  class MeldaTraGuideOptions : BaseDlgPanel
  {
    private GlobalGuideLinksHelper _GlobalGuideLinksHelper;
    private TwoWeeksArchive _TwoWeeksArchiveCheckBoxPanel;
    private ButtonModel _UpdateButton;
    private IDivLineView _Div1;



    private bool _bSimpleMode;

    public MeldaTraGuideOptions(ContextParams cp)
      : base(cp)
    {
      _GlobalGuideLinksHelper = new GlobalGuideLinksHelper(this, cp.Creator, g.GetString("Global Guide links"));
      _UpdateButton = new ButtonModel(this, Creator.RootGroup, g.GetString("Update"), "", Update_Click, false, true);

      // Kept in a field so simple mode can hide this divider together with the archive checkbox.
      _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      _TwoWeeksArchiveCheckBoxPanel = new TwoWeeksArchive(this);

    }


    public override string GetCaption()
    {
      return g.GetString("Guide");
    }



    public override void SwitchSimpleMode(bool simple)
    {
      if (_bSimpleMode == simple)
      {
        return;
      }

      _bSimpleMode = simple;

      // Only the archive checkbox and its divider depend on the mode; the guide links and Update
      // button stay visible.
      _TwoWeeksArchiveCheckBoxPanel.SetVisible(!simple);
      _Div1.IDivLineView_SetVisible(!simple);

      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();

    }

    public override void UpdateSettingsOnUI(AllSettings s)
    {
    }



    public override void BeforeDestroy()
    {
      // The helper is torn down before the base panel so it can release its own resources first.
      _GlobalGuideLinksHelper.OnDestroy();
      base.BeforeDestroy();
    }

    public override EApplyDialogResult ApplyOptions()
    {
      EApplyDialogResult res = base.ApplyOptions();

      // SetParameters returns whether the guide links changed; only then is the result marked
      // Changed.
      bool bEpgChanged = _GlobalGuideLinksHelper.SetParameters();
      if (bEpgChanged)
      {
        res |= EApplyDialogResult.Changed;
      }

      return res;
    }





    public void Updater_OnFinish()
    {
      // Reaches the status line through the helper's field, so the helper must still exist when
      // the update finishes.
      _GlobalGuideLinksHelper._StatusLine.SetNormalText(g.GetString("Completed"));

      _UpdateButton.SetEnabled(true);
    }

    private void Update_Click(object sender, System.EventArgs e)
    {
      _GlobalGuideLinksHelper.SetParameters();
      // Parameters are pushed first so the update uses the links currently entered, even before
      // ApplyOptions.
      _GlobalGuideLinksHelper._StatusLine.UpdateGuideLinks(true);
    }
  }
}
