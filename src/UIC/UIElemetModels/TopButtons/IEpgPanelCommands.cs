/*
 * Contract for a menu command and a query on whether a left panel caption is needed.
 */
namespace UIC.UIElemetModels.TopButtons
{
    public interface IEpgPanelCommands
    {
        void IEpgPanelCommands_Menu();
        bool IsNeedLeftPanelCaption();
    }
}
