namespace ElmeVex.bc
{
    /// <summary>
    /// How pip channels window show?
    /// </summary>
    public enum EPipMode
    {
        /// <summary>
        /// Icons, Table and Pip are the display modes for the picture-in-picture channel window.
        /// </summary>
        Icons,
        Table,
        Pip,

    };
}
