/*
 * Edits the clip settings of a recording identified by a RecordProcessID.
 * RecordingClipPropertyHelper reads the recording status and builds four controls: a file-name
 * field (only when renaming is possible), a Record Clip checkbox, a duration picker and a
 * finish-action control. On OK the panel calls Set. Set turns the checkbox and duration into a UTC
 * finish time and sends it, with the file name and finish command, to
 * AllGraphs.Record_SetClipParameters. The panel caption is the recording's file name, passed
 * through RemoveRecordPathIfNeed.
 */
using System;
using System.Text;

using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.DateTimePicker;
using UIC.UIElementModels.ComboBox;
using CPC.Engines;
using BaseEngine;
using Tools;

namespace UIC.DialogPanels.OtherDlgPanels
{
    // Вспомогалка для допдиалога редактирования записи
    class RecordingClipPropertyHelper
    {
        RecordProcessID _RecordingID;
        DateTime _UtcStartTime;

        TextBoxModel _FileName;

        BaseModel2 _EnableClip;
        TimePickerModel _Duration;

        FinishAction _FinishAction;

        public RecordingClipPropertyHelper(BaseEngine.RecordProcessID recID, BaseDlgPanel owner,IGroup group)
        {
            _RecordingID = recID;
            RecordStatus status = _RecordingID.GetStatus();

            if (status.m_bPossibleForRename)
            {
                _FileName = new TextBoxModel(owner, group, Loc.g.GetString("File"), status.m_FileName, "file", null);
                _FileName.SetMinWidthID(ESetMinWidthIDParam.Screen08);

                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
            }

            _UtcStartTime = status.m_UtcStartTime;
            // A finish time equal to DateTime.MinValue means no clip limit. That starts the
            // checkbox unticked and the duration picker disabled.
            bool bTimerEnabled = status.m_UtcFinishTime != DateTime.MinValue;

            _EnableClip = new BaseModel2(owner, Loc.g.GetString("Record Clip"), bTimerEnabled, group, null);
            // Ticking or unticking the checkbox enables or disables the duration picker.
            _EnableClip.Changed += new UIC.UIElementModels.CheckBox.BaseModel.BoolEventHandler(OnEnableClip);


            TimeSpan tsDur = status.m_UtcFinishTime - status.m_UtcStartTime;
            // Without a finish time the difference is negative, so the default becomes time
            // elapsed since start plus one hour. For example, a start at 10:00 UTC with now at
            // 10:30 gives a duration of 1:30.
            if(tsDur<TimeSpan.Zero) tsDur = DateTime.UtcNow - status.m_UtcStartTime + TimeSpan.FromHours(1);

            _Duration = new TimePickerModel(owner, group, Loc.g.GetString("Duration"), tsDur, "Duration", true);
            _Duration.SetEnabled(bTimerEnabled);
            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(group);

            // The stored finish command is an integer and is cast to the scheduler command enum
            // for the control.
            _FinishAction = new FinishAction(owner, (CPC.Scheduler.ESchedulerCommand)status.m_FinishCommand, group);
        }

        void OnEnableClip(bool en)
        {
            _Duration.SetEnabled(en);
        }

        public void Set()
        {
            // The finish action is committed first, so its Value reflects the UI when it is read
            // below.
            _FinishAction.OnOK();

            DateTime utcFinish = DateTime.MinValue;

            if (_EnableClip.GetValueFromUI())
            {
                // Example: a start at 10:00 UTC with a duration of 1:30 gives a finish at 11:30
                // UTC. When the box is unticked, MinValue is sent instead.
                utcFinish = _UtcStartTime + _Duration.Value;
            }

            // Finish time, filename
            string fileName = _FileName != null ? _FileName.GetValueFromUI() : _RecordingID.GetStatus().m_FileName;
            // When no rename field was created, the file name from a fresh status read is sent
            // back unchanged.
            AllGraphs.Record_SetClipParameters(_RecordingID, fileName, utcFinish, (int)_FinishAction.Value);
        }
    }

    // Диалог для редактирования записи
    class RecordingEditDlgPanel : BaseDlgPanel
    {
        RecordingClipPropertyHelper _EditPart;

        RecordProcessID _RecordID;
        RecordStatus _RecordStatus;
      


        public RecordingEditDlgPanel(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            // The explicit cast throws if ObjectParam holds any other type.
            _RecordID = (BaseEngine.RecordProcessID)pip.ObjectParam;
            // This status is read once for the caption; the helper reads its own status.
            _RecordStatus = _RecordID.GetStatus();

            _EditPart = new RecordingClipPropertyHelper(_RecordID , this,  Creator.RootGroup);
        }


        public override string GetCaption()
        {
            return MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
        }


        public override void BeforeDestroy()
        {
            base.BeforeDestroy();
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            _EditPart.Set();
            return EResult.Normal;
        }

		public override string GetOKButtonCaptionOrNull()
		{
			return Loc.g.GetString("Button_OK");
		}

    }
}
