/*
 * Result values that a permission check or request can report.
 */
namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }
}
