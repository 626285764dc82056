using BaseTypes;

namespace Providers.Devices
{
	/// <summary>Device ids of sources that have no hardware. A net device id has the kind of
	/// source (ENetProvID) in the low word and the instance number in the high word.</summary>
	public static class VirtualDevID
	{
		public static DeviceID g_BaseInternetTVDeviceID = new DeviceID(0, (ushort)ENetProvID.InternetTV);

		/// <summary>The base id with the first instance number not used by a known source, nor kept
		/// for one turned off.</summary>
		public static DeviceIDWT GetUniqDeviceID(DeviceIDWT baseID)
		{
			var r = baseID;
			for (ushort i = 1; i < 0x7FFF; i++)
			{
				r.m_ID = new DeviceID(i, baseID.m_ID.SubID);
				if (ProvidersManager._m == null || ProvidersManager._m.StrictFindProviderForDeviceID(r.m_ID) == null && !ProvidersManager._m.HasSettings(r.m_ID)) break;
			}
			return r;
		}
	}
}
