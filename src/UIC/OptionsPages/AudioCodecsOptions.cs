/*
 * Options page for audio codecs that hands UI refresh to an AudioCodecsHelper built in the
 * constructor and does nothing when simple mode is switched.
 */
using System.Text;
using CPC.Loc;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OptionsPages.Helpers;
using UIC.RightSide.RightPageViewer;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    class AudioCodecsOptions : LeftSideBasePage 
    {
        AudioCodecsHelper _Helper;

        public AudioCodecsOptions(object parentView, ContextParams cp) : base(cp)
        {
            _Helper = new AudioCodecsHelper(this, cp.Creator);
        }

        public override string GetCaption()
        {
            return g.GetString("Codecs");
        }

		public override void SwitchSimpleMode(bool simple)
		{
		}

		public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
		{
			_Helper.UpdateSettingsOnUI(s);
		}

		public override LeftSide.EApplyDialogResult ApplyOptions()
		{
            // Codec settings are saved and then applied only when the base apply reports a result
            // above NoChanged; the same result is returned either way.
            var res = base.ApplyOptions();
            if (res > LeftSide.EApplyDialogResult.NoChanged)
            {
                CPC.Engines.ProgEngine.WinCodec.Save();
                CPC.Engines.Settings.ProgDvbEngineSettings.ApplyCodecSettings();
			}

            return res;
		}
	}
}
