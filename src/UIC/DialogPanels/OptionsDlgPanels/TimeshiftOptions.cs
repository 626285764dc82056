/*
 * Builds the timeshift options page and writes its values back to the engine settings. The
 * store-type combo box drives the rest of the page: its change handler enables the size and folder
 * controls and sets the size limit for each store type. It is also run once during construction so
 * the initial state is consistent. The folder panel exists only when the app may use folders
 * outside its data folder and media-store recording is not possible. The all-mux checkbox and its
 * hint exist only on the Win32 platform. ApplyOptions saves and reapplies settings only when
 * something actually differs.
 */
using System;
using CPC.Engines;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.Folder;
using CPC.Engines.Settings;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using static CPC.Engines.Main;
using CPC.Customization;
using UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class TimeshiftOptions : BaseDlgPanel
	{
		/// <summary>
		/// Created first in the constructor, because the change handler and ApplyOptions read its
		/// mode and store type.
		/// </summary>
		TimeshiftMode _TimeshiftModeComboBox;
		TimeshiftSize? _TimeshiftSizeNumberUpDownPanel = null;
		TimeshiftPath? _TimeshiftFilePathPanel = null;
		TimeshiftEvenIfArchive _TimeshiftEvenIfArchive;
		TimeshiftForAllMux? _TimeshiftForAllMux = null;
		LabelModel? _TimeshiftForAllMuxHint = null;
		IDivLineView? _Div1 = null;
		bool _bSimpleMode = false;
		MoreOptionsButtonHelper _MoreOptionsButtonHelper;

		public TimeshiftOptions(ContextParams cp)
			: base(cp)
		{
			_TimeshiftModeComboBox = new TimeshiftMode(this);
			_TimeshiftSizeNumberUpDownPanel = new TimeshiftSize(this, Creator.RootGroup);
			_TimeshiftSizeNumberUpDownPanel.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
			// Without this panel the stored folder is never compared or overwritten by
			// ApplyOptions.
			if(!GlobalUI.bAccessOnlyToAppDataFolder && !GlobalCPC.IsMediaStoreRecordingPossible)
			{
				_TimeshiftFilePathPanel = new TimeshiftPath(this);
			}
			_Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			_TimeshiftEvenIfArchive = new TimeshiftEvenIfArchive(this);
			if (GlobalCPC.IsWin32WindowsCpcPlatform)
			{
				_TimeshiftForAllMux = new TimeshiftForAllMux(this);
				_TimeshiftForAllMuxHint = new LabelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Timeshift all tooltip"), false, true, false);
			}
			_TimeshiftModeComboBox.ValueChanged += _TimeshiftModeComboBox_ValueChanged;
			// This direct call sets the initial enabled states and size maximum before the user
			// changes anything.
			_TimeshiftModeComboBox_ValueChanged();
			_MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Timeshift");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			var f = Providers.ProvidersManager._m.GetAllAvailableFunctions();
			// The DVB flag is tested against the bitmask of available provider functions and used
			// only for the hint's visibility.
			bool bDVB = ((f & Providers.AvailableFunctions.DVBMainProvider) != 0);
			if (_bSimpleMode == simple) return;
			_bSimpleMode = simple;
			_Div1		.IDivLineView_SetVisible(!simple);
			if(_TimeshiftForAllMux != null)	_TimeshiftForAllMux			.SetVisible(!simple);
			_TimeshiftEvenIfArchive			.SetVisible(!simple);
			// The hint is shown only outside simple mode and only when a DVB main provider is
			// available.
			if(_TimeshiftForAllMuxHint != null) _TimeshiftForAllMuxHint	.SetVisible(!simple & bDVB);
			if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				_TimeshiftEvenIfArchive.SetVisible(!simple);
			}
			if (_MoreOptionsButtonHelper != null) _MoreOptionsButtonHelper.OnSimple(simple);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override void UpdateSettingsOnUI(AllSettings s)
		{
			_TimeshiftModeComboBox			.UpdateValue(s);
			_TimeshiftSizeNumberUpDownPanel.UpdateValue(s);
			if (_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.UpdateValue(s);
			_TimeshiftEvenIfArchive			.UpdateValue(s);
			if (_TimeshiftForAllMux != null) _TimeshiftForAllMux.UpdateValue(s);
		}

		void _TimeshiftModeComboBox_ValueChanged()
		{
			// Every control is enabled only while the ProgDVB engine is in use; with any other
			// engine the whole group is shown disabled.
			bool en = (EnginesSettings.UsedEngine == EnginesSettings.EEngine.ProgDVBEngine);
			_TimeshiftModeComboBox.				SetEnabled(en);
			var t = _TimeshiftModeComboBox.GetCurrentStoreMode();
			// Archive and all-mux options only make sense when timeshift stores data, so they are
			// disabled for the Disabled store type even with the ProgDVB engine.
			_TimeshiftEvenIfArchive.			SetEnabled(t != BaseEngine.ETimeshiftStoreType.Disabled);
			if (_TimeshiftForAllMux != null)
			{
				_TimeshiftForAllMux.SetEnabled(t != BaseEngine.ETimeshiftStoreType.Disabled);
			}
			switch (t)
			{
				case BaseEngine.ETimeshiftStoreType.Disabled:
					if(_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.Enable(false);
					_TimeshiftSizeNumberUpDownPanel.			Enable(false);
					break;
				case BaseEngine.ETimeshiftStoreType.Memory:
					if (_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.Enable(false);
					_TimeshiftSizeNumberUpDownPanel.			Enable(en);
					// In memory mode the size limit depends on process bitness: 16000 in a 64-bit
					// process, 2000 otherwise.
					_TimeshiftSizeNumberUpDownPanel.			SetMax( Environment.Is64BitProcess ? 16000 : 2000 );//2_GB
					break;
				case BaseEngine.ETimeshiftStoreType.File:
					if (_TimeshiftFilePathPanel != null) _TimeshiftFilePathPanel.Enable(en);
					_TimeshiftSizeNumberUpDownPanel.			Enable(en);
					// File storage allows the largest size limit, 72000, whatever the bitness.
					_TimeshiftSizeNumberUpDownPanel.			SetMax( 72000 );
					break;
			}
		}

		public override EApplyDialogResult ApplyOptions()
		{
			// Each checkbox OnOK runs before the comparison and commits its own value. Their
			// results are or-combined, so any change makes rc differ from NoChanged.
			var rc = _TimeshiftEvenIfArchive.OnOK();
			if (_TimeshiftForAllMux != null) rc = _TimeshiftForAllMux.OnOK() | rc;
			// Returns NoChanged only if neither checkbox changed and size, folder (when shown),
			// mode and store type all equal the stored values. For example, changing only the mode
			// makes this false, so all four values are rewritten.
			if ( rc == EApplyDialogResult.NoChanged &&
				EnginesSettings.TimeShift.m_TsBufferSize == _TimeshiftSizeNumberUpDownPanel.GetUiValue() &&
				(_TimeshiftFilePathPanel == null || EnginesSettings.TimeShift.m_TsFolder == _TimeshiftFilePathPanel.GetValueFromUI()) &&
				EnginesSettings.TimeShift.m_TsMode == _TimeshiftModeComboBox.GetCurrentMode() &&
				EnginesSettings.TimeShift.m_TsStorageType == _TimeshiftModeComboBox.GetCurrentStoreMode() ) return EApplyDialogResult.NoChanged;

			EnginesSettings.TimeShift.m_TsBufferSize   = _TimeshiftSizeNumberUpDownPanel.GetUiValue();
			// The folder is kept as stored when the folder panel does not exist.
			if (_TimeshiftFilePathPanel != null) EnginesSettings.TimeShift.m_TsFolder = _TimeshiftFilePathPanel.GetValueFromUI();
			EnginesSettings.TimeShift.m_TsMode         = _TimeshiftModeComboBox.GetCurrentMode();
			EnginesSettings.TimeShift.m_TsStorageType  = _TimeshiftModeComboBox.GetCurrentStoreMode();
			EnginesSettings.TimeShift.Save();
			// When no engine is current the settings are still saved; they are just not pushed to
			// an engine.
			var engine = CPC.Engines.Main.Engines.Current;
			if(engine != null)
            {
				engine.Engine_ApplySettings();
			}
			// Any change reports that the channel must be refreshed so the new timeshift settings
			// take effect.
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}
	}
}
