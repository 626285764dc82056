/*
 * Two scanner option models over DVBEngine settings. UsingNIT is a combo box that works entirely
 * in localized captions. GetModeCaption maps each ENitMode to its caption, the popup lists the
 * captions of the _List entries, and OnOK maps the chosen caption back to a mode by searching
 * _List. ScannerTuneDelay is a spinner that shows m_AdditionDelayAfterSetTransponder as whole
 * milliseconds, writes it back as a TimeSpan, and asks for a channel refresh on change.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class UsingNIT : UIC.UIElementModels.ComboBox.BaseModel
    {
        /// <summary>
        /// The order here is the order of the popup entries. A mode left out of this array could
        /// still be displayed, but it could never be picked or stored.
        /// </summary>
        CPC.Scanner.ENitMode[] _List = new CPC.Scanner.ENitMode[] { CPC.Scanner.ENitMode.NotUse,
                                                                    CPC.Scanner.ENitMode.AddToScanList,
                                                                    CPC.Scanner.ENitMode.NitOnly,
                                                                    CPC.Scanner.ENitMode.UseOnlyNitInSpecialCase };

        public UsingNIT(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);            
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxExtraLongWidth);            
        }


        protected override string GetValue()
        {
            return GetModeCaption(CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode);
        }

        protected override string GetValueName()
        {
            return "Scan_NIT";
        }


        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Using NIT");
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            String Val = GetValueFromUI();
            // Matching is by caption text, so it depends on every mode having a distinct localized
            // string; if two captions were equal, the earlier entry in _List would win. A caption
            // matching no entry, such as the empty string returned for an unknown mode, leaves the
            // setting untouched.
            foreach (var v in _List)
            {
                if (Val == GetModeCaption(v))
                {
                    // Selecting the mode that is already stored breaks out of the loop to the
                    // NoChanged return.
                    if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode == v)
                        break;
                    CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode = v;
                    return UIC.DialogPanels.EApplyDialogResult.Changed;
                }
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var v in _List)
            {
                // current becomes the index the matching caption takes in list, counted after any
                // entries already there. If no caption equals currentValue, current keeps the
                // value passed in.
                if (GetModeCaption(v) == currentValue) current = list.Count;
                list.Add(GetModeCaption(v));
            }
        }


        public static String GetModeCaption(CPC.Scanner.ENitMode m)
        {
            switch (m)
            {
                case CPC.Scanner.ENitMode.NotUse:
                    return ElmeVex.PLoc.P.GetString("Options_Scanner_NIT_NotUse");
                case CPC.Scanner.ENitMode.AddToScanList:
                    return ElmeVex.PLoc.P.GetString("Options_Scanner_NIT_AddToList");
                case CPC.Scanner.ENitMode.NitOnly:
                    return ElmeVex.PLoc.P.GetString("Options_Scanner_NIT_UseOnlyNIT");
                case CPC.Scanner.ENitMode.UseOnlyNitInSpecialCase:
                    return ElmeVex.PLoc.P.GetString("Options_Scanner_NIT_UseOnlyNITInSpecial");
            }
            // Reached only for a mode not handled by the switch; the empty caption matches nothing
            // in OnOK.
            return "";
        }
    }


    /// <summary>
    /// Spinner for the delay, from 0 to 10000 milliseconds in steps of 100.
    /// </summary>
    class ScannerTuneDelay : UIC.UIElementModels.NumberUpDownPanel.BaseModel
    {
        public ScannerTuneDelay(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  context.Creator.RootGroup)
        {
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // TotalMilliseconds is a double compared with the int from the UI. A whole-millisecond
            // delay such as 1500 equals an untouched spinner's 1500, so NoChanged is returned.
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder = TimeSpan.FromMilliseconds(GetValueFromUI());
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override int GetValue()
        {
            // The cast truncates any fraction of a millisecond, so 1500.7 shows as 1500.
            return (int)(CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds);
        }

        protected override int GetMaxValue()
        {
            return 10000;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetStepValue()
        {
            return 100;
        }

        protected override string GetValueName()
        {
            return "Scan_delay";
        }

        protected override string GetCaption(int p)
        {
            return ElmeVex.PLoc.P.GetString("Delay after setting transponder");
        }

    }
}
