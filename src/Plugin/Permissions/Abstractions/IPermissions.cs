using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Common contract for checking and requesting device permissions, so shared code can ask for a
    /// permission without knowing the platform. RequestPermissionsAsync accepts several permissions
    /// in one call and returns one status per requested permission, keyed by the permission.
    /// OpenAppSettings reports success as a bool rather than throwing.
    /// </summary>
    public interface IPermissions
    {
        /// <summary>
        /// Lets you know if you need to provide a rationale as to why you need a certain permission.
        /// This will also explain the status of the permission if it is disabled.
        /// </summary>
        /// <returns>True if a rationale should be shown, else false.</returns>
        /// <param name="permission">Permission.</param>
        /// <seealso cref="CheckPermissionStatusAsync(Permission)"/>
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        /// <summary>
        /// Gets the permission status for a specific group
        /// </summary>
        /// <returns>The permission status.</returns>
        /// <param name="permission">Permission.</param>
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        /// <summary>Requests permissions if not already granted.
        /// Only request permission that are needed otherwise you can get your app rate limited or rejected.
        /// Be sure to specify all permissions needed for your app in the manifest file to override already denied permissions.</summary>
        /// <returns>The permission status.</returns>
        /// <param name="permissions">Permissions.</param>
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

        /// <summary>Opens app permission settings to manually update permissions.</summary>
        /// <returns>true on success.</returns>
        bool OpenAppSettings();
    }
}
