/*
 * Forwards level, lock value and visibility straight to a view built in the given place; the model
 * keeps no value itself.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Scanner
{
    // Signal level or quality bar of the scanner.
    public class ScanerSignalLevelModel : UIElementBaseModel
    {
        private IScanerSignalLevelView _View;

        public ScanerSignalLevelModel(BaseDlgPanel context, IGroup place, string caption)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateScannerSignalLevelView(this, place, caption);
        }

        public void SetValue(int value, int lockedOrMinus, bool visible)
        {
            _View.SetValue(value, lockedOrMinus, visible);
        }
    }
}
