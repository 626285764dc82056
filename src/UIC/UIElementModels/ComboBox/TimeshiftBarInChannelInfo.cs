/*
 * A combo box for whether the timeshift bar appears in the channel info. It offers three states:
 * disabled, auto and enabled. Options.ShowTimeshiftForTV is read for display and written on OK.
 * Conversion between the states and their localized captions goes through Value2Caption in both
 * directions.
 */
using System;
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class TimeshiftBarInChannelInfo : BaseModel
    {
        /// <summary>
        /// Each access builds a new array. Its order is the popup order.
        /// </summary>
        private Options.EEnabledOrAuto[] AllValues => new Options.EEnabledOrAuto[] { Options.EEnabledOrAuto.Disabled, Options.EEnabledOrAuto.Auto, Options.EEnabledOrAuto.Enabled };

        public TimeshiftBarInChannelInfo(BaseDlgPanel context) : base(context)
        {
            CreateView(context, null);
        }

        /// <summary>
        /// Compares captions rather than enum values. The option is written only when the UI text
        /// differs from the stored value's caption.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (Value2Caption(Options.ShowTimeshiftForTV) == GetValueFromUI())
                return EApplyDialogResult.NoChanged;
            else
            {
                Options.ShowTimeshiftForTV = GetEnumValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }

        /// <summary>
        /// Text that matches no caption maps to Auto.
        /// </summary>
        private Options.EEnabledOrAuto GetEnumValueFromUI()
        {
            string s = GetValueFromUI();
            foreach (var item in AllValues)
            {
                if (Value2Caption(item) == s)
                    return item;
            }
            return Options.EEnabledOrAuto.Auto;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var p in AllValues)
            {
                list.Add(Value2Caption(p));
            }
            // The highlighted entry follows the text in the UI, not currentValue. It is -1 if that
            // text is not one of the three captions.
            current = list.IndexOf(GetValueFromUI());
        }

        protected override string GetValue()
        {
            return Value2Caption(Options.ShowTimeshiftForTV);
        }

        protected override string GetValueName()
        {
            return "Options_TimeshiftBarInChannelInfo";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Show Timeshift bar in channel ChInfo");
        }

        private string Value2Caption(Options.EEnabledOrAuto v)
        {
            switch (v)
            {
                case Options.EEnabledOrAuto.Disabled:
                    return CPC.Loc.g.GetString("Disabled");
                case Options.EEnabledOrAuto.Auto:
                    return CPC.Loc.g.GetString("Ratio_Auto");
                case Options.EEnabledOrAuto.Enabled:
                    return CPC.Loc.g.GetString("Enabled");
                default:
                    // Values without a case give an empty caption. Such a value matches nothing in
                    // GetEnumValueFromUI, so it resolves to Auto.
                    return "";
            }
        }

    }
}
