namespace ElmeVex.Diseq
{
    /// <summary>
    /// Перечисление со списком различных картинок
    /// </summary>
    public enum EImages
    {
        /// <summary>
        /// Members have no explicit values, so their order sets the numbers; insert new images only
        /// at the end.
        /// </summary>
        Div,
        Device_Disabled,
        Device_Started,
        Device_ImpossibleForStart,
        Device_EnabledButError,
        LNB,
        Switch,
        Positioner,
        AdditionPositionfForLnb,
        Empty_Slot,
    }
}
