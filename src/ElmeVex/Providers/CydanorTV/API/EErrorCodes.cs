/*
 * Gives readable names to the integer error codes 0 through 6.
 */
namespace ElmeVex.Providers.CydanorTV.API
{
    enum EErrorCodes
    {
        /// <summary>
        /// Zero is also the default value of any uninitialized EErrorCodes.
        /// </summary>
        Unknown_error = 0,
        Incorrect_request = 1,
        Wrong_login_or_password = 2,
        Access_denied = 3,
        Login_incorrect = 4,
        Your_contract_is_inactive = 5,
        Your_contract_is_paused = 6,
    }
}
