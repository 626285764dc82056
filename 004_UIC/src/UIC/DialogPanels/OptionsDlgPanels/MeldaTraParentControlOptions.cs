/*
 * Builds a parent-control options panel: the constructor adds a factory-made password element and
 * a max-age control bound to this panel. SwitchSimpleMode hides the max-age control in simple mode
 * and then asks the left-menu owner to lay the page out again.
 */
using BaseTypes;
using UIC.DialogPanels.Helpers;
using UIC.DialogPanels.Panels;
using CPC;
using CPC.Engines;
using CPC.Loc;
using CPC.Engines.Settings;
using UIC.UIElementModels;
using CPC.Types;
using CPC.Paths;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  public class MeldaTraParentControlOptions : BaseDlgPanel
  {
    private MaxAgeControlWithoutParentControl _MaxAgeControl;

    private bool _bSimpleMode;


    public MeldaTraParentControlOptions(ContextParams cp)
      : base(cp)
    {
      UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.SetParentPassword);


      _MaxAgeControl = new MaxAgeControlWithoutParentControl(this);
    }



    private void ProgTVClick()
    {
    }



    public override void SwitchSimpleMode(bool simple)
    {
      // Nothing changes when the mode is already set, so the left-menu owner is not asked to lay
      // the page out again.
      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;

      if (_MaxAgeControl != null)
      {
        _MaxAgeControl.SetVisible(!_bSimpleMode);
      }

      // Must follow the visibility change so the owner lays out the page with the max-age control
      // shown or hidden.
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    // ИНТЕРФЕЙС
    public override string GetCaption()
    {
      return "#PC";
    }

    // ИНТЕРФЕЙС
    public override void UpdateSettingsOnUI(AllSettings s)
    {
    }

  }
}
