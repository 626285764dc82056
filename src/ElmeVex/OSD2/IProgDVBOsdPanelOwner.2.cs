namespace ElmeVex.OSD2
{
    /// <summary>
    /// A control that can draw on custom panels (black panels) or real OSD
    /// </summary>
    internal interface IProgDVBOsdPanelOwner
    {
        /// <summary>
        /// Reports whether the owner can show the OSD at the moment.
        /// </summary>
        bool IsGoodForOSDVisible();
    }
}
