/*
 * Shows live information on a running recording: caption, channel and file name, duration, file
 * size and free disk space, refreshed by a timer. The dialog is opened either with a graph, whose
 * active recording is looked up, or with a record process ID directly. The timer callback fetches
 * a fresh status off the UI thread and posts the label update to the UI thread. Both steps take
 * _csTimer and check _bWorking, which BeforeDestroy clears while disposing the timer, so no update
 * runs after teardown. The cancel button, captioned Stop, ends the recording.
 */
using System;
using BaseTypes;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;

namespace UIC.PopupDialogs
{
  internal class PopupRecordingInfoDlg : PopupLeftSideBasePage
  {
    BaseEngine.RecordProcessID _RecordID;
    BaseEngine.Graph _Graph;
    BaseEngine.RecordStatus _RecordStatus;

    LabelModel _DurationLabel;
    LabelModel _SizeLabel;
    LabelModel _FreeLabel;

    System.Threading.Timer _Timer;

    static object _cs = new object();
    bool _bWorking = true;// Thread-safe!
    object _csTimer = new object();

    BaseEngine.GraphDescription _GraphDescription;

    public PopupRecordingInfoDlg(DialogParams p):base(p.OwnerAppWindow)
    {
      // Tag holds either a graph or a record process ID.
      _Graph = p.Tag as BaseEngine.Graph;
      if (_Graph == null)
        _RecordID=(BaseEngine.RecordProcessID)p.Tag;
      else
        _RecordID=_Graph.IsAnyRecordingInGraph();

      // With no recording in the graph, status and description stay null, and GetCaption,
      // UpdateStatus, OnTimer and OnCancel skip what needs them.
      if (_RecordID != null)
      {
        _RecordStatus = _RecordID.GetStatus();
        _GraphDescription = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetDescription(_RecordID.GetGraphID());
      }
    }

    public override string GetCaption()
    {
      // Prefers the graph caption, then the file name with the record path removed, else an empty
      // string.
      if (_GraphDescription != null)
        return _GraphDescription.m_Caption;
      else if (_RecordStatus != null)
        return Tools.MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
      else
        return "";
    }

    public override string GetCancelCaption()
    {
      return CPC.Loc.g.GetString("Stop");
    }

    public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
    {
      base.InitElements(state, cr, owner);

      _DurationLabel = new LabelModel(this, this.Creator.RootGroup, "", false, false, false);
      _SizeLabel = new LabelModel(this, this.Creator.RootGroup, "", false, false, false);
      _FreeLabel = new LabelModel(this, this.Creator.RootGroup, "", false, false, false);

      #region Show Factory and file info
      if (_GraphDescription != null)
      {
        UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);

        Channel ch = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).FindChannel(_GraphDescription.m_ChannelID);
        if (ch != null)
        {
          new LabelModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Channel") + ": " + ch.m_Caption, false, false, false);
        }

        // _RecordStatus is assigned together with _GraphDescription in the constructor.
        new LabelModel(this, this.Creator.RootGroup, Tools.MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName), false, false, false);
      }
      #endregion

      #region Update status
      UpdateStatus();
      #endregion

      // First tick after 100 ms, then every 500 ms; the null check keeps a repeated InitElements
      // from starting a second timer.
      if (_Timer == null)
        _Timer = new System.Threading.Timer(OnTimer, this, 100, 500);
    }

    public override bool IsNeedWideDialog(AppWindow wnd)
    {
      return true;
    }

    public override string GetCustomButtonCaptionOrNull()
    {
      if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECPCPlatform.UIV5 || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECPCPlatform.UIV4)
        return CPC.Loc.g.GetString("Edit");
      else
        return base.GetCustomButtonCaptionOrNull();
    }

    public override bool DoCustomButton()
    {
      // Edit
      DialogParams p = new DialogParams(OwnerAppWindow);
      p.Tag = _RecordID;
      PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.RecordingEditDlg, p);
      return false;
    }

    void UpdateStatus()
    {
      if (_RecordStatus == null)
        return;
      TimeSpan duration = DateTime.UtcNow - _RecordStatus.m_UtcStartTime;
      // Rounds up unless the fraction is under 0.01: 12.3 s gives 13.29, truncated to 13 s; 12.0 s
      // gives 12.99, truncated to 12 s.
      duration = TimeSpan.FromSeconds((int)(duration.TotalSeconds + 0.99));
      string s = CPC.Loc.g.GetString("Duration") + ": " + duration.ToString("T");
      // MinValue means no finish time; when one is set, the full planned length is appended in
      // parentheses after the elapsed time.
      if (_RecordStatus.m_UtcFinishTime != DateTime.MinValue)
      {
        duration = _RecordStatus.m_UtcFinishTime - _RecordStatus.m_UtcStartTime;
        duration = TimeSpan.FromSeconds((int)(duration.TotalSeconds + 0.99));
        s += string.Format(" ({0})", duration.ToString("T"));
      }
      _DurationLabel.SetText(s);
      _SizeLabel.SetText(CPC.Loc.g.GetString("Size") + ": " + Tools.MyStrings.MyInt64SizeToStringSize(_RecordStatus.m_FileSize));
      _FreeLabel.SetText(CPC.Loc.g.GetString("Free on disk") + ": " + Tools.MyStrings.MyInt64SizeToStringSize(_RecordStatus.m_FreeOnDisk));
    }

    void OnTimer(object v)
    {
      lock (_csTimer)
      {
        if (!_bWorking || _RecordID == null)
          return;
        // The status is fetched on the timer thread; only the label update is sent to the UI
        // thread.
        _RecordStatus = _RecordID.GetStatus();
        CPC.PlatformDepended.Sync.UIRunAsync(delegate()
        {
          lock (_csTimer)
          {
            // Checked again because BeforeDestroy may run between posting and running this update.
            if (_bWorking)
            {
              UpdateStatus();
            }
          }
        });
      }
    }

    public override bool OnCancel()
    {
      base.OnCancel();
      // Opened with a graph, the whole graph is closed; opened with a record ID, only that
      // recording is stopped.
      if (_Graph!=null)
        _Graph.Close();
      else if (_RecordID != null)
        _RecordID.Stop();
      return false;
    }

    public override void BeforeDestroy()
    {
      // Any exception during teardown is swallowed so base.BeforeDestroy still runs.
      try // For sure
      {
        lock (_csTimer)
        {
          // Cleared under the same lock as OnTimer, so a tick in progress finishes first and later
          // ticks and posted updates return early.
          _bWorking = false;
          if (_Timer != null)
            _Timer.Dispose();
          _Timer = null;
        }
      }
      catch { }
      base.BeforeDestroy();
    }
  }
}
