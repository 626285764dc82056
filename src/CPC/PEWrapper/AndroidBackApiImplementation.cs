/*
 * Implements the callbacks the provider engine makes back into the app, forwarding each to the UI,
 * the current-channel store, the native engine wrapper or the active customization. Channel
 * changes go through Main.SetCurrentChannel, and device queries run only when the MeldaTra engine
 * is possible. The sync-controller methods marshal delegates onto the UI thread through
 * Threads_UIRun, either returning at once or blocking until the delegate finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProvidersEngine.BackApi;
using Providers.Devices;
using CPC.CpcApi;
using UIC;
using ProvidersEngine;
using CPC.Engines;
using UIC.CfgTools;
using UIC.BaseTypes;

namespace CPC.PEWrapper
{
  public class AndroidBackApiImplementation : IProviderEngineBackApi, ISyncController
  {
    String _TwoCharsNameCache = "";

    public String Get2CharsIDOfLocalization()
    {
      // An empty string marks the cache as unfilled, so if Lng2ID is itself empty it is read again
      // on each call.
      if (_TwoCharsNameCache == "")
        _TwoCharsNameCache = Loc.Lng2ID;
      return _TwoCharsNameCache;
    }

    public void ErrorBeep()
    {
    }

    public void ActionList_ClipDownloadDialog(String url)
    {
      // Only an on-screen info message is shown, with the url included in its text.
      UIC.OSD.OSDManager._m.ShowMsgInfoTextIfPossible(Loc.g.GetString("Downloading") + " " + url, true);
    }

    public void StartNotNetworkDevices(List<BaseEngine.DeviceInfo.DevDllNameID> list)
    {
      // Devices are touched only when the MeldaTra engine is possible. Failures are written to the
      // startup log and not rethrown.
      if (Customization.GlobalCPC.IsMeldaTraEnginePossible)
      {
        try
        {
          var eng = EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
          if (eng != null)
            eng.StartDevices(list);
        }
        catch (Exception exp)
        {
          Tools.StartupLog.stWriteLine("Error! StartDevices crash." + exp.ToString());
        }
      }
    }

    public BaseEngine.AdditionStreamUrlCollection GetAdditionStreamUrlCollection(BaseEngine.GraphID grID)
    {
      var gr = EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID(grID);
      // Returns null when no graph has that ID.
      if (gr == null)
        return null;
      return gr.GetSubChannels();
    }

    public List<BaseEngine.DeviceInfo.DeviceInfo> GetNotNetworkDeviceList(bool onlyStarted)
    {
      // Starts as an empty list, so callers get an empty list when the engine is not possible or
      // the query throws.
      List<BaseEngine.DeviceInfo.DeviceInfo> r = new List<BaseEngine.DeviceInfo.DeviceInfo>();
      if (Customization.GlobalCPC.IsMeldaTraEnginePossible)
      {
        try
        {
          r = EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetNotNetDevices(onlyStarted ? BaseEngine.EModuleListType.Started : BaseEngine.EModuleListType.AllLoaded);
        }
        catch (Exception exp)
        {
          Tools.StartupLog.stWriteLine("Error! GetNotNetworkDeviceList crash." + exp.ToString());
        }
      }
      return r;
    }

    public UIC.BaseTypes.Channel GetCurrentChannel()
    {
      return CurrentChannelStore.UI_GetCurrent_Channel();
    }

    public bool SetChannelOrFile(ChList.Node node, bool customChannel)
    {
      return Main.SetCurrentChannel(new SetChannelParams(node)).IsGood;
    }

    public void StopCurrentChannel()
    {
      // While any recording is running, a stop request is ignored.
      if (BaseEngine.RecordProcessID.IsAnyRecording())
        return;
      Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
    }

    public void RefreshCurrentChannel()
    {
      var a = CurrentChannelStore.GetCurrentPlaybackParams();
      // Replays the stored playback parameters; nothing happens when none are stored.
      if (a != null)
        Main.SetCurrentChannel(a);
    }

    public void DoScanProviders(List<Providers.Provider> providers)
    {
    }

    public bool ShowScanAfterUpdateDialog(String text)
    {
      return false;
    }

    public void ShowErrorMessageBox(String text)
    {
      CpcApi.UICOwner.MessageBox_Error(Loc.g.GetString("Caption_Error"), text);
    }

    public void ShowOptionsAfterErro(EOptionsPages page)
    {
    }

    public void AsyncShowProviderLoginErrorMessageBox(Providers.Provider prov)
    {
      CpcApi.Owner.Threads_UIRun(delegate()
      {
        CpcApi.UICOwner.MessageBox_Dlg(prov.GetCaption(), Loc.g.GetString("Permission problem msg"), delegate()
        {
          // The callback casts prov to CustomListProvider, so any other provider type throws
          // InvalidCastException there.
          PEMain.st.Dialogs.ProviderPropertiesDlg(null, (Providers.CustomListProvider)prov, prov.GetDeviceID(), null, "");
        });
      });
    }

    public List<string> GetRecordDirectores()
    {
      return new List<string>() { EnginesSettings.Record.RecordPath };
    }

    public UIC.NoPCL.PclFolder GetRecordDirectoryAndAsk()
    {
      Helpers.MyFolders.CheckAndCreateRecordPath();
      return UIC.NoPCL.API.Owner.Folder_FromPath(EnginesSettings.Record.RecordPath);
    }

    public Dictionary<string, string> GetMediaStoreApiFiles()
    {
      return UIC.UicApi.Owner.GetOSDepended().GetMediaStoreApiFiles();
    }

    public bool IsWiFiOrCable()
    {
      // Any state other than False, including an unknown one, counts as Wi-Fi or cable.
      return UIC.UicApi.Owner.GetOSDepended().IsWifiNow() != UIC.UicApi.EBoolPlus.False;
    }

    public void AddCustomMetaProviders(List<NetProviders.MetaProvider> list)
    {
      // The blind search provider is always added before the customization adds its own providers.
      list.Add(Providers.Devices.NetProviders.g_BlindSearchIPTV);
      Customization.Manager.Current.AddCustomMetaProviders(list);
    }

    public void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
    {
      Customization.Manager.Current.GetForcedDevices(forceEnabledList);
    }

    public void SyncController_BeginInvoke(Delegate method, object[] args)
    {
      if (method == null)
      {
        PritaRio.UILog.Log("BeginInvoke. method=0");
        return;
      }
      // Returns at once; an exception thrown by the delegate surfaces on the UI thread wrapped in
      // TargetInvocationException, not in the caller.
      CpcApi.Owner.Threads_UIRun(delegate() { method.DynamicInvoke(args); });
    }

    public void SyncController_Invoke(Delegate method, object[] args)
    {
      if (method == null)
      {
        PritaRio.UILog.Log("Invoke. method=0");
        return;
      }

      // Blocks the caller until the UI thread has run the delegate; the finally sets the event
      // even when the delegate throws, so the caller is released, but the exception does not reach
      // it.
      System.Threading.ManualResetEvent Event = new System.Threading.ManualResetEvent(false);
      CpcApi.Owner.Threads_UIRun(delegate()
        {
          try
          {
            method.DynamicInvoke(args);
          }
          finally
          {
            Event.Set();
          }
        });
      Event.WaitOne();
      Event.WaitOne();
    }

    public object SyncController_Invoke2(Delegate method, object[] args)
    {
      // Only logs; the delegate is never run and null is returned.
      PritaRio.UILog.Log("Error! SyncController_Invoke2");
      return null;
    }
  }
}
