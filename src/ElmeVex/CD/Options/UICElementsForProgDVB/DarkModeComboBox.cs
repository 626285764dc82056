/*
 * Combo box model for the dark mode setting stored in CMyOptions._m.UI.m_DarkModeToggle. The
 * static GetCaption turns each mode into localized text and is the one mapping used for the shown
 * value, the popup entries and the reverse lookup in OnOK. OnOK recovers the mode by comparing the
 * chosen text with those captions and writes the setting only when it differs.
 */
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.UIElementModels;
using static ElmeVex.bc.Options.UIOptions;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    public class DarkModeComboBox : UIC.UIElementModels.ComboBox.BaseModel
    {
        #region  Construction
        public DarkModeComboBox(BaseDlgPanel context)
          : base(context)
        {
            CreateView(context);
            this.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        #endregion
        #region Override

        protected override string GetValue()
        {
            return GetCaption(CMyOptions._m.UI.m_DarkModeToggle);
        }

        protected override string GetValueName()
        {
            return "UI_DM";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Dark mode toggle");
        }

        protected override string GetToolTip()
        {
            return ElmeVex.PLoc.P.GetString("Dark mode toggle_hint");
        }

        #endregion
        #region Public functions  -  Functions private for panel 


        public override EApplyDialogResult OnOK()
        {
            // Text matching neither the Disable nor the Enable caption falls through to Audo, so
            // the Auto caption and any unmatched text both store Audo.
            EDarkModeToggle color = EDarkModeToggle.Audo;
            string text = base.GetValueFromUI();
            if (text == GetCaption(EDarkModeToggle.Disable))
                color = EDarkModeToggle.Disable;
            else if (text == GetCaption(EDarkModeToggle.Enable))
                color = EDarkModeToggle.Enable;
            // An unchanged choice returns without writing; a new value is stored and reported as
            // needing a refresh or app restart.
            if (CMyOptions._m.UI.m_DarkModeToggle == color) return EApplyDialogResult.NoChanged;

            CMyOptions._m.UI.m_DarkModeToggle = color;
            return EApplyDialogResult.ChangedNeedRefreshRestartApp;
        }





        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            EDarkModeToggle[] modes = { EDarkModeToggle.Audo, EDarkModeToggle.Enable, EDarkModeToggle.Disable };
            foreach (EDarkModeToggle m in modes)
            {
                // current is taken before Add, so it is the index of the stored mode's entry; with
                // Enable stored it becomes 1.
                if (CMyOptions._m.UI.m_DarkModeToggle == m) current = list.Count;
                list.Add(GetCaption(m));
            }
        }


        #endregion
        public static string GetCaption(EDarkModeToggle m)
        {
            switch (m)
            {
                case EDarkModeToggle.Audo: return CPC.Loc.g.GetString("Ratio_Auto");
                case EDarkModeToggle.Enable: return CPC.Loc.g.GetString("Enabled");
                case EDarkModeToggle.Disable: return CPC.Loc.g.GetString("Disabled");
                // Any value outside the three listed modes gets an empty caption.
                default: return "";
            }
        }
    }
}
