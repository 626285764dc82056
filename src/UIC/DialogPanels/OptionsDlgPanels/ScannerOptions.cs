/*
 * Builds the scanner options page from factory-made elements: NIT use and scan delay, a divider,
 * then the watch label with PAT and PMT options. No references to these elements are kept, and
 * UpdateSettingsOnUI is empty, so the page does no refresh of its own. Simple mode only records
 * the flag and asks the page owner to re-layout.
 */
using UIC;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    /// <summary>
    /// Scanner page: NIT use, scan delay and PAT/PMT watch options.
    /// </summary>
    public class ScannerOptions : BaseDlgPanel
    {
        public ScannerOptions(ContextParams cp) : base(cp)
        {


            IUIElementsFactory f = UIElementModelsViewCreator.Factory;

            f.CreateProgDVBElement(this, EProgDVBElements.UsingNIT);
            f.CreateProgDVBElement(this, EProgDVBElements.ScanDelay);

            f.CreateDivLiveView(cp.Creator.RootGroup);

            f.CreateProgDVBElement(this, EProgDVBElements.ScanWatchLabel);
            f.CreateProgDVBElement(this, EProgDVBElements.ScanPAT);
            f.CreateProgDVBElement(this, EProgDVBElements.ScanPMT);

        }

        #region Public------------------------------------------------------------

        public override string GetCaption()
        {
            return "!##Scanner";
        }

        bool _bSimpleMode = false;
        /// <summary>
        /// Simple mode changes no controls here; the owner is still asked to re-layout.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            // Repeated calls with an unchanged mode return here, so the owner re-layouts only on a
            // real switch.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }


        #endregion


        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {

        }


    }
}
