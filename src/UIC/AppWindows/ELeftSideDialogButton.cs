/*
 * Left-side dialog button identifiers.
 */
namespace UIC.AppWindows
{
    public enum ELeftSideDialogButton
    {
        Unknow,
        OK,
        Cancel,
        Custom,
        /// <summary>
        /// Alias with the same value as OK, so both spellings compare equal.
        /// </summary>
        Ok = OK,
    }
}
