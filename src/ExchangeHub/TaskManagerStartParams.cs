/*
 * Start options: forced full update off, second-step EPG update on.
 */
namespace ExchangeHub
{
    public class TaskManagerStartParams
    {
        public bool IsForceStartUpdateAll = false;
        public bool IsNeedUpdateEpgOnSecondStep = true;
    }
}
