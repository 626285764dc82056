/*
 * Declares the callback interface for a task report click action.
 */
namespace ElmeVex.ExchangeHub
{
    public interface ITaskReportEvent
    {
        void ITaskReportEvent_Click();
    } ;
}
