namespace ElmeVex
{
    /// <summary>Blind search of a source's signals by the engine; what it finds goes into the
    /// channel base on OK. A device (or engine) that can't search makes the dialog say so.</summary>
    public class BlindSearchForm : ManualScannerForm
    {
        public BlindSearchForm() : base(null, null, true) { }
    }
}
