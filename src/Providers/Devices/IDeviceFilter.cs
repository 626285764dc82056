using System.Collections.Generic;
using BaseTypes;

namespace Providers.Devices
{
	/// <summary>Which devices the program offers (a vendor build may hide some or add its own).</summary>
	public interface IDeviceFilter
	{
		bool IDeviceFilter_IsGood(DeviceID devID);
		List<DeviceIDWT> IDeviceFilter_GetCustomDeviceListOrNull();
	}
}
