/*
 * Codec options page whose controls are built and refreshed by `AudioCodecsHelper`. It ignores
 * simple mode, and after a successful apply it saves `WinCodec` and pushes codec settings to the
 * engine.
 */
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Loc;
using System.Text;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.ListElements;


namespace UIC.DialogPanels.OptionsDlgPanels
{
	class AudioCodecsOptions : BaseDlgPanel
	{
		AudioCodecsHelper _Helper;

		public AudioCodecsOptions(ContextParams cp)
			: base(cp)
		{ 
			_Helper = new AudioCodecsHelper(this, cp.Creator);
		}

		public override string GetCaption() { return CPC.Loc.g.GetString("Codecs"); }

		public override void SwitchSimpleMode(bool simple) { }

		public override void UpdateSettingsOnUI(AllSettings s) { _Helper.UpdateSettingsOnUI(s); }

		public override EApplyDialogResult ApplyOptions()
		{
			EApplyDialogResult ret = base.ApplyOptions();
			// Saving and re-applying happen only when the base result compares above zero. Any
			// other result returns unchanged with nothing saved.
			if (ret > 0)
			{
				WinCodec.Save();
				ProgDvbEngineSettings.ApplyCodecSettings();
			}

			return ret;
		}
	}
}
