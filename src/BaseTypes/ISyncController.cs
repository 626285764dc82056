/*
 * Declares three ways to run a delegate with an object array of arguments, of which only
 * SyncController_Invoke2 returns a value.
 */
namespace BaseTypes
{
  using System;

  using BaseEngine.DeviceInfo;
  
  public interface ISyncController
  {
    void SyncController_BeginInvoke(Delegate method, Object[] args);
    void SyncController_Invoke(Delegate method, Object[] args);
    object SyncController_Invoke2(Delegate method, Object[] args);
  }
}
