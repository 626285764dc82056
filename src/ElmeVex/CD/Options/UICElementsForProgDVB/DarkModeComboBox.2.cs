/*
 * Shows the dark mode toggle setting as one of three localized captions and writes the picked
 * caption back to the shared options object. OpenPopupMenuHelper fills the list and marks the
 * stored mode. OnOK maps the picked text back to a mode through the static GetCaption, so display
 * and parsing use the same strings. A real change asks the dialog to refresh or restart the app.
 */
using ElmeVex.bc;
using CPC.Loc;
using UIC;
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    public class DarkModeComboBox : ComboBox.BaseModel
    {
        public DarkModeComboBox(BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }


        protected override string GetValue()
        {
            // The stored mode is shown through the same caption mapping that OnOK compares
            // against.
            return GetCaption(ProgDVBOptions._m.UI.m_DarkModeToggle);
        }

        protected override string GetValueName()
        {
            return "UI_DM";
        }

        protected override string GetCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("Dark mode toggle");
        }

        protected override string GetToolTip()
        {
            return IxroTor.Tools.PLoc.P.GetString("Dark mode toggle_hint");
        }
        public override EApplyDialogResult OnOK()
        {
            // Audo is the fallback, so any text matching neither the Disable nor the Enable
            // caption, the Auto caption included, is saved as Audo.
            var res = ProgDvbOptionsUI.EDarkModeToggle.Audo;
            var str = GetValueFromUI();
            if (str == GetCaption(ProgDvbOptionsUI.EDarkModeToggle.Disable))
                res = ProgDvbOptionsUI.EDarkModeToggle.Disable;
            else if (str == GetCaption(ProgDvbOptionsUI.EDarkModeToggle.Enable))
                res = ProgDvbOptionsUI.EDarkModeToggle.Enable;

            // An unchanged mode returns early, so no refresh or restart is requested.
            if (ProgDVBOptions._m.UI.m_DarkModeToggle == res)
                return EApplyDialogResult.NoChanged;
            ProgDVBOptions._m.UI.m_DarkModeToggle = res;
            return EApplyDialogResult.ChangedNeedRefreshRestartApp;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            var modes = new ProgDvbOptionsUI.EDarkModeToggle[]{
                ProgDvbOptionsUI.EDarkModeToggle.Audo,
                ProgDvbOptionsUI.EDarkModeToggle.Enable,
                ProgDvbOptionsUI.EDarkModeToggle.Disable
            };
            foreach (var m in modes)
            {
                // list.Count is read before the Add, which makes it the index this caption is
                // about to take; with Enable stored, current becomes 1.
                if (ProgDVBOptions._m.UI.m_DarkModeToggle == m)
                    current = list.Count;
                list.Add(GetCaption(m));
            }

        }
        public static string GetCaption(ProgDvbOptionsUI.EDarkModeToggle m)
        {
            switch (m)
            {
                case ProgDvbOptionsUI.EDarkModeToggle.Audo:
                    return CPC.Loc.g.GetString("Ratio_Auto");
                case ProgDvbOptionsUI.EDarkModeToggle.Enable:
                    return CPC.Loc.g.GetString("Enabled");
                case ProgDvbOptionsUI.EDarkModeToggle.Disable:
                    return CPC.Loc.g.GetString("Disabled");
            }
            // Any enum value outside the three cases gets an empty caption.
            return "";
        }
    }
}
