using CPC;
using BaseTypes;
using CpcApi2;
using System.Threading;
using Tools;
using NoPCL;
using UIC;

namespace CPC.PEWrapper
{    
    public class OldSyncWrapperlementation : ISyncController
    {
        public void SyncController_BeginInvoke(System.Delegate method, object[] args)
        {
            if (method == null)
            {
                UILog.Log("BeginInvoke. method=0");
                return;
            }

            // Queues the delegate on the UI thread and returns without waiting, so any exception
            // it throws surfaces on the UI thread.
            Owner.Threads_UIRun(() =>
            {
                method.DynamicInvoke(args);
            });
        }
        public void SyncController_Invoke(System.Delegate method, object[] args)
        {
            if (method == null)
            {
                UILog.Log("Invoke. method=0");
                return;
            }
            // Blocks the caller until the delegate has run on the UI thread. Calling this from the
            // UI thread itself would wait forever. Set runs even if the delegate throws.
            ManualResetEvent Event = new ManualResetEvent(false);
            Owner.Threads_UIRun(() =>
            {
                try
                {
                    method.DynamicInvoke(args);
                }
                finally
                {
                    Event.Set();
                }
            });

            Event.WaitOne();

            Event.WaitOne();
        }
    }
}
