namespace UIC.PlatformDepended
{
    // Picture-in-picture mode of the operating system (API.OsPictureInPicture).
    public interface IOsPictureInPicture
    {
        bool IsPossible();
        bool IsPipMode();
        void EnterPipMode();
    }
}
