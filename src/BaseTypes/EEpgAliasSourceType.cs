/*
 * Declares four alias source kinds as one enum.
 */
namespace BaseTypes
{
    public enum EEpgAliasSourceType
    {
        /// <summary>
        /// Manual is zero, so default values and unset fields read as Manual.
        /// </summary>
        Manual,
        M3u,
        Automatic,
        Unknow
    }
}
