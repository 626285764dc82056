/*
 * Shows the program's own WinForms dialogs for scan reports, channel list properties, transponder
 * lists, LNB, positioner and switch settings. Each method creates a form, passes its input through
 * the constructor or public fields, shows it modally and returns true only when the dialog ends
 * with OK. The methods hide the base class versions with `new` rather than overriding them, so
 * calls made through a `CDialogsInterface` reference run the base versions.
 */
using System.Collections.Generic;
using DVBSkyStar.Interop;


namespace ElmeVex
{
  //----------------------------------------------------------------------
  class CMyDialogsInterface : CDialogsInterface
  {
	public new bool ScannerReportDlg (List<CChannel> new_channel_list, List<CChannel> old_channel_list)
	{
	  System.Windows.Forms.Form form = new ScannerReportForm ();
	  ((ScannerReportForm) form).m_NewChannels = new_channel_list;
	  ((ScannerReportForm) form).m_OldChannels = old_channel_list;

	  // The first open application form becomes the owner, so this dialog needs at least one form
	  // to be open already.
	  return form.ShowDialog (System.Windows.Forms.Application.OpenForms [ 0 ]) == System.Windows.Forms.DialogResult.OK;
	}

	//------------------------------------------------------------------
	public new bool ChannelListPropertiesDlg (TvRadioTree tree)
	{
	  System.Windows.Forms.Form form = new ChannelListPropertiesForm (tree);

	  return form.ShowDialog (System.Windows.Forms.Application.OpenForms [ 0 ]) == System.Windows.Forms.DialogResult.OK;
	}

	//-----------------------------------------------------------------
	public new bool CableTranspondersListDlg (
	  System.Windows.Forms.IWin32Window owner, CTuner tuner)
	{
	  // Tuner types without a transponder list get the device settings dialog,
	  // all others bring up the transponder list dialog

	  if (tuner.m_DeviceID.type != CMediaInterface.I2TunerType.CABLE &&
	      tuner.m_DeviceID.type != CMediaInterface.I2TunerType.SATELLITE &&
	      tuner.m_DeviceID.type != CMediaInterface.I2TunerType.ATSC &&
	      tuner.m_DeviceID.type != CMediaInterface.I2TunerType.TERRESTRIAL &&
	      tuner.m_DeviceID.type != CMediaInterface.I2TunerType.STREAMING_TUNER)
	  {
		// Tuner types outside the five listed get the device settings dialog with only its
		// parameters shown, and that dialog's result is returned directly.
		return BDASettingsForm.ShowDeviceDialog (owner, tuner.m_DeviceID, showParametersOnly: true
		);
	  }

	  var form = new CableTrListForm ();
	  form.m_TunerType = tuner.m_DeviceID.type;
	  // The list is read without details and the form edits it in place.
	  form.m_TransponderList = tuner.GetTransponderList (detailsFlag: false);

	  if (form.ShowDialog (owner) == System.Windows.Forms.DialogResult.OK)
	  {
		// The edited list goes back to the tuner only on OK, so cancelling leaves the tuner
		// unchanged.
		tuner.SetTransponderList (form.m_TransponderList);

		return true;
	  }

	  return false;
	}

	//-----------------------------------------------------------------
	public new bool LnbSettingDlg (System.Windows.Forms.IWin32Window owner, CLnb lnb)
	{
	  System.Windows.Forms.Form form = new LnbSettingsForm (lnb);

	  return form.ShowDialog (owner) == System.Windows.Forms.DialogResult.OK;
	}

	//-----------------------------------------------------------------
	public new bool DiseqPositionerDlg (System.Windows.Forms.IWin32Window owner, CPositioner obj)
	{
	  System.Windows.Forms.Form form = new DiseqPositionerForm (obj);

	  return form.ShowDialog (owner) == System.Windows.Forms.DialogResult.OK;
	}

	//-----------------------------------------------------------------
	public new bool SwitchSettingsDlg (System.Windows.Forms.IWin32Window owner, ref CDeviceInterface.DiseqType type)
	{
	  System.Windows.Forms.Form form = new SwitchSettingsForm ();
	  ((SwitchSettingsForm) form).m_Type = type;

	  if (form.ShowDialog (owner) == System.Windows.Forms.DialogResult.OK)
	  {
		// The chosen type reaches the caller through `ref` only on OK; on cancel the caller keeps
		// its original value.
		type = ((SwitchSettingsForm) form).m_Type;

		return true;
	  }

	  return false;
	}
  }
}
