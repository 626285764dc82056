/*
 * Channel-panel owner that always reports the channel list as not showing all channels and passes
 * provider scans to the main form's scanner.
 */
using System.Collections.Generic;
using Providers;

namespace ElmeVex.CD
{
    public class ProgDVBCpcOwner:UIC.CpcOwnerInUIC
    {
        public ProgDVBCpcOwner():base(true) {}
      
        public override bool GetChannelListStateIsAllChannels()
        {
            return false;
        }
        public override void DoScanProviders(List<Provider> providers)
        {
           MainForm._m.ActionList_Scanner(providers);
        }

    };
}
