/*
 * Shows the video codec options, with the controls built and updated by a helper. It also answers
 * video-renderer-ID requests through that helper. On WinPhone it adds a renderer hint element.
 * After the base apply reports a change, it saves the codec settings and applies them to the
 * engine.
 */
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	class VideoCodecsOptions : BaseDlgPanel, IGetVideoRendererID
	{
		VideoCodecsHelper? _Helper;

		public VideoCodecsOptions(ContextParams cp)
			: base(cp)
		{
			_Helper = new VideoCodecsHelper(this, cp.Creator);
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.VideoRenderHint);
			}
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Codecs");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			//Nothing to do in the simple mode
		}
		
		public override void UpdateSettingsOnUI(AllSettings s)
		{
			_Helper.UpdateSettingsOnUI(s);
		}

		public override EApplyDialogResult ApplyOptions()
		{
			var rc = base.ApplyOptions();
			// The codec settings are saved and applied only when the base result's numeric value
			// is above zero; any other result is returned unchanged.
			if ((int)rc > 0)
			{
				WinCodec.Save();
				ProgDvbEngineSettings.ApplyCodecSettings();
			}
			return rc;
		}

		public string IGetVideoRendererID_Get()
		{
			// The renderer ID comes from the helper's current codec selection.
			return _Helper.IGetVideoRendererID_Get();
		}
	}
}
