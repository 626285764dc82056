/*
 * Playback option models. ChWithoutPlayback and PipWindowSize work on fields reached through
 * CMyOptions._m, and the other two work on CPC.Engines.Settings.EnginesSettings. Each OnOK
 * compares the control with the stored value and writes only when they differ. The result it
 * returns tells the caller what must follow: nothing more, a channel refresh, or, for
 * ChWithoutPlayback, ChangedNeedRefreshRestartApp.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class ChWithoutPlayback : UIC.UIElementModels.CheckBox.BaseModel
    {
        public ChWithoutPlayback(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CMyOptions._m.bConfigNoGraphMode == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CMyOptions._m.bConfigNoGraphMode = GetValueFromUI();
            // The only model here that returns ChangedNeedRefreshRestartApp.
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshRestartApp;
        }

        protected override bool GetValue()
        {
            return CMyOptions._m.bConfigNoGraphMode;
        }

        protected override string GetValueName()
        {
            return "Playback_CHWP";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Open channels without playback");
        }

        /// <summary>
        /// The only model here that supplies a tooltip, taken from the localized "NoGraph hint"
        /// string.
        /// </summary>
        protected override string GetToolTip()
        {
            return ElmeVex.PLoc.P.GetString("NoGraph hint");
        }
    }


    /// <summary>
    /// Bound to m_bDualTunerEnabled; a change requests a channel refresh.
    /// </summary>
    class DualTuner : UIC.UIElementModels.CheckBox.BaseModel
    {
        public DualTuner(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled;
        }

        protected override string GetValueName()
        {
            return "Playback_DT";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Dual tuner");
        }
    }


    /// <summary>
    /// The box is checked when m_bOpenFileAndChannelInSameTime is false, so reading and writing
    /// both negate the flag.
    /// </summary>
    class CloseChannelWhenFile : UIC.UIElementModels.CheckBox.BaseModel
    {
        public CloseChannelWhenFile(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // The box is unchanged when it equals the negated flag, that is, when the flag differs
            // from the box. Example: the flag is false, so the box starts true. If the user clears
            // it to false, false != false is false, the check passes, the flag becomes !false =
            // true, and Changed is returned.
            if (CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime != GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime = !GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return !CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime;
        }

        protected override string GetValueName()
        {
            return "Playback_CHF";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Close channel when file");
        }
    }


    /// <summary>
    /// Spinner for SmallWindowPercentSize, from 10 to 100 in steps of 1. It is the only spinner
    /// here whose constructor sets no width preset.
    /// </summary>
    class PipWindowSize : UIC.UIElementModels.NumberUpDownPanel.BaseModel
    {
        public PipWindowSize(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  context.Creator.RootGroup)
        {            
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // The test is written the other way round from the other models, but the outcome is
            // the same: write and return Changed on a difference, otherwise return NoChanged.
            if (CMyOptions._m.MultiChannel.SmallWindowPercentSize != GetValueFromUI())
            {
                CMyOptions._m.MultiChannel.SmallWindowPercentSize = GetValueFromUI();                
                return UIC.DialogPanels.EApplyDialogResult.Changed;
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        protected override int GetStepValue()
        {
            return 1;
        }

        protected override int GetValue()
        {
            return CMyOptions._m.MultiChannel.SmallWindowPercentSize;
        }

        protected override int GetMaxValue()
        {
            return 100;
        }

        protected override int GetMinValue()
        {
            return 10;
        }

        protected override string GetValueName()
        {
            return "PipSize";
        }

        protected override string GetCaption(int p)
        {
            return ElmeVex.PLoc.P.GetString("Small windows size");
        }
    }
}
