using System;
using CPC.Actions;
using ElmeVex.Actions;

namespace ElmeVex
{
    /// <summary>
    /// What the actions (remote, keyboard, sleep timer) ask of the OSD windows. The keys of the
    /// actions and of the windows share their values (see EKeys).
    /// </summary>
    public partial class COSDManager : IOSDManager
    {
        public OSDWindowHelper osdVolume = new OSDWindowHelper_VolumeForm();
        public OSDWindowHelper osdTimeshift = new OSDWindowHelper_OSDTimeshiftForm();
        public OSDWindowHelper osdChannelList = new OSDWindowHelper_OSDNewChannelListForm();
        public OSDWindowHelper osdSmallMainDialog = new OSDWindowHelper_OSDNewSmallMainDialogForm();
        public OSDWindowHelper osdZoom = new OSDWindowHelper_OSDZoomForm();
        public OSDWindowHelper osdTeletext = new OSDWindowHelper_OSDTeletextForm();
        public OSDWindowHelper osdRecordStatistic = new OSDWindowHelper_OSDRecordStatisticForm();
        public OSDWindowHelper osdExitConfirmation = new OSDWindowHelper_OSDExitConfirmationForm();
        public OSDWindowHelper osdMute = new OSDWindowHelper_MuteForm();
        public OSDWindowHelper osdRecordInd = new OSDWindowHelper_RecordIndForm();

        static void Toggle(OSDWindowHelper w)
        {
            if (w.IsVisible) w.Hide();
            else w.Show();
        }

        public bool Actions_IsDialogPresent(EDialogType type)
        {
            var d = GetDialogForm();
            return d != null && !(type == EDialogType.NotVolume && d == osdVolume);
        }

        public bool Actions_IsNeedThisKey(EKeys key)
        {
            var d = GetDialogForm();
            return d != null && d.IsNeedThisKey((BaseAction.EOsdKeys)key);
        }

        /// <summary>The key goes to the open dialog; a dialog that is done (true) is hidden.</summary>
        public bool Actions_SendRcKey(EKeys key)
        {
            var d = GetDialogForm();
            if (d == null) return false;
            if (((BaseOsdForm)d.Form).SendRcKey((BaseAction.EOsdKeys)key)) d.Hide();
            else d.Show();
            return true;
        }

        public bool Actions_ShowVolume(CAction act) { osdVolume.Show(); return true; }
        public bool Actions_ShowTimeShift(CAction act) { osdTimeshift.Show(); return true; }
        public bool Actions_ShowChannelList(CAction act) { osdChannelList.Show(); return true; }
        public bool Actions_ShowZoom(CAction act) { osdZoom.Show(); return true; }
        public void Actions_Zoom(CAction act) { osdZoom.Show(); }

        public bool Actions_ShowEqualizerPanel(CAction act)
        {
            MainForm._m.equalizerToolStripMenuItem_Click(null, EventArgs.Empty);
            return true;
        }

        /// <summary>The small menu opens on the submenu of the calling action (Ratio, LetterBox, ChangeAudio,
        /// Subtitle...), on the whole menu for the others.</summary>
        public bool Actions_ShowMainDialog(CAction act)
        {
            if (osdSmallMainDialog.IsVisible) osdSmallMainDialog.Hide();
            else osdSmallMainDialog.Show(act == null ? null : new CallingAction(act));
            return true;
        }

        /// <summary>A desktop action as the OSD forms read the action that opened them: by its command.</summary>
        class CallingAction : BaseAction
        {
            readonly CAction m_Action;
            public CallingAction(CAction a) { m_Action = a; }
            public override EAction GetID() { return EAction.None; }
            public override EActionType GetActionType() { return EActionType.None; }
            public override string GetECommandString() { return m_Action.GetSaveName(); }
            public override string GetCaption() { return m_Action.GetCaption(); }
            public override void Execute(ExecuteParam prm) { prm.ObjectResult = m_Action.Execute(prm.String); }
        }
        public bool Actions_Teletext(CAction act) { Toggle(osdTeletext); return true; }

        public void Actions_RefreshSmallMenuIfOpened(CAction act)
        {
            if (osdSmallMainDialog.IsVisible) osdSmallMainDialog.Show();
        }

        /// <summary>No classic subtitle window here: the engine draws the subtitles; off stops them there,
        /// on sends it the channel's chosen subtitle track again.</summary>
        public void Actions_EnableSubtitles(bool en)
        {
            int current;
            var subs = Tools.AudioTypes.GetAllAudioStreamsOfChannel(BaseEngine.CurrentGraph.GetCurrentChannel(), null, out current, true, false);
            if (!en)
                UIC.Actions.Items.SwitchAudioTrack.SetSubtitlesTrack(null);
            else if (current >= 0)
                Tools.AudioTypes.SetCurrentStream(subs[current]);
        }

        /// <summary>Hides the open dialog; false without one.</summary>
        public bool Actions_Cancel()
        {
            var d = GetDialogForm();
            if (d == null) return false;
            d.Hide();
            return true;
        }

        /// <summary>Channel caption, or the record statistic while recording.</summary>
        public bool Actions_Info(CAction act, bool isRecordMode)
        {
            (isRecordMode ? osdRecordStatistic : osdCaption).Show();
            return true;
        }

        /// <summary>osd: the OSD guide, else the guide window.</summary>
        public void Actions_Epg(CAction act, bool osd)
        {
            if (!osd) NotModalForms.Epg.Show(MainForm._m);
            else if (ShowEpgDialog != null) ShowEpgDialog();
        }

        public void Actions_Scheduler(CAction act) { NotModalForms.Scheduler.Show(MainForm._m); }

        /// <summary>The OSD guide in the view last used in the guide window: the grid, or the list for the list views.</summary>
        public void ShowOsdEpg()
        {
            if (EPG.UIForms.CommonFunctions.GetDefaultRenderType(CMyOptions.GetConfigName()) == EPG.UI.ERender.Grid)
                osdEPGGrid.Show();
            else
                osdEPGList.Show();
        }

        /// <summary>A digit outside a dialog opens the channel list in number entry mode with that digit.</summary>
        public void Actions_ShowGlobalNumberMode(EKeys Key)
        {
            m_bCreateChannelListInGlobalMode = true;
            osdChannelList.Show();
            m_bCreateChannelListInGlobalMode = false;
            var f = osdChannelList.Form as BaseOsdForm;
            // a digit that picks one channel tunes it and is done (as Actions_SendRcKey)
            if (f != null && f.SendRcKey((BaseAction.EOsdKeys)Key)) osdChannelList.Hide();
        }

        /// <summary>
        /// show: asks whether to go on (sleep timer). Otherwise any input closes an open question
        /// and is swallowed (skipEvent).
        /// </summary>
        public void Actions_ExitConfirmation(bool show, CAction act, out bool skipEvent)
        {
            skipEvent = false;
            if (show)
                osdExitConfirmation.Show();
            else if (osdExitConfirmation.IsVisible)
            {
                osdExitConfirmation.Hide();
                skipEvent = true;
            }
        }
    }
}
