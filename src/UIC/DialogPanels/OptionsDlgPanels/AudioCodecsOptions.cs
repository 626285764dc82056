/*
 * Adds a codec settings panel whose controls are built and refreshed by `AudioCodecsHelper`.
 * `ApplyOptions` saves the codec settings and re-applies them to the engine only when the base
 * apply returns a value greater than zero. Simple mode hides nothing here.
 */
using CPC;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class AudioCodecsOptions : BaseDlgPanel
    {
        AudioCodecsHelper _Helper;
        public AudioCodecsOptions(ContextParams cp) : base(cp)
        {
            this._Helper = new AudioCodecsHelper(this, cp.Creator);
        }
        public override string GetCaption()
        {
            return Loc.g.GetString("Codecs");
        }
        public override void SwitchSimpleMode(bool simple)
        {
        }
        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _Helper.UpdateSettingsOnUI(s);
        }
        public override EApplyDialogResult ApplyOptions()
        {
            var res = base.ApplyOptions();
            if (res > 0)
            {
                CPC.Engines.ProgEngine.WinCodec.Save();
                CPC.Engines.Settings.ProgDvbEngineSettings.ApplyCodecSettings();
            }
            return res;
        }
    }

}
