/*
 * Builds a scanner options page from factory-made elements for NIT use, scan delay, and watch, PAT
 * and PMT scanning, split by one divider, with no settings refresh of its own.
 */
using CPC.Engines.Settings;
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    public class ScannerOptions : LeftSideBasePage
    {
        bool _bSimpleMode;

        public ScannerOptions(object parentView, ContextParams cp) : base(cp)
        {
            var f = UIElementModelsViewCreator.Factory;

            f.CreateMeldaTraElement(this, EMeldaTraElements.UsingNIT);
            f.CreateMeldaTraElement(this, EMeldaTraElements.ScanDelay);
            f.CreateDivLiveView(cp.Creator.RootGroup);
            f.CreateMeldaTraElement(this, EMeldaTraElements.ScanWatchLabel);
            f.CreateMeldaTraElement(this, EMeldaTraElements.ScanPAT);
            f.CreateMeldaTraElement(this, EMeldaTraElements.ScanPMT);

        }

        public override string GetCaption()
        {
            return "!##Scanner";
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // A repeated call with the same mode does nothing; only a real change asks the owner
            // to update after the visibility change.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }
    }
}
