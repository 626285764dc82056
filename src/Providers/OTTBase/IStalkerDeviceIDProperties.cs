namespace Providers.OTTBase
{
	/// <summary>An OTT source that identifies the box by two device ids and a serial number.</summary>
	public interface IStalkerDeviceIDProperties
	{
		string IStalkerDeviceIDProperties_GetDevice1();
		string IStalkerDeviceIDProperties_GetDevice2();
		string IStalkerDeviceIDProperties_GetSn();
		void IStalkerDeviceIDProperties_SetDevice1(string v);
		void IStalkerDeviceIDProperties_SetDevice2(string v);
		void IStalkerDeviceIDProperties_SetSn(string v);
	}
}
