namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Unknown is first, so it has the value 0 and default(Permission) is Unknown. Values are
    /// implicit, so inserting a member renumbers every later one; add new members at the end if
    /// values are stored.
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Android only
        /// </summary>
        Camera,

        /// <summary>
        /// Android only
        /// </summary>
        Contacts,

        /// <summary>
        /// Request all location access.
        /// </summary>
        Location,

        /// <summary>
        /// Android only
        /// </summary>
        Microphone,

        /// <summary>
        /// Android only
        /// </summary>
        Phone,

        /// <summary>
        /// Android only
        /// </summary>
        Photos,

        /// <summary>
        /// Android only
        /// </summary>
        Sensors,

        /// <summary>
        /// Android only
        /// </summary>
        Sms,

        /// <summary>
        /// Android only
        /// </summary>
        Storage,

        /// <summary>
        /// Android only
        /// </summary>
        Speech,

        /// <summary>
        /// Request always location access.
        /// </summary>
        LocationAlways,

        /// <summary>
        /// Request only when in use location access.
        /// </summary>
        LocationWhenInUse
    }
}
