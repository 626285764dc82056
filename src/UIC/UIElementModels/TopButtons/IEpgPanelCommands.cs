/*
 * Commands an EPG panel gives its header. LeftSideCaptionLayout uses IsNeedLeftPanelCaption to
 * decide whether to build its caption.
 */
namespace UIC.UIElementModels.TopButtons
{
    public interface IEpgPanelCommands
    {
        void IEpgPanelCommands_Menu();
        bool IsNeedLeftPanelCaption();
    }

}
