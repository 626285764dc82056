/*
 * Base class for a channel scanner. A subclass is created from provider params, scans
 * transponders, returns channels and delivery systems, and can be aborted. DoAfterScanTransponder
 * raises AfterScanTransponder with the lock status and does nothing when there are no subscribers.
 * Destroy drops every subscriber, so overrides need to call the base method to keep that.
 */
using System.Collections.Generic;
using BaseTypes;

namespace BaseEngine
{
    public abstract class EngineScannerApi
    {
        public delegate void OnAfterScanTransponderHandler(bool _lock);
        public event OnAfterScanTransponderHandler AfterScanTransponder;

        public void DoAfterScanTransponder(bool signal_locked)
        {
            if (AfterScanTransponder != null)
                AfterScanTransponder(signal_locked);
        }

        public abstract bool Create(ProviderParams p, bool blindSearchMode);

        public abstract bool ScanTransponder(TransponderInfo tr);

        public abstract List<Channel> GetChannels(int fromIndex, ref bool _lock);
        
        public abstract List<DeliverySystemInfo> GetDeliverySystemInfoList();

        public abstract void Abort();

        public virtual void Destroy()
        {
            AfterScanTransponder = null;
        }

        public abstract bool UpdateChannel(Channel channel, ref Channel new_channel);
    }
}
