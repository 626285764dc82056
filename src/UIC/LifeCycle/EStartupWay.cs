namespace UIC.LifeCycle
{
    // What the app does when it comes to the front.
    public enum EStartupWay
    {
        None,
        SetChannel,
        SetOneOfMenus,
    }
}
