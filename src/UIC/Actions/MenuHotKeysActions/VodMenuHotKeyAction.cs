/*
 * Hot-key action that opens VOD mode on the left side, with no right side and default dialog panel
 * parameters. It always reports success.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class VodMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public VodMenuHotKeyAction()
            : base(CPC.Loc.g.GetString("VOD"), Shortcuts.Vod)
        {
        }

        public override bool Execute()
        {
            BaseAction.ActionsWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, RightSide.ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams());
            return true;
        }
    }
}
