/*
 * Builds the two-part scanner layout; the other scanner models are placed into the groups it
 * returns, so they can be built only after this layout exists.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Scanner
{
    /// <summary>
    /// Scanner screen: a left group (signal, state, times) and a right group (found channels).
    /// </summary>
    public class ScannerLayoutModel : UIElementBaseModel
    {
        public IScannerLayoutView _View;

        public ScannerLayoutModel(BaseDlgPanel context)
            : base(context)
        {
            // Always placed in the dialog's root group; there is no group parameter.
            _View = UIElementModelsViewCreator.Factory.CreateScannerLayoutView(context.Creator.RootGroup, this);
        }

        public IGroup GetLeftPanelGroup()
        {
            return _View.IScannerLayoutView_GetLeftPanelGroup();
        }

        public IGroup GetRightPanelGroup()
        {
            return _View.IScannerLayoutView_GetRightPanelGroup();
        }

        public void SetLeftVisible(bool v)
        {
            _View.IScannerLayoutView_SetLeftVisible(v);
        }
    }
}
