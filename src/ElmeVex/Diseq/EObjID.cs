namespace ElmeVex.Diseq
{
	/// <summary>
	/// Список различных объектов, которые хранятся в дереве
	/// </summary>
	public enum EObjID
	{
        /// <summary>
        /// Базовый объект
        /// </summary>
        Base,
        /// <summary>
        /// Values follow declaration order starting at Base as zero; reordering changes stored or
        /// compared numbers.
        /// </summary>
        LNB,
        Switch,
        Positioner,
        /// <summary>
        /// Менеджер
        /// </summary>
        Manager,
        Tuner,
        UrlSource,
        SatPosition,
        IpCamera,
        ProviderType,
        Provider,
	}
}
