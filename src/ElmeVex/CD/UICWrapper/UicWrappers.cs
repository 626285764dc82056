/*
 * Turns interface mode requests into concrete user interface actions, such as refreshing a panel
 * that is already open, running a one-off action, opening a modal form or opening the generic
 * panel wrapper window. UicDialogsManager keeps a shared list of attached dialogs. Dialogs join it
 * through AttachDialog and leave it through DettachDialog. ShowDialog reads that list before it
 * picks anything else. GuiMyColors holds static colours that any interface code can read.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using ProgDvbNet.Tools;
using BaseTypes;
using UIC.DialogPanels;
using IxroTor.Tools;
using ExchangeHub;
using StartUp;
using StdTypes;
using IPTVUtils;

using SQLite;

using UIC.Engines;



using Providers;
using UIC.AppWindows;
using Providers.Satellite;
using Providers.Satellite.Objects;

namespace ElmeVex.CD.UICWrapper
{
	//------------------------------------------------------------------------------------------------------
	public class UicDialogsManager
	{
		/// <summary>
		/// Always returns true, whatever ShowDialog returns, and never writes the ref mode
		/// arguments back.
		/// </summary>
		public bool SwitchModeHookProc( ref UIC.LeftSide.ELeftSideMode panelmode, ref UIC.RightSide.ERightSideMode vmode, DlgPanelInitParams imps)
		{
			this.ShowDialog(panelmode, vmode, imps);
			return true;
		}

		/// <summary>
		/// If an attached dialog already shows panelmode, it is refreshed and no new window opens.
		/// Otherwise the mode picks an action. Modes handled in place return Ignore; properties,
		/// scan and popup return OK; form-backed modes return that form's own result.
		/// </summary>
		public DialogResult ShowDialog( UIC.LeftSide.ELeftSideMode panelmode, UIC.RightSide.ERightSideMode vmode, DlgPanelInitParams imps)
		{
			DialogResult ret = DialogResult.Cancel;
			// The first attached dialog whose left-side mode matches wins, and it wins before the
			// switch runs, so even action modes such as eClose are swallowed when a dialog reports
			// that mode.
			foreach( IBaseUicDialog d in this._Stack)
			{
				if (d.GetLeftSizeMode() == panelmode)
				{
					d.RefreshData();
					return DialogResult.Ignore;
				}
			}

			switch (panelmode)
			{
				case UIC.LeftSide.ELeftSideMode.eSimpleView:
				case UIC.LeftSide.ELeftSideMode.eAll:
				case UIC.LeftSide.ELeftSideMode.eAndroidLayout:
					ret = DialogResult.Ignore;//что бы не привел к перезагрузке!
					break;

				case UIC.LeftSide.ELeftSideMode.eFullScreenStrech:
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.ePlayList:
					// Closes whichever form sits last in the application's open-forms collection.
					// It does nothing when no form is open.
					if (Application.OpenForms.Count > 0)
					{
						Application.OpenForms[Application.OpenForms.Count-1].Close();
					}
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eStartStopVod:
					ElmeVex.VideoPanels.Manager._m.m_VodStatic.StartOrStop();
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eSubItem_1:
					ElmeVex.VideoPanels.Manager._m.m_VodStatic.ShowFilmDetails(imps.ObjectParam as VOD.VodNode);
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eCheckForUpdates:
					List<ExchangeHub.Task> tasks = new List<Task>();
					// Only when BoolParam is set is the task list filled. Otherwise the progress
					// dialog receives an empty list.
					if (imps.BoolParam)
						ExchangeHub.TaskManager._m.CheckAll(ExchangeHub.Task.EForceMode.eForceExclude, tasks, ExchangeHub.UpdateProviderRequestParams.EIntervalMode.eDefault);

					DownloadingProgressForm.MyShowDialog(MainForm._m, tasks, true);

					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eLicenseAndRegistration:
					// Registration opens for every licence type except eStd. eStd users get an
					// informational message box instead.
					if (UIC.Engines.ProgEngine.EngineParamsCache.AboutEngineInfo.m_LicenseType != UIC.Engines.TypesOfEngine.EAboutEngineInfo.ELicenseType.eStd)
						MainForm._m.ShowRegistrationDialog(false);
					else
						MyMessageBox.Show(UIApi._m.ActionList_GetDialogParent(), IxroTor.Tools.PLoc.P.GetString("Registration_Dialog_Only_In_Pro_Version")
							, CPC.Loc.g.GetString("Information"), MessageBoxButtons.OK);
					ret = DialogResult.Ignore;
					break;
				case UIC.LeftSide.ELeftSideMode.eNewUndeleteChannels:
					ChList.ChannelTree Tree = ChList.ChannelList._m.GetCurrentTree();
					// When no current tree exists, nothing is shown, yet the result is still
					// Ignore.
					if (Tree != null)
					using (UndeleteChannelsForm f = new UndeleteChannelsForm(Tree))
					{
						f.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					}
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eAboutDevelopers:
					AboutMeForm2.ShowAboutDialog();
					ret = DialogResult.Ignore;
					break;

				case UIC.LeftSide.ELeftSideMode.eNewTeletext:
					NotModalForms.Teletext.InvertShow( MainForm._m);
					ret = DialogResult.Ignore;
					break;


				case UIC.LeftSide.ELeftSideMode.eScheduler:
					NotModalForms.Scheduler.InvertShow( MainForm._m);
					ret = DialogResult.Ignore;
					break;
				case UIC.LeftSide.ELeftSideMode.eClose:
					// Closes the most recently attached dialog with Retry. An empty list makes
					// this a no-op.
					if (_Stack.Count > 0)
					{
						_Stack[_Stack.Count - 1].Close(DialogResult.Retry);
					}
					ret = DialogResult.Ignore;
					break;
				case UIC.LeftSide.ELeftSideMode.eSaveStreamInTsFile:
					using (TranscoderSettingsForm f = new TranscoderSettingsForm(panelmode == UIC.LeftSide.ELeftSideMode.eSaveStreamInTsFile))
						ret = f.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					break;
				case UIC.LeftSide.ELeftSideMode.eDiseqPositioner: 
					using (DiseqPositionerForm f = new DiseqPositionerForm(imps.ObjectParam as Positioner))
						ret = f.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					break;

				case UIC.LeftSide.ELeftSideMode.eTransponderListEditor: 
					using (TransponderListEditorForm f = new TransponderListEditorForm((TransponderListEditorParams)imps.ObjectParam))
						ret = f.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					break;

				case UIC.LeftSide.ELeftSideMode.eProperties:
					// A false result from the properties call only produces an error beep. The
					// method still reports OK.
					if (!NotModalFormManager.ShowPropertiesDialog(MainForm._m, MainForm._m.GetUIChannelTree()))
                        GuiSounds.ErrorBeep();
					ret = DialogResult.OK;
					break;
				case UIC.LeftSide.ELeftSideMode.eControls:
					using (ControlsForm f3 = new ControlsForm())
						ret = f3.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					break;
				case UIC.LeftSide.ELeftSideMode.eManageSources:
					using (TvSourcesForm f4 = new TvSourcesForm())
						ret = f4.ShowDialog(UIApi._m.ActionList_GetDialogParent());
					break;

				case UIC.LeftSide.ELeftSideMode.eStartScan:
					// Scans just the single provider carried in imps, wrapped in a one-element
					// list.
					CPC.CpcApi2.Owner.DoScanProviders( new List<Provider> { imps.Provider});
					ret = DialogResult.OK;
					break;
				case UIC.LeftSide.ELeftSideMode.ePopupMessageBoxMode:
					Form parent = PritaRioLifeCycle.Owner.GetDialogParent();
					// Writes the default caption back into imps, so the caller's parameter object
					// sees the change.
					if (string.IsNullOrEmpty(imps.Caption)) imps.Caption = CPC.Loc.g.GetString("Information");

					// With no OK callback, only an OK button is offered. With a callback, OK and
					// Cancel are offered, and the callback runs only when OK is chosen.
					if (MyMessageBox.Show(parent, imps.DialogText, imps.Caption, (imps.PopupOKEvent == null)?MessageBoxButtons.OK:MessageBoxButtons.OKCancel) == DialogResult.OK)
						if (imps.PopupOKEvent != null) imps.PopupOKEvent();

					ret = DialogResult.OK;
					break;
				default:
					// Left-side modes not handled above fall through to a choice by right-side
					// mode.
					switch ( vmode)
					{
						case UIC.RightSide.ERightSideMode.eXmlTvChannelsRelationsMode:
							// With no provider, the relations form gets a default DeviceID.
							using (ElmeVex.UiEpg.XmlTvChannelsRelationsForm f = new ElmeVex.UiEpg.XmlTvChannelsRelationsForm( EPG.EpgInstance.g_Relations, imps.Provider== null? default(DeviceID) : imps.Provider.GetDeviceID()))
								ret = f.ShowDialog(PritaRioLifeCycle.Owner.GetDialogParent());
							break;
						// Unlisted right-side modes share the eDefault path, so any other
						// left-side mode ends up in the generic wrapper form.
						default:
						case UIC.RightSide.ERightSideMode.eDefault:
						case UIC.RightSide.ERightSideMode.eReducedTvWindow: 
							using (UicDialogWrapperForm f = new UicDialogWrapperForm(panelmode, imps))
								ret = f.ShowDialog(PritaRioLifeCycle.Owner.GetDialogParent());
							break;
					}
					break;
			}
			return ret;
		}

		public void AttachDialog(IBaseUicDialog d)
		{
			// Add does not check for duplicates, so attaching a dialog twice lists it twice.
			_Stack.Add(d);
		}

		public void DettachDialog(IBaseUicDialog d)
		{
			// Remove drops only the first matching entry. A dialog that is not listed leaves the
			// list unchanged.
			_Stack.Remove(d);
		}



		/// <summary>
		/// Works as a stack: the newest dialog is last, which is the one eClose targets.
		/// </summary>
		internal List<IBaseUicDialog> _Stack = new List<IBaseUicDialog>();
		/// <summary>
		/// Single shared instance, so every caller sees the same attached-dialog list.
		/// </summary>
		public static UicDialogsManager _m = new UicDialogsManager();
	}

	//------------------------------------------------------------------------------------
	internal class GuiMyColors
	{	
		/// <summary>
		/// Every colour is a mutable static field. All but ErrorColor start from system colours, so
		/// they follow the Windows colour scheme unless some code reassigns them.
		/// </summary>
		public static Color ErrorColor			= Color.Red;

		public static Color OptionsForeColor	= SystemColors.ControlText;
		public static Color OptionsSecondForeColor	= SystemColors.GrayText;

		public static Color MainColor		= SystemColors.ControlText;
		public static Color SecondColor	= SystemColors.GrayText;
		public static Color ThirdColor		= SystemColors.HighlightText;
		public static Color ToolTipTextColor= SystemColors.GrayText;

		public static Color DivLineColor			= SystemColors.ActiveBorder;
    }
}
