/*
 * Two licence enums: ELicenseType lists product licence kinds, and in ELicenceType, UNKNOWN and
 * _Standard alias Unknown and Standard.
 */
namespace BaseEngine
{
    public enum ELicenseType { AllFreeware = 0, MeldaTra, MeldaTraStandard, MeldaTra_ProgFile, NDI, ProgTVNoLicenceManager, Lite }

    public enum ELicenceType { Unknown = 0, UNKNOWN = Unknown, UnknownLicensedVersion, _Freeware, Free, Demo, _Key, Standard, _Standard = Standard, NET_Pro, COMPUTERBILD, ActivationFailed }
}
