/*
 * Shows the live state of one recording: elapsed time, file size and free disk space, plus channel
 * and file name when the recording's graph description is found. The constructor takes either a
 * Graph, which it asks for its recording, or a RecordProcessID directly. A thread-pool timer polls
 * the status and posts UpdateStatus to the UI thread; _csTimer and _bWorking stop that work once
 * BeforeDestroy has run. Cancel, captioned Stop, closes the graph or stops the recording.
 */
using System;
using System.Threading;
using System.Text;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.Scanner;
using BaseTypes;
using static CPC.PlatformDepended;
using CPC.Customization;
using ChList;
using UIC.DialogPanels;
using CPC.Scanner;
using CPC.Engines;
using CPC.Engines.MultiChannel;
using Tools;
using BaseEngine;
using static CPC.Loc;

namespace UIC.DialogPanels.Other
{
    internal class RecordingInfoDlgPanel : BaseDlgPanel
    {
        public RecordingInfoDlgPanel(ContextParams cp, DlgPanelInitParams pip)
            : base(cp)
        {
            // ObjectParam holds either a Graph or a RecordProcessID, and the as-cast tells them
            // apart; for a Graph, the recording id comes from the graph and can be null.
            _Graph = pip.ObjectParam as BaseEngine.Graph;
            if (_Graph == null) _RecordID = (RecordProcessID)pip.ObjectParam;
            else _RecordID = _Graph.IsAnyRecordingInGraph();
            // With no recording found, _RecordStatus stays null, and UpdateStatus, GetCaption,
            // OnTimer and OnCancel skip what needs it.
            if (_RecordID != null)
            {
                _RecordStatus = _RecordID.GetStatus();
                // Looked up by the recording's graph id; when nothing is found, the channel and
                // file-name labels are left out and GetCaption falls back to the file name.
                _GraphDescription = GraphDescriptionListStorage._m.GetDescription(_RecordID.GetGraphID());
            }
            _DurationLabel = new LabelModel(this, Creator.RootGroup, "", false,false,false);
            _SizeLabel = new LabelModel(this, Creator.RootGroup, "", false,false,false);
            _FreeLabel = new LabelModel(this, Creator.RootGroup, "", false,false,false);
            if (_GraphDescription != null)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                Channel ch = ChList.ChannelList._m.FindChannel(_GraphDescription.m_ChannelID);
                if (ch != null) new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Channel") + ": " + ch.m_Caption, false,false,false);
                // This branch runs only when _RecordID was non-null, so _RecordStatus has already
                // been read above.
                LabelModel lm = new LabelModel(this, Creator.RootGroup, MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName), false, false, false);
            }

            UpdateStatus();
            if (_Timer == null)
            {
                // First tick after 100 ms, then every 500 ms, on a thread-pool thread, which is
                // why OnTimer posts the label update to the UI thread.
                _Timer = new Timer(new TimerCallback(OnTimer), this, 100, 500);
            }
        }

        public override string GetCaption()
        {
            if (_GraphDescription != null) return _GraphDescription.m_Caption;
            else if (_RecordStatus != null) return MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
            else return "";
        }

        public override string GetCancelCaption()
        {
            return Loc.g.GetString("Stop");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            // Only Win64 and WinCE get the Edit button, which raises the RecordingEditDlg popup;
            // other platforms keep the base caption.
            if ((GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win64) || (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinCE))
            {
                return Loc.g.GetString("Edit");
            }
            return base.GetCustomButtonCaptionOrNull();
        }

        public override bool DoCustomButton()
        {
            UIC.DialogPanels.DlgPanelInitParams pip = new DlgPanelInitParams();
            pip.ObjectParam = _RecordID;
            OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.RecordingEditDlg, pip);
            return false;
        }

        void UpdateStatus()
        {
            if (_RecordStatus == null) return;
            TimeSpan ts = DateTime.UtcNow - _RecordStatus.m_UtcStartTime;
            // Seconds are rounded up: 61.2 s gives 61.2 + 0.99 = 62.19, truncated to 62, while
            // exactly 61.0 gives 61.99, truncated to 61. The first figure runs from start to now;
            // the one in parentheses is added only once a finish time other than MinValue is set.
            ts = TimeSpan.FromSeconds((int)(ts.TotalSeconds + 0.99));
            string s = Loc.g.GetString("Duration") + ": " + ts.ToString("T");
            if (_RecordStatus.m_UtcFinishTime != DateTime.MinValue)
            {
                ts = _RecordStatus.m_UtcFinishTime - _RecordStatus.m_UtcStartTime;
                ts = TimeSpan.FromSeconds((int)(ts.TotalSeconds + 0.99));
                s += string.Format(" ({0})", ts.ToString("T"));
            }
            _DurationLabel.SetText(s);
            _SizeLabel.SetText(Loc.g.GetString("Size") + ": " + MyStrings.MyInt64SizeToStringSize(_RecordStatus.m_FileSize));
            _FreeLabel.SetText(Loc.g.GetString("Free on disk") + ": " + MyStrings.MyInt64SizeToStringSize(_RecordStatus.m_FreeOnDisk));
        }

        void OnTimer(object v)
        {
            // The lock and the _bWorking check keep a tick that starts after BeforeDestroy from
            // reading status; the posted callback checks _bWorking again because the panel can be
            // destroyed before it runs.
            lock (_csTimer)
            {
                if (!_bWorking || _RecordID == null) return;
                _RecordStatus = _RecordID.GetStatus();
                Sync.UIRunAsync(() =>
                    {
                        lock (_csTimer)
                        {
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
            // A panel opened with a Graph closes the whole graph; one opened with a bare recording
            // id stops only that recording.
            if (_Graph != null) _Graph.Close();
            else if (_RecordID != null) _RecordID.Stop();
            return false;
        }

        
        public override void BeforeDestroy()
        {
            try
            {
                // Same lock as OnTimer, so a callback already waiting on it sees _bWorking false
                // and returns. Exceptions from disposal are swallowed so base.BeforeDestroy still
                // runs.
                lock (_csTimer)
                {
                    _bWorking = false;
                    if (_Timer != null) _Timer.Dispose();
                    _Timer = null;
                }
            }
            catch { }
            base.BeforeDestroy();
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }

        static Object _cs = new Object();
        bool _bWorking = true;
        readonly Object _csTimer = new Object();
        RecordProcessID _RecordID;
        BaseEngine.Graph _Graph;
        RecordStatus _RecordStatus;
        BaseEngine.GraphDescription _GraphDescription;
        LabelModel _DurationLabel;
        LabelModel _SizeLabel;
        LabelModel _FreeLabel;
        Timer _Timer;
    }

}
