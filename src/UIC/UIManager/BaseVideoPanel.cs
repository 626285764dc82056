/*
 * Base for video panels, giving lifecycle and input hooks that do nothing by default. The input
 * handlers return false, meaning not handled, and IsNotTransparent returns false unless
 * overridden.
 */
namespace UIC.UIManager;

public class BaseVideoPanel
{

    #region EVENTS
    public virtual void AfterCreatePanel()
    {
    }
    public virtual bool OnBackPressed(CPC.UI.EBackType bt, bool isHardwareKey)
    {
        return false;
    }
    public virtual bool OnMenuButton()
    {
        return false;
    }
    public virtual void SendVideoPanelCommand(CPC.UI.EVideoPanelsCommands cmd)
    {
    }
    public virtual void OnBeforeDestroyView()
    {
    }
    public virtual void OnAfterDestoryView()
    {
    }
    public virtual void OnSuspend()
    {
    }
    public virtual void OnResume()
    {
    }
    #endregion
    #region VIRTFUNC
    public virtual bool IsNotTransparent()
    {
        return false;
    }
    #endregion
}
