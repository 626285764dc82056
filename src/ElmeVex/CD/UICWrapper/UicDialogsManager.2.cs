/*
 * Routes a requested left-panel mode to an action. A wrapper dialog already open for that mode is
 * reloaded. Many modes run a one-off action or open a specific modal form. All other modes open a
 * new wrapper dialog. Open wrapper dialogs are kept in a list on the shared static instance.
 * Actions that open no modal form mostly return Ignore, while modal forms return their own result.
 */
using ChList;
using CPC;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.Engines;
using UIC.LeftSide;
using UIC.RightSide;
using VOD;
using ExchangeHub;

namespace ElmeVex.CD.UICWrapper
{
	public class UicDialogsManager
	{
		public static UicDialogsManager _m = new UicDialogsManager();

		/// <summary>
		/// Open wrapper dialogs. ShowDialog searches this list by mode and treats the last entry as
		/// the topmost dialog.
		/// </summary>
		internal List<UicDialogWrapperForm> _Stack = new List<UicDialogWrapperForm>();

		/// <summary>
		/// Takes the modes by ref but never changes them. It always reports the switch as handled
		/// and discards the dialog result.
		/// </summary>
		public bool SwitchModeHookProc(ref ELeftSideMode panelmode, ref ERightSideMode vmode, DlgPanelInitParams imps)
		{
			this.ShowDialog(panelmode, vmode, imps);
			return true;
		}

		public DialogResult ShowDialog(ELeftSideMode panelmode, ERightSideMode vmode, DlgPanelInitParams imps)
		{
			DialogResult result2;
			// When a wrapper for this mode is already open, it is reloaded in place instead of a
			// second one being opened, and Ignore is returned.
			foreach (UicDialogWrapperForm wf in _Stack)
			{
				if (wf.Mode == panelmode)
				{
					wf.RefreshData();
					result2 = DialogResult.Ignore;
					goto DoExit;
				}
			}

			switch (panelmode)
			{
				case UIC.LeftSide.ELeftSideMode.WaitingSavingData:
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.ProgDVB_DoBack:
					// Closes the last form in the application's open-forms collection. When no
					// form is open, nothing happens.
					if (Application.OpenForms.Count > 0)
					{
						Application.OpenForms[Application.OpenForms.Count - 1].Close();
					}
					result2 = DialogResult.Ignore;
					goto DoExit;

				case ELeftSideMode.None:
				case ELeftSideMode.ChannelList_TvRadio:
				case ELeftSideMode.Menu:
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.VOD:
					ElmeVex.VideoPanels.Manager._m.m_VodStatic.StartOrStop();
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.VODInfo:
					ElmeVex.VideoPanels.Manager._m.m_VodStatic.ShowFilmDetails(imps.ObjectParam as VodNode);
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.UpdatingStatus:
					{
						List<Task> tasks = new List<Task>();
						// When BoolParam is false, no checks are queued and the progress dialog is
						// shown with an empty task list.
						if (imps.BoolParam)
						{
							TaskManager._m.CheckAll(Task.EForceMode.EInvertEnabled, tasks, UpdateProviderRequestParams.EIntervalMode.EDefault);
						}
						DownloadingProgressForm.MyShowDialog(MainForm._m, tasks, true);
						result2 = DialogResult.Ignore;
						goto DoExit;
					}
				case UIC.LeftSide.ELeftSideMode.AppRegistration:
					// License type 0 gets an information message instead of the registration
					// dialog.
					if ((int) ProgEngine.EngineParamsCache.AboutEngineInfo.m_LicenseType == 0)
					{
						MessageBox.Show(UIApi._m.ActionList_GetDialogParent(), IxroTor.Tools.PLoc.P.GetString("Registration_Dialog_Only_In_Pro_Version"), CPC.Loc.g.GetString("Information"), MessageBoxButtons.OK);
					}
					else
					{
						MainForm._m.ShowRegistrationDialog(false);
					}
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.ChannelList_Undelete:
					ChList.ChannelTree tree = ChannelList._m.GetCurrentTree();
					if (tree != null)
					{
						using (UndeleteChannelsForm form2 = new UndeleteChannelsForm(tree))
						{
							form2.ShowDialog(UIApi._m.ActionList_GetDialogParent());
						}
					}
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.AboutMe:
					{
						AboutMeForm2.ShowAboutDialog();
						result2 = DialogResult.Ignore;
						goto DoExit;
					}
				case UIC.LeftSide.ELeftSideMode.TeletextMenu:
					NotModalForms.Teletext.InvertShow(MainForm._m);
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.SchedulerCommandsMenu:
					NotModalForms.Scheduler.InvertShow(MainForm._m);
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.ProgDVB_TvSourcesAdvanced:
					// Setting DialogResult on the topmost modal wrapper ends its modal loop, so
					// the code that opened that wrapper receives Retry.
					if (_Stack.Count > 0) _Stack[_Stack.Count - 1].DialogResult = DialogResult.Retry;
					result2 = DialogResult.Ignore;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.ProgDVB_TvRecordFormatWmv:
					// The argument compares panelmode with this case label, so it is true here.
					using (TranscoderSettingsForm form = new TranscoderSettingsForm((panelmode == UIC.LeftSide.ELeftSideMode.ProgDVB_TvRecordFormatWmv)))
					{
						result2 = form.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					}
					break;

				case UIC.LeftSide.ELeftSideMode.ProgDvb_PositionerCommandsDialog:
					using (DiseqPositionerForm form = new DiseqPositionerForm(imps.ObjectParam as Providers.Satellite.Objects.Positioner))
					{
						result2 = form.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					}
					break;
				case UIC.LeftSide.ELeftSideMode.ProgDVB_TransponderList:
					using (TransponderListEditorForm form = new TransponderListEditorForm((TransponderListEditorParams) imps.ObjectParam))
					{
						result2 = form.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					}
					break;
				case ELeftSideMode.ChannelProperties:
					// Beeps when the properties dialog could not be shown, but still returns OK.
					if (!NotModalFormManager.ShowPropertiesDialog(MainForm._m, MainForm._m.GetUIChannelTree()))
					{
						GuiSounds.ErrorBeep();
					}
					result2 = DialogResult.OK;
					goto DoExit;
				case UIC.LeftSide.ELeftSideMode.Options_Controls_Bind:
					using (ControlsForm form = new ControlsForm())
					{
						result2 = form.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					}
					break;
				case UIC.LeftSide.ELeftSideMode.ChannelSearching:
					CpcApi2.Owner.DoScanProviders(new List<Providers.Provider> {imps.Provider});
					result2 = DialogResult.OK;
					goto DoExit;
				default:
					// Modes without their own case are decided by the right-side mode.
					// ChannelsRelations opens the EPG relations form, and every other value falls
					// through to a new wrapper dialog for panelmode.
					switch (vmode)
					{
						case UIC.RightSide.ERightSideMode.ChannelsRelations:
							EPG.EpgChannelsRelations relations = EPG.EpgInstance.g_Relations;
							// With no provider, a DeviceID built with no arguments is passed.
							using (ElmeVex.UiEpg.XmlTvChannelsRelationsForm form = new ElmeVex.UiEpg.XmlTvChannelsRelationsForm(relations, imps.Provider == null ? new BaseTypes.DeviceID() : imps.Provider.GetDeviceID()))
							{
								result2 = form.ShowDialog(IxroTor.PritaRioLifeCycle.Owner.GetDialogParent());
							}
							goto DoExit;
					}
					using (UicDialogWrapperForm form2 = new UicDialogWrapperForm(panelmode, imps))
					{
						// Blocks until the wrapper closes. Its result, including a Retry set by
						// the advanced-sources case, is returned.
						DialogResult result3 = form2.ShowDialog(IxroTor.PritaRioLifeCycle.Owner.GetDialogParent());
						result2 = result3;
					}
					break;
			}
			DoExit:
			return result2;
		}
	}
}
