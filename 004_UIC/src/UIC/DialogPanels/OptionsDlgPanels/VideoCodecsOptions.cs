/*
 * Codecs page of the options dialog that hands the building and filling of its controls to
 * VideoCodecsHelper. It also answers which video renderer is selected. When the base apply reports
 * a change, it saves the codec settings and applies them to the engine.
 */
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using Providers;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class VideoCodecsOptions : BaseDlgPanel, IGetVideoRendererID
    {
        VideoCodecsHelper _Helper;

        public VideoCodecsOptions(ContextParams cp) :base(cp)
        {
            _Helper = new VideoCodecsHelper(this, cp.Creator);
            if (GlobalCPC.CpcPlatform == ECpcPlatform.Smp)
            {
                UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.VideoRenderHint);
            }
        }

        #region Global

        override public string GetCaption()
        {
            return Loc.g.GetString("Codecs");
        }

        override public void SwitchSimpleMode(bool simple)
        {
        }

        override public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _Helper.UpdateSettingsOnUI(s);
        }
        override public EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = base.ApplyOptions();
            // Relies on the enum order, so any result above NoChanged counts as a change and
            // triggers saving and applying.
            if (ret > EApplyDialogResult.NoChanged)
            {
                WinCodec.Save();
                MeldaTraEngineSettings.ApplyCodecSettings();
            }
            return ret;
        }

        #endregion Global

        /// <summary>
        /// Answers the IGetVideoRendererID query by asking the helper for its current renderer.
        /// </summary>
        public string IGetVideoRendererID_Get()
        {
            return _Helper.IGetVideoRendererID_Get();
        }       
    }

}
