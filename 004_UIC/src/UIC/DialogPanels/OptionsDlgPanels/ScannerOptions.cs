/*
 * Builds a scanner options page entirely from factory-made elements, with one divider between the
 * first two and the last three, and keeps no references to them. Switching simple mode only
 * records the flag and asks the left menu page to refresh. UpdateSettingsOnUI loads nothing.
 */
using CPC;
using CPC.Engines;
using CPC.Engines.Settings;

using UIC.UIElementModels;


namespace UIC.DialogPanels.OptionsDlgPanels
  {
  public class ScannerOptions : BaseDlgPanel
    {
    public ScannerOptions(ContextParams cp)
      : base (cp)
      {
      var f = UIElementModelsViewCreator.Factory;

      f.CreateMeldaTraElement(this, EMeldaTraElements.UsingNIT    );
      f.CreateMeldaTraElement(this, EMeldaTraElements.ScanDelay   );

      f.CreateDivLiveView(cp.Creator.RootGroup);

      f.CreateMeldaTraElement(this, EMeldaTraElements.ScanWatchLabel);
      f.CreateMeldaTraElement(this, EMeldaTraElements.ScanPAT       );
      f.CreateMeldaTraElement(this, EMeldaTraElements.ScanPMT       );
      }

    public override string GetCaption() => "!##Scanner";

    bool _bSimpleMode = false;
    public override void SwitchSimpleMode(bool simple)
      {
      if (_bSimpleMode == simple)
        return;
      _bSimpleMode = simple;

      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
      }



    public override void UpdateSettingsOnUI(AllSettings s)
      {
      }

    }
  }
