/*
 * 3D viewing option models over CPC.Engines.Settings.EnginesSettings.AV. Video3DMethod is a
 * caption-based combo box: GetModeCaption turns each E3DViewingMethod into a localized caption,
 * the popup lists the captions of _List, and OnOK searches _List for the chosen caption.
 * Video3DParallax is a spinner over m_3DParallax, and Video3DSwap is a check box over
 * m_b3DSwappedLR. All three request a channel refresh when their value changes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class Video3DMethod : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// Only these four methods are offered. E3DVVM_Anaglyph has a caption but is not in this
        /// array, so a stored Anaglyph value is displayed but never matched: OnOK returns NoChanged
        /// and the popup leaves current as passed in.
        /// </summary>
        BaseEngine.E3DViewingMethod[] _List = new BaseEngine.E3DViewingMethod[] { BaseEngine.E3DViewingMethod.E3DVVM_Source,
                                                                                  BaseEngine.E3DViewingMethod.E3DVVM_LeftImageOnly,
                                                                                  BaseEngine.E3DViewingMethod.E3DVVM_Interlace,
                                                                                  BaseEngine.E3DViewingMethod.E3DVVM_NVIDIA3DVision
                                                                                };

        public Video3DMethod(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxLongWidth);
        }

        protected override string GetValue()
        {
            return GetModeCaption(CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod);
        }

        protected override string GetValueName()
        {
            return "Sch_Mode";
        }


        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Viewing method");
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            String Val = GetValueFromUI();
            foreach (var v in _List)
            {
                // Matching is by caption text, so a caption that matches no entry leaves the
                // setting as it is.
                if (Val == GetModeCaption(v))
                {
                    if (CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod == v)
                        break;
                    CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod = v;
                    return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
                }
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var v in _List)
            {
                // The highlighted entry follows the stored method, not currentValue. Example: with
                // E3DVVM_Interlace stored and an empty list, current becomes 2.
                if (v == CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod) current = list.Count;
                list.Add(GetModeCaption(v));
            }
        }


        public static String GetModeCaption(BaseEngine.E3DViewingMethod m)
        {
            switch (m)
            {
                case BaseEngine.E3DViewingMethod.E3DVVM_Source:
                    // The Source caption comes from CPC.Loc.g, while every other caption comes
                    // from ElmeVex.PLoc.P.
                    return CPC.Loc.g.GetString("Source");
                case BaseEngine.E3DViewingMethod.E3DVVM_LeftImageOnly:
                    return ElmeVex.PLoc.P.GetString("Left Image only");
                case BaseEngine.E3DViewingMethod.E3DVVM_Anaglyph:
                    return ElmeVex.PLoc.P.GetString("Anaglyph");
                case BaseEngine.E3DViewingMethod.E3DVVM_Interlace:
                    return ElmeVex.PLoc.P.GetString("Interlace");
                case BaseEngine.E3DViewingMethod.E3DVVM_NVIDIA3DVision:
                    return ElmeVex.PLoc.P.GetString("NVIDIA 3D Vision");
            }
            // Empty caption for any method not handled by the switch.
            return "";
        }
    }


    /// <summary>
    /// Spinner from -1 to 10 in steps of 1; the stored int is shown and written back unscaled.
    /// </summary>
    class Video3DParallax : UIC.UIElementModels.NumberUpDownPanel.BaseModel
    {
        public Video3DParallax(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  context.Creator.RootGroup)
        {
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override int GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax;
        }

        protected override int GetMaxValue()
        {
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

        protected override string GetCaption(int p)
        {
            return ElmeVex.PLoc.P.GetString("Parallax");
        }
    }


    /// <summary>
    /// Check box over m_b3DSwappedLR; a change requests a channel refresh.
    /// </summary>
    class Video3DSwap : UIC.UIElementModels.CheckBox.BaseModel
    {
        public Video3DSwap(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR;
        }

        protected override string GetValueName()
        {
            return "3D_Swap";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Action3DSwapLR");
        }
    }
}
