using System.Collections.Generic;
using BaseTypes;

namespace Providers.Satellite.TranspondersBase
{
	/// <summary>Which transponder list to read, for which device, and where to put it.</summary>
	public class LoadTranspondersListParams
	{
		public DeviceID DeviceID;
		public CTransponderListID ListID;
		public List<TransponderInfo> List;

		public LoadTranspondersListParams(DeviceID dev, CTransponderListID id, List<TransponderInfo> list)
		{
			DeviceID = dev;
			ListID = id;
			List = list;
		}
	}
}
