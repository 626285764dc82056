/*
 * Binds two 3D video settings stored in CPC.Engines.EnginesSettings.AV to option controls:
 * Video3DParallax is a number spinner and Video3DSwap is a checkbox. Each control reads its stored
 * value through GetValue. On OK, it compares the UI value with the stored one and writes it back
 * only when they differ.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class Video3DParallax : UIC.UIElemetModels.NumberUpDownPanel.BaseModel
    {
        public Video3DParallax(UIC.LeftMenuPages.LeftMenuPageModelContext context)
            : base(context, context.Creater.RootGroup)
        {
            // Uses the standard minimum width, unlike the checkbox model, which sets no width.
            SetMinWidthID(UIC.UIElemetModels.ESetMinWidthIDParam.StandartMinWidthID);
        }

        public override UIC.LeftMenuPages.EApplyDialogResult OnOK()
        {
            // Unchanged UI values, for example both 3, return RESULT_UNCHANGED without writing
            // anything.
            if (CPC.Engines.EnginesSettings.AV.m_3DParallax == base.GetValueFromUI()) return UIC.LeftMenuPages.EApplyDialogResult.RESULT_UNCHANGED;
            CPC.Engines.EnginesSettings.AV.m_3DParallax = base.GetValueFromUI();
            return UIC.LeftMenuPages.EApplyDialogResult.RESULT_EVERNEED_APPLY;
        }

        protected override int GetValue()
        {
            return CPC.Engines.EnginesSettings.AV.m_3DParallax;
        }

        protected override int GetMaxValue()
        {
            // The spinner range is -1 to 10 with step 1, giving 12 selectable values.
            return 10;
        }

        protected override int GetMinValue()
        {
            return -1;
        }

        protected override int GetStepValue()
        {
            return 1;
        }

        protected override string GetValueName()
        {
            return "3d_Parallax";
        }

        /// <summary>
        /// Parameter p is ignored, so the caption is the same for every value.
        /// </summary>
        protected override string GetCaption(int p)
        {
            return Loc.GetString("Parallax");
        }
    }

    class Video3DSwap : UIC.UIElemetModels.CheckBox.BaseModel
    {
        public Video3DSwap(UIC.LeftMenuPages.LeftMenuPageModelContext context)
            : base(context, (UIC.UIElemetModels.IGroup)null)
        {
        }

        public override UIC.LeftMenuPages.EApplyDialogResult OnOK()
        {
            // A checkbox state that matches the stored flag leaves the setting untouched.
            if (CPC.Engines.EnginesSettings.AV.m_b3DSwappedLR == base.GetValueFromUI()) return UIC.LeftMenuPages.EApplyDialogResult.RESULT_UNCHANGED;
            CPC.Engines.EnginesSettings.AV.m_b3DSwappedLR = base.GetValueFromUI();
            return UIC.LeftMenuPages.EApplyDialogResult.RESULT_EVERNEED_APPLY;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.AV.m_b3DSwappedLR;
        }

        protected override string GetValueName()
        {
            return "3D_Swap";
        }

        protected override string GetCaption()
        {
            return Loc.GetString("Action3DSwapLR");
        }
    }
}
