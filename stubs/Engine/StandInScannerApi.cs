// Stand-in for the native engine's channel scanner: a started stand-in device tunes the
// transponders it is given and finds no channels; blind search answers "not available".
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
	class StandInScannerApi : EngineScannerApi
	{
		readonly StandInEngine _E;
		public StandInScannerApi(StandInEngine e) { _E = e; }

		public override bool Create(ProviderParams p, bool blindSearchMode) { return _E.EnAPI_Scanner_Create(null, blindSearchMode); }
		public override bool ScanTransponder(TransponderInfo tr) { return _E.EnAPI_Scanner_ScanTransponder(tr); }
		public override List<Channel> GetChannels(int fromIndex, ref bool _lock) { _lock = false; return new List<Channel>(); }
		public override List<DeliverySystemInfo> GetDeliverySystemInfoList() { return new List<DeliverySystemInfo>(); }
		public override void Abort() { _E.EnAPI_Scanner_DoAbort(); }
		public override void Destroy() { _E.EnAPI_Scanner_Destroy(); base.Destroy(); }
		public override bool UpdateChannel(Channel channel, ref Channel new_channel) { return false; }
	}
}
