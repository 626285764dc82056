namespace ElmeVex
{
    /// <summary>What a keyboard/mouse preview did with the input.</summary>
    public enum EKMPreviewResult
    {
        NotRequired,
        RequiredByGui,
        Processed,
    }
}
