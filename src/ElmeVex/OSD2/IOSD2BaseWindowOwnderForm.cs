namespace ElmeVex.OSD2
{
    /// <summary>The form an OSD2 window draws into; it repaints the overlay on request.</summary>
    public interface IOSD2BaseWindowOwnderForm
    {
        void RaiseDrawOSD(string dbg);
    }
}
