/*
 * Builds the playback page. It offers engine selection and VOD mode on UWP and Linux desktop when
 * LibVlc is possible, then video codecs, audio codecs, the demultiplexer choice and the LibVlc
 * options. Codec settings are pushed to the engine when the page opens and again after any apply
 * that reports a change.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using CPC.Engines.ProgEngine;
using UIC.LeftSide;
using UIC.OptionsPages.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{
	class CodecsOptions  : LeftSideBasePage
	{
		Engines _EnginesComboBox = null;
		VodPlaybackMode _VodPlaybackMode = null;		
		AudioCodecsHelper _AudioCodecsHelper = null;
		VideoCodecsHelper _VideoCodecsHelper = null;
		CodecCombobox _Demux = null;
		

		public CodecsOptions(object parentView, ContextParams cp) : base(cp)
		{
			AppleSettingsToEngine();
			if(GlobalCPC.IsLibVlcPossible)
			{
				if(GlobalCPC.CpcPlatform == ECpcPlatform.UniversalWindows || GlobalCPC.CpcPlatform == ECpcPlatform.UniversalLinuxDesktop)
				{
					_EnginesComboBox = new Engines(this);
					_VodPlaybackMode = new VodPlaybackMode(this);
							
					UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}
			}
			_VideoCodecsHelper = new VideoCodecsHelper(this, Creator);
			UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			_AudioCodecsHelper = new AudioCodecsHelper(this, Creator);
			UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


			_Demux = new CodecCombobox(this, WinCodec.Demultiplexor, "Demultiplexor", CPC.Loc.g.GetString("DemuxHint"));

			if(GlobalCPC.IsLibVlcPossible)
				new LibVlcOptionsHelpler(this, true);
		}
		
		public override string GetCaption()
		{			
			return CPC.Loc.g.GetString("Options_Playback");
		}

		public override EApplyDialogResult ApplyOptions()
		{
			var result = base.ApplyOptions();

			if(_EnginesComboBox != null)
			{
				// The engine choice is applied apart from the base apply; when SetValues2 reports
				// a change, the ChangedNeedRefreshChannel flag is OR-ed into the result.
				if(EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()))
				result = result | EApplyDialogResult.ChangedNeedRefreshChannel;
			}

			// Saving and re-applying happen only for a positive result, so an unchanged or
			// negative result leaves the stored engine and codec settings untouched.
			if(result > 0)
			{
				EnginesSettings.Save();
				WinCodec.Save();
				AppleSettingsToEngine();
			}
			return result;
		}

		void AppleSettingsToEngine()
		{
			//это тут а не в Engine_ApplySettings, так как самый первый раз мы походы не были корректно загружены на старте
			MeldaTraEngineSettings.ApplyCodecSettings();
		}

	}
}
