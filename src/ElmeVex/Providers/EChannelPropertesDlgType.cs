namespace ElmeVex.Providers
{
    /// <summary>
    /// Тип диалога для полей канала для Телека
    /// </summary>
    public enum EChannelPropertesDlgType
    {
        /// <summary>
        /// Unknown is zero, so it is the default when no dialog type is set.
        /// </summary>
        Unknown,
        DvbChannel,
        InternetTV,
    }
}
