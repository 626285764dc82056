// Stand-in for enums of the old engine wrapper (014_MinoBex native half) that 014 and its
// callers use: registration state and licence type, module classes, record formats.
namespace MinoBex
{
	public enum ERegistrationState { _Unregistered = 0, _Registered, _Trial, _InvalidLicenseFile, _InvalidHardwareKey, _NoMachineIDChanges, _LicenseKeyExpired }

	public enum ELicenceType { Unknown = 0, _Freeware, _Standard, _Key, UnknownLicensedVersion, ActivationFailed }

	public enum EModuleClass { None = 0, modcls_BdaDevice, DvbDiseq, Playlist }
}

namespace MinoBex.Record
{
	public enum ERecordFormat { Transport = 0, Raw, Transcode, Mpeg2ts, Streaming }
}
