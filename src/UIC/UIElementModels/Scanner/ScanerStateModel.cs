/*
 * Turns a SignalInfo into one of three state steps for its view.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Scanner
{
    /// <summary>
    /// Tuner state steps: 0 no signal, 1 signal present, 2 locked.
    /// </summary>
    public class ScanerStateModel : UIElementBaseModel
    {
        private IScanerStateView _View;

        public ScanerStateModel(BaseDlgPanel context, IGroup place)
            : base(context)
        {
            // 3 matches the steps 0 to 2 that SetValue can produce.
            _View = UIElementModelsViewCreator.Factory.CreateScannerStateView(this, place, 3);
        }

        public void SetValue(BaseEngine.SignalInfo s)
        {
            int step = 0;
            if (s != null)
            {
                // Lock wins over presence; a null info, or both values at 0 or below, gives step
                // 0.
                if (s.m_bSignalLockedOrMinus > 0) step = 2;
                else if (s.m_bSignalPresentOrMinus > 0) step = 1;
            }
            _View.SetValue(step);
        }
    }
}
