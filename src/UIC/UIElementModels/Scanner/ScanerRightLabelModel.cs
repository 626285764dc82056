/*
 * Caption and value pair on the scanner screen; the model only forwards text and visibility to a
 * view built in the given place.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Scanner
{
    // Caption with a value on its right (elapsed/left time).
    public class ScanerRightLabelModel : UIElementBaseModel
    {
        private IScanerRightLabelView _View;

        public ScanerRightLabelModel(BaseDlgPanel context, IGroup place, string caption)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateScannerRightLabelView(this, place, caption);
        }

        public void SetValueText(string s)
        {
            _View.SetValueText(s);
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }
    }
}
