/*
 * Scheduler command codes 0 to 7; None, zero, is the default.
 */
namespace BaseEngineCP
{
public enum ESchedulerCommand
{
  None = 0,
  ChangeChannel = 1,
  StartRecord2 = 2,
  StopRecord = 3,
  PowerOff = 4,
  StandBy = 5,
  Hibernate = 6,
  Exit = 7,
}
} //BaseEngineCP
