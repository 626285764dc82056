namespace UIC
{
    // Names of skin images used by the UI models.
    public static class UIImages
    {
        public const string list_dislike_disabled = "list_dislike_disabled";
        public const string lock_crypted_disabled = "lock_crypted_disabled";
    }
}
