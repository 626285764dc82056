/*
 * Shows a live status popup for one recording. The constructor finds the recording, either
 * directly from the init parameter or through a graph, and takes a first status snapshot. It then
 * builds duration, size and free-space labels, plus channel and file labels when a graph
 * description exists, and starts a thread-pool timer. On each tick the timer fetches fresh status
 * on its own thread and posts UpdateStatus to the UI thread. Both steps lock _csTimer and check
 * _bWorking, so BeforeDestroy can halt updates. Cancel is captioned Stop and ends the recording;
 * on Android and iOS an Edit button opens the recording edit dialog.
 */
using System;

namespace UIC.DialogPanels.Other
{
    /// <summary>
    /// Associates this panel with the meta type that asks for a wide dialog.
    /// </summary>
    [UIC.AppWindows.MetaDlgPanelForAttribute(typeof(UIC.DialogPanels.Other.DlgPanelsMetaParams.PopupRecordingInfoMetaDlgPanel))]
    internal class RecordingInfoDlgPanel : BaseDlgPanel
    {
        private BaseEngine.RecordProcessID _RecordID;
        /// <summary>
        /// Non-null only when the panel was opened with a Graph; OnCancel uses it to choose between
        /// closing the graph and stopping the recording.
        /// </summary>
        private BaseEngine.Graph _Graph;
        /// <summary>
        /// Latest snapshot, replaced on the timer thread and read by UpdateStatus on the UI thread.
        /// </summary>
        private BaseEngine.RecordStatus _RecordStatus;
        private UIC.UIElementModels.LabelModel _DurationLabel;
        private UIC.UIElementModels.LabelModel _SizeLabel;
        private UIC.UIElementModels.LabelModel _FreeLabel;
        /// <summary>
        /// Fires after 100 ms and then every 500 ms on a thread-pool thread.
        /// </summary>
        private System.Threading.Timer _Timer;
        private BaseEngine.GraphDescription _GraphDescription;
        private static object _cs = new object();
        /// <summary>
        /// Cleared under _csTimer in BeforeDestroy; both the timer callback and the posted UI
        /// delegate check it, so no status fetch or label update starts after teardown.
        /// </summary>
        private bool _bWorking = true;
        private object _csTimer = new object();

        public RecordingInfoDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams pip) : base(cp)
        {
            // ObjectParam is either a Graph or a RecordProcessID; the as-cast tells them apart,
            // and for any other non-null type the explicit cast below throws.
            this._Graph = pip.ObjectParam as BaseEngine.Graph;
            if (this._Graph == null)
            {
                this._RecordID = (BaseEngine.RecordProcessID)pip.ObjectParam;
            }
            else
            {
                // The graph is asked for its recording; the result may be null, which the check
                // below handles.
                this._RecordID = this._Graph.IsAnyRecordingInGraph();
            }

            if (this._RecordID != null)
            {
                this._RecordStatus = this._RecordID.GetStatus();

                // The description is looked up by the recording's graph ID; when none is found,
                // the live view and channel/file labels are skipped and GetCaption falls back to
                // the file name.
                this._GraphDescription = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetDescription(this._RecordID.GetGraphID());
            }

            // Created empty here; UpdateStatus writes their text.
            this._DurationLabel = new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, "", false, false, false);
            this._SizeLabel = new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, "", false, false, false);
            this._FreeLabel = new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, "", false, false, false);
            if (this._GraphDescription != null)
            {
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);

                BaseTypes.Channel channel = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).FindChannel(this._GraphDescription.m_ChannelID);
                if (channel != null)
                {
                    new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Channel") + ": " + channel.m_Caption, false, false, false);
                }
                new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, Tools.MyFolders.RemoveRecordPathIfNeed(this._RecordStatus.m_FileName), false, false, false);
            }

            // Fills the labels at once instead of waiting for the first tick.
            this.UpdateStatus();

            if (this._Timer == null)
            {
                this._Timer = new System.Threading.Timer(new System.Threading.TimerCallback(this.OnTimer), this, 100, 500);
            }
        }

        public override string GetCaption()
        {
            if (this._GraphDescription != null)
            {
                return this._GraphDescription.m_Caption;
            }
            return Tools.MyFolders.RemoveRecordPathIfNeed(this._RecordStatus.m_FileName);
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Stop");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android || CPC.Customization.GlobalCPC.IsAnyIOSPlatform)
            {
                return CPC.Loc.g.GetString("Edit");
            }
            return base.GetCustomButtonCaptionOrNull();
        }

        public override bool DoCustomButton()
        {
            DlgPanelInitParams initParams = new DlgPanelInitParams();
            initParams.ObjectParam = this._RecordID;
            this.OwnerAppWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.RecordingEditDlg, initParams);
            return false;
        }

        private void UpdateStatus()
        {
            // Elapsed time is rounded up to whole seconds by adding 0.99 and truncating: 12.3 s
            // becomes 13 s, 12.0 s stays 12 s.
            TimeSpan duration = DateTime.UtcNow - this._RecordStatus.m_UtcStartTime;
            duration = TimeSpan.FromSeconds((int)(duration.TotalSeconds + 0.99));
            string text = CPC.Loc.g.GetString("Duration") + ": " + duration.ToString("T");
            // MinValue means no finish time yet; once set, the final length is appended in
            // parentheses after the running duration.
            if (this._RecordStatus.m_UtcFinishTime != DateTime.MinValue)
            {
                duration = this._RecordStatus.m_UtcFinishTime - this._RecordStatus.m_UtcStartTime;
                duration = TimeSpan.FromSeconds((int)(duration.TotalSeconds + 0.99));
                text = text + $" ({duration.ToString("T")})";
            }
            this._DurationLabel.SetText(text);

            this._SizeLabel.SetText(CPC.Loc.g.GetString("Size") + ": " + Tools.MyStrings.MyInt64SizeToStringSize(this._RecordStatus.m_FileSize));
            this._FreeLabel.SetText(CPC.Loc.g.GetString("Free on disk") + ": " + Tools.MyStrings.MyInt64SizeToStringSize(this._RecordStatus.m_FreeOnDisk));
        }

        private void OnTimer(object v)
        {
            // The lock serializes overlapping ticks with each other and with BeforeDestroy.
            lock (this._csTimer)
            {
                if (!this._bWorking)
                {
                    return;
                }
                // GetStatus runs on the timer thread; only the label refresh is posted to the UI
                // thread.
                this._RecordStatus = this._RecordID.GetStatus();

                CPC.PlatformDepended.Sync.UIRunAsync(delegate
                {
                    // Checked again because the posted delegate can run after BeforeDestroy has
                    // cleared the flag.
                    lock (this._csTimer)
                    {
                        if (this._bWorking)
                        {
                            this.UpdateStatus();
                        }
                    }
                });
            }
        }

        public override bool OnCancel()
        {
            base.OnCancel();
            // A panel opened from a graph closes the whole graph; otherwise only the recording is
            // stopped.
            if (this._Graph != null)
            {
                this._Graph.Close();
            }
            else
            {
                this._RecordID.Stop();
            }
            return false;
        }

        public override void BeforeDestroy()
        {
            try
            {
                lock (this._csTimer)
                {
                    // Timer.Dispose does not wait for callbacks already queued, so the flag set
                    // under the same lock is what keeps them from doing work.
                    this._bWorking = false;
                    if (this._Timer != null)
                    {
                        this._Timer.Dispose();
                    }
                    this._Timer = null;
                }
            }
            catch
            {
            }
            // The empty catch lets base teardown run even if disposing the timer throws.
            base.BeforeDestroy();
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_OK");
        }
    }
}
