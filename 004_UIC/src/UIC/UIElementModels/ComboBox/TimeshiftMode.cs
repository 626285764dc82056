/*
 * Combo box model for the timeshift storage type. It offers Disabled, in-memory and in-file modes,
 * and drops in-file on Android and AndroidTV. Captions from GetModeCaption link each enum value to
 * the view text: GetCurrentStoreMode reads the view and GetCurrentMode reduces it to enabled or
 * disabled. Every change, including an imported settings update, raises ValueChanged for
 * subscribers.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class TimeshiftMode : BaseModel
    {
        // Event handler
        public delegate void OnValueChangedHandler();
        /// <summary>
        /// Raised from OnChanged with no arguments; subscribers read the new value through
        /// GetCurrentStoreMode or GetCurrentMode.
        /// </summary>
        public event OnValueChangedHandler ValueChanged;

        private BaseEngine.ETimeshiftStoreType[] _Modes = new BaseEngine.ETimeshiftStoreType[] {
            BaseEngine.ETimeshiftStoreType.TSST_Disabled,
            BaseEngine.ETimeshiftStoreType.TSST_FastInMemory,
            BaseEngine.ETimeshiftStoreType.TSST_InFile
        };

        #region Constructor
        public TimeshiftMode(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            // Android platforms get no in-file mode. A stored TSST_InFile still shows its caption
            // through GetValue, but it is not in the popup, and reading it back from the view
            // gives TSST_Disabled.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.AndroidTV ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android) 
            {
                _Modes = new BaseEngine.ETimeshiftStoreType[] {
                    BaseEngine.ETimeshiftStoreType.TSST_Disabled,
                    BaseEngine.ETimeshiftStoreType.TSST_FastInMemory
                };
            }
            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        #endregion

        #region Public methods
        public BaseEngine.ETimeshiftStoreType GetCurrentStoreMode()
        {
            string cur = GetValueFromUI();
            // Any caption not in _Modes, including an empty view, maps to TSST_Disabled.
            foreach (var mode in _Modes)
            {
                if (GetModeCaption(mode) == cur)
                {
                    return mode;
                }
            }
            return BaseEngine.ETimeshiftStoreType.TSST_Disabled;
        }

        /*
        ** TimeShiftMode.cs
        **
        ** This mode for UI, without running.
        */
        public BaseEngine.ETimeShiftMode GetCurrentMode()
        {
            // Only TSST_Disabled maps to TSM_Disabled; both storage modes count as enabled.
            if (GetCurrentStoreMode() == BaseEngine.ETimeshiftStoreType.TSST_Disabled)
            {
                return BaseEngine.ETimeShiftMode.TSM_Disabled;
            }
            return BaseEngine.ETimeShiftMode.TSM_Enabled;
        }

        /*
        ** Import update
        */
        public void UpdateValue(CPC.Engines.Settings.AllSettings s)
        {
            // Shows the imported storage type and calls OnChanged directly, so ValueChanged also
            // fires for the import.
            SetValue(GetModeCaption(s.TimeShift.m_TsStorageType));
            OnChanged("");
        }
        #endregion

        #region Private methods
        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.TimeShift.m_TsStorageType);
        }

        protected override string GetValueName()
        {
            return "Options_TimeshiftMode";
        }

        protected override string GetCaption()
        {
            return g.GetString("SchedulerMode");
        }

        public override void OnChanged(string cur)
        {
            // Skips the call when nobody has subscribed.
            if (ValueChanged != null)
            {
                ValueChanged();
            }
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var mode in _Modes)
            {
                string caption = GetModeCaption(mode);
                if (caption == currentValue)
                {
                    current = list.Count;
                }
                list.Add(caption);
            }
        }

        // Caption in list
        private static string GetModeCaption(BaseEngine.ETimeshiftStoreType m)
        {
            // Check _Modes
            switch (m)
            {
                // Unknown storage types get an empty caption, which no mode caption matches, so
                // GetCurrentStoreMode reads it as TSST_Disabled.
                case BaseEngine.ETimeshiftStoreType.TSST_Disabled:
                    return g.GetString("Disabled");
                case BaseEngine.ETimeshiftStoreType.TSST_FastInMemory:
                    return g.GetString("TSMode_InMemory");
                case BaseEngine.ETimeshiftStoreType.TSST_InFile:
                    return g.GetString("TSMode_InFile");
            }
            return "";
        }
        #endregion
    }
}
