/*
 * Turns a request to show a UI panel, keyed by a left-side and a right-side mode, into an action:
 * refreshing a dialog that is already attached, toggling a modeless window, running a command, or
 * showing a modal form. SwitchModeHookProc passes requests to ShowDialog. ShowDialog first
 * searches the dialogs registered through AttachDialog and DetachDialog. It then chooses a case by
 * left-side mode, and only for unlisted left-side modes does it look at the right-side mode. Most
 * cases return Ignore, while modal forms return whatever their own ShowDialog returns.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace ElmeVex.CD.UICWrapper
{
    public class UicDialogsManager
    {
        /// <summary>
        /// Shared instance created when the type loads; the field is public and not readonly, so
        /// callers reach the manager through it.
        /// </summary>
        public static UicDialogsManager _m = new UicDialogsManager();
        /// <summary>
        /// Kept in attach order, so the last element is the most recently attached dialog, which
        /// the MeldaTra_TvSourcesAdvanced case closes. Duplicates are not prevented.
        /// </summary>
        internal List<IBaseUicDialog> _Stack = new List<IBaseUicDialog>();
        
        
        /// <summary>
        /// Always returns true and discards the dialog result; neither ref argument is changed
        /// here.
        /// </summary>
        public bool SwitchModeHookProc(ref UIC.LeftSide.ELeftSideMode panelmode, 
                                       ref UIC.RightSide.ERightSideMode vmode,
                                       UIC.DialogPanels.DlgPanelInitParams imps)
        {
            ShowDialog(panelmode, vmode, imps);
            return true;
        }
        /// <summary>
        /// Forms created in a using block are disposed once their modal ShowDialog returns, so no
        /// form outlives this call.
        /// </summary>
        public DialogResult ShowDialog(UIC.LeftSide.ELeftSideMode panelmode,
                                       UIC.RightSide.ERightSideMode vmode,
                                       UIC.DialogPanels.DlgPanelInitParams imps) 
        {
            // If any attached dialog already shows this left-side mode, only the first match is
            // refreshed and Ignore is returned without opening a second dialog; the right-side
            // mode is not compared.
            foreach (var item in _Stack)
            {
                if (item.GetLeftSizeMode() == panelmode)
                {
                    item.RefreshData();
                    return DialogResult.Ignore;
                }
            }

            DialogResult dres;
            switch (panelmode)
            {
                case UIC.LeftSide.ELeftSideMode.None:
                case UIC.LeftSide.ELeftSideMode.ECUOneProvider:
                case UIC.LeftSide.ELeftSideMode.EFTAOneProvider:
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.ChannelList_TvRadio:
                // the channel list is always on the main window; the guide beside it is the guide window
                if (UIC.RightSide.RightSideMode.IsEpgPanel(vmode) || vmode == UIC.RightSide.ERightSideMode.EPG_GridCompact)
                    NotModalForms.Epg.Show(MainForm._m);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.WaitingSavingData:
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.MeldaTra_DoBack:
                // The count check avoids indexing -1 when no form is open. This closes the last
                // form in OpenForms, but a NotExit back leaves the main window open.
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                  Form top = System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1];
                  // The top form is closed in every case except one: it is the main form and
                  // ObjectParam is EBackType.NotExit. A null ObjectParam or one of another type
                  // still closes the main form when it is on top.
                  if (!(top == MainForm._m && imps.ObjectParam is UIC.AppWindows.EBackType && (UIC.AppWindows.EBackType)imps.ObjectParam == UIC.AppWindows.EBackType.NotExit))
                    top.Close();
                }
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.VOD:
                ElmeVex.VideoPanels.Manager._m.m_VodStatic.StartOrStop();
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.VODInfo:
                ElmeVex.VideoPanels.Manager._m.m_VodStatic.ShowFilmDetails(imps.ObjectParam as VOD.VodNode);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.UpdatingStatus:
                // The list is handed to CheckAll only when BoolParam is true; otherwise the
                // progress dialog receives an empty list.
                List<global::ExchangeHub.Task> updatingtasks = new List<global::ExchangeHub.Task>();
                if(imps.BoolParam) global::ExchangeHub.TaskManager._m.CheckAll(global::ExchangeHub.Task.EForceMode.ForceStartAndUpdateEvenIfIsUpdating, 
                                                                       updatingtasks,
                                                                       global::ExchangeHub.UpdateProviderRequestParams.EIntervalMode.Default);
                DownloadingProgressForm.MyShowDialog(MainForm._m, updatingtasks, true);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.ECUAboutRegProUpgrade:
                case UIC.LeftSide.ELeftSideMode.AppRegistration:
                // Any license type other than Lite opens the registration dialog; Lite only gets
                // an informational message box.
                if(UIC.Engines.ProgEngine.EngineParamsCache.AboutEngineInfo.m_LicenseType != BaseEngine.ELicenseType.Lite)
                {
                    MainForm._m.ShowRegistrationDialog(false);
                }
                else
                {
                    IxroTor.Tools.MyMessageBox.Show(UIApi._m.ActionList_GetDialogParent(),
                                           ElmeVex.PLoc.P.GetString("Registration_Dialog_Only_In_Pro_Version"),
                                           CPC.Loc.g.GetString("Information"),
                                           System.Windows.Forms.MessageBoxButtons.OK);
                }
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.ECUAbout:
                case UIC.LeftSide.ELeftSideMode.AboutMe:
                IxroTor.Forms.AboutMeForm2.ShowAboutDialog();
                dres = DialogResult.Ignore;
                break;
  
                case UIC.LeftSide.ELeftSideMode.TeletextMenu:
                NotModalForms.Teletext.InvertShow(MainForm._m);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.ECUScheduler:
                case UIC.LeftSide.ELeftSideMode.SchedulerCommandsMenu:
                NotModalForms.Scheduler.InvertShow(MainForm._m);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.MeldaTra_TvSourcesAdvanced:
                // Closes the most recently attached dialog with Retry; does nothing when none is
                // attached.
                if (_Stack.Count > 0)
                    _Stack[_Stack.Count - 1].Close(DialogResult.Retry);
                dres = DialogResult.Ignore;
                break;

                case UIC.LeftSide.ELeftSideMode.MeldaTra_TvRecordFormatWmv:
                // Only the Wmv mode reaches this case, so the constructor argument is always true
                // here.
                using (var w = new TranscoderSettingsForm(panelmode == UIC.LeftSide.ELeftSideMode.MeldaTra_TvRecordFormatWmv))
                    dres = w.ShowDialog(UIApi._m.ActionList_GetDialogParent());
                break;

                case UIC.LeftSide.ELeftSideMode.ATuneDisecPositionner:
                case UIC.LeftSide.ELeftSideMode.ProgDvb_PositionerCommandsDialog:
                using (var w = new DiseqPositionerForm(imps.ObjectParam as Providers.Satellite.Objects.Positioner))
                    dres = w.ShowDialog(UIApi._m.ActionList_GetDialogParent());
                break;

                case UIC.LeftSide.ELeftSideMode.ECUProperties:
                // A false result from the properties dialog only produces an error beep; the
                // method returns OK either way.
                if (!NotModalFormManager.ShowPropertiesDialog(MainForm._m, MainForm._m.GetUIChannelTree()))
                    ElmeVex.GuiSounds.ErrorBeep();
                dres = DialogResult.OK;
                break;

                case UIC.LeftSide.ELeftSideMode.Shortcuts:
                case UIC.LeftSide.ELeftSideMode.Options_Controls_Bind:
                using(var w = new ControlsForm())
                    dres = w.ShowDialog(UIApi._m.ActionList_GetDialogParent());
                break;

                case UIC.LeftSide.ELeftSideMode.EditProviders:
                using(var w = new TvSourcesForm())
                    dres = w.ShowDialog(UIApi._m.ActionList_GetDialogParent());
                break;

                case UIC.LeftSide.ELeftSideMode.ECUScanInvisibleProvider:
                // Scans a list that holds just the provider passed in imps.
                CPC.CpcApi2.Owner.DoScanProviders(new List<Providers.Provider>() { imps.Provider });
                dres = DialogResult.OK;
                break;

                case UIC.LeftSide.ELeftSideMode.ECUMsgBox:
                var owner = IxroTor.PritaRioLifeCycle.Owner.GetDialogParent();
                // The empty caption is replaced on imps itself, so the caller's object keeps the
                // default caption afterwards.
                if (string.IsNullOrEmpty(imps.Caption)) imps.Caption = CPC.Loc.g.GetString("Information");
                // Without a PopupOKEvent the box offers only OK; with one it offers OK and Cancel,
                // and the callback runs only when OK is chosen. The method returns OK whichever
                // button was pressed.
                if (IxroTor.Tools.MyMessageBox.Show(owner, imps.DialogText, imps.Caption,
                                                            imps.PopupOKEvent == null ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    if (imps.PopupOKEvent != null) imps.PopupOKEvent();
                }
                dres = DialogResult.OK;
                break;

                default:
                // Left-side modes not listed above fall through to a choice by right-side mode.
                switch (vmode)
                {
                    case UIC.RightSide.ERightSideMode.ChannelsRelations:
                    global::EPG.EpgChannelsRelations cr = global::EPG.EpgInstance.g_Relations;
                    // With no provider the relations form gets a default DeviceID rather than a
                    // provider's ID.
                    BaseTypes.DeviceID did = imps.Provider == null ? default(BaseTypes.DeviceID) : imps.Provider.GetDeviceID();
                    using (ElmeVex.UiEpg.XmlTvChannelsRelationsForm f = new ElmeVex.UiEpg.XmlTvChannelsRelationsForm(cr, did))
                        dres = f.ShowDialog(IxroTor.PritaRioLifeCycle.Owner.GetDialogParent());
                    break;

                    default:
                    // Any other mode is wrapped in a generic form built from the left-side mode
                    // and imps.
                    using (var w = new UicDialogWrapperForm(panelmode, imps))
                      dres = w.ShowDialog(IxroTor.PritaRioLifeCycle.Owner.GetDialogParent());
                    break;
                }
                break;
            }
            return dres;
        }

        public void AttachDialog(IBaseUicDialog d)
        {
            // No duplicate check: attaching the same dialog twice adds it twice.
            _Stack.Add(d);
        }
        public void DetachDialog(IBaseUicDialog d)
        {
            // List.Remove drops only the first occurrence and does nothing if the dialog was never
            // attached.
            _Stack.Remove(d);
        }
    }
}
