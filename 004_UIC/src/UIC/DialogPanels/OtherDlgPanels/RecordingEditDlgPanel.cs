/*
 * Edits a running or finished recording: an optional file rename, a clip length, and an action to
 * take when the recording finishes. RecordingClipPropertyHelper builds these controls from a
 * single status snapshot and writes all of them back in one call to Record_SetClipParameters. The
 * dialog panel creates the helper, uses the file name as its caption and calls Set on OK.
 */
using BaseEngine;
using CPC.Loc;
using NoPCL;
using System;

namespace UIC.DialogPanels.OtherDlgPanels
{
    /// <summary>
    /// Builds the editors into any group, so its controls can sit inside another panel; Set must be
    /// called to apply them.
    /// </summary>
    class RecordingClipPropertyHelper
    {
        RecordProcessID _RecordingID;
        DateTime _UtcStartTime;

        UIElementModels.TextBoxModel _FileName;
        UIElementModels.CheckBox.BaseModel2 _EnableClip;
        UIElementModels.DateTimePicker.TimePickerModel _Duration;
        UIElementModels.ComboBox.FinishAction _FinishAction;

        public RecordingClipPropertyHelper(RecordProcessID recID, BaseDlgPanel owner, UIElementModels.IGroup group)
        {
            _RecordingID = recID;
            RecordStatus s = _RecordingID.GetStatus();

            // The file name box exists only when renaming is possible; otherwise _FileName stays
            // null and Set passes a null name.
            if (s.m_bPossibleForRename)
            {
                _FileName = new UIElementModels.TextBoxModel(owner, group, g.GetString("File"), s.m_FileName, "file");
                _FileName.SetMinWidthID(UIElementModels.ESetMinWidthIDParam.Screen08);
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
            }

            _UtcStartTime = s.m_UtcStartTime;
            // A finish time of DateTime.MinValue means no clip, so the checkbox starts unchecked
            // and the duration starts disabled.
            bool ec = s.m_UtcFinishTime != DateTime.MinValue;

            _EnableClip = new UIElementModels.CheckBox.BaseModel2(owner, g.GetString("Record Clip"), ec, group);
            _EnableClip.Changed += OnEnableClip;

            TimeSpan ts = s.m_UtcFinishTime - s.m_UtcStartTime;
            // With no finish time the difference is negative, so the default becomes elapsed time
            // plus one hour. Example: started 30 minutes ago gives 1:30.
            if (ts < TimeSpan.Zero)
                ts = DateTime.UtcNow - s.m_UtcStartTime + TimeSpan.FromHours(1);

            _Duration = new UIElementModels.DateTimePicker.TimePickerModel(owner, group, g.GetString("Duration"), ts, "Duration", true);
            _Duration.SetEnabled(ec);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(group); 
            _FinishAction = new UIElementModels.ComboBox.FinishAction(owner, s.m_FinishCommand, group);
        }

        void OnEnableClip(bool en)
        {
            _Duration.SetEnabled(en);
        }

        public void Set()
        {
            _FinishAction.OnOK();

            DateTime dt = DateTime.MinValue;
            // An unchecked clip sends DateTime.MinValue as the finish time; a checked one sends
            // start plus duration, e.g. start 20:00 plus 1:30 gives 21:30 UTC.
            if (_EnableClip.GetValueFromUI())
                dt = _UtcStartTime + _Duration.Value;

            string fileName = _FileName != null ? _FileName.GetValueFromUI() : null;
            // The finish action's enum value is passed as an int.
            AllGraphs.Record_SetClipParameters(_RecordingID, fileName, dt, (int)_FinishAction.Value);
        }
    }

    class RecordingEditDlgPanel : BaseDlgPanel
    {
        RecordingClipPropertyHelper _EditPart;
        RecordProcessID _RecordID;
        RecordStatus _RecordStatus;

        public RecordingEditDlgPanel(ContextParams p,  DlgPanelInitParams pip) : base(p)
        {
            _RecordID = (RecordProcessID)pip.ObjectParam;
            // The status is read once here, for the caption; the helper reads its own copy.
            _RecordStatus = _RecordID.GetStatus();
            _EditPart = new RecordingClipPropertyHelper(_RecordID, this, Creator.RootGroup);
        }

        public override string GetCaption()
        {
            // The caption is the file name with the record path removed where
            // RemoveRecordPathIfNeed applies.
            return Tools.MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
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
            return g.GetString("Button_OK");
        }
    }
}
