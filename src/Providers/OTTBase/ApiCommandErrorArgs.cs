/*
 * Holds an API command outcome as a kind, optional text and a repeat flag, and reduces it to one
 * display string.
 */
namespace Providers.OTTBase
{
    public class ApiCommandErrorArgs
    {
        public enum EType
        {
            NOT_SESSION=0,
            AUTH_ERROR=1,
            LOGOUT=2,
            CANCELED = 3,
            TEXT = 4,
            NoError = 5,
            Warning = 6,
        }

        public EType Type = EType.NoError;
        public string ErrorText = "";
        public bool bNeedRepeat = false;

        public ApiCommandErrorArgs(string err=null)
        {
            ErrorText = err;
            // Null or empty text gives NoError, so ErrorText may stay null without reaching
            // GetSomeText.
            Type = string.IsNullOrEmpty(err) ? EType.NoError : EType.TEXT;
        }

        public ApiCommandErrorArgs(EType t)
        {
            Type = t;
            ErrorText = "";
        }

        /// <summary>
        /// NoError yields "", TEXT yields ErrorText, and any other kind yields its enum name, e.g.
        /// AUTH_ERROR gives "AUTH_ERROR".
        /// </summary>
        public string GetSomeText()
        {
            if (Type == EType.NoError) return "";
            if (Type == EType.TEXT) return ErrorText;
            return Type.ToString();
        }

    }
}
