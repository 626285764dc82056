using BaseTypes;

namespace CPC.Scanner
{
    /// <summary>The scanner dialog, told about the progress of a channel scan (from the scan thread).</summary>
    public interface IChannelsScannerProcessorOwner
    {
        void IScannerProcessorOwner_ShowSimpleDeviceListForm();
        void IScannerProcessorOwner_UpdateTranspondersCount(int count);
        void IScannerProcessorOwner_BeforeScanTransponder(TransponderInfo tr);
        void IScannerProcessorOwner_UpdateAfterSkipTransponder();
        void IScannerProcessorOwner_AfterFinish();
    }
}
