/*
 * Base for pages shown in the left menu panel. Subclasses must supply a caption, and every hook
 * defaults to doing nothing or returning false or null, where false means the page did not handle
 * the input. OnBackPressed turns a missing button into Cancel or OK and passes it to
 * OnDialogButton.
 */
namespace UIC.UIManager;

public abstract class BaseLeftPage
{
    public abstract string GetCaption();
    public virtual void OnSaveInstanceState(UIC.UIElemetModels.MyBundle state)
    {

    }
    public virtual void OnVideoPanelChanged(CPC.UI.EVideoPanelMode mode, ChList.Node node)
    {

    }
    public virtual void OnUpdateOfParameter(CPC.UI.MenuPanelInitParams imps)
    {
    }
    public virtual void AfterAddView()
    {
    }
    public virtual void OnAfterShowAnimation()
    {
    }
    public virtual void OnBeforeDestroy()
    {
    }
    public virtual void OnDestroy()
    {
    }
    public virtual void ContainerOnDestroy()
    {
    }
    public virtual bool SendMenuPanelCommand(CPC.UI.EMenuPanelCommands cmd)
    {
        return false;
    }
    protected virtual bool OnDialogButton(CPC.UI.EMenuPanelDialogButton btn, bool isHardwareKey)
    {
        return false;
    }
    //convert back to button
    public bool OnBackPressed(CPC.UI.EMenuPanelDialogButton btn, bool isHardwareKey)
    {
        // With IsCancelBackButton left false, a back press without a button becomes OK. A false
        // result lets LeftMenuPanelManager fall back to the menu history.
        if (btn == CPC.UI.EMenuPanelDialogButton.None)
        {
            btn = IsCancelBackButton() ? CPC.UI.EMenuPanelDialogButton.Cancel : CPC.UI.EMenuPanelDialogButton.OK;
        }

        return OnDialogButton(btn, isHardwareKey);
    }
    public virtual bool OnMenuButton()
    {
        return false;
    }
    /// <summary>
    /// Returning true claims the key for this page.
    /// </summary>
    public virtual bool IsReservThisKey(UIC.Actions.MyKeycode key)
    {
        return false;
    }
    protected virtual bool IsCancelBackButton()
    {
        return false;
    }

    public virtual ChList.Node GetCurrentNodeIfChannelList()
    {
        return null;
    }
    public virtual void UpdateNodeIfChannelList(ChList.Node node)
    {

    }
}
